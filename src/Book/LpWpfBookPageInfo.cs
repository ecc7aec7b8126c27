using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace DALTAVO.Book
{
    /// <summary>
    /// This class contains information pertaining to the UI representation of each carousel item (or book page).
    /// </summary>
    public class LpWpfBookPageInfo
    {
        /// <summary>
        /// Holds the item supplied by the caller; the page visuals below are assigned only inside
        /// the assembly through the internal setters.
        /// </summary>
        protected LpWpfItem m_UserDesignedItem;

        /// <summary>
        /// Represents the carousel content panel (canvas) that contain all the items
        /// </summary>
        public Canvas Parent {get; internal set;}

        /// <summary>
        /// Framework element representing a carousel item
        /// </summary>
        public LpWpfItem UserDesignedItem
        {
            get
            {
                return m_UserDesignedItem;
            }
            set
            {
                m_UserDesignedItem = value;
            }
        }

        /// <summary>
        /// Returns null while no item is attached, instead of throwing, so callers must check for
        /// null before using the element.
        /// </summary>
        public FrameworkElement FrameworkHandle
        {
            get
            {
                FrameworkElement element = null;
                // The handle is read from the item on each access, so it follows any change to the
                // item's own element.
                if (m_UserDesignedItem != null)
                {
                    element = m_UserDesignedItem.FrameworkHandle;
                }
                return element;
            }
        }

        /// <summary>
        /// Clip area of the parent
        /// </summary>
        public PathGeometry ClipArea { get; internal set; }

        /// <summary>
        /// Rectangle which will be drawn dynamically when in a motion. Represents the dark side of the page.
        /// </summary>
        public Rectangle DarkRect { get; internal set; }

        /// <summary>
        /// Border around the container that is visible when the item is on focus
        /// </summary>
        public Border Border { get; internal set; }

        /// <summary>
        /// Rectangle which will be overlayed on top of the item that receives the focus. This is essentially used to 
        /// replicate motion blur.
        /// </summary>
        public Rectangle MoveRect { get; internal set; }

        /// <summary>
        /// Width of the carousel page
        /// </summary>
        public double PageWidth { get; internal set; }

        /// <summary>
        /// Height of the carousel page
        /// </summary>
        public double PageHeight { get; internal set; }

        /// <summary>
        /// RotateTransform object used to rotate each carousel item
        /// </summary>
        public RotateTransform Rotate { get; internal set; }

        /// <summary>
        /// TranslateTransform object used to translate each carousel item
        /// </summary>
        public TranslateTransform Translate { get; internal set; }

        /// <summary>
        /// RotateTransform object used to rotate the dark side of the page
        /// </summary>
        public RotateTransform DarkRectRotate { get; internal set; }

        /// <summary>
        /// TranslateTransform object used to translate the dark side of the page
        /// </summary>
        public TranslateTransform DarkRectTranslate { get; internal set; }
    }

}
