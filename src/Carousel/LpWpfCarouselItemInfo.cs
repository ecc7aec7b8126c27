/*
 * Pairs a user-designed item with the carousel item line it is placed on, and exposes that item's
 * framework element. Both references are plain settable fields with no checks.
 */
using System.Windows;
using System.Windows.Controls;

namespace DALTAVO.Carousel
{
    /// <summary>
    /// Summary description for LpWpfCarouselItemInfo.
    /// </summary>
    public class LpWpfCarouselItemInfo
    {
        #region Constructor

        public LpWpfCarouselItemInfo()
        {
        }

        #endregion

        #region Public members

        protected LpWpfItem m_UserDesignedItem;
        protected LpWpfCarouselItemLine m_ItemLine;

        /// <summary>
        /// UserDesigned item
        /// </summary>
        public LpWpfItem UserDesignedItem { get { return m_UserDesignedItem; } set { m_UserDesignedItem = value; } }

        /// <summary>
        /// Framework element handle
        /// </summary>
        public FrameworkElement FrameworkHandle
        {
            get
            {
                // Stays null when no user-designed item has been set, so callers must handle a
                // null element.
                FrameworkElement oFE = null;
                if (m_UserDesignedItem != null)
                {
                    oFE = m_UserDesignedItem.FrameworkHandle;
                }

                return oFE;
            }
        }

        /// <summary>
        /// canvas item position
        /// </summary>
        public LpWpfCarouselItemLine ItemLine { get { return m_ItemLine; } set { m_ItemLine = value; } }
        #endregion

    }
}
