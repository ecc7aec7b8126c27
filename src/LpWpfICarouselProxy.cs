using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;


namespace DALTAVO
{
    /// <summary>
    /// Defines the custom methods that are available with an Xpress LpWpfCarousel
    /// </summary>
    public interface LpWpfICarouselProxy : LpWpfIUserDesignedProxy, LpWpfIPanelProxy, LpWpfICompositeProxy, LpWpfIControlProxy, LpWpfIComponentProxy
    { 
        /// <summary>
        /// Returns the index of the currently selected item 
        /// </summary> 
        int     GetFocusItemIndex();
        /// <summary>
        /// Returns the item width property
        /// </summary> 
        int     GetItemWidth();
        /// <summary>
        /// Returns the item height property
        /// </summary> 
        int     GetItemHeight();
        /// <summary>
        /// Returns the item projection angle property
        /// </summary> 
        int     GetItemProjectionAngle();
        /// <summary>
        /// Returns the distance from selected item property
        /// </summary> 
        int     GetDistanceFromSelectedItem();
        /// <summary>
        /// Returns the distance between items property
        /// </summary> 
        int     GetDistanceBetweenItems();
        /// <summary>
        /// Returns the duration property
        /// </summary> 
        int     GetDuration();

        /// <summary>
        /// The enum types come from the carousel presentation, so these getters and the
        /// presentation share one set of values.
        /// </summary>
        LpWpfCarouselPresentation.NavigationStyle   GetNavigationStyle();
        /// <summary>
        /// Returns the carousel style property.
        /// </summary>
        LpWpfCarouselPresentation.CarouselStyle     GetCarouselStyle();
        /// <summary>
        /// Returns the orientation property, as a carousel presentation value rather than the WPF
        /// orientation type.
        /// </summary>
        LpWpfCarouselPresentation.Orientation       GetOrientation();
        /// <summary>
        /// Returns the turn direction property.
        /// </summary>
        LpWpfCarouselPresentation.TurnDirection     GetTurnDirection();

        /// <summary>
        /// Sets the currently selected index property
        /// </summary> 
        void    SetFocusItemIndex (int item);
     }
}
