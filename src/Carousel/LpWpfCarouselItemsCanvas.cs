/*
 * Base canvas for carousel layouts. Subclasses override the virtual hooks to map indices to items,
 * build turn animations and react when they finish, while this class supplies the shared plumbing.
 * One storyboard is cached in the canvas resources and reused for every animation, and its
 * Completed event is routed to DoStoryboardCompleted. Clicking an item asks the owning carousel
 * control to animate to that item's index. UpdateHandlers moves the mask and cursor state from the
 * new focus item to the previous one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace DALTAVO.Carousel
{
    /// <summary>
    /// Summary description for LpWpfCarouselItemsCanvas.
    /// </summary>
    /// 
    public class LpWpfCarouselItemsCanvas : Canvas
    {
        protected const string m_StoryboardKeyString = "carouselStoryboard";

        protected static TimeSpan INTERNAL_ANIMATION_START = TimeSpan.FromMilliseconds(0);

        protected LpWpfCarouselControl m_CarouselControl;

        public LpWpfCarouselItemsCanvas(LpWpfCarouselControl carousel)
        {
            m_CarouselControl = carousel;
        }

        /// <summary>
        /// Each read stops the cached storyboard and clears its children, which cancels any running
        /// animation, so the caller must add fresh timelines before beginning it. Only the first
        /// read creates the storyboard, with HoldEnd so animated values stay at their end values,
        /// and hooks Completed; later reads reuse that one handler instead of adding another.
        /// </summary>
        internal Storyboard PreparedStoryboard
        {
            get
            {
                Storyboard sb = null;

                if (Resources.Contains(m_StoryboardKeyString))
                {
                    sb = Resources[m_StoryboardKeyString] as Storyboard;
                    sb.Stop();
                    sb.Children.Clear();
                }
                else
                {
                    sb = new Storyboard();
                    sb.FillBehavior = FillBehavior.HoldEnd;
                    sb.Completed += new EventHandler(OnStoryboardCompleted);
                    Resources.Add(m_StoryboardKeyString, sb);
                }

                return sb;
            }
        }


        /// <summary>
        /// The base version finds no item, so UpdateHandlers changes nothing unless a subclass maps
        /// indices to items.
        /// </summary>
        public virtual LpWpfCarouselItem AsCarouselItem(int index)
        {
            return null;
        }

        public virtual Storyboard BuildStoryboardAnimateToFocusItem(LpWpfCarouselPresentation.TurnDirection direction)
        {
            return null;
        }
        public void AnimateToFocusItem(LpWpfCarouselPresentation.TurnDirection direction)
        {
            // A null result, as the base version returns, means no animation runs.
            Storyboard sb = BuildStoryboardAnimateToFocusItem(direction);
            if (sb != null)
            {
                sb.Begin();
            }
        }

        protected virtual void DoStoryboardCompleted()
        {
        }

        public virtual void UpdateItemBackColor()
        {
        }

        public virtual void InsertElement(LpWpfCarouselItemInfo cItemInfo)
        {
        }

        public virtual void UpdateHandlers(int newFocusItemIndex, int prevFocusItemIndex)
        {
            LpWpfCarouselItem idNewFocusItem = AsCarouselItem(newFocusItemIndex);
            LpWpfCarouselItem idPrevFocusItem = AsCarouselItem(prevFocusItemIndex);

            //Hiding MaskRctangle from FocusItem since he is down
            if (idNewFocusItem != null)
            {
                if (idNewFocusItem.MaskRectangle != null)
                    idNewFocusItem.MaskRectangle.Visibility = Visibility.Collapsed;

                // A null cursor makes the focus item use its parent's cursor, while items out of
                // focus show a hand because clicking them turns the carousel to them.
                idNewFocusItem.Cursor = null;
            }

            //Shows MaskRctangle for item when it loses Focus
            if (idPrevFocusItem != null)
            {
                if (idPrevFocusItem.MaskRectangle != null)
                    idPrevFocusItem.MaskRectangle.Visibility = Visibility.Visible;

                idPrevFocusItem.Cursor = Cursors.Hand;
            }
        }

        public virtual void UpdateFocusItem()
        {
        }

        #region CarouselItem Event handlers
        protected void OnCarouselItemMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs pEventArgs)
        {
            // The sender must be a carousel item whose Tag holds its index as a boxed int.
            // Otherwise the cast or the unboxing throws.
            int iItemIndex = (int)(sender as LpWpfCarouselItem).Tag;
            m_CarouselControl.AnimateTo(iItemIndex);
        }
        #endregion

        #region Storyboard Event handlers
        void OnStoryboardCompleted(object sender, EventArgs pEventArgs)
        {
            DoStoryboardCompleted();
        }
        #endregion
    }
}
