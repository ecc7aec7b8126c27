using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DALTAVO.Book;

namespace DALTAVO
{
    /// <summary>
    /// LpWpfBookPresentation - helper class for Book control presentations
    /// </summary>
    /// <title>LpWpfBookPresentation</title>
    /// <description>Book control presentation base class
    /// </description>
    public class LpWpfBookPresentation : LpWpfCompositePresentation
    {
        /// <summary>
        /// The book control this presentation drives. It is set in the constructor and cleared only
        /// on release.
        /// </summary>
        private LpWpfBookControl m_Book;

        public enum NavigationStyle
        {
            NsfNone = 0,
            NsfButtons,
            NsfThumbs,
            NsfThumbsWithZoom
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfBookPresentation(LpWpfIBookProxy pControlProxy)
            : base(pControlProxy)
        {
            // Created here, before any init hook runs, so FrameworkControl and Book are non-null
            // from construction until release.
            m_Book = new LpWpfBookControl(this);
        }

        #region Public Accessor Methods

        /// <summary>
        /// Returns the Book control proxy.
        /// </summary>
        /// <returns>The Book control proxy.</returns>
        public LpWpfIBookProxy BookProxy{ get { return ControlProxy as LpWpfIBookProxy; } }

        /// <summary>
        /// Returns the content control.
        /// </summary>
        /// <returns>The content control.</returns>
        public override Control FrameworkControl { get { return this.Book; } }

        /// <summary>
        /// Returns the actual Book.
        /// </summary>
        /// <returns>The Book control.</returns>
        public LpWpfBookControl Book { get { return m_Book; } }

        #endregion

        #region Helper methods

        private void InitBook()
        {
            m_Book.InitBook();
        }

        /// <summary>
        /// True re-reads the container's items source before refreshing. Property notifications
        /// pass false, so they redraw the book without reloading its items.
        /// </summary>
        private void UpdateBook(Boolean bUpdateItems)
        {
            if (bUpdateItems) AttachItemsSource();

            m_Book.UpdateBook();
        }
        #endregion

        #region Overrides

        public override void ValidateSizeAndPositionInfo()
        {
            base.ValidateSizeAndPositionInfo();

            // Each size/position validation also re-attaches the items, so the book follows the
            // container's current data.
            UpdateBook(true);
        }

        /// <summary>
        /// Forces the book are to be updated from the design time data.
        /// The data comes from the tile control calling it.
        /// </summary>
        public void AttachItemsSource()
        {
            // The items come from the container's proxy, not from this control's own proxy.
            // BookProxy must be an LpWpfIBookProxy, or the cast yields null.
            m_Book.UpdateItemsSource(BookProxy.GetContainerProxy().GetItemsSource());
        }

        private void DetachItemsSource()
        {
            // Passing null empties the book's items.
            m_Book.UpdateItemsSource(null);
        }


        /// <summary>
        /// Implementation when LPWPF is initializing.
        /// </summary>
        public override void InitializeComponentPresentation()
        {
            // The book is initialised first, then the base presentation. The items source is
            // attached last, onto the prepared book.
            InitBook();
            base.InitializeComponentPresentation();
            AttachItemsSource();
        }

        /// <summary>
        /// Implementation when LPWPF is terminating.
        /// </summary>
        public override void UninitializeComponentPresentation()
        {
            base.UninitializeComponentPresentation();
            // After the base termination, the book is emptied so it no longer holds the
            // container's data.
            DetachItemsSource();
        }

        /// <summary>
        /// Implementation when LPWPF is releasing.
        /// </summary>
        public override void ReleaseComponentPresentation()
        {
            // The book reference is dropped before the base release. Book and FrameworkControl
            // return null from here on.
            m_Book = null;

            base.ReleaseComponentPresentation();
        }

        /// <summary>
        /// Called by Presentation framework, when container's size/position needs update.
        /// </summary>
        /// <param name="rcLayout">The new rectangle.</param>
        public override void ManageLayout(Rect rcLayout)
        {
            base.ManageLayout(rcLayout);

            // Only an empty book reloads its items during layout. A populated book keeps its items
            // through layout passes.
            if (m_Book.ItemCount == 0)
            {
                AttachItemsSource();
                UpdateBook(true);
            }
        }


        /// <summary>
        /// Hook when inserting new children.
        /// </summary>
        /// <param name="pControl">The presentation for the control to insert.</param>
        public override void ProcessInsertChildHook(LpWpfControlPresentation pControl)
        {
            base.ProcessInsertChildHook(pControl);
            // Children inserted into the book are barred from updating their own top-left
            // position.
            pControl.AlterAllowTopLeftUpdates(false);
        }
        #endregion

        #region Notify implementation

        protected override void NotifyChangeHook(Reason fReason, int iPID, object pPart)
        {
            base.NotifyChangeHook(fReason, iPID, pPart);

            // Any notified change refreshes the book but keeps its current items.
            UpdateBook(false);
        }
        #endregion

        #region Element's background implementation
        /// <summary>
        /// Actual method to change element's background.
        /// </summary>
        /// <param name="pBorder">Border brush</param>
        /// <param name="pBackground">Background brush</param>
        /// <param name="pBackgroundContent">Background content brush or image brush.</param>
        /// <param name="pBackgroundDCAImage">BackgroundDCAImage brush</param>
        /// <param name="pBackgroundDCAGradient">BackgroundDCAGradient brush</param>
        protected override void UpdateElementBackgroundBrushHook(Brush pBorder, Brush pBackground, Brush pBackgroundContent,
                                                                 Brush pBackgroundDCAImage, Brush pBackgroundDCAGradient)
        {
            // Only the plain background brush reaches the book. The border, content and DCA
            // brushes are not applied.
            this.Book.BookBackground = pBackground;
        }


        #endregion
    }
}
