using System;
using System.Windows;
using System.Windows.Controls;
using DALTAVO.Carousel;

namespace DALTAVO
{
    /// <summary>
    /// LpWpfCarouselPresentation - helper class for Carousel control presentations
    /// </summary>
    /// <title>LpWpfCarouselPresentation</title>
    /// <description>Carousel control presentation base class
    /// </description>
    public class LpWpfCarouselPresentation : LpWpfCompositePresentation
    {
        /// <summary>
        /// The carousel control this presentation drives. It is set in the constructor and cleared
        /// only on release.
        /// </summary>
        private LpWpfCarouselControl m_Carousel;

        public enum CarouselStyle
        {
            CsfLinear = 0,
            CsfSliding,
            CsfElliptical,
            CsfArc
        }

        public enum Orientation
        {
            OfHorizontal = 0,
            OfVertical
        }

        public enum NavigationStyle
        {
            NsfNone = 0,
            NsfButtons,
        }

        public enum TurnDirection
        {
            TdfAnticlockwise = 0,
            TdfClockwise
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pControlProxy">The control proxy</param>
        public LpWpfCarouselPresentation(LpWpfICarouselProxy pControlProxy)
            : base(pControlProxy)
        {
            m_Carousel = new LpWpfCarouselControl(this);
            // Removes the default keyboard focus visual from the carousel.
            m_Carousel.FocusVisualStyle = null;
        }

        #region Public Accessor Methods

        /// <summary>
        /// Returns the Carousel control proxy.
        /// </summary>
        /// <returns>The Carousel control proxy.</returns>
        public LpWpfICarouselProxy CarouselProxy{ get { return ControlProxy as LpWpfICarouselProxy; } }

        /// <summary>
        /// Returns the content control.
        /// </summary>
        /// <returns>The content control.</returns>
        public override Control FrameworkControl { get { return this.Carousel; } }

        /// <summary>
        /// Returns the actual Carousel.
        /// </summary>
        /// <returns>The Carousel control.</returns>
        public LpWpfCarouselControl Carousel { get { return m_Carousel; } }

        #endregion

        #region Helper methods

        private void InitCarousel()
        {
            m_Carousel.InitCarousel();
        }

        private void UpdateCarousel(Boolean bUpdateItems)
        {
            // True re-reads the container's items source before refreshing. Notifications pass
            // false and keep the current items.
            if (bUpdateItems) AttachItemsSource();

            m_Carousel.UpdateCarousel();
        }
        #endregion

        #region Overrides

        public override void ValidateSizeAndPositionInfo()
        {
            base.ValidateSizeAndPositionInfo();

            // Each size/position validation also re-attaches the items from the container.
            UpdateCarousel(true);
        }

        /// <summary>
        /// Forces the carousel are to be updated from the design time data.
        /// The data comes from the tile control calling it.
        /// </summary>
        public void AttachItemsSource()
        {
            // The items come from the container's proxy. CarouselProxy must be an
            // LpWpfICarouselProxy, or the cast yields null.
            m_Carousel.UpdateItemsSource(CarouselProxy.GetContainerProxy().GetItemsSource());
        }

        /// <summary>
        /// Detaches the items source from the carousel.
        /// </summary>
        public void DetachItemsSource()
        {
            // Passing null empties the carousel's items.
            m_Carousel.UpdateItemsSource(null);
        }


        /// <summary>
        /// Implementation when LPWPF is initializing.
        /// </summary>
        public override void InitializeComponentPresentation()
        {
            // The carousel is initialised first, then the base presentation, and the items source
            // is attached after both.
            InitCarousel();
            base.InitializeComponentPresentation();
            AttachItemsSource();

            m_Carousel.ClipToBounds = true;               //  This must be set before the case where the designer is closed and the page control is ready to re-initialise he designer.
        }

        /// <summary>
        /// Implementation when LPWPF is terminating.
        /// </summary>
        public override void UninitializeComponentPresentation()
        {
            base.UninitializeComponentPresentation();
            // After the base termination, the carousel is emptied so it no longer holds the
            // container's data.
            DetachItemsSource();
        }

        /// <summary>
        /// Implementation when LPWPF is releasing.
        /// </summary>
        public override void ReleaseComponentPresentation()
        {
            // The carousel reference is dropped before the base release. Carousel and
            // FrameworkControl return null from here on.
            m_Carousel = null;

            base.ReleaseComponentPresentation();
        }

        /// <summary>
        /// Called by Presentation framework, when container's size/position needs update.
        /// </summary>
        /// <param name="rcLayout">The new rectangle.</param>
        public override void ManageLayout(Rect rcLayout)
        {
            base.ManageLayout(rcLayout);

            // Unlike the book, every layout pass re-attaches the items and refreshes the carousel,
            // even when it already has items.
            UpdateCarousel(true);
        }


        /// <summary>
        /// Hook when inserting new children.
        /// </summary>
        /// <param name="pControl">The presentation for the control to insert.</param>
        public override void ProcessInsertChildHook(LpWpfControlPresentation pControl)
        {
            base.ProcessInsertChildHook(pControl);
            // Children inserted into the carousel are barred from updating their own top-left
            // position.
            pControl.AlterAllowTopLeftUpdates(false);
        }
        #endregion

        #region Notify implementation

        protected override void NotifyChangeHook(Reason fReason, int iPID, object pPart)
        {
            base.NotifyChangeHook(fReason, iPID, pPart);

            // Any notified change refreshes the carousel but keeps its current items.
            UpdateCarousel(false);
        }
        #endregion
    }
}
