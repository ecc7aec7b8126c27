/*
 * Drives page turning in a book control. A single number X, the fold position on one odd page, is
 * animated or dragged, and each change reshapes that page and its facing even page. Storyboards
 * animate X through the X dependency property, whose change callback redraws the page while a
 * flip, roll or drag is running. NextOddPage marks the odd page that turns next, and pages below
 * it are kept fully turned. m_StoryboardState records the current motion, so completion handlers
 * know where to snap the page and what to start next.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Threading;

namespace DALTAVO.Book
{
    /// <summary>
    /// Owns one reused storyboard, the drag state and a double-click timer for the book control
    /// passed to the constructor.
    /// </summary>
    public class LpWpfBookNavigationManager : DependencyObject
    {
        /// <summary>
        /// Math.Sin, Math.Cos and Math.Tan take radians, so every angle in degrees is multiplied by
        /// this.
        /// </summary>
        static private double DEGREE_TO_RAD = Math.PI / 180;

        /// <summary>
        /// Default duration of one flip, and also the window in which a second press counts as a
        /// double click.
        /// </summary>
        static private TimeSpan TIMESPAN_ANIMATION_FLIP   = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Fixed duration of the roll animation, independent of the control's TimeSpan.
        /// </summary>
        static private TimeSpan TIMESPAN_ANIMATION_ROLL   = TimeSpan.FromMilliseconds(300);
        static private TimeSpan INTERNAL_ANIMATION_START = TimeSpan.FromMilliseconds(0);

        /// <summary>
        /// Registered as a dependency property so a DoubleAnimation can target it by PropertyPath
        /// "X"; it defaults to 0 and every change runs OnXPropertyChanged.
        /// </summary>
        static public readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(Double), typeof(LpWpfBookNavigationManager), new PropertyMetadata(0d, OnXPropertyChanged));

        public LpWpfBookNavigationManager(LpWpfBookControl bookControl)
        {
            m_BookControl = bookControl;

            m_DoubleClickTimer = new DispatcherTimer();
            // A second press within 500 ms is a double click; otherwise the tick decides whether
            // the press becomes a drag.
            m_DoubleClickTimer.Interval = TIMESPAN_ANIMATION_FLIP;
            m_DoubleClickTimer.Tick += OnDoubleClickTimerTick;
        }

        public double X
        {
            set { SetValue(XProperty, value); }
            get { return (double)GetValue(XProperty); }
        }

        static private void OnXPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs pEventArgs)
        {
            LpWpfBookNavigationManager lpBookNavigationManager = d as LpWpfBookNavigationManager;

            if (lpBookNavigationManager != null)
            {
                lpBookNavigationManager.UpdateX();
            }
        }

        /// <summary>
        /// Reading this property has side effects: it stops and empties the existing storyboard, or
        /// creates it on first use, so callers always receive an empty storyboard.
        /// </summary>
        internal Storyboard PreparedStoryboard
        {
            get 
            {
                if (m_Storyboard != null)
                {
                    m_Storyboard.Stop();
                    m_Storyboard.Children.Clear();
                }
                else
                {
                    m_Storyboard = new Storyboard();
                    // HoldEnd keeps X at the animation's end value after completion until the
                    // storyboard is stopped again.
                    m_Storyboard.FillBehavior = FillBehavior.HoldEnd;

                    // Subscribed only when the storyboard is created, because the same instance is
                    // reused for every flip and roll.
                    m_Storyboard.Completed += OnStoryboardCompleted;
                }

                return m_Storyboard;
            }
        }

        /// <summary>
        /// The odd page that turns next; when the book is at rest it equals CurrentOddPage + 2, and
        /// every odd page below it sits at x1 = 0.
        /// </summary>
        private int NextOddPage
        {
            set { m_NextOddPage = value; }
            get {return m_NextOddPage; }
        }

        /// <summary>
        /// Places odd page oddPageIndex and its facing even page for fold position x1, from 0
        /// (fully turned) to PageWidth (flat). It sets rotation, translation, clip points, the dark
        /// strip and the shadow polygon.
        /// </summary>
        private void UpdateScene(int oddPageIndex, double x1)
        {
            // Ignores index 0 or less, for example the -1 start in UpdateCurrentOddPage, and
            // indexes past the last item, so the even page oddPageIndex - 1 always exists.
            if (oddPageIndex <= 0 || oddPageIndex > m_BookControl.ItemCount - 1)
            {
                return;
            }

            LpWpfBookPageInfo oddPageInfo = m_BookControl.GetPageInfo(oddPageIndex);

            // Segments 1 to 3 of the odd page's clip figure and segments 2 to 4 of the even page's
            // clip figure are moved here; both figures must have at least that many segments.
            LineSegment lineSegment0 = oddPageInfo.ClipArea.Figures[0].Segments[1] as LineSegment;
            LineSegment lineSegment1 = oddPageInfo.ClipArea.Figures[0].Segments[2] as LineSegment;
            LineSegment lineSegment2 = oddPageInfo.ClipArea.Figures[0].Segments[3] as LineSegment;

            RotateTransform rotateTransform   = oddPageInfo.Rotate;
            TranslateTransform translateTransform = oddPageInfo.Translate;
            RotateTransform rotateTransformDarkRect = oddPageInfo.DarkRectRotate;
            TranslateTransform translateTransformDarkRect = oddPageInfo.DarkRectTranslate;

            LpWpfBookPageInfo evenPageInfo = m_BookControl.GetPageInfo(oddPageIndex - 1);

            LineSegment lineSegment3 = evenPageInfo.ClipArea.Figures[0].Segments[2] as LineSegment;
            LineSegment lineSegment4 = evenPageInfo.ClipArea.Figures[0].Segments[3] as LineSegment;
            LineSegment lineSegment5 = evenPageInfo.ClipArea.Figures[0].Segments[4] as LineSegment;

            Polygon shadowEvenPage = m_BookControl.m_ShadowOnEvenPage;

            // The rotation grows linearly with x1: with PageWidth 400, x1 = 200 gives 45 degrees,
            // and x1 = 400 gives 90.
            double rotateAngle = 90.0 / m_BookControl.PageWidth * x1;

            lineSegment3.Point = new Point(x1, m_BookControl.PageHeight);

            PointCollection shadowPoints = new PointCollection();
            shadowPoints.Add(new Point(x1, m_BookControl.PageHeight));
            shadowPoints.Add(new Point(Math.Min(x1 + 30, m_BookControl.PageWidth), m_BookControl.PageHeight));

            double sin       = Math.Sin(rotateAngle * DEGREE_TO_RAD);
            double cos       = Math.Cos(rotateAngle * DEGREE_TO_RAD);

            rotateTransform.Angle = rotateAngle;
            // Example with PageWidth 400 and x1 = 200: X = 400 + 200 - 0.7071 * 200 ≈ 458.6 and Y
            // ≈ -141.4. At x1 = 0 both are 0.
            translateTransform.X  = m_BookControl.PageWidth + x1 - cos * (m_BookControl.PageWidth - x1);
            translateTransform.Y  = -1 * sin * (m_BookControl.PageWidth - x1);

            // D is the height the fold line reaches above the bottom edge. With PageWidth 400, x1
            // = 200 and 45 degrees, D = (200 + 141.4) / 0.7071 ≈ 482.8. At x1 = 0 the divisor is
            // cos 90°, so D is very large and the first branch runs.
            double D = (m_BookControl.PageWidth - x1 + cos * (m_BookControl.PageWidth - x1)) / Math.Cos((90 - rotateAngle)  * DEGREE_TO_RAD);

            // When D is at least PageHeight, the fold leaves through the top edge, so the top-edge
            // crossings P1 and P2 are computed. Otherwise it leaves through the side at height
            // PageHeight - D.
            if (D >= m_BookControl.PageHeight)
            {
                // K is how high the turned page's far corner reaches. Example with PageWidth 400,
                // PageHeight 600 and x1 = 100 (22.5 degrees): K ≈ 114.8 + 554.3 = 669.1, which
                // exceeds 600.
                double K  = sin * (m_BookControl.PageWidth - x1) + Math.Sin((90 - rotateAngle) * DEGREE_TO_RAD) * m_BookControl.PageHeight;
                double P1 = 0d; double P2 = 0d;

                if (K > m_BookControl.PageHeight)
                {
                    // Continuing that example: P1 ≈ 69.1 / 0.3827 ≈ 180.6.
                    P1 = (K - m_BookControl.PageHeight)/ Math.Sin(rotateAngle * DEGREE_TO_RAD);
                    P2 = x1 - cos * (m_BookControl.PageWidth - x1) + Math.Cos((90 - rotateAngle) * DEGREE_TO_RAD) * m_BookControl.PageHeight +
                        (K - m_BookControl.PageHeight)/Math.Tan(rotateAngle * DEGREE_TO_RAD);
                }
                else
                {
                    // At x1 = 0, K equals PageHeight exactly, so this branch puts P1 at the full
                    // page width and P2 at 0.
                    P1 = m_BookControl.PageWidth;
                    P2 = 0.0;
                }
                lineSegment0.Point   = new Point(0, 0); 
                lineSegment1.Point   = new Point(P1, 0);

                // With P1 = PageWidth and x1 = 0 the divisor is 0. Math.Atan of +Infinity is 90
                // degrees, so alpha becomes 0 rather than failing.
                double alpha = 90 - 180.0/Math.PI * Math.Atan(m_BookControl.PageHeight/(m_BookControl.PageWidth - x1 - P1));                

                rotateTransformDarkRect.Angle = -1 * alpha;

                double rollWidth     = m_BookControl.RollWidth;

                // Moves the dark strip 20 units back across the fold and by RollWidth along it,
                // using the rotated axes given by alpha.
                translateTransformDarkRect.X = P1 - 20 * Math.Cos(alpha * DEGREE_TO_RAD) - rollWidth * Math.Cos((90 - alpha) * DEGREE_TO_RAD);
                translateTransformDarkRect.Y = 20 * Math.Sin(alpha * DEGREE_TO_RAD) - rollWidth * Math.Sin((90 - alpha) * DEGREE_TO_RAD);

                lineSegment4.Point = new Point(P2, 0);
                lineSegment5.Point = new Point(P2, 0);

                shadowPoints.Add(new Point(Math.Min(P2 + 10, m_BookControl.PageWidth), 0));
                shadowPoints.Add(new Point(P2, 0));
            }
            else
            {
                // Fold exits through the side: both odd-page clip points collapse to height
                // PageHeight - D; with the 45-degree example that is ≈ 117.2.
                lineSegment0.Point = new Point(0, m_BookControl.PageHeight - D); 
                lineSegment1.Point = new Point(0, m_BookControl.PageHeight - D);

                // P3 is where the fold crosses the even page's right edge. In the 45-degree
                // example: 600 - 141.4 - 341.4 ≈ 117.2, which matches PageHeight - D.
                double P3 = m_BookControl.PageHeight - sin * (m_BookControl.PageWidth - x1) - (m_BookControl.PageWidth - (x1 - cos * (m_BookControl.PageWidth - x1))) * Math.Tan((90 - rotateAngle) * DEGREE_TO_RAD);

                lineSegment4.Point = new Point(m_BookControl.PageWidth, P3); 
                lineSegment5.Point = new Point(m_BookControl.PageWidth, 0);

                shadowPoints.Add(new Point(m_BookControl.PageWidth, P3));
                // The same point is added twice so the shadow polygon has four points in both
                // branches.
                shadowPoints.Add(new Point(m_BookControl.PageWidth, P3));

                double alpha;
                
                // Avoids dividing by zero when x1 equals PageWidth; there D is 0 and the page lies
                // flat.
                if (x1 != m_BookControl.PageWidth)
                {
                    alpha = 90 - 180.0 / Math.PI * Math.Atan(D / (m_BookControl.PageWidth - x1));
                }
                else
                {
                    alpha = 0d;
                }

                rotateTransformDarkRect.Angle = -1 * alpha;
                translateTransformDarkRect.X = -20 * Math.Cos(alpha * DEGREE_TO_RAD);
                translateTransformDarkRect.Y = m_BookControl.PageHeight - D + 20 * Math.Sin(alpha * DEGREE_TO_RAD);
            }

            lineSegment2.Point = new Point(m_BookControl.PageWidth - x1, m_BookControl.PageHeight);
            shadowEvenPage.Points = shadowPoints;

            // Fades the shadow in over the last 15 units of a turn; for example, x1 = 6 gives
            // opacity 0.25 * 0.4 = 0.1.
            if (x1 < 15)
            {
                shadowEvenPage.Opacity = 0.25 * (x1 / 15.0);
            }
            else
            {
                shadowEvenPage.Opacity = 0.25;
            }
        }

        private void UpdateX()
        {
            // Changes of X while Stopped move no page, for example those made when the storyboard
            // is stopped and cleared.
            if (m_StoryboardState != StoryboardState.Stopped)
            {
                UpdateScene(NextOddPage, X);
            }
        }

        /// <summary>
        /// Jumps without animation so that NextOddPage ends at CurrentOddPage + 2. It lays every
        /// odd page passed over flat or fully turned, then starts the roll on the new NextOddPage.
        /// </summary>
        public void UpdateCurrentOddPage()
        {
            HideRoll();

            if (NextOddPage < m_BookControl.CurrentOddPage + 2)
            {
                // Going forward, each page passed is fully turned. Example: NextOddPage 3 and
                // CurrentOddPage 5 turn pages 3, 5 and 7, leaving NextOddPage at 9.
                while (NextOddPage < m_BookControl.CurrentOddPage + 2)
                {
                    UpdateScene(NextOddPage, 0);
                    NextOddPage = NextOddPage + 2;
                }
            }
            else if (NextOddPage > m_BookControl.CurrentOddPage + 2)
            {
                // Going back, the index is decremented before the update. Example: NextOddPage 9
                // and CurrentOddPage 3 lay pages 7 and 5 flat.
                while (NextOddPage > m_BookControl.CurrentOddPage + 2)
                {
                    NextOddPage = NextOddPage - 2;
                    UpdateScene(NextOddPage, m_BookControl.PageWidth);
                }
            }
            else
            {
                // Already on target: starting at -1, which UpdateScene skips, this re-applies x1 =
                // 0 to every odd page from 1 upward and ends back at CurrentOddPage + 2.
                NextOddPage = -1;

                while (NextOddPage < m_BookControl.CurrentOddPage + 2)
                {
                    UpdateScene(NextOddPage, 0);
                    NextOddPage = NextOddPage + 2;
                }
            }

            AnimateShowRoll();
        }

        private void AnimatePageFlip(StoryboardState storyboardState)
        {
            // Getting the property stops any running animation before a new one is added.
            Storyboard storyboard = PreparedStoryboard;

            double start = 0;
            double end   = 0;

            // Forward starts where the roll rests and turns the page fully. Backward takes a
            // turned page back to flat. The roll curls a flat page in by RollWidth.
            if (storyboardState == StoryboardState.GoingForward)
            {
                start = m_BookControl.PageWidth - m_BookControl.RollWidth;
                end   = 0;
            }
            else if (storyboardState == StoryboardState.GoingBackward)
            {
                start = 0;
                end   = m_BookControl.PageWidth;
            }
            else if (storyboardState == StoryboardState.ShowingRoll)
            {
                start = m_BookControl.PageWidth;
                end   = m_BookControl.PageWidth - m_BookControl.RollWidth;
            }

            // Set before Begin so that UpdateX redraws on every animated change of X.
            m_StoryboardState = storyboardState;

            // No animation starts when the two ends coincide, for example when RollWidth equals
            // PageWidth for a forward flip.
            if (start != end)
            {
                DoubleAnimation animation = LpAnimation.DoubleAnimation(this, new PropertyPath("X"), start, end, INTERNAL_ANIMATION_START, m_TimeSpan);
                storyboard.Children.Add(animation);

                storyboard.Begin();
            }
        }

        /// <summary>
        /// Starts an animated flip toward CurrentOddPage; OnStoryboardCompleted chains the
        /// remaining flips.
        /// </summary>
        public void AnimateToCurrentOddPage()
        {
            m_TimeSpan = m_BookControl.TimeSpan;

            if (NextOddPage < m_BookControl.CurrentOddPage + 2)
            {
                // Snaps any running motion to its end first, so the new flip starts from a settled
                // page.
                if (m_StoryboardState != StoryboardState.Stopped)
                {
                    DoStoryboardCompleted();
                }

                // Splits the control's duration by the index distance. Example: 600 ms with
                // NextOddPage 3, CurrentOddPage 9 and a large limit gives 6, so each flip takes
                // 100 ms. A distance of 0 or less keeps the full duration.
                int pagesToFlip = Math.Min(m_BookControl.MaxPageFlipsAnimate, m_BookControl.CurrentOddPage - NextOddPage);

                if (pagesToFlip > 0)
                {
                    m_TimeSpan = TimeSpan.FromMilliseconds(m_TimeSpan.TotalMilliseconds/pagesToFlip);
                }

                AnimatePageFlip(StoryboardState.GoingForward);
            }
            else if (NextOddPage > m_BookControl.CurrentOddPage + 2)
            {
                if (m_StoryboardState != StoryboardState.Stopped)
                {
                    DoStoryboardCompleted();
                }

                // Example: NextOddPage 11 and CurrentOddPage 3 give 11 - 3 - 4 = 4.
                int pagesToFlip = Math.Min(m_BookControl.MaxPageFlipsAnimate, NextOddPage - m_BookControl.CurrentOddPage - 4);

                if (pagesToFlip > 0)
                {
                    m_TimeSpan = TimeSpan.FromMilliseconds(m_TimeSpan.TotalMilliseconds / pagesToFlip);
                }

                // The roll sits on NextOddPage, so it is flattened before the previous page,
                // NextOddPage - 2, is turned back.
                HideRoll();
                NextOddPage = NextOddPage - 2;
                AnimatePageFlip(StoryboardState.GoingBackward);
            }
        }

        /// <summary>
        /// Also used to end a flip or drag: it settles the current motion, then curls NextOddPage
        /// in over a fixed 300 ms when RollWidth is positive.
        /// </summary>
        public void AnimateShowRoll()
        {
            if (m_StoryboardState != StoryboardState.Stopped)
            {
                DoStoryboardCompleted();
            }

            if (m_BookControl.RollWidth > 0)
            {
                m_TimeSpan = TIMESPAN_ANIMATION_ROLL;
                AnimatePageFlip(StoryboardState.ShowingRoll);
            }
        }

        /// <summary>
        /// Lays NextOddPage flat to remove its roll; nothing is done when no roll is configured.
        /// </summary>
        private void HideRoll()
        {
            if (m_BookControl.RollWidth > 0)
            {
                UpdateScene(NextOddPage, m_BookControl.PageWidth);
            }
        }

        /// <summary>
        /// Puts NextOddPage at the end value of the current animation state and marks the motion
        /// Stopped. The manual drag states have no case and are only stopped.
        /// </summary>
        public void DoStoryboardCompleted()
        {
            switch (m_StoryboardState)
            {
                case StoryboardState.GoingForward:
                    UpdateScene(NextOddPage, 0);
                                break;
                                
                case StoryboardState.GoingBackward:
                    UpdateScene(NextOddPage, m_BookControl.PageWidth);
                                break;
                                
                case StoryboardState.ShowingRoll:
                    UpdateScene(NextOddPage, m_BookControl.PageWidth - m_BookControl.RollWidth);
                                break;
            }
            m_StoryboardState = StoryboardState.Stopped;
        }

        /// <summary>
        /// Runs when a flip or roll animation ends and decides the next step: another flip, an
        /// instant jump once the flip limit is reached, or the roll.
        /// </summary>
        private void OnStoryboardCompleted(object pSender, EventArgs pEventArgs)
        {
            Boolean showRoll = true;

            if (NextOddPage < m_BookControl.CurrentOddPage + 2)
            {
                DoStoryboardCompleted();

                NextOddPage = NextOddPage + 2;


                // Still short of the target: another forward flip follows unless the count, which
                // grows by 2 per flip like the page indexes, has reached MaxPageFlipsAnimate. In
                // that case the rest is jumped, and that jump shows the roll itself.
                if (NextOddPage < m_BookControl.CurrentOddPage + 2)
                {
                    showRoll = false;

                    m_PagesFlipAnimated = m_PagesFlipAnimated + 2;

                    if (m_PagesFlipAnimated < m_BookControl.MaxPageFlipsAnimate)
                    {
                        AnimatePageFlip(StoryboardState.GoingForward);
                    }
                    else
                    {
                        UpdateCurrentOddPage();
                        m_PagesFlipAnimated = 0;
                    }
                }
                else
                {
                    m_PagesFlipAnimated = 0;
                }
            }
            else if (NextOddPage > m_BookControl.CurrentOddPage + 2)
            {
                // A backward flip has finished. The next page down is turned back, or the rest is
                // jumped once the limit is hit.
                DoStoryboardCompleted();
                NextOddPage = NextOddPage - 2;
                showRoll = false;

                m_PagesFlipAnimated = m_PagesFlipAnimated + 2;

                if (m_PagesFlipAnimated < m_BookControl.MaxPageFlipsAnimate)
                {
                    AnimatePageFlip(StoryboardState.GoingBackward);
                }
                else
                {
                    UpdateCurrentOddPage();
                    m_PagesFlipAnimated = 0;
                }
            }
            else
            {
                m_PagesFlipAnimated = 0;
            }

            // Starts the roll after the last flip. When the roll itself has just finished, it only
            // settles the roll, so the roll does not restart forever.
            if (showRoll)
            {
                if (m_StoryboardState != StoryboardState.ShowingRoll)
                {
                    AnimateShowRoll();
                }
                else
                {
                    DoStoryboardCompleted();
                }
            }
        }

        private void OnDoubleClickTimerTick(object pSender, EventArgs pEventArgs)
        {
            // The tick only acts while a first press is pending; a second press would already have
            // stopped the timer.
            if (m_SingleClick)
            {
                m_DoubleClickTimer.Stop();
                m_SingleClick = false;
                // A press already released before the tick was a plain click, not a drag.
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    OnOddPageMouseLeftButtonSingleClick(m_OriginalSender, m_OriginalArgs);
                }
            }
        }

        /// <summary>
        /// A second press within the timer interval (the flip duration) counts as a double click;
        /// otherwise, if the button is still held, the tick replays the stored first press as a
        /// single click that starts a drag.
        /// </summary>
        public void OnOddPageMouseLeftButtonDown(object pSender, MouseButtonEventArgs pEventArgs)
        {
            // First press: it is remembered so the timer tick can replay it as a single click.
            if (!m_SingleClick)
            {
                m_SingleClick = true;

                m_DoubleClickTimer.Start();

                m_OriginalSender = pSender;
                m_OriginalArgs = pEventArgs;
            }
            else
            {
                m_DoubleClickTimer.Stop();
                m_SingleClick = false;

                // Clears the stored press so a later tick cannot replay it.
                m_OriginalSender = null;
                m_OriginalArgs = null;

                OnOddPageMouseLeftButtonDoubleClick(pSender, pEventArgs);
            }
        }

        public void OnOddPageMouseLeftButtonDoubleClick(object pSender, MouseButtonEventArgs pEventArgs)
        {
            // Double clicks are ignored while any flip, roll or drag is in progress.
            if (m_StoryboardState == StoryboardState.Stopped)
            {
                // Clicking inside the element that holds NextOddPage turns forward; clicking
                // elsewhere, or past the last item, turns back.
                Boolean isVisualParent = LpWpfApplication.IsVisualParent(m_BookControl.GetPageParent(NextOddPage), pSender as UIElement);

                if ((NextOddPage < m_BookControl.ItemCount) && isVisualParent)
                {
                    m_BookControl.AnimateToNext();
                }
                else
                {
                    m_BookControl.AnimateToPrev();
                }
            }
        }

        public void OnOddPageMouseLeftButtonSingleClick(object pSender, MouseButtonEventArgs pEventArgs)
        {
            if (m_StoryboardState == StoryboardState.Stopped)
            {
                (pSender as UIElement).CaptureMouse();

                m_IsTracking = true;
                // Drag deltas are measured from this canvas X position.
                m_PreviousMouseMovePosition = pEventArgs.GetPosition(m_BookControl.BookCanvas).X;

                Boolean isVisualParent = LpWpfApplication.IsVisualParent(m_BookControl.GetPageParent(NextOddPage), pSender as UIElement);

                if ((NextOddPage < m_BookControl.ItemCount) && isVisualParent)
                {
                    m_StoryboardState = StoryboardState.ManualForward;
                }
                else
                {
                    m_StoryboardState = StoryboardState.ManualBackward;

                    // Removes the roll from NextOddPage only when that index is still a real page.
                    if (NextOddPage <= m_BookControl.ItemCount - 1)
                    {
                        HideRoll();
                    }
                }
            }
        }

        public void OnOddPageMouseMove(object pSender, MouseEventArgs pEventArgs)
        {
            if (m_IsTracking)
            {
                double x1Delta = pEventArgs.GetPosition(m_BookControl.BookCanvas).X - m_PreviousMouseMovePosition;

                if (m_StoryboardState == StoryboardState.ManualForward)
                {
                    // A forward drag starts from where the roll rests. Example: PageWidth 400 and
                    // RollWidth 40; dragging 150 to the left gives x1 = 210.
                    double x1 = (m_BookControl.PageWidth - m_BookControl.RollWidth) + x1Delta;

                    // Keeps x1 between 0.1 and PageWidth.
                    x1 = Math.Min(m_BookControl.PageWidth, Math.Max(0.1, x1));

                    UpdateScene(NextOddPage, x1);
                }
                else if (m_StoryboardState == StoryboardState.ManualBackward)
                {
                    // A backward drag pulls the last turned page, NextOddPage - 2, from 0 by the
                    // distance dragged to the right.
                    double x1 = x1Delta;

                    x1 = Math.Min(m_BookControl.PageWidth, Math.Max(0.1, x1));
                    UpdateScene(NextOddPage - 2, x1);
                }
            }
        }

        public void OnOddPageMouseLeftButtonUp(object pSender, MouseButtonEventArgs pEventArgs)
        {
            if (m_IsTracking)
            {
                (pSender as UIElement).ReleaseMouseCapture();

                m_IsTracking = false;

                double mouseX = pEventArgs.GetPosition(m_BookControl.BookCanvas).X;

                if (m_StoryboardState == StoryboardState.ManualForward)
                {
                    // Releasing left of the even page's left edge completes the turn and moves
                    // focus two pages on. Otherwise the page is left for the roll animation to
                    // reset.
                    if (mouseX < m_BookControl.EvenPageLeft)
                    {
                        UpdateScene(NextOddPage, 0);
                        NextOddPage = NextOddPage + 2;
                        m_BookControl.SetFocusItemIndex(m_BookControl.CurrentOddPage + 2);
                    }

                    // After the last page there is no page to curl, so the motion simply stops.
                    if (NextOddPage <= m_BookControl.ItemCount - 1)
                    {
                        AnimateShowRoll();
                    }
                    else
                    {
                        m_StoryboardState = StoryboardState.Stopped;
                    }
                }
                else if (m_StoryboardState == StoryboardState.ManualBackward)
                {
                    // Releasing right of the even page's left edge completes the backward turn;
                    // otherwise the page snaps back to fully turned.
                    if (mouseX > m_BookControl.EvenPageLeft)
                    {
                        UpdateScene(NextOddPage-2, m_BookControl.PageWidth);
                        NextOddPage = NextOddPage - 2;
                        m_BookControl.SetFocusItemIndex(m_BookControl.CurrentOddPage - 2);
                    }
                    else
                    {
                        UpdateScene(NextOddPage - 2, 0);
                    }

                    AnimateShowRoll();
                }
            }
        }

        public void OnOddPageMouseEnter(object pSender, MouseEventArgs pEventArgs)
        {
            (pSender as Rectangle).Fill = m_BookControl.RollMouseEnterBrush;
        }

        public void OnOddPageMouseLeave(object pSender, MouseEventArgs pEventArgs)
        {
            (pSender as Rectangle).Fill = m_BookControl.TransparentBrush;
        }

        /// <summary>
        /// Mouse-drag state: the canvas X where the drag began and whether a drag is active.
        /// </summary>
        LpWpfBookControl m_BookControl;
        double m_PreviousMouseMovePosition;
        bool m_IsTracking;

        private DispatcherTimer m_DoubleClickTimer;
        /// <summary>
        /// True between a first press and either the timer tick or a second press; the stored
        /// sender and args are replayed on the tick.
        /// </summary>
        private Boolean m_SingleClick;
        private Object m_OriginalSender;
        private MouseButtonEventArgs m_OriginalArgs;

        /// <summary>
        /// Starts at 1, the first odd page.
        /// </summary>
        private int      m_NextOddPage = 1;
        private Storyboard m_Storyboard;

        /// <summary>
        /// Defaults to Stopped, the enum's first value.
        /// </summary>
        private StoryboardState  m_StoryboardState;

        /// <summary>
        /// Counts page indexes flipped in the current chain, 2 per flip; it is reset to 0 when the
        /// chain ends or is jumped.
        /// </summary>
        private int m_PagesFlipAnimated;

        /// <summary>
        /// Duration for the next AnimatePageFlip; it is set before each flip or roll.
        /// </summary>
        private TimeSpan  m_TimeSpan = TIMESPAN_ANIMATION_FLIP;

        /// <summary>
        /// Only the mouse handlers set the two manual states; AnimatePageFlip receives only the
        /// three animated ones.
        /// </summary>
        private enum StoryboardState
        {
            Stopped,
            GoingForward,
            GoingBackward,
            ShowingRoll,
            ManualForward,
            ManualBackward
        };
    }
}
