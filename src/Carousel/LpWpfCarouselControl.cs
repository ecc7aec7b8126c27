using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DALTAVO.Carousel
{
    /// <summary>
    /// Represents a carousel control that exhibits a variety of configurations.
    /// </summary>
    /// <remarks>
    /// <para>
    /// LpWpfCarouselControl implements a control using a pluggable model which rotates items around a centrally placed area.
    /// Controlling this effect are several parameters including the carousel button style (see <see cref="LpWpfCarouselPresentation.NavigationStyle"/>), 
    /// the carousel presentation style (see <see cref="LpWpfCarouselPresentation.CarouselStyle"/>) and the duration of the animation.
    /// </para>
    /// <para>
    /// The items canvas of this control is dynamically created depending on the carousel style, hence the control is created
    /// through LpWpfCarouselPresentation objects which supply its configuration.
    /// </para>
    /// <para>
    /// The control inherits from the Control class and loads its template from a XAML style.
    /// </para>
    /// </remarks>
    [TemplatePart(Name = "PART_MainGrid", Type = typeof(Grid))]
    public class LpWpfCarouselControl : Control
    {
        // Private members
        //
        private LpWpfCarouselPresentation m_CarouselPresentation;
        private Grid m_MainGrid;
        private Grid m_NavButtonsGrid;
        private LpWpfCarouselItemsCanvas m_ItemsCanvas;
        private LpWpfButtonGloss m_ButtonFirst;
        private LpWpfButtonGloss m_ButtonNext;
        private LpWpfButtonGloss m_ButtonPrev;
        private LpWpfButtonGloss m_ButtonLast;
        private bool m_ButtonsAdded;
        private bool m_Loaded;
        private List<LpWpfCarouselItemInfo> m_Items = new List<LpWpfCarouselItemInfo>();
        private int m_FocusItem = -1;
        private Brush m_CarouselBackground = new SolidColorBrush(Colors.Transparent);
        private SolidColorBrush m_ItemBackground = new SolidColorBrush(Colors.Transparent);
        private double m_ItemWidth = 200;
        private double m_ItemHeight = 100;

        /// <summary>
        /// Constructs an instance of LpWpfCarouselControl given a presentation object.
        /// </summary>
        /// <param name="pCarouselPresentation"> Object which applies behaviours and configurations to the control.
        /// </param>
        public LpWpfCarouselControl(LpWpfCarouselPresentation pCarouselPresentation)
        {
            // Setup the carousel presentation object
            m_CarouselPresentation = pCarouselPresentation;

            // Load up the control style
            this.Style = LpWpfApplication.LoadTemplateStyle(LpWpfApplication.WpfCbvAssemblyName, "LpWpfCarouselControl.xaml", "LpWpfCarouselControlStyle");

            // Setup event handlers
            SizeChanged += OnControlSizeChanged;
            // Loaded can fire after OnApplyTemplate, so the first full update is deferred until
            // then.
            Loaded += OnControlLoaded;
        }


        /// <summary>
        /// Indicates the background brush of the carousel.
        /// </summary>
        public Brush CarouselBackground
        {
            set
            {
                UpdateCarouselBackground(value);
            }
        }


        /// <summary>
        /// Presentation style of the carousel
        /// </summary>
        public LpWpfCarouselPresentation.CarouselStyle CarouselStyle
        {
            get
            {
                return m_CarouselPresentation.CarouselProxy.GetCarouselStyle();
            }
        }

        /// <summary>
        /// Width of a single carousel item
        /// </summary>
        public double ItemWidth
        {
            get
            {
                return m_ItemWidth;
            }
            set
            {
                // Exact double comparison: redrawing happens only when the value actually changes.
                if (m_ItemWidth != value)
                {
                    m_ItemWidth = value;
                    if (m_ItemsCanvas != null)
                        m_ItemsCanvas.UpdateFocusItem();
                }
            }
        }

        /// <summary>
        /// Height of a single carousel item
        /// </summary>
        public double ItemHeight
        {
            get
            {
                return m_ItemHeight;
            }
            set
            {
                if (m_ItemHeight != value)
                {
                    m_ItemHeight = value;
                    if (m_ItemsCanvas != null)
                        m_ItemsCanvas.UpdateFocusItem();
                }
            }
        }

        /// <summary>
        /// Distance between items
        /// </summary>
        public double DistanceBetweenItems
        {
            get
            {
                return m_CarouselPresentation.CarouselProxy.GetDistanceBetweenItems();
            }
        }

        /// <summary>
        /// Distance from the selected item to the carousel upper edge.
        /// </summary>
        public double DistanceFromSelectedItem
        {
            get
            {
                return m_CarouselPresentation.CarouselProxy.GetDistanceFromSelectedItem();
            }
        }

        /// <summary>
        /// Projection (clockwise) of each item to the right - only applicable to a linear carousel.
        /// </summary>
        public double ItemProjection
        {
            get
            {
                return m_CarouselPresentation.CarouselProxy.GetItemProjectionAngle();
            }
        }

        /// <summary>
        /// Scale of each item from the previous one.
        /// </summary>
        public double ItemScale
        {
            get
            {
                return 0.85;
            }
        }

        /// <summary>
        /// Height of the reflection (vertically).
        /// </summary>
        public double ReflectionHeight
        {
            get
            {
                return 0.5;
            }
        }

        /// <summary>
        /// Opacity of the reflection.
        /// </summary>
        public double ReflectionOpacity
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Direction of turn when navigating between pages.
        /// </summary>
        public LpWpfCarouselPresentation.TurnDirection TurnDirection
        {
            get
            {
                return LpWpfCarouselPresentation.TurnDirection.TdfAnticlockwise;
            }
        }

        /// <summary>
        /// Duration of the animation in milliseconds.
        /// </summary>
        public TimeSpan TimeSpan
        {
            get
            {
                return TimeSpan.FromMilliseconds(m_CarouselPresentation.CarouselProxy.GetDuration());
            }
        }

        /// <summary>
        /// Button style of the carousel.
        /// </summary>
        public LpWpfCarouselPresentation.NavigationStyle NavigationStyle
        {
            get
            {
                return m_CarouselPresentation.CarouselProxy.GetNavigationStyle();
            }
        }

        /// <summary>
        /// Gets the current carousel's item background.
        /// This shouldn't be set.
        /// </summary>
        public SolidColorBrush ItemBackground
        {
            get
            {
                return m_ItemBackground;
            }
        }

        /// <summary>
        /// Gets the currently focused item's index
        /// </summary>
        public int ResolvedFocusItem
        {
            get
            {
                return m_FocusItem - ItemStartIndex;
            }
        }

        #region Private Read-only Properties

        /// <summary>
        /// Gets the total number of items that are currently displayed in the carousel.
        /// </summary>
        private int VisibleItemCount
        {
            get
            {
                return m_Items.Count;
            }
        }

        /// <summary>
        /// Gets the index of the first displayed item within the entire item collection.
        /// With example when 3 visible items are being displayed, the values returned are:
        ///     * 0 when focus is on item 0
        ///     * 0 when focus is on item 1
        ///     * 1 when focus is on item 2
        /// </summary>
        private int ItemStartIndex
        {
            get
            {
                // Because VisibleItemCount always equals m_Items.Count, the branch below never
                // runs and the start index stays 0, so ResolvedFocusItem equals the focus index.
                int startIndex = 0;
                if (m_Items.Count != VisibleItemCount)
                {
                    // Midpoint of the visible window, rounded down after subtracting a half: 3
                    // visible items give (1.5 - 0.5) = 1, 4 give (2 - 0.5) truncated to 1.
                    int midpoint = (int)((VisibleItemCount / 2.0) - 0.5);
                    if (FocusItem > midpoint)
                    {
                        startIndex = FocusItem - midpoint;
                    }
                    // Clamps the window so it never runs past the end: with 10 items and 3
                    // visible, the start is capped at 7.
                    if (startIndex > m_Items.Count - VisibleItemCount)
                    {
                        startIndex = m_Items.Count - VisibleItemCount;
                    }
                }
                return startIndex;
            }
        }

        #endregion

        #region Private Read/Write Properties

        /// <summary>
        /// Gets the currently focused element's index, relative to the entire collection of items source (total item count)
        /// </summary>
        private int FocusItem
        {
            get
            {
                return m_FocusItem;
            }
        }

        #endregion

        /// <summary>
        /// Sets the first item that should have the focus
        /// </summary>
        public void SetFocusItemIndex(int iFocusItem)
        {
            m_CarouselPresentation.CarouselProxy.SetFocusItemIndex(iFocusItem);
        }

        /// <summary>
        /// Overriden base virtual method which gets data from the UI implementation (XAML)
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Get a hold of the main container
            m_MainGrid = this.GetTemplateChild("PART_MainGrid") as Grid;
            // GetTemplateChild returns null if the template lacks PART_MainGrid, and this line
            // would then throw.
            m_MainGrid.Background = m_CarouselBackground;
            // Create the "Items Canvas" which contains all the carousel items displayed
            m_ItemsCanvas = new LpWpfCarouselItemsCanvasLine(this);
            m_MainGrid.Children.Add(m_ItemsCanvas);

            // Update navigation buttons and need to be removed and/or added
            UpdateNavigationStyle();
            // Update carousel style which may need an items canvas (with shapes backgrounds, inner items, etc.)
            UpdateItemsCanvas();
            UpdateNavigationButtons();
        }

        /// <summary>
        /// Creates the grid holding the first, previous, next and last navigation buttons if not yet created.
        /// </summary>
        /// <returns>Grid holding the navigation buttons</returns>
        private Grid CreateNavigationButtons()
        {
            if (m_NavButtonsGrid == null)
            {
                LpWpfButtonGloss.CreateButtonsGrid(ref m_NavButtonsGrid, ref m_ButtonFirst, ref m_ButtonPrev, ref m_ButtonNext, ref m_ButtonLast);
                m_ButtonFirst.Click += OnAnimateToFirstButtonClicked;
                m_ButtonPrev.Click += OnAnimateToPrevButtonClicked;
                m_ButtonNext.Click += OnAnimateToNextButtonClicked;
                m_ButtonLast.Click += OnAnimateToLastButtonClicked;
            }

            return m_NavButtonsGrid;
        }

        /// <summary>
        /// Initialise the carousel with the initial focus index from the presentation object
        /// </summary>
        public void InitCarousel()
        {
            // Make sure the size of the control is correct
            ItemWidth = m_CarouselPresentation.CarouselProxy.GetItemWidth();
            ItemHeight = m_CarouselPresentation.CarouselProxy.GetItemHeight();
            // Runs the focus update without animation; it has no effect until the canvas exists
            // and holds enough items for the index.
            UpdateFocusItemIndex(m_CarouselPresentation.CarouselProxy.GetFocusItemIndex(), false);
        }

        /// <summary>
        /// Update the carousel's control items source and update the canvas accordingly - essentially a complete refresh.
        /// </summary>
        public void UpdateCarousel()
        {
            if (m_Loaded && m_MainGrid != null)
            {
                LpWpfICarouselProxy presentationProp = m_CarouselPresentation.CarouselProxy;

                // Update the navigation style (buttons or none)
                UpdateNavigationStyle();
                // Update the carousel style (line, sliding or elliptical)
                UpdateCarouselStyle();
                // Update focus index according to possible changes in itemsSource
                UpdateFocusItemIndex(presentationProp.GetFocusItemIndex(), false);
            }
        }

        /// <summary>
        /// Updates the items source of the carousel
        /// This will internally update the navigation buttons enabled/disabled and updates the items canvas
        /// </summary>
        /// <param name="itemsSource">New items source</param>
        public void UpdateItemsSource(IEnumerable<LpWpfItem> itemsSource)
        {
            bool clearItems = false;
            bool insertItems = false;
            // A null source only clears the items; insertItems stays false, so the insertion loop
            // never enumerates the null source.
            if (itemsSource == null)
            {
                clearItems = true;
            }
            else
            {
                if (m_Items.Count > 0)
                {
                    // Count() enumerates the source once here and again in the loops below, so the
                    // source must yield the same sequence each time it is enumerated.
                    if (m_Items.Count == itemsSource.Count())
                    {
                        int item = 0;
                        foreach (LpWpfItem pageToCheck in itemsSource)
                        {
                            // Items are matched by reference and in order; the first mismatch
                            // discards the whole list and rebuilds it from the new source.
                            if (m_Items[item].UserDesignedItem != pageToCheck)
                            {
                                clearItems = true;
                                insertItems = true;
                                break;
                            }
                            // If we already have an item we can just refresh it
                            if (m_Items[item].ItemLine != null)
                            {
                                m_Items[item].ItemLine.Source = pageToCheck.FrameworkHandle;
                            }
                            item++;
                        }
                    }
                    else
                    {
                        clearItems = true;
                        insertItems = true;
                    }
                }
                else
                {
                    clearItems = false;
                    insertItems = true;
                }
            }

            if (clearItems)
            {
                // First clean up the current items
                m_Items.Clear();
                UpdateItemsCanvas();
                UpdateNavigationButtons();
            }

            if (insertItems)
            {
                foreach (LpWpfItem page in itemsSource)
                {
                    LpWpfCarouselItemInfo newItem = new LpWpfCarouselItemInfo();
                    newItem.UserDesignedItem = page;
                    m_Items.Add(newItem);
                }
                UpdateItemsCanvas();
                UpdateNavigationButtons();
            }
        }

        /// <summary>
        /// Updates the carousel's background brush
        /// </summary>
        /// <param name="brush">New background brush</param>
        private void UpdateCarouselBackground(Brush brush)
        {
            // Before Loaded the brush is only stored; OnApplyTemplate assigns it to the grid.
            m_CarouselBackground = brush;
            if (m_Loaded)
            {
                m_MainGrid.Background = brush;
            }
        }

        /// <summary>
        /// Updates the carousel style with a different items canvas and layout
        /// to either a linear, a sliding or an elliptical carousel.
        /// </summary>
        private void UpdateCarouselStyle()
        {
            if (m_Loaded)
            {
                bool insertItems = true;
                if (m_ItemsCanvas != null)
                {
                    // Check whether the current items canvas matches the carousel style
                    if (CarouselStyle == LpWpfCarouselPresentation.CarouselStyle.CsfSliding)
                    {
                        // The exact type is compared, since each canvas derives from another.
                        insertItems = m_ItemsCanvas.GetType() != typeof(LpWpfCarouselItemsCanvasSliding);
                    }
                    else if (CarouselStyle == LpWpfCarouselPresentation.CarouselStyle.CsfElliptical)
                    {
                        insertItems = m_ItemsCanvas.GetType() != typeof(LpWpfCarouselItemsCanvasEllipse);
                    }
                    else if (CarouselStyle == LpWpfCarouselPresentation.CarouselStyle.CsfArc)
                    {
                        insertItems = m_ItemsCanvas.GetType() != typeof(LpWpfCarouselItemsCanvasArc);
                    }
                    else
                    {
                        insertItems = m_ItemsCanvas.GetType() != typeof(LpWpfCarouselItemsCanvasLine);
                    }

                    // We want a different "build" - so we create a whole new items canvas
                    if (insertItems)
                    {
                        // First clean up the items on canvas
                        ClearItemsCanvas();
                        m_MainGrid.Children.Remove(m_ItemsCanvas);
                        m_MainGrid.UpdateLayout();
                    }
                }

                if (insertItems)
                {
                    if (CarouselStyle == LpWpfCarouselPresentation.CarouselStyle.CsfElliptical)
                    {
                        m_ItemsCanvas = new LpWpfCarouselItemsCanvasEllipse(this);
                    }
                    else if (CarouselStyle == LpWpfCarouselPresentation.CarouselStyle.CsfSliding)
                    {
                        m_ItemsCanvas = new LpWpfCarouselItemsCanvasSliding(this);
                    }
                    else if (CarouselStyle == LpWpfCarouselPresentation.CarouselStyle.CsfArc)
                    {
                        m_ItemsCanvas = new LpWpfCarouselItemsCanvasArc(this);
                    }
                    else
                    {
                        m_ItemsCanvas = new LpWpfCarouselItemsCanvasLine(this);
                    }
                    m_MainGrid.Children.Add(m_ItemsCanvas);
                    // The layout pass gives the new canvas its actual size before the items are
                    // placed and positioned.
                    m_MainGrid.UpdateLayout();
                    // Update the items canvas which will update the items inside the 
                    // content canvas
                    UpdateItemsCanvas();
                }
            }
        }

        /// <summary>
        /// Clears the contents of the items canvas ready to start the items canvas over again
        /// </summary>
        private void ClearItemsCanvas()
        {
            if (m_ItemsCanvas != null)
            {
                // Every child of the canvas is assumed to be a carousel item that AsCarouselItem
                // can convert.
                for (int item = 0; item < m_ItemsCanvas.Children.Count; item++)
                {
                    LpWpfCarouselItem carouselItem = m_ItemsCanvas.AsCarouselItem(item);
                    if (carouselItem.Container != null)
                        carouselItem.Container.Content = null;
                }
                m_ItemsCanvas.Children.Clear();
            }
        }

        /// <summary>
        /// Updates to show the maximum number of elements the canvas can
        /// host at any one time.
        /// </summary>
        private void UpdateItemsCanvas()
        {
            if (m_ItemsCanvas != null)
            {
                ClearItemsCanvas();
                // Insert the items starting from the first displayed one
                int pages = 0;
                int itemsInserted = 0;
                int firstIndex = ItemStartIndex;
                foreach (LpWpfCarouselItemInfo item in m_Items)
                {
                    // A condition that will check when the inserted items
                    // match the target number of items
                    if (itemsInserted == VisibleItemCount)
                        break;
                    if (pages >= firstIndex)
                    {
                        m_ItemsCanvas.InsertElement(item);
                        itemsInserted++;
                    }

                    pages++;
                }
                // Guarantee a re-render of the item
                m_ItemsCanvas.UpdateFocusItem();
            }
        }

        /// <summary>
        /// Updates the available action (or lack of) for the carousel
        /// </summary>
        private void UpdateNavigationStyle()
        {
            if (m_Loaded)
            {
                if (NavigationStyle == LpWpfCarouselPresentation.NavigationStyle.NsfButtons)
                {
                    // Add the buttons
                    if (!m_ButtonsAdded)
                    {
                        if (m_NavButtonsGrid == null)
                        {
                            // CreateNavigationButtons wires the click handlers only once, so
                            // re-adding the grid later does not subscribe them twice.
                            m_NavButtonsGrid = CreateNavigationButtons();
                        }
                        // Row 1 of the main grid holds the buttons, so the template must define at
                        // least two rows.
                        Grid.SetRow(m_NavButtonsGrid, 1);
                        m_MainGrid.Children.Add(m_NavButtonsGrid);
                        m_ButtonsAdded = true;
                        m_MainGrid.UpdateLayout();
                    }
                }
                // Remove the buttons
                else
                {
                    if (m_ButtonsAdded)
                    {
                        m_MainGrid.Children.Remove(m_NavButtonsGrid);
                        m_ButtonsAdded = false;
                        m_MainGrid.UpdateLayout();
                    }
                }
                // Refresh the items canvas
                if (m_ItemsCanvas != null)
                {
                    m_ItemsCanvas.UpdateFocusItem();
                }
            }
        }

        /// <summary>
        /// Updates the carousel's size; usually the renderer's and/or
        /// the navigation buttons need to be resized accordingly.
        /// </summary>
        private void UpdateCarouselSize()
        {
            // Only the grid layout is refreshed here; the canvas is redrawn on every size change.
            if (m_ButtonsAdded)
            {
                m_MainGrid.UpdateLayout();
            }
            // Refresh the items canvas
            if (m_ItemsCanvas != null)
            {
                m_ItemsCanvas.UpdateFocusItem();
            }
        }

        /// <summary>
        /// Updates the navigation buttons with the following settings:
        ///     * Whether the user should be able to go to first
        ///     * Whether the user should be able to go to previous
        ///     * Whether the user should be able to go to next
        ///     * Whether the user should be able to go to last
        /// </summary>
        private void UpdateNavigationButtons()
        {
            if (m_ButtonsAdded)
            {
                bool enableFirst = false;
                bool enablePrev = false;
                bool enableNext = false;
                bool enableLast = false;

                if (m_Items.Count > 0)
                {
                    // A focus of -1 (the initial value) counts as being at the first item, so only
                    // next and last are enabled.
                    if (FocusItem < 1)
                    {
                        enableFirst = false;
                        enablePrev = false;
                        enableNext = true;
                        enableLast = true;
                    }
                    else if (FocusItem >= m_Items.Count - 1)
                    {
                        enableFirst = true;
                        enablePrev = true;
                        enableNext = false;
                        enableLast = false;
                    }
                    else
                    {
                        enableFirst = true;
                        enablePrev = true;
                        enableNext = true;
                        enableLast = true;
                    }
                }
                // With no items, or when the buttons are not shown, the buttons keep or get
                // disabled states; this does nothing unless the buttons have been added.
                m_ButtonFirst.IsEnabled = enableFirst;
                m_ButtonPrev.IsEnabled = enablePrev;
                m_ButtonNext.IsEnabled = enableNext;
                m_ButtonLast.IsEnabled = enableLast;
            }
        }

        /// <summary>
        /// Main entry method to changing the focused item index in a carousel which will
        /// take the passed item index and update the ItemIndex accordingly.
        /// <remarks>
        /// This method along when conjunction with others determine the animation direction
        /// and target element.
        /// </remarks>
        /// </summary>
        /// <param name="newIndex">Item index to set the focus to</param>
        /// <param name="bAnimate">Whether to animate on setting the new item index</param>
        private void UpdateFocusItemIndex(int newIndex, bool bAnimate)
        {
            // Re-selecting the current item does nothing, so no animation replays and the buttons
            // are not refreshed.
            if (newIndex != m_FocusItem)
            {
                // The index must lie within the items already on the canvas, unless the canvas
                // shows only a window of the items, in which case the canvas is rebuilt below.
                if (m_ItemsCanvas != null && (newIndex < m_ItemsCanvas.Children.Count || VisibleItemCount != m_Items.Count))
                {
                    // Negative indices, such as AnimateToPrev from item 0, are ignored here, but
                    // the caller still passes them on to the proxy afterwards.
                    if (newIndex >= 0)
                    {
                        // Existing canvas item's focused index
                        int prevIndex = m_FocusItem;
                        // Update the target item with newIndex and set the current item accordingly
                        m_FocusItem = newIndex;
                        // The focus field is set before UpdateHandlers and UpdateItemsCanvas so
                        // that ItemStartIndex and the canvas both see the new index.
                        m_ItemsCanvas.UpdateHandlers(newIndex, prevIndex);
                        // Update items canvas if needed (in case new items are supposed to be inserted
                        if (VisibleItemCount != m_Items.Count && newIndex != prevIndex)
                        {
                            UpdateItemsCanvas();
                        }
                        // Animate or re-render immediately
                        if (bAnimate)
                        {
                            // A higher index turns clockwise and a lower one anticlockwise; the
                            // TurnDirection property is not consulted.
                            if (prevIndex < m_FocusItem)
                                m_ItemsCanvas.AnimateToFocusItem(LpWpfCarouselPresentation.TurnDirection.TdfClockwise);
                            else
                                m_ItemsCanvas.AnimateToFocusItem(LpWpfCarouselPresentation.TurnDirection.TdfAnticlockwise);
                        }
                        else
                        {
                            m_ItemsCanvas.UpdateFocusItem();
                        }
                        // Update the buttons
                        UpdateNavigationButtons();
                    }
                }
            }
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the first element in the collection
        /// </summary>
        public void AnimateToFirst()
        {
            UpdateFocusItemIndex(0, true);
            // The proxy is always updated after the local focus change, even when that change was
            // rejected as out of range.
            SetFocusItemIndex(0);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the first element in the collection
        /// </summary>
        public void JumpToFirst()
        {
            UpdateFocusItemIndex(0, false);
            SetFocusItemIndex(0);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the last element in the collection
        /// </summary>
        public void AnimateToLast()
        {
            // On an empty list this gives -1, which UpdateFocusItemIndex rejects but
            // SetFocusItemIndex still receives.
            int itemIndex = m_Items.Count - 1;
            UpdateFocusItemIndex(itemIndex, true);
            SetFocusItemIndex(itemIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the last element in the collection
        /// </summary>
        public void JumpToLast()
        {
            int itemIndex = m_Items.Count - 1;
            UpdateFocusItemIndex(itemIndex, false);
            SetFocusItemIndex(itemIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the next element in the collection based on the current
        /// item index value.
        /// </summary>
        public void AnimateToNext()
        {
            // Starts from -1 when nothing is focused yet, so the first Next moves to item 0.
            int itemIndex = FocusItem + 1;
            UpdateFocusItemIndex(itemIndex, true);
            SetFocusItemIndex(itemIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the next element in the collection based on the current
        /// item index value.
        /// </summary>
        public void JumpToNext()
        {
            int itemIndex = FocusItem + 1;
            UpdateFocusItemIndex(itemIndex, false);
            SetFocusItemIndex(itemIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the previous element in the collection based on the current
        /// item index value
        /// </summary>
        public void AnimateToPrev()
        {
            int itemIndex = FocusItem - 1;
            UpdateFocusItemIndex(itemIndex, true);
            SetFocusItemIndex(itemIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the previous element in the collection based on the current
        /// item index value
        /// </summary>
        public void JumpToPrev()
        {
            int itemIndex = FocusItem - 1;
            UpdateFocusItemIndex(itemIndex, false);
            SetFocusItemIndex(itemIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the specified element in the collection, animating to the desired index.
        /// </summary>
        public void AnimateTo(int iIndex)
        {
            UpdateFocusItemIndex(iIndex, true);
            SetFocusItemIndex(iIndex);
        }

        /// <summary>
        /// Public facade method to set the carousel item's index to
        /// the specified element in the collection without animating.
        /// </summary>
        public void JumpTo(int iIndex)
        {
            UpdateFocusItemIndex(iIndex, false);
            SetFocusItemIndex(iIndex);
        }

        /// <summary>
        /// Eventhandler called when the UI control has loaded.
        /// </summary>
        private void OnControlLoaded(object pSender, RoutedEventArgs pEventArgs)
        {
            // Set a flag indicating that the control has been fully loaded
            m_Loaded = true;
            // Update the carousel which will internally update the components of the carousels (like buttons, etc.)
            UpdateCarousel();
        }

        /// <summary>
        /// Eventhandler called when the user control size changes because of user resizing.
        /// </summary>
        private void OnControlSizeChanged(object pSender, SizeChangedEventArgs pEventArgs)
        {
            // Update the carousel size which will internally refresh the items canvas
            UpdateCarouselSize();
        }

        /// <summary>
        /// Event handler for mouse click event over the first navigation button.
        /// </summary>
        private void OnAnimateToFirstButtonClicked(object pSender, RoutedEventArgs pEventArgs)
        {
            AnimateToFirst();
        }

        /// <summary>
        /// Event handler for mouse click event over the previous navigation button.
        /// </summary>
        private void OnAnimateToPrevButtonClicked(object pSender, RoutedEventArgs pEventArgs)
        {
            AnimateToPrev();
        }

        /// <summary>
        /// Event handler for mouse click event over the next navigation button.
        /// </summary>
        private void OnAnimateToNextButtonClicked(object pSender, RoutedEventArgs pEventArgs)
        {
            AnimateToNext();
        }

        /// <summary>
        /// Event handler for mouse click event over the last navigation button.
        /// </summary>
        private void OnAnimateToLastButtonClicked(object pSender, RoutedEventArgs pEventArgs)
        {
            AnimateToLast();
        }

    }

}
