using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;

namespace DALTAVO
{
    /// <summary>
    /// Defines the custom methods that are available with an Xpress LpWpfBook
    /// </summary>
    public interface LpWpfIBookProxy : LpWpfIUserDesignedProxy, LpWpfIPanelProxy, LpWpfICompositeProxy, LpWpfIControlProxy, LpWpfIComponentProxy
    { 
        /// <summary>
        /// Returns the index of the currently selected page item.
        /// </summary>
        int     GetFocusItemIndex();
        int     GetRollWidth();
        int     GetDuration();

        /// <summary>
        /// Returns the thumbnail scale property; the zoomed variant below is read separately.
        /// </summary>
        int     GetThumbnailScale();
        int     GetThumbnailZoomedScale();

        LpWpfBookPresentation.NavigationStyle   GetNavigationStyle();

        /// <summary>
        /// Sets the currently selected index property.
        /// </summary>
        void SetFocusItemIndex (int item);
    }
}
