/*
 * Hosts the horizontal strip of spread thumbnails and scrolls it when the pointer nears an edge.
 * InitThumbsControl rebuilds one thumb per pair of pages, replaces the scroll timer and calls
 * ShowThumbs, which fades the strip in and enables hit testing only for the thumb navigation
 * styles. Mouse enter and move record the pointer's X and start a 20 ms timer. Each tick shifts
 * the strip's Left to reveal more thumbs on the side the pointer is near, by a step that grows
 * with the pointer's depth in the edge zone. The timer stops at either scroll limit or when the
 * pointer is outside both zones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Threading;

namespace DALTAVO.Book
{
    public class LpWpfBookPageThumbsControl : Canvas
    {
        static private TimeSpan INTERNAL_ANIMATION_TIMESPAN = TimeSpan.FromMilliseconds(300);
        static private TimeSpan INTERNAL_ANIMATION_START = TimeSpan.FromMilliseconds(0);

        /// <summary>
        /// Pointer X is measured against the book canvas, not this strip, whose own coordinates
        /// shift as its Left changes while scrolling.
        /// </summary>
        private double m_CurrentMouseX;
        private LpWpfBookControl m_BookControl;
        private Storyboard m_StoryboardOpenPageThumbs;
        /// <summary>
        /// Created by InitThumbsControl only when the book has items; the mouse handlers start it
        /// and the tick handler stops it.
        /// </summary>
        private DispatcherTimer m_Timer;
        public LpWpfBookPageThumbsControl(LpWpfBookControl book)
        {
            m_BookControl = book;
            // Initialize the ui and its child elements.
            this.Name = "PART_ThumbControl";
            // Starts invisible and ignoring the mouse; ShowThumbs decides whether it fades in and
            // becomes clickable.
            this.Opacity = 0.0;
            this.IsHitTestVisible = false;
            this.Cursor = Cursors.Hand;
            // Scrolling starts from Left 0, not from the unset NaN.
            this.SetValue(Canvas.LeftProperty, 0.0);

            // Animation of access the thumbs.
            m_StoryboardOpenPageThumbs = new Storyboard();
            m_StoryboardOpenPageThumbs.BeginTime = INTERNAL_ANIMATION_START;

            DoubleAnimationUsingKeyFrames anim = new DoubleAnimationUsingKeyFrames();
            // The opacity track starts 300 ms after Begin and reaches 1.0 at its 300 ms key time,
            // so the fade ends 600 ms after Begin; the storyboard's default hold keeps the strip
            // visible afterwards.
            anim.BeginTime = INTERNAL_ANIMATION_TIMESPAN;

            Storyboard.SetTarget(anim, this);
            Storyboard.SetTargetProperty(anim, new PropertyPath(LpWpfBookPageThumbsControl.OpacityProperty));

            SplineDoubleKeyFrame openPageThumbsKeyFrame1 = new SplineDoubleKeyFrame();
            openPageThumbsKeyFrame1.KeyTime = KeyTime.FromTimeSpan(INTERNAL_ANIMATION_TIMESPAN);
            openPageThumbsKeyFrame1.Value = 1.0;
            openPageThumbsKeyFrame1.KeySpline = LpWpfBookControl.GetKeySpline(0.7, 0, 0.4, 1);
            anim.KeyFrames.Add(openPageThumbsKeyFrame1);
            m_StoryboardOpenPageThumbs.Children.Add(anim);

            // Build the things.
            InitThumbsControl();

            this.MouseEnter += OnThumbsWindowMouseEnter;
            this.MouseLeave += OnThumbsWindowMouseLeave;
            this.MouseMove += OnThumbsWindowMouseMove;
        }
                
        public double ThumbnailScale
        {
            get { return m_BookControl.ThumbnailScale / 100.0; }
        }

        public double ThumbnailWidth
        {
            get
            {
                double pageWidth = m_BookControl.PageWidth;
                double thumbnailScale = ThumbnailScale;

                // One slot, the same as a thumb's item width, e.g. 400 * 0.1 * 2 + 20 = 100.
                return pageWidth * thumbnailScale * 2 + m_BookControl.ThumbnailMargin;
            }
        }

        public void InitThumbsControl()
        {
            // Old thumbs are removed first, so each call replaces the whole strip.
            this.Children.Clear();

            if (m_BookControl.ItemCount > 0)
            {
                // The inclusive bound gives ItemCount / 2 + 1 thumbs; for example, 5 items yield
                // thumbs 0 to 2, with page pairs -1,0 then 1,2 then 3,4.
                for (int thumbIndex = 0; thumbIndex <= m_BookControl.ItemCount / 2; thumbIndex++)
                {
                    Image leftImage = m_BookControl.CreatePageThumb(2 * thumbIndex - 1, false);
                    Image rightImage = m_BookControl.CreatePageThumb(2 * thumbIndex, true);

                    LpWpfBookPageThumb thumbItem = new LpWpfBookPageThumb(m_BookControl, thumbIndex, leftImage, rightImage);
                    this.Children.Add(thumbItem);
                }

                // The previous timer is stopped before it is replaced, so its tick handler stops
                // scrolling the strip.
                if (m_Timer != null)
                {
                    m_Timer.Stop();
                }
                m_Timer = new DispatcherTimer();
                m_Timer.Interval = TimeSpan.FromMilliseconds(20);
                m_Timer.Tick += OnTimerTicked;
                ShowThumbs();
            }

            UpdateThumbsPosition();
        }

        public void UpdateThumbsPosition()
        {
            if(m_BookControl.ItemCount > 0)
            {
                // The strip is two pages wide, the width OnTimerTicked uses as its right scroll
                // boundary, and it is as tall as one scaled page.
                this.Width = m_BookControl.PageWidth * 2;
                this.Height = m_BookControl.PageHeight * ThumbnailScale;
            }
        }

        public void ShowThumbs()
        {
            switch (m_BookControl.NavigationStyle)
            {
                case LpWpfBookPresentation.NavigationStyle.NsfThumbs:
                case LpWpfBookPresentation.NavigationStyle.NsfThumbsWithZoom:
                    {
                        m_StoryboardOpenPageThumbs.Begin();
                        this.IsHitTestVisible = true;
                        break;
                    }
                case LpWpfBookPresentation.NavigationStyle.NsfButtons:
                default:
                    {
                        // Stopping the storyboard removes its held opacity, so the strip returns
                        // to its base opacity of 0 and stops taking clicks.
                        m_StoryboardOpenPageThumbs.Stop();
                        this.IsHitTestVisible = false;
                        break;
                    }
            }
        }

        private void OnThumbClicked(int index)
        {
            // Same page mapping as a thumb release: spread n focuses page 2n.
            m_BookControl.SetFocusItemIndex(index * 2);
        }

        private void OnThumbsWindowMouseEnter(Object pSender, MouseEventArgs pEventArgs)
        {
            Point currentPoint = pEventArgs.GetPosition(m_BookControl.BookCanvas);

            m_CurrentMouseX = currentPoint.X;
            m_Timer.Start();
        }

        private void OnThumbsWindowMouseLeave(Object pSender, MouseEventArgs pEventArgs)
        {			
            m_Timer.Stop();
        }

        private void OnThumbsWindowMouseMove(Object pSender, MouseEventArgs pEventArgs)
        {
            Point currentPoint = pEventArgs.GetPosition(m_BookControl.BookCanvas);
            m_CurrentMouseX = currentPoint.X;

            // Restarts scrolling after a tick has stopped the timer at a limit or in the middle
            // zone; the next tick decides anew.
            if (!m_Timer.IsEnabled)
            {
                m_Timer.Start();
            }
        }
        
        private void OnTimerTicked(Object pSender, EventArgs pEventArgs)
        {
            // Counts the same number of thumbs that InitThumbsControl builds, e.g. 5 items give (2
            // + 1) * ThumbnailWidth.
            double thumbsTotalWidth = (Math.Floor(m_BookControl.ItemCount / 2.0) + 1) * ThumbnailWidth;

            double borderWidth = 5;
            double autoScrollMax = this.Width;
            // The left zone is X below 30 and the right zone is X above Width - 25; in between,
            // the timer stops.
            double autoScrollMin = 25;

            if (m_CurrentMouseX < borderWidth + autoScrollMin)
            {
                double thumbsXNew = (double)(GetValue(Canvas.LeftProperty));
                // The step is one eighth of the pointer's depth in the zone, e.g. X = 10 gives (30
                // - 10) / 8 = 2.5 per tick, so scrolling speeds up near the edge.
                double step = (borderWidth + autoScrollMin - m_CurrentMouseX) / 8;
                // Left rises toward 0 to reveal earlier thumbs; once another step would pass 0,
                // the strip is clamped to 0 and the timer stops.
                if (thumbsXNew < -step)
                {
                    thumbsXNew += step;
                    SetValue(Canvas.LeftProperty, thumbsXNew);
                }
                else
                {
                    m_Timer.Stop();

                    SetValue(Canvas.LeftProperty, 0.0);
                }
            }
            else if (m_CurrentMouseX > autoScrollMax - autoScrollMin)
            {
                double thumbsXNew = (double)(GetValue(Canvas.LeftProperty));
                // For example, Width 800 and X = 791 give (791 - 775) / 8 = 2 units per tick,
                // pushing Left negative to reveal later thumbs.
                double step = (m_CurrentMouseX - (autoScrollMax - autoScrollMin)) / 8;

                // When another step would cross the right limit, where the last thumb meets the
                // strip's right edge, the timer stops and Left is set to that limit, or to 0 when
                // all thumbs fit.
                if (thumbsXNew > autoScrollMax - borderWidth - thumbsTotalWidth + step)
                {
                    thumbsXNew -= step;

                    SetValue(Canvas.LeftProperty, thumbsXNew);
                }
                else
                {
                    m_Timer.Stop();

                    // For example, Width 800 with ten slots of 250 gives 800 - 5 - 2500 = -1705,
                    // while three slots give 45, which is clamped to 0.
                    SetValue(Canvas.LeftProperty, Math.Min(0.0, autoScrollMax - borderWidth - thumbsTotalWidth));
                }
            }
            else
            {
                m_Timer.Stop();
            }
        }
    }
}
