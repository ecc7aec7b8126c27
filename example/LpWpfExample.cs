/*
 * Builds a window that shows a book inside a tile and a carousel inside a tree, acting as the host
 * that feeds each presentation its properties through proxy objects. Main makes coloured item
 * lists and wraps them in the tile and tree proxies. It then makes the book and carousel proxies
 * with those two as their containers, and builds one presentation per proxy. The book and carousel
 * proxies get a back reference to their presentation after it is built, so that SetFocusItemIndex
 * can notify it. All four presentations are initialized, nested, laid out and validated before the
 * window runs, and are uninitialized and released when it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DALTAVO.Example
{
    /// <summary>
    /// What the proxies share: the container, the items and the presentation to notify.
    /// </summary>
    public class LpWpfExampleProxy : LpWpfIUserDesignedProxy
    {
        /// <summary>
        /// Null for the tile and tree proxies, which pass no container; for the book and carousel
        /// it is the tile or tree proxy that holds them.
        /// </summary>
        private LpWpfICompositeProxy m_Container;
        /// <summary>
        /// Kept as the very list passed in, so GetItemsSource returns the instance the caller
        /// built; the book and carousel proxies start with an empty one.
        /// </summary>
        private List<LpWpfItem> m_Items;

        public LpWpfExampleProxy(LpWpfICompositeProxy pContainer, List<LpWpfItem> pItems)
        {
            m_Container = pContainer;
            m_Items     = pItems;
        }

        /// <summary>
        /// The presentation that the proxy notifies after a property change, as the runtime does.
        /// </summary>
        public LpWpfControlPresentation Presentation { get; set; }

        public LpWpfICompositeProxy GetContainerProxy() { return m_Container; }

        public IEnumerable<LpWpfItem> GetItemsSource() { return m_Items; }
    }

    /// <summary>
    /// The USRTILE that holds the book; its items are the book's pages.
    /// </summary>
    public class LpWpfExampleTileProxy : LpWpfExampleProxy, LpWpfIUserTileProxy
    {
        /// <summary>
        /// A tile has no container here, so null goes to the base.
        /// </summary>
        public LpWpfExampleTileProxy(List<LpWpfItem> pItems) : base(null, pItems) { }
    }

    /// <summary>
    /// The USRTREE that holds the carousel; its items are the carousel's items.
    /// </summary>
    public class LpWpfExampleTreeProxy : LpWpfExampleProxy, LpWpfIUserTreeProxy
    {
        public LpWpfExampleTreeProxy(List<LpWpfItem> pItems) : base(null, pItems) { }
    }

    /// <summary>
    /// The book's properties, as given at start; only the focus index changes.
    /// </summary>
    public class LpWpfExampleBookProxy : LpWpfExampleProxy, LpWpfIBookProxy
    {
        /// <summary>
        /// Starts at 0, the first item; the setter takes any int without a range check.
        /// </summary>
        private int m_FocusItemIndex = 0;
        private LpWpfBookPresentation.NavigationStyle m_NavigationStyle;

        public LpWpfExampleBookProxy(LpWpfICompositeProxy pContainer, LpWpfBookPresentation.NavigationStyle fNavigationStyle)
            : base(pContainer, new List<LpWpfItem>())
        {
            m_NavigationStyle = fNavigationStyle;
        }

        public int GetFocusItemIndex() { return m_FocusItemIndex; }
        public int GetRollWidth() { return -1; }
        public int GetDuration() { return 500; }
        public int GetThumbnailScale() { return 20; }
        public int GetThumbnailZoomedScale() { return 40; }
        public LpWpfBookPresentation.NavigationStyle GetNavigationStyle() { return m_NavigationStyle; }

        /// <summary>
        /// Presentation must already be set, or the notify call throws; Main sets it right after
        /// building the book presentation.
        /// </summary>
        public void SetFocusItemIndex(int iItem)
        {
            m_FocusItemIndex = iItem;
            Presentation.NotifyChange(Reason.PropertyChanged, 0, null);
        }
    }

    /// <summary>
    /// The carousel's properties, as given at start; only the focus index changes.
    /// </summary>
    public class LpWpfExampleCarouselProxy : LpWpfExampleProxy, LpWpfICarouselProxy
    {
        private int m_FocusItemIndex = 0;
        private LpWpfCarouselPresentation.CarouselStyle m_CarouselStyle;
        private LpWpfCarouselPresentation.NavigationStyle m_NavigationStyle;

        public LpWpfExampleCarouselProxy(LpWpfICompositeProxy pContainer, LpWpfCarouselPresentation.CarouselStyle fCarouselStyle,
                                         LpWpfCarouselPresentation.NavigationStyle fNavigationStyle)
            : base(pContainer, new List<LpWpfItem>())
        {
            m_CarouselStyle   = fCarouselStyle;
            m_NavigationStyle = fNavigationStyle;
        }

        public int GetFocusItemIndex() { return m_FocusItemIndex; }
        public int GetItemWidth() { return 200; }
        public int GetItemHeight() { return 150; }
        public int GetItemProjectionAngle() { return 75; }
        public int GetDistanceFromSelectedItem() { return 50; }
        public int GetDistanceBetweenItems() { return 10; }
        public int GetDuration() { return 500; }
        public LpWpfCarouselPresentation.NavigationStyle GetNavigationStyle() { return m_NavigationStyle; }
        public LpWpfCarouselPresentation.CarouselStyle GetCarouselStyle() { return m_CarouselStyle; }
        public LpWpfCarouselPresentation.Orientation GetOrientation() { return LpWpfCarouselPresentation.Orientation.OfHorizontal; }
        public LpWpfCarouselPresentation.TurnDirection GetTurnDirection() { return LpWpfCarouselPresentation.TurnDirection.TdfAnticlockwise; }

        /// <summary>
        /// Same pattern as the book: store the index, then tell the presentation a property
        /// changed.
        /// </summary>
        public void SetFocusItemIndex(int iItem)
        {
            m_FocusItemIndex = iItem;
            Presentation.NotifyChange(Reason.PropertyChanged, 0, null);
        }
    }

    /// <summary>
    /// Does the host's part: starts a book in a USRTILE and a carousel in a USRTREE.
    /// Arguments: the book's navigation style, the carousel style and the carousel's navigation style.
    /// </summary>
    public static class LpWpfExample
    {
        /// <summary>
        /// Items take these colours in turn by index.
        /// </summary>
        private static Brush[] m_Colors = { Brushes.LightSkyBlue, Brushes.LightGreen, Brushes.Khaki, Brushes.LightPink };

        private static List<LpWpfItem> CreateItems(string pLabel, int iCount)
        {
            List<LpWpfItem> pItems = new List<LpWpfItem>();
            for (int i = 0; i < iCount; i++)
            {
                Border pBorder = new Border();
                // The index wraps over the four brushes, so with 7 pages page 5 (i = 4) is
                // LightSkyBlue again, and pages 5 to 7 repeat the first three colours.
                pBorder.Background = m_Colors[i % m_Colors.Length];
                // Labels count from 1, giving "Page 1" to "Page 7" and "Item 1" to "Item 6".
                pBorder.Child = new TextBlock { Text = pLabel + " " + (i + 1), FontSize = 24,
                                                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                pItems.Add(new LpWpfItem(pBorder));
            }
            return pItems;
        }

        private static T Argument<T>(string[] pArgs, int iIndex, T fDefault) where T : struct
        {
            // A missing argument yields the default, so with one argument only the book's style
            // comes from the command line. A present argument must name a member of T (Enum.Parse
            // also takes a number), or Enum.Parse throws and Main stops.
            return pArgs.Length > iIndex ? (T)Enum.Parse(typeof(T), pArgs[iIndex]) : fDefault;
        }

        /// <summary>
        /// WPF needs the UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] pArgs)
        {
            // The carousel loads its styles by pack URI, which needs the Application.
            Application pApplication = new Application();

            LpWpfExampleTileProxy pTileProxy = new LpWpfExampleTileProxy(CreateItems("Page", 7));
            LpWpfExampleTreeProxy pTreeProxy = new LpWpfExampleTreeProxy(CreateItems("Item", 6));
            // The book is tied to the tile proxy and the carousel to the tree proxy, matching the
            // InsertChild calls below.
            LpWpfExampleBookProxy pBookProxy = new LpWpfExampleBookProxy(pTileProxy,
                Argument(pArgs, 0, LpWpfBookPresentation.NavigationStyle.NsfButtons));
            LpWpfExampleCarouselProxy pCarouselProxy = new LpWpfExampleCarouselProxy(pTreeProxy,
                Argument(pArgs, 1, LpWpfCarouselPresentation.CarouselStyle.CsfLinear),
                Argument(pArgs, 2, LpWpfCarouselPresentation.NavigationStyle.NsfButtons));

            LpWpfUserTilePresentation pTile = new LpWpfUserTilePresentation(pTileProxy);
            LpWpfUserTreePresentation pTree = new LpWpfUserTreePresentation(pTreeProxy);
            LpWpfBookPresentation pBook = new LpWpfBookPresentation(pBookProxy);
            LpWpfCarouselPresentation pCarousel = new LpWpfCarouselPresentation(pCarouselProxy);
            // The proxies can only notify once these back references are set.
            pBookProxy.Presentation     = pBook;
            pCarouselProxy.Presentation = pCarousel;

            LpWpfControlPresentation[] pPresentations = { pTile, pTree, pBook, pCarousel };
            foreach (LpWpfControlPresentation pPresentation in pPresentations)
            {
                // All four are initialized before any of them is nested or laid out.
                pPresentation.InitializeComponentPresentation();
            }

            pTile.InsertChild(pBook);
            pTree.InsertChild(pCarousel);

            // Indexed in parallel with pPresentations, so tile and book get 800 x 420 and tree and
            // carousel get 800 x 320; each child gets the same rectangle as its container.
            Rect[] rcLayouts = { new Rect(0, 0, 800, 420), new Rect(0, 0, 800, 320), new Rect(0, 0, 800, 420), new Rect(0, 0, 800, 320) };
            for (int i = 0; i < pPresentations.Length; i++)
            {
                pPresentations[i].ManageLayout(rcLayouts[i]);
                // Each layout is validated right after it is managed, one presentation at a time.
                pPresentations[i].ValidateSizeAndPositionInfo();
            }
            // Only the book gets a background, Beige; the other brush slots are passed as null.
            pBook.UpdateElementBackgroundBrush(null, Brushes.Beige, null, null, null);

            StackPanel pPanel = new StackPanel();
            // Only the outer tile and tree controls go into the panel; the book and carousel
            // appear through InsertChild.
            pPanel.Children.Add(pTile.FrameworkControl);
            pPanel.Children.Add(pTree.FrameworkControl);

            Window pWindow = new Window { Title = "LpWpfCbv", Content = pPanel, SizeToContent = SizeToContent.WidthAndHeight };
            // On close, each presentation is uninitialized and then released, in the same order
            // they were initialized.
            pWindow.Closed += delegate
            {
                foreach (LpWpfControlPresentation pPresentation in pPresentations)
                {
                    pPresentation.UninitializeComponentPresentation();
                    pPresentation.ReleaseComponentPresentation();
                }
            };
            // Blocks until the window closes, after which the Closed handler has already run.
            pApplication.Run(pWindow);
        }
    }
}
