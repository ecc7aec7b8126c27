/*
 * Displays a list of items as a two-page book on a WPF canvas. Items at odd indices sit in clipped
 * holder canvases on the left-hand page canvas, and items at even indices sit in holders on the
 * right-hand one. Each holder also carries a shading rectangle and a border. Items arrive through
 * UpdateItemsSource, but holders are built only once the control has loaded, because the page size
 * comes from the canvas's actual size. Settings such as navigation style, roll width, scales and
 * duration are read live from the presentation's BookProxy. Each navigation method here goes
 * through UpdateCurrentOddPageIndex, which records the open spread and hands the visual change to
 * LpWpfBookNavigationManager, while UpdateNavigationStyle swaps a thumbnail strip or four buttons
 * into the row below the book.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace DALTAVO.Book
{
	public class LpWpfBookControl : UserControl
	{
		/// <summary>
		/// Wraps the two Bezier control points (d1, d2) and (d3, d4) in a KeySpline; WPF accepts
		/// control-point coordinates only between 0 and 1, so values outside that range throw.
		/// </summary>
		public static KeySpline GetKeySpline(double d1, double d2, double d3, double d4)
		{
			return new KeySpline{ControlPoint1 = new System.Windows.Point(d1, d2), ControlPoint2 = new System.Windows.Point(d3, d4)};
		}

		#region Private Members
		private LpWpfBookPresentation m_BookPresentation;
		/// <summary>
		/// One entry per item, in item order; even indices go to the right-hand canvas and odd
		/// indices to the left-hand one.
		/// </summary>
		private List<LpWpfBookPageInfo> m_Items;
		private Grid m_MainGrid;
		private Grid m_NavButtonsGrid;
		/// <summary>
		/// Hosts, from bottom to top, the even-page canvas, the shadow polygon and the odd-page
		/// canvas, so odd pages and the shadow draw over even pages.
		/// </summary>
		private Canvas m_BookCanvas;
		private Canvas m_OddPageCanvas;
		private Canvas m_EvenPageCanvas;
		private LpWpfBookNavigationManager m_NavigationManager;
		private LpWpfBookPageThumbsControl m_ThumbsControl;
		private LpWpfButtonGloss m_ButtonFirst;
		private LpWpfButtonGloss m_ButtonNext;
		private LpWpfButtonGloss m_ButtonPrev;
		private LpWpfButtonGloss m_ButtonLast;
		private SolidColorBrush m_TransparentBrush = new SolidColorBrush(Colors.Transparent);
		private SolidColorBrush m_RollMouseEnterBrush = new SolidColorBrush(Colors.Gray);
		private Thickness m_BookMargin = new Thickness(5, 5, 5, 5);
		private double m_ThumbnailMargin = 3;
		/// <summary>
		/// Odd index of the left page of the open spread; -1 is the state before the first odd
		/// page, reached from focus index 0 or below.
		/// </summary>
		private int m_CurrentOddPage = -1;
		/// <summary>
		/// Written by the VisibleItemCount setter; the getter reads the item list instead.
		/// </summary>
		private int m_VisibleItemCount = 6;
		private SolidColorBrush m_ItemBackBrush = new SolidColorBrush(Colors.White);
		private SolidColorBrush m_ItemBorderBrush = new SolidColorBrush(Colors.Gray);
		/// <summary>
		/// A public field; UpdatePageHolder stacks its four points at the bottom-right corner of
		/// the right-hand page.
		/// </summary>
		public Polygon m_ShadowOnEvenPage;
		/// <summary>
		/// Built on first use and shared by every odd dark rectangle, and likewise the even brush
		/// below for even pages.
		/// </summary>
		private LinearGradientBrush m_DarkGradBrushOdd;
		private LinearGradientBrush m_DarkGradBrushEven;
		/// <summary>
		/// Index of the first item whose page element is attached to a holder; see the
		/// ItemStartIndex setter.
		/// </summary>
		private int m_ItemStartIndex;
		/// <summary>
		/// These two flags record which control occupies the grid's second row;
		/// UpdateNavigationStyle keeps at most one of them set.
		/// </summary>
		private bool m_ThumbsAdded;
		private bool m_ButtonsAdded;
		/// <summary>
		/// Set on Loaded; before the first layout ActualWidth and ActualHeight are zero, so page
		/// layout work is skipped until then.
		/// </summary>
		private bool m_Loaded;
		#endregion 

		#region Constructor
		public LpWpfBookControl(LpWpfBookPresentation pBookPresentation)
		{
			m_BookPresentation = pBookPresentation; 
			m_Items            = new List <LpWpfBookPageInfo>();
			// Created before any pages exist; later steps call it to redraw or animate the current
			// spread and to show the roll.
			m_NavigationManager = new LpWpfBookNavigationManager(this); 

			m_MainGrid                   = new Grid();
			m_MainGrid.Background        = new SolidColorBrush(Colors.Transparent); 
			m_MainGrid.Name              = "PART_MainGrid";

			// Row 0 takes all remaining height for the book; row 1 sizes itself to whichever
			// navigation control is added later.
			RowDefinition rowh0       = new RowDefinition();
			rowh0.Height              = new GridLength(1, GridUnitType.Star);
			m_MainGrid.RowDefinitions.Add(rowh0);

			rowh0               = new RowDefinition();
			rowh0.Height        = new GridLength(1, GridUnitType.Auto);
			m_MainGrid.RowDefinitions.Add(rowh0);

			m_BookCanvas        = new Canvas();
			m_BookCanvas.Name   = "PART_PageCanvas";
			Grid.SetRow(m_BookCanvas, 0);
			m_MainGrid.Children.Add(m_BookCanvas);

			// Children are added in this order so the even canvas lies at the bottom, the shadow
			// above it and the odd canvas on top.
			m_EvenPageCanvas  = new Canvas();
			m_EvenPageCanvas.Name = "PART_EvenPageCanvas";
			m_BookCanvas.Children.Add(m_EvenPageCanvas); 

			m_ShadowOnEvenPage         = new Polygon(); 
			m_ShadowOnEvenPage.Name    = "PART_ShadowOnEvenPage"; 
			m_BookCanvas.Children.Add(m_ShadowOnEvenPage);

			m_OddPageCanvas        = new Canvas();
			m_OddPageCanvas.Name = "PART_OddPageCanvas";
			m_BookCanvas.Children.Add(m_OddPageCanvas);
	
			 
			Content                    = m_MainGrid;
			// Only handlers are attached here; no page is built because the control has no size
			// yet.
			SizeChanged               += OnControlSizeChanged;
			Loaded                    += OnControlLoaded; 
		}
		#endregion

		#region Public Properties
		public double BookMarginLeft
		{
			get{return m_BookMargin.Left;}
			set
			{ 
				// Thickness is a struct held in a field, so this edits the stored margin in place;
				// the pages are laid out again only on a real change.
				if (m_BookMargin.Left != value)
				{
					m_BookMargin.Left = value;
					UpdatePageCanvas(); 
				}
			}
		}
		public double BookMarginRight
		{
			get{return m_BookMargin.Right;}
			set
			{ 
				if (m_BookMargin.Right != value)
				{
					m_BookMargin.Right = value;
					UpdatePageCanvas(); 
				}
			}
		}
		public double BookMarginTop
		{
			get{return m_BookMargin.Top;}
			set
			{ 
				if (m_BookMargin.Top != value)
				{
					m_BookMargin.Top = value;
					UpdatePageCanvas(); 
				}
			}
		}
		public double BookMarginBottom
		{
			get{return m_BookMargin.Bottom;}
			set
			{ 
				if (m_BookMargin.Bottom != value)
				{
					m_BookMargin.Bottom = value;
					UpdatePageCanvas(); 
				}
			}
		}
		public double PageWidth
		{
			get
			{
				// Two pages share the width: an 810-wide canvas with side margins of 5 and 5 gives
				// (810 - 10) / 2 = 400 per page. A canvas narrower than its margins yields 0, not
				// a negative width.
				return System.Math.Max(0.0, (m_BookCanvas.ActualWidth - BookMarginLeft - BookMarginRight)/2);
			}
		}
		public double PageHeight
		{
			get
			{
				// One page fills the full height between the top and bottom margins.
				return System.Math.Max(0.0, (m_BookCanvas.ActualHeight - BookMarginTop - BookMarginBottom));
			} 
		}

		public double OddPageTop
		{
			get{return BookMarginTop;}
		}
		public double EvenPageTop
		{
			get{return BookMarginTop;}
		}
		public double EvenPageLeft
		{
			// The right-hand page starts one page width past the left margin, where
			// UpdatePageHolder places the even canvas.
			get{return (BookMarginLeft + PageWidth);}
		}
		public Canvas BookCanvas
		{
			get{return m_BookCanvas;}
		}
		 
		public double ThumbnailMargin
		{
			get {return m_ThumbnailMargin;}
		}
		public LpWpfBookPresentation.NavigationStyle NavigationStyle
		{
			get
			{ 
				return m_BookPresentation.BookProxy.GetNavigationStyle();   
			}
		}
		public double RollWidth
		{
			get
			{
				double dRollWidth = m_BookPresentation.BookProxy.GetRollWidth();
				// -1 from the proxy means automatic: 7 percent of the smaller page side, at least
				// 10. For a 400 by 500 page that is max(10, 28) = 28.
				if (dRollWidth == -1)
				{
					dRollWidth = System.Math.Max(10, System.Math.Min(PageWidth, PageHeight)*0.07);
				}
				return dRollWidth;
			}
			set
			{
				// The assigned value is discarded; setting the property only replays the roll
				// animation, and the width itself comes from the getter.
				UpdateRoll();
			}
		}
		public int ThumbnailScale
		{
			get {return m_BookPresentation.BookProxy.GetThumbnailScale();}
		}
		public int ThumbnailZoomedScale
		{
			get {return m_BookPresentation.BookProxy.GetThumbnailZoomedScale();}
		}
		public System.TimeSpan TimeSpan
		{
			get
			{
				// The proxy gives the duration in milliseconds.
				return System.TimeSpan.FromMilliseconds(m_BookPresentation.BookProxy.GetDuration());
			}
		}
		public Brush BookBackground
		{
			set
			{
				UpdateBookBackground(value);
			}
		}
		public Color ItemBackColor
		{
			set
			{
				if (m_ItemBackBrush.Color != value)
				{
					// A new brush replaces the old one, so holders still pointing to the old brush
					// change only when UpdateItemBackBrush reassigns them.
					m_ItemBackBrush = new SolidColorBrush(value);
					UpdateItemBackBrush();
				}  
			}
		} 
		public SolidColorBrush ItemBackBrush
		{
			get{return m_ItemBackBrush;}
		}
		public SolidColorBrush TransparentBrush
		{
			get{return m_TransparentBrush;}
		}	
		public SolidColorBrush RollMouseEnterBrush
		{
			get{return m_RollMouseEnterBrush;}
		}	
		public Color ItemBorderColor
		{
			set
			{
				if (m_ItemBorderBrush.Color != value)
				{
					// As with the back colour, a fresh brush is made and pushed to every built
					// border.
					m_ItemBorderBrush = new SolidColorBrush(value);
					UpdateItemBorderBrush();
				}  
			}
		} 
		public SolidColorBrush ItemBorderBrush
		{
			get{return m_ItemBorderBrush;}
		}
		#endregion

		/// <summary>
		/// Returns null for any index outside 0 to ItemCount - 1, including -1, so CurrentOddPage
		/// can be passed straight in.
		/// </summary>
		public LpWpfBookPageInfo GetPageInfo(int pageIndex)
		{
			LpWpfBookPageInfo pageInfo = null;

			if (pageIndex > -1 && ItemCount > pageIndex)
			{
				pageInfo = m_Items[pageIndex];
			}

			return pageInfo;
		}
	 
		 
		FrameworkElement GetPageElement(int pageIndex)
		{
			FrameworkElement pageElement = null;
			LpWpfBookPageInfo pageInfo = GetPageInfo(pageIndex);
			if (pageInfo != null)
			{
				pageElement = pageInfo.FrameworkHandle;
			}
			return pageElement;
		}

		/// <summary>
		/// The parent is the clipped holder canvas assigned when pages are built; it is null for
		/// out-of-range indices and for pages not yet built.
		/// </summary>
		public Canvas GetPageParent(int pageIndex)
		{ 
			Canvas parent = null;
			LpWpfBookPageInfo pageInfo = GetPageInfo(pageIndex);
			if (pageInfo != null)
			{
				parent = pageInfo.Parent;
			}
			return parent;
		}

		public int QueryVOFocusItemIndex
		{
			get
			{
				// Turns the proxy's focus index into the odd page of its spread: 4 becomes 3, 5
				// stays 5, and 0 or any negative index becomes -1.
				int nRetIndex = m_BookPresentation.BookProxy.GetFocusItemIndex();

				if (m_CurrentOddPage != nRetIndex)
				{
					if (nRetIndex <= 0)
					{ 
						nRetIndex = -1;
					} 
					else if ((nRetIndex % 2) == 0)
					{
						--nRetIndex;
					}
				} 
				return nRetIndex;
			}
		}

		public int CurrentOddPage
		{
			get
			{
				return m_CurrentOddPage;
			}
		}

		public int ItemCount
		{
			get
			{
				return m_Items.Count();
			}
		}
		public int MaxPageFlipsAnimate
		{
			// Integer half of the count: 7 items give 3.
			get{return VisibleItemCount/2;}
		}

		int VisibleItemCount
		{
			// Reads the item list, so it always equals ItemCount.
			get{return m_Items.Count;}
			set
			{
				if (m_VisibleItemCount != value)
				{
					m_VisibleItemCount = value;
					UpdatePageCanvas();
				}
			}
		}

		int ItemStartIndex
		{
			get
			{
				return m_ItemStartIndex;
			}
			set
			{
				int iNewItemStartIndex = 0;
				// Half the window, rounded down: 6 gives 3.
				int nMinDisplayRange   = (int)(VisibleItemCount/2.0);

				// The start moves only when the window is smaller than the item list. It is then
				// placed half a window before the requested page and clamped at 0, so with a
				// window of 6 a request for 7 starts at 4 and a request for 3 starts at 0. A
				// request equal to the current odd page leaves it at 0.
				if (m_Items.Count != VisibleItemCount)
				{
					if (value > CurrentOddPage)
					{
						if (value > nMinDisplayRange)
						{
							iNewItemStartIndex = value - nMinDisplayRange;
						}
						else
						{
							iNewItemStartIndex = 0;
						}
					}
					else if (value < CurrentOddPage)
					{
						if (value > nMinDisplayRange)
						{
							iNewItemStartIndex = value - nMinDisplayRange;
						}
						else
						{
							iNewItemStartIndex = 0;
						}
					}
				}
	 
				if (iNewItemStartIndex != m_ItemStartIndex)
				{
					// The old window's page elements are detached first; each sits at child 0 of
					// its holder. A window running past the end is slid back to end on the last
					// item.
					int i1stVisibleIndex = m_ItemStartIndex;
					int    iLastVisibleIndex = (VisibleItemCount + i1stVisibleIndex) - 1;

					if (iLastVisibleIndex >= ItemCount)
					{
						iLastVisibleIndex = ItemCount - 1;
						i1stVisibleIndex = iLastVisibleIndex - VisibleItemCount;
					}

					for (int i = i1stVisibleIndex; i <= iLastVisibleIndex; i++)
					{
						LpWpfBookPageInfo pageInfo = GetPageInfo(i); 
						if (pageInfo.Parent != null)
						{
							pageInfo.Parent.Children.RemoveAt(0);
						}  
					}
					m_ItemStartIndex = iNewItemStartIndex;

					// Largest odd index: 7 items give 5, and 6 items give 5. The new window is
					// pulled back so its last index does not pass it.
					int iMaxOddIndex = 0;
					if ((ItemCount-1)%2 == 0)
					{
						iMaxOddIndex = ItemCount-2;
					}
					else
					{
						iMaxOddIndex = ItemCount-1;
					}

					i1stVisibleIndex = m_ItemStartIndex;
					iLastVisibleIndex = (VisibleItemCount + i1stVisibleIndex) - 1;
					if (iLastVisibleIndex > iMaxOddIndex)
					{ 
						m_ItemStartIndex = m_ItemStartIndex - (iLastVisibleIndex - iMaxOddIndex);
					}
					// The new window's elements are reattached and their geometry reset before the
					// manager redraws the spread.
					UpdateVisibleOddPages(true);
					UpdateVisibleEvenPages(true);
					m_NavigationManager.UpdateCurrentOddPage();
				}
			}
		}
		public void SetFocusItemIndex(int iFocusItemIndex)
		{
			m_BookPresentation.BookProxy.SetFocusItemIndex(iFocusItemIndex);
		}

		#region Member Functions

		/// <summary>
		/// The first call builds the grid and wires the four clicks; later calls find the grid
		/// already set and return it without wiring the handlers again.
		/// </summary>
		Grid CreateNavigationButtons()
		{
			if (m_NavButtonsGrid == null)
			{
				LpWpfButtonGloss.CreateButtonsGrid(ref m_NavButtonsGrid, ref m_ButtonFirst, ref m_ButtonPrev, ref m_ButtonNext, ref m_ButtonLast);

				m_ButtonFirst.Click += OnAnimateToFirstButtonClicked;
				m_ButtonPrev.Click  += OnAnimateToPrevButtonClicked;
				m_ButtonNext.Click  += OnAnimateToNextButtonClicked;
				m_ButtonLast.Click  += OnAnimateToLastButtonClicked;

			 	UpdateNavigationButtons();			
			}
			return m_NavButtonsGrid;
		}

		/// <summary>
		/// Renders the page's element into an Image sized to one page; returns null for -1, the
		/// closed-front index.
		/// </summary>
		public Image CreatePageThumb(int pageIdx, bool bIsEvenPage)
		{
			Image img = null;

			if (pageIdx > -1)
			{
				img = LpWpfApplication.ToImage(GetPageElement(pageIdx), new Rect(0, 0, PageWidth, PageHeight)); 
			}
			return img;
		}

		Brush CreateBrushForOddDarkRect()
		{
			if (m_DarkGradBrushOdd == null)
			{
				m_DarkGradBrushOdd = CreateBrushForDarkRect(false);
			}
			return m_DarkGradBrushOdd;
		}

		Brush CreateBrushForEvenDarkRect()
		{
			if (m_DarkGradBrushEven == null)
			{
				m_DarkGradBrushEven = CreateBrushForDarkRect(true);
			}
			return m_DarkGradBrushEven;
		}

		/// <summary>
		/// Horizontal gradient from transparent black to opaque black across the rectangle. For
		/// even pages the stops are swapped, so the rectangle is opaque at its left edge instead of
		/// its right.
		/// </summary>
		LinearGradientBrush CreateBrushForDarkRect(bool bIsEvenPage)
		{
			LinearGradientBrush darkGradientBrush;
			GradientStop stop0;
			GradientStop stop1;

			darkGradientBrush = new LinearGradientBrush();
			darkGradientBrush.StartPoint = new System.Windows.Point(0, 0);
			darkGradientBrush.EndPoint = new System.Windows.Point(1, 0);

			stop0 = new GradientStop();
			stop0.Color = Color.FromArgb(0, 0, 0, 0); 

			stop1 = new GradientStop();
			stop1.Color = Color.FromArgb(255, 0, 0, 0); 
 
			if (bIsEvenPage)
			{
				stop0.Offset = 1;
				stop1.Offset = 0;						
			}
			else
			{
				stop0.Offset = 0; 
				stop1.Offset = 1;
			}

			darkGradientBrush.GradientStops.Add(stop0);
			darkGradientBrush.GradientStops.Add(stop1); 

			return darkGradientBrush;		
		}

		/// <summary>
		/// Setting RollWidth only triggers the roll animation. The navigation row is placed before
		/// the page canvas so the pages are sized against the remaining height. Then the buttons
		/// follow the items, and the spread jumps without animation to the proxy's focus.
		/// </summary>
		public void InitBook()
		{
			RollWidth = m_BookPresentation.BookProxy.GetRollWidth();
			ItemBackColor = Colors.White; 
			UpdateNavigationStyle();
			UpdatePageCanvas();	
			UpdateNavigationButtons();
			UpdateCurrentOddPageIndex(QueryVOFocusItemIndex, false);
		}
	
		/// <summary>
		/// Re-reads the navigation style and focus from the proxy; no jump happens when the folded
		/// focus equals the current odd page.
		/// </summary>
		public void UpdateBook()
		{
			UpdateNavigationStyle();
			UpdateCurrentOddPageIndex(QueryVOFocusItemIndex, false);
		}

		/// <summary>
		/// Builds one holder per odd index up to the largest odd index, so 6 or 7 items give 1, 3
		/// and 5. The holder's children must keep this order (page element, dark rectangle, border,
		/// hit rectangle), because UpdateVisibleOddPages reads them back by position 1, 2 and 3
		/// after reinserting the element at 0.
		/// </summary>
		void AddOddPages()
		{
			int iMaxOddIndex = 0;
			if ((VisibleItemCount - 1)%2 == 0)
			{
				iMaxOddIndex = VisibleItemCount-2;
			}
			else
			{
				iMaxOddIndex = VisibleItemCount-1;
			}

			for (int idx = 1; idx <= iMaxOddIndex; idx += 2)
			{
				Grid grid = new Grid();

				Canvas holder = new Canvas();
				holder.Background = ItemBackBrush;
				grid.Children.Add(holder);

				PathGeometry pathGeo = new PathGeometry();
				PathFigure pathFigure = new PathFigure();

				pathGeo.Figures.Add(pathFigure);
				// Five points, all set later by UpdateOddPages.
				for (int i = 0; i < 5; ++i)
				{
					pathFigure.Segments.Add(new LineSegment());
				}
				holder.Clip = pathGeo;

				LpWpfBookPageInfo pageInfo = GetPageInfo(idx);
				if (pageInfo.FrameworkHandle != null)
				{
					holder.Children.Add(pageInfo.FrameworkHandle);
				} 

				// A 20-wide shading strip at 60 percent opacity; its height and transforms are set
				// in UpdateOddPages.
				Rectangle darkRect = new Rectangle();
				darkRect.Width = 20;
				darkRect.Opacity = 0.6;
				darkRect.Fill = CreateBrushForOddDarkRect();

				holder.Children.Add(darkRect);

				Border border = new Border();
				border.BorderBrush = ItemBorderBrush; 
				border.BorderThickness = new Thickness(1.0); 
				holder.Children.Add(border);

				// Hit area sized to RollWidth and placed at the bottom-left corner by
				// UpdateOddPages. A transparent fill, unlike no fill, still receives mouse hits,
				// and z-index 1000 keeps it above the page content.
				Rectangle moveRect         = new Rectangle();
				moveRect.Cursor            = Cursors.Hand;
				moveRect.Fill              = TransparentBrush;
				moveRect.Opacity           = 0.33;
				Panel.SetZIndex(moveRect, 1000);
				holder.Children.Add(moveRect);

				pageInfo.Parent   = holder;
				pageInfo.ClipArea = pathGeo;
				pageInfo.DarkRect = darkRect;
				pageInfo.Border   = border;
				pageInfo.MoveRect = moveRect;

				moveRect.MouseLeftButtonDown += m_NavigationManager.OnOddPageMouseLeftButtonDown;
				moveRect.MouseLeftButtonUp   += m_NavigationManager.OnOddPageMouseLeftButtonUp;
				moveRect.MouseMove           += m_NavigationManager.OnOddPageMouseMove;
				moveRect.MouseEnter          += m_NavigationManager.OnOddPageMouseEnter;
				moveRect.MouseLeave          += m_NavigationManager.OnOddPageMouseLeave;

				m_OddPageCanvas.Children.Add(grid);
			}
		}

		/// <summary>
		/// Walks even indices downward, so 7 items give 6, 4, 2, 0 and 6 items give 4, 2, 0. The
		/// highest index becomes grid 0, and index 0 is added last and drawn on top; the update
		/// methods count grids in the same descending order. Even pages get no hit rectangle.
		/// </summary>
		void AddEvenPages()
		{
			int iMaxEvenIndex = 0;
			if ((VisibleItemCount - 1)%2 == 0)
			{
				iMaxEvenIndex = VisibleItemCount-1;
			}
			else
			{
				iMaxEvenIndex = VisibleItemCount-2;
			}

			for (int idx = iMaxEvenIndex; idx >= 0; idx -= 2)
			{
				Grid grid = new Grid();

				Canvas holder = new Canvas();
				holder.Background = ItemBackBrush;
				grid.Children.Add(holder);

				PathGeometry pathGeo = new PathGeometry();
				PathFigure pathFigure = new PathFigure();

				pathGeo.Figures.Add(pathFigure);
				// Six points, which UpdateEvenPages sets to the full page rectangle.
				for (int i = 0; i < 6; ++i)
				{
					pathFigure.Segments.Add(new LineSegment());
				}
				holder.Clip = pathGeo;

				LpWpfBookPageInfo pageInfo = GetPageInfo(idx);
				if (pageInfo.FrameworkHandle != null)
				{
					holder.Children.Add(pageInfo.FrameworkHandle);
				}
				Rectangle darkRect = new Rectangle();
				darkRect.Width = 20;
				darkRect.Opacity = 0.6;
				darkRect.Fill = CreateBrushForEvenDarkRect(); 
				holder.Children.Add(darkRect);

				Border border = new Border();
				border.BorderBrush = ItemBorderBrush; 
				border.BorderThickness = new Thickness(1.0); 
				holder.Children.Add(border);

				pageInfo.Parent   = holder;
				pageInfo.ClipArea = pathGeo;
				pageInfo.DarkRect = darkRect;
				pageInfo.Border   = border;
				
				m_EvenPageCanvas.Children.Add(grid);
			}
		}

		/// <summary>
		/// Sizes each odd grid to one page and installs fresh transforms. It must run after
		/// AddOddPages and before UpdateVisibleOddPages, which only reuses the TransformGroups made
		/// here.
		/// </summary>
		void UpdateOddPages()
		{
			int iMaxOddIndex = 0;
			if ((VisibleItemCount - 1)%2 == 0)
			{
				iMaxOddIndex = VisibleItemCount-2;
			}
			else
			{
				iMaxOddIndex = VisibleItemCount-1;
			}

			int gridIndex = 0;
			for (int idx = 1; idx <= iMaxOddIndex; idx += 2)
			{
				LpWpfBookPageInfo pageInfo = GetPageInfo(idx);
				Grid grid = m_OddPageCanvas.Children[gridIndex] as Grid; 

				grid.Width = PageWidth;
				grid.Height = PageHeight;

				// All five clip points go to the bottom-left corner, and the figure starts at (0,
				// 0), so the clip has no area and nothing of the page shows until the points are
				// moved.
				PathFigure pathFigure = pageInfo.ClipArea.Figures[0]; 

				(pathFigure.Segments[0] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
 				(pathFigure.Segments[1] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
				(pathFigure.Segments[2] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
				(pathFigure.Segments[3] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
				(pathFigure.Segments[4] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
  
				// The strip is a quarter taller than the page: a page 400 high gives 500.
				pageInfo.DarkRect.Height = (PageHeight+PageHeight/4.0);

				pageInfo.Border.Width = PageWidth;
				pageInfo.Border.Height = PageHeight;	

				// The gutter is zero, so the element fills the whole page.
				double dGutterWidth = 0;
				double dGutterHeight = 0;

			 
				if (pageInfo.FrameworkHandle != null)
				{
					pageInfo.FrameworkHandle.Width = PageWidth - dGutterWidth;
					pageInfo.FrameworkHandle.Height = PageHeight - dGutterHeight;
				}

				// The hit square of side RollWidth sits at the bottom-left corner, with its top at
				// PageHeight - RollWidth and its left at 0.
				Canvas.SetTop(pageInfo.MoveRect, PageHeight - RollWidth);

				pageInfo.PageWidth  = PageWidth;
				pageInfo.PageHeight = PageHeight;
				pageInfo.MoveRect.Width = RollWidth;
				pageInfo.MoveRect.Height= RollWidth;

				TransformGroup transformGroup = new TransformGroup();
				grid.RenderTransform = transformGroup;


				// The rotation pivots on the page's bottom-left corner; angle and offset start at
				// zero, which is a flat page.
				RotateTransform pageRotate   = new RotateTransform();
				pageRotate.CenterX           = 0;
				pageRotate.CenterY           = PageHeight; 
				pageRotate.Angle             = 0;
				transformGroup.Children.Add(pageRotate);

				TranslateTransform pageTranslate = new TranslateTransform();
				pageTranslate.X = 0;
				pageTranslate.Y = 0;
				transformGroup.Children.Add(pageTranslate);



				TransformGroup darkRectTransformGroup = new TransformGroup();
				pageInfo.DarkRect.RenderTransform = darkRectTransformGroup;

				RotateTransform darkRectRotate = new RotateTransform();
				darkRectRotate.CenterX = 0;
				darkRectRotate.CenterY = 0;
				darkRectRotate.Angle = 0;
				darkRectTransformGroup.Children.Add(darkRectRotate);

				TranslateTransform darkRectTranslate = new TranslateTransform();
				darkRectTranslate.X = 0;
				darkRectTranslate.Y = 0;
				darkRectTransformGroup.Children.Add(darkRectTranslate);


				// Kept on the page record so code holding only the record can reach these
				// transforms.
				pageInfo.Rotate = pageRotate;
				pageInfo.Translate = pageTranslate; 
				pageInfo.DarkRectRotate = darkRectRotate;
				pageInfo.DarkRectTranslate = darkRectTranslate;

				++gridIndex;
			}
		}
		/// <summary>
		/// Sizes the even grids in the same descending order that AddEvenPages created them.
		/// </summary>
		void UpdateEvenPages()
		{
			int iMaxEvenIndex = 0;
			if ((VisibleItemCount - 1)%2 == 0)
			{
				iMaxEvenIndex = VisibleItemCount-1;
			}
			else
			{
				iMaxEvenIndex = VisibleItemCount-2;
			}

			int gridIndex = 0;
			for (int idx = iMaxEvenIndex; idx >= 0; idx -= 2)
			{
				LpWpfBookPageInfo pageInfo = GetPageInfo(idx);
				Grid grid = m_EvenPageCanvas.Children[gridIndex] as Grid; 

				grid.Width = PageWidth;
				grid.Height = PageHeight;

				// The six points trace the whole page, down, across, up and back to the origin, so
				// an even page is fully visible at rest.
				PathFigure pathFigure = pageInfo.ClipArea.Figures[0]; 

				(pathFigure.Segments[0] as LineSegment).Point = new System.Windows.Point(0, 0);
				(pathFigure.Segments[1] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
				(pathFigure.Segments[2] as LineSegment).Point = new System.Windows.Point(PageWidth, PageHeight);
				(pathFigure.Segments[3] as LineSegment).Point = new System.Windows.Point(PageWidth, PageHeight);
				(pathFigure.Segments[4] as LineSegment).Point = new System.Windows.Point(PageWidth, 0);
				(pathFigure.Segments[5] as LineSegment).Point = new System.Windows.Point(0, 0);

				double dGutterWidth = 0;
				double dGutterHeight = 0;
			 
				if (pageInfo.FrameworkHandle != null)
				{
					pageInfo.FrameworkHandle.Width = PageWidth - dGutterWidth;
					pageInfo.FrameworkHandle.Height = PageHeight - dGutterHeight;
				}

				pageInfo.PageWidth  = PageWidth;
				pageInfo.PageHeight = PageHeight;

				pageInfo.DarkRect.Height = PageHeight;
 
				pageInfo.Border.Width = PageWidth;
				pageInfo.Border.Height = PageHeight;
		 
				++gridIndex;
			}
		}
		/// <summary>
		/// With bPopulate set, each visible odd page's element is reattached at holder child 0 and
		/// the record is rebound to the holder's existing parts. Without it, pages are only resized
		/// and reset to flat. Visible odd pages run from ItemStartIndex + 1 to the window end,
		/// capped at the largest odd index: start 0 with 6 items covers 1, 3 and 5.
		/// </summary>
		void UpdateVisibleOddPages(bool bPopulate)
		{
			int iMaxOddIndex = 0;
			if ((ItemCount-1)%2 == 0)
			{
				iMaxOddIndex = ItemCount-2;
			}
			else
			{
				iMaxOddIndex = ItemCount-1;
			}

			int i1stVisibleIndex = ItemStartIndex;
			int iLastVisibleIndex = (VisibleItemCount + i1stVisibleIndex) - 1;
			if (iLastVisibleIndex > iMaxOddIndex)
			{ 
				iLastVisibleIndex = iMaxOddIndex;
			}
 
			// gridIndex advances only for visible pages, so the first visible odd page uses grid
			// 0.
			int gridIndex = 0;
			for (int idx = 1; idx <= iMaxOddIndex; idx += 2)
			{
				if (idx >= i1stVisibleIndex+1 && idx <= iLastVisibleIndex)
				{

					Grid grid = m_OddPageCanvas.Children[gridIndex] as Grid; 
					Canvas holder = grid.Children[0] as Canvas;
 
					LpWpfBookPageInfo pageInfo = GetPageInfo(idx);
					if (bPopulate)
					{
						holder.Children.Insert(0, pageInfo.FrameworkHandle);

						pageInfo.Parent     = holder;

						// Clip, dark rectangle, border and hit rectangle are read back by child
						// position, relying on the order set in AddOddPages.
						pageInfo.ClipArea   = holder.Clip as PathGeometry;
						pageInfo.DarkRect   = holder.Children[1] as Rectangle;
						pageInfo.Border     = holder.Children[2] as Border;
						pageInfo.MoveRect   = holder.Children[3] as Rectangle;

						TransformGroup pageTransformGroup   = grid.RenderTransform as TransformGroup;
						TransformGroup darkRectTransform    = pageInfo.DarkRect.RenderTransform as TransformGroup;

						pageInfo.Rotate             = pageTransformGroup.Children[0] as RotateTransform;
						pageInfo.Translate          = pageTransformGroup.Children[1] as TranslateTransform;
						pageInfo.DarkRectRotate     = darkRectTransform.Children[0] as RotateTransform;
						pageInfo.DarkRectTranslate  = darkRectTransform.Children[1] as TranslateTransform;
					}

					grid.Width      = PageWidth;
					grid.Height     = PageHeight;

 					PathFigure pathFigure = pageInfo.ClipArea.Figures[0]; 

					(pathFigure.Segments[0] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
 					(pathFigure.Segments[1] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
					(pathFigure.Segments[2] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
					(pathFigure.Segments[3] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
					(pathFigure.Segments[4] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
	  
					pageInfo.DarkRect.Height = (PageHeight+PageHeight/4.0);

					pageInfo.Border.Width   = PageWidth;
					pageInfo.Border.Height  = PageHeight;	

					double dGutterWidth  = 0;
					double dGutterHeight = 0;
				 
					if (pageInfo.FrameworkHandle != null)
					{
						pageInfo.FrameworkHandle.Width  = PageWidth - dGutterWidth;
						pageInfo.FrameworkHandle.Height = PageHeight - dGutterHeight;
					}
 
					pageInfo.PageWidth  = PageWidth;
					pageInfo.PageHeight = PageHeight;

 
					Canvas.SetTop(pageInfo.MoveRect, PageHeight - RollWidth);
					pageInfo.MoveRect.Width     = RollWidth;
					pageInfo.MoveRect.Height    = RollWidth;


					TransformGroup transformGroup = grid.RenderTransform as TransformGroup;
					RotateTransform pageRotate    = transformGroup.Children[0] as RotateTransform;
					pageRotate.CenterX            = 0;
					pageRotate.CenterY            = PageHeight; 
					pageRotate.Angle              = 0;
					TranslateTransform pageTranslate = transformGroup.Children[1] as TranslateTransform;
					pageTranslate.X = 0;
					pageTranslate.Y = 0;


					TransformGroup darkRectTransformGroup   = pageInfo.DarkRect.RenderTransform as TransformGroup;
					RotateTransform darkRectRotate          = darkRectTransformGroup.Children[0] as RotateTransform;
					darkRectRotate.CenterX                  = 0;
					darkRectRotate.CenterY                  = 0;
					darkRectRotate.Angle                    = 0;
					TranslateTransform darkRectTranslate    = darkRectTransformGroup.Children[1] as TranslateTransform;
					darkRectTranslate.X                     = 0;
					darkRectTranslate.Y                     = 0; 

					++gridIndex;
				}
			}
		}

		/// <summary>
		/// Works like UpdateVisibleOddPages for even pages, except the window starts at
		/// ItemStartIndex itself. Start 0 with 6 items covers 4, 2 and 0, in that descending order.
		/// </summary>
		void UpdateVisibleEvenPages(bool bPopulate)
		{
			int iMaxEvenIndex = 0;
			if ((ItemCount-1)%2 == 0)
			{
				iMaxEvenIndex = ItemCount-1;
			}
			else
			{
				iMaxEvenIndex = ItemCount-2;
			}

			int i1stVisibleIndex = ItemStartIndex;
			int  iLastVisibleIndex = (VisibleItemCount + i1stVisibleIndex) - 1;
			if (iLastVisibleIndex > iMaxEvenIndex)
			{ 
				iLastVisibleIndex = iMaxEvenIndex;
			}

			int gridIndex = 0;
			for (int idx = iMaxEvenIndex; idx >= 0; idx -= 2)
			{
				if (idx >= i1stVisibleIndex && idx <= iLastVisibleIndex)
				{

					Grid grid = m_EvenPageCanvas.Children[gridIndex] as Grid; 
					Canvas holder = grid.Children[0] as Canvas;
 
					LpWpfBookPageInfo pageInfo = GetPageInfo(idx);
					if (bPopulate)
					{
						holder.Children.Insert(0, pageInfo.FrameworkHandle);

						pageInfo.Parent   = holder;

						pageInfo.ClipArea = holder.Clip as PathGeometry;
						pageInfo.DarkRect = holder.Children[1] as Rectangle;
						pageInfo.Border   = holder.Children[2] as Border;
					}

					grid.Width = PageWidth;
					grid.Height = PageHeight;

					PathFigure pathFigure = pageInfo.ClipArea.Figures[0]; 

					(pathFigure.Segments[0] as LineSegment).Point = new System.Windows.Point(0, 0);
					(pathFigure.Segments[1] as LineSegment).Point = new System.Windows.Point(0, PageHeight);
					(pathFigure.Segments[2] as LineSegment).Point = new System.Windows.Point(PageWidth, PageHeight);
					(pathFigure.Segments[3] as LineSegment).Point = new System.Windows.Point(PageWidth, PageHeight);
					(pathFigure.Segments[4] as LineSegment).Point = new System.Windows.Point(PageWidth, 0);
					(pathFigure.Segments[5] as LineSegment).Point = new System.Windows.Point(0, 0);

					double dGutterWidth = 0;
					double dGutterHeight = 0;
				 
					if (pageInfo.FrameworkHandle != null)
					{
						pageInfo.FrameworkHandle.Width = PageWidth - dGutterWidth;
						pageInfo.FrameworkHandle.Height = PageHeight - dGutterHeight;
					}

				 
				 
					pageInfo.PageWidth  = PageWidth;
					pageInfo.PageHeight = PageHeight;

					pageInfo.DarkRect.Height    = PageHeight;
		 
					pageInfo.Border.Width       = PageWidth;
					pageInfo.Border.Height      = PageHeight;
					++gridIndex;
				}
			}
		}
		/// <summary>
		/// Lays out existing pages again after a size, margin or navigation change. It does nothing
		/// before load or before grids have been built, since there is nothing to size.
		/// </summary>
		void UpdatePageCanvas()
		{
			if (m_Loaded)
			{
				if (m_EvenPageCanvas.Children.Count > 0 && VisibleItemCount > 0)
				{
					UpdatePageHolder();
					UpdateVisibleOddPages(false);
					UpdateVisibleEvenPages(false);
					m_NavigationManager.UpdateCurrentOddPage();
				}
			}
		}

		/// <summary>
		/// Places the odd canvas at the left margin and the even canvas and the shadow one page
		/// width further right, all below the top margin.
		/// </summary>
		void UpdatePageHolder()
		{
			if (m_Loaded)
			{
				Canvas.SetTop(m_EvenPageCanvas, BookMarginTop);
				Canvas.SetLeft(m_EvenPageCanvas, PageWidth + BookMarginLeft);

				Canvas.SetTop(m_OddPageCanvas, BookMarginTop);
				Canvas.SetLeft(m_OddPageCanvas, BookMarginLeft);

				// The shadow's four points start stacked at the right-hand page's bottom-right
				// corner, so the shadow has no area until reshaped.
				m_ShadowOnEvenPage.Points.Clear();
				m_ShadowOnEvenPage.Points.Add(new System.Windows.Point(PageWidth, PageHeight));
				m_ShadowOnEvenPage.Points.Add(new System.Windows.Point(PageWidth, PageHeight));
				m_ShadowOnEvenPage.Points.Add(new System.Windows.Point(PageWidth, PageHeight));
				m_ShadowOnEvenPage.Points.Add(new System.Windows.Point(PageWidth, PageHeight));

				m_ShadowOnEvenPage.Fill = new SolidColorBrush(Colors.Black);
				Canvas.SetTop(m_ShadowOnEvenPage, BookMarginTop); 
				Canvas.SetLeft(m_ShadowOnEvenPage, PageWidth + BookMarginLeft);
			}
		}

		/// <summary>
		/// Reconciles the item list with the new source. Null clears everything, an empty current
		/// list only adds, and a different length or any position holding a different item tears
		/// everything down and rebuilds. Equal lists only reattach page elements missing from their
		/// holders. Holders are built only when loaded; otherwise OnControlLoaded builds them.
		/// </summary>
		public void UpdateItemsSource(IEnumerable<LpWpfItem> itemsSource)
		{
			bool bRemove         = false;
			bool bAdd            = false;

			if (itemsSource == null)
			{
				bRemove = true;
			}
			else
			{
				if (m_Items.Count > 0)
				{
					if (m_Items.Count == itemsSource.Count())
					{
						int idx = 0;
						foreach (LpWpfItem item in itemsSource)
						{
							if (m_Items[idx].UserDesignedItem != item)
							{
								bRemove = true;
								bAdd = true;
								break;
							}
							// For the same items, an element the item now exposes but the holder
							// lacks is put at child 0 and sized to the page size stored at layout
							// time.
							if (m_Items[idx].Parent != null && item.FrameworkHandle != null)
							{
								if (m_Items[idx].Parent.Children.Contains(item.FrameworkHandle) == false)
								{							
									m_Items[idx].Parent.Children.Insert(0, item.FrameworkHandle);
									item.FrameworkHandle.Width = m_Items[idx].PageWidth;
									item.FrameworkHandle.Height = m_Items[idx].PageHeight;
								}
							}
							++idx;
						}
					}
					else
					{
						bRemove = true;
						bAdd = true;
					}
				}
				else
				{
					bRemove = false;
					bAdd = true;
				}
			}

			if (bRemove)
			{
				// Holders are emptied before the canvases so the item elements lose their parent;
				// a WPF element with a parent cannot be added to a new holder.
				foreach (LpWpfBookPageInfo pageInfo in m_Items)
				{
					if (pageInfo.Parent != null)
					{
						pageInfo.Parent.Children.Clear();
					}
				}

				m_EvenPageCanvas.Children.Clear();
				m_OddPageCanvas.Children.Clear();
				m_ShadowOnEvenPage.Points.Clear();

				RemoveNavigationThumbnails();
				m_Items.Clear();
				UpdateNavigationButtons();
			}

			if (bAdd)
			{
				foreach (LpWpfItem item in itemsSource)
				{
					LpWpfBookPageInfo pageInfo = new LpWpfBookPageInfo();
					pageInfo.UserDesignedItem = item; 
					m_Items.Add(pageInfo);
				}

				UpdateNavigationStyle();

				// Both page canvases are fully opaque and the shadow is at quarter opacity.
				m_EvenPageCanvas.Opacity = 1.0;
				m_ShadowOnEvenPage.Opacity = 0.25;
				m_OddPageCanvas.Opacity = 1.0;


				if (m_Loaded)
				{
					AddOddPages();
					AddEvenPages();
					UpdatePageHolder();
					UpdateOddPages();
					UpdateEvenPages();
					// Resets the window to the start; the setter acts only when the computed start
					// differs from the stored one.
					ItemStartIndex = 0;

					m_NavigationManager.UpdateCurrentOddPage();
					UpdateNavigationButtons();
				}
			}
		}

		void UpdateBookBackground(Brush brush)
		{
			m_MainGrid.Background = brush;
		}

		void UpdateItemBackBrush()
		{
			for (int idx = 0; idx < VisibleItemCount; ++idx)
			{
				// Before load the pages are not built yet; they take the brush when they are.
				if (GetPageInfo(idx).Parent != null)
				{
					(GetPageInfo(idx).Parent).Background = ItemBackBrush;
				}
			}
		}

		void UpdateItemBorderBrush()
		{
			for (int idx = 0; idx < VisibleItemCount; ++idx)
			{
				if (GetPageInfo(idx).Border != null)
				{
					(GetPageInfo(idx).Border).BorderBrush = ItemBorderBrush;
				}
			}
		}

		/// <summary>
		/// Puts the control matching the proxy's style into row 1 and removes the other one.
		/// UpdateLayout makes the grid measure now, so the page size read next reflects the changed
		/// row height.
		/// </summary>
		void UpdateNavigationStyle()
		{
			switch (NavigationStyle)
			{
				case (LpWpfBookPresentation.NavigationStyle.NsfThumbs):
				case (LpWpfBookPresentation.NavigationStyle.NsfThumbsWithZoom):
					{
						if (m_ThumbsAdded == false)
						{
							RemoveNavigationButtons();
							if (m_ThumbsControl == null)
							{
								m_ThumbsControl = new LpWpfBookPageThumbsControl(this); 
							} 
							else
							{
								// An existing thumbs control is reinitialised instead of rebuilt.
								m_ThumbsControl.InitThumbsControl();
							}
							Grid.SetRow(m_ThumbsControl, 1);

							m_MainGrid.Children.Add(m_ThumbsControl);
							m_ThumbsAdded = true;

							m_MainGrid.UpdateLayout(); 
						}
						else
						{
							m_ThumbsControl.InitThumbsControl();
							m_MainGrid.UpdateLayout(); 
						}
					}
					break; 

				case (LpWpfBookPresentation.NavigationStyle.NsfButtons):
					{
						if (m_ButtonsAdded == false)
						{
							RemoveNavigationThumbnails();
							if (m_NavButtonsGrid == null)
							{
								m_NavButtonsGrid = CreateNavigationButtons();
							}
							Grid.SetRow(m_NavButtonsGrid, 1);
					
							m_MainGrid.Children.Add(m_NavButtonsGrid);
							m_ButtonsAdded = true;

							m_MainGrid.UpdateLayout();
							UpdatePageCanvas();
							UpdateNavigationButtons();
						}
					}
					break; 

				case (LpWpfBookPresentation.NavigationStyle.NsfNone):
					{
						// With no navigation row left, the book takes the freed height, so the
						// pages are laid out again.
						if (m_ButtonsAdded == true || m_ThumbsAdded == true)
						{
							RemoveNavigationButtons();
							RemoveNavigationThumbnails();
							UpdatePageCanvas();
						}
					}
					break; 						
			}
		}

		void RemoveNavigationButtons()
		{
			if (m_ButtonsAdded && m_NavButtonsGrid != null)
			{
				m_MainGrid.Children.Remove(m_NavButtonsGrid);
				m_ButtonsAdded = false;
				m_MainGrid.UpdateLayout();
			}
		}

		void RemoveNavigationThumbnails()
		{
			if (m_ThumbsAdded && m_ThumbsControl != null)
			{
				m_MainGrid.Children.Remove(m_ThumbsControl);
				m_ThumbsAdded = false;
				m_MainGrid.UpdateLayout(); 
			}
		}

		/// <summary>
		/// Replays the roll animation only when there is a page to show it on.
		/// </summary>
		void UpdateRoll()
		{
			if (m_Loaded && ItemCount > 0)
			{
				m_NavigationManager.AnimateShowRoll();
			}
		}

		/// <summary>
		/// Called on every size change; the navigation row is rechecked before the pages are
		/// resized to the new canvas.
		/// </summary>
		void UpdateBookSize()
		{
			if (m_Loaded)
			{
				UpdateNavigationStyle();
				UpdatePageCanvas();
			}
		}

		/// <summary>
		/// Nothing can go back from the closed front (CurrentOddPage below 1), and nothing can go
		/// forward once the spread shows the last item. With no items, all four buttons are
		/// disabled.
		/// </summary>
		void UpdateNavigationButtons()
		{
			if (m_ButtonsAdded)
			{                                
			 	bool bFirstEnable = false;
				bool bPrevEnable = false;
				bool bNextEnable = false;
				bool bLastEnable = false;

				// The last spread is reached at Count - 2 or later: 6 items give odd page 5 >= 4
				// and 7 items give 5 >= 5, and both disable Next and Last.
				if (m_Items.Count > 0)
				{
					if (CurrentOddPage < 1)
					{
						bFirstEnable = false;
						bPrevEnable = false;
						bNextEnable = true;
						bLastEnable = true;
					}
					else if (CurrentOddPage >= (m_Items.Count - 2))
					{
						bFirstEnable = true;
						bPrevEnable = true;
						bNextEnable = false;
						bLastEnable = false;
					}
					else
					{
						bFirstEnable = true;
						bPrevEnable = true;
						bNextEnable = true;
						bLastEnable = true;
					}
				}

				m_ButtonFirst.IsEnabled = bFirstEnable;
				m_ButtonPrev.IsEnabled = bPrevEnable;
				m_ButtonNext.IsEnabled = bNextEnable;
				m_ButtonLast.IsEnabled = bLastEnable;				
			}
		}

		/// <summary>
		/// Folds any index to the odd page of its spread: 4 becomes 3, 3 stays 3, 0 becomes -1, and
		/// -1 stays -1 because -1 % 2 is -1 in C#. Nothing happens before load, for the current odd
		/// page again, for indices below -1, or for indices at or past the item count unless
		/// VisibleItemCount differs from it.
		/// </summary>
		void UpdateCurrentOddPageIndex(int iNewPageIndex, bool bAnimate)
		{
			if (m_Loaded && iNewPageIndex != CurrentOddPage)
			{
				if (iNewPageIndex < m_Items.Count || VisibleItemCount != m_Items.Count)
				{
					if (iNewPageIndex >= -1)
					{
						int iNewOddPage = -1;

						if ((iNewPageIndex % 2) == 0)
						{
							iNewOddPage = iNewPageIndex-1;
						}
						else
						{
							iNewOddPage = iNewPageIndex;
						}

						if (VisibleItemCount != ItemCount)
						{
							// The window moves first because the ItemStartIndex setter compares
							// against the old CurrentOddPage.
							ItemStartIndex = iNewOddPage;
						}

						m_CurrentOddPage = iNewOddPage;

						// bAnimate chooses between an animated flip and an immediate redraw of the
						// new spread.
						if (bAnimate)
						{
							m_NavigationManager.AnimateToCurrentOddPage();
						}
						else
						{
							m_NavigationManager.UpdateCurrentOddPage();
						}
						UpdateNavigationButtons();
					}
				}
			}
		}

		#endregion 
		
		#region Book Navigation Functions
		/// <summary>
		/// Closes to the front, odd page -1, while the proxy's focus goes to item 0.
		/// </summary>
		public void AnimateToFirst()
		{
			UpdateCurrentOddPageIndex(-1, true);
			SetFocusItemIndex(0);
		}
		public void JumpToFirst()
		{
			UpdateCurrentOddPageIndex(-1, false);
			SetFocusItemIndex(0);
		}
		public void AnimateToLast()
		{
			// Largest odd index: 7 items give 7 - 2 = 5, 6 items give 6 - 1 = 5, and no items give
			// -1.
			int iNewPageIndex = m_Items.Count;

			if ((iNewPageIndex - 1)%2 == 0)
			{
				iNewPageIndex = iNewPageIndex - 2;
			}
			else
			{
				iNewPageIndex = iNewPageIndex - 1;
			}
			
			UpdateCurrentOddPageIndex(iNewPageIndex, true);
			SetFocusItemIndex(iNewPageIndex);
		}
		public void JumpToLast()
		{
			int iNewPageIndex = m_Items.Count;
		 
			if ((iNewPageIndex - 1)%2 == 0)
			{
				iNewPageIndex = iNewPageIndex - 2;
			}
			else
			{
				iNewPageIndex = iNewPageIndex - 1;
			}
			
			UpdateCurrentOddPageIndex(iNewPageIndex, false);
			SetFocusItemIndex(iNewPageIndex);
		}

		public void AnimateToNext()
		{
			// Moves two pages on, capped at the largest odd index: at 3 with 6 items the result is
			// 5. At 5 it stays 5, which UpdateCurrentOddPageIndex ignores, though the focus is
			// still set.
			int iNewPageIndex = CurrentOddPage + 2;

			int iMaxOddIndex = ItemCount - 1;
			if (iMaxOddIndex%2 == 0)
			{
				iMaxOddIndex -= 1;
			}

			if (iNewPageIndex > iMaxOddIndex) 
			{
				iNewPageIndex = iMaxOddIndex;
			}
			
			UpdateCurrentOddPageIndex(iNewPageIndex, true);
			SetFocusItemIndex(iNewPageIndex);
		}

		public void JumpToNext()
		{
			int iNewPageIndex = CurrentOddPage + 2;

			int iMaxOddIndex = ItemCount - 1;
			if (iMaxOddIndex%2 == 0)
			{
				iMaxOddIndex -= 1;
			}

			if (iNewPageIndex > iMaxOddIndex) 
			{
				iNewPageIndex = iMaxOddIndex;
			}
			
			UpdateCurrentOddPageIndex(iNewPageIndex, false);
			SetFocusItemIndex(iNewPageIndex);
		}

		public void AnimateToPrev()
		{
			// From 1 the book returns to -1; from -1 the result -3 is dropped and the focus is
			// left unchanged.
			int iNewPageIndex = CurrentOddPage - 2;
			if (iNewPageIndex >= -1)
			{
				UpdateCurrentOddPageIndex(iNewPageIndex, true);
				SetFocusItemIndex(iNewPageIndex);
			}
		}

		public void JumpToPrev()
		{
			int iNewPageIndex = CurrentOddPage - 2;
			if (iNewPageIndex >= -1)
			{
				UpdateCurrentOddPageIndex(iNewPageIndex, false);
				SetFocusItemIndex(iNewPageIndex);
			}
		}

		/// <summary>
		/// Takes any item index and folds it to its spread, but unlike the other navigation methods
		/// it sets no new focus on the proxy.
		/// </summary>
		public void AnimateTo(int iIndex)
		{
			UpdateCurrentOddPageIndex(iIndex, true);
		}
		public void JumpTo(int iIndex)
		{
			UpdateCurrentOddPageIndex(iIndex, false);
		}
		 
		#endregion
		  
		#region Event Handlers

		/// <summary>
		/// Items supplied before load have no holders yet, so they are built here in the same order
		/// UpdateItemsSource uses once loaded. Then the navigation row and the spread follow the
		/// proxy.
		/// </summary>
		void OnControlLoaded(object pSender, RoutedEventArgs pEventArgs)
		{
			m_Loaded = true;

			if (m_Items.Count > 0 && m_EvenPageCanvas.Children.Count == 0)
			{
				AddOddPages();
				AddEvenPages();
				UpdatePageHolder();
				UpdateOddPages();
				UpdateEvenPages();
				ItemStartIndex = 0;
				m_NavigationManager.UpdateCurrentOddPage();
			}

			UpdateBook();
			UpdateNavigationButtons();

		}
		void OnControlSizeChanged(object pSender, SizeChangedEventArgs pEventArgs)
		{
			UpdateBookSize();
		}

		/// <summary>
		/// Each of the four buttons runs the animated form of its move.
		/// </summary>
		void OnAnimateToFirstButtonClicked(object pSender, RoutedEventArgs pEventArgs)
		{
			AnimateToFirst();
		}
		void OnAnimateToPrevButtonClicked(object pSender, RoutedEventArgs pEventArgs)
		{
			AnimateToPrev();
		}
		void OnAnimateToNextButtonClicked(object pSender, RoutedEventArgs pEventArgs)
		{
			AnimateToNext();
		}
		void OnAnimateToLastButtonClicked(object pSender, RoutedEventArgs pEventArgs)
		{
			AnimateToLast();
		}
		#endregion
	}
}
