/*
 * Builds one thumbnail of a two-page spread for the thumbnail strip and handles hover and click on
 * it. The constructor places the thumb by its index and adds a translucent background. It also
 * adds an inner canvas holding the left and right page images under a scale-then-translate
 * transform, and prepares a storyboard that grows, lifts and brightens that canvas. The mouse
 * handlers share m_IsMouseOver and m_IsMouseDown. Hover starts the zoom when the book's navigation
 * style allows it, and a press captures the mouse and tints the background. A release restores the
 * resting state and, if the pointer is still over the thumb, asks the book control to focus this
 * spread's page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Input;

namespace DALTAVO.Book
{
	/// <summary>
	/// Each instance is positioned inside the strip canvas, and its children are laid out around
	/// its Left, which is the horizontal center of the spread.
	/// </summary>
	public class LpWpfBookPageThumb : Canvas
	{
		/// <summary>
		/// Spread index: the strip builds thumb n from pages 2n-1 and 2n, and a release here
		/// focuses page 2n.
		/// </summary>
		private int m_Index = -1;
		/// <summary>
		/// Upward shift applied to the page canvas while zoomed; it is in the thumb's units because
		/// the translate follows the scale.
		/// </summary>
		private double m_ThumbnailZoomedTop;
		private double m_ThumbnailTopOffset;
		/// <summary>
		/// m_IsMouseDown is true between a press and a release on this thumb; m_IsMouseOver follows
		/// the last enter or leave and decides whether a release counts as a click.
		/// </summary>
		private bool m_IsMouseOver, m_IsMouseDown;
		private LpWpfBookControl m_BookControl;
		/// <summary>
		/// Both transforms are targeted by the zoom storyboard and also written directly by
		/// DoThumbZoom, so they must remain these same instances.
		/// </summary>
		private ScaleTransform m_Scale = null;
		private TranslateTransform m_Position = null;

		private Rectangle m_ThumbnailBackground;
		private Storyboard m_StoryboardZoomIn;

		static private TimeSpan INTERNAL_ANIMATION_TIMESPAN = TimeSpan.FromMilliseconds(300);
		static private TimeSpan INTERNAL_ANIMATION_START = TimeSpan.FromMilliseconds(0);

		public LpWpfBookPageThumb( LpWpfBookControl bookControl,
																int index,
																Image leftPage,
																Image rightPage )
		{
			m_BookControl = bookControl;
			m_Index = index;
			m_IsMouseOver = false;
			m_IsMouseDown = false;

			double pageWidth = m_BookControl.PageWidth;
			double thumbnailScale = ThumbnailScale;

			// Both heights add 4 units to the scaled page height; thumbItemWidth is one slot of
			// two scaled pages plus the book's margin, e.g. PageWidth 400, ThumbnailScale 10 and
			// margin 20 give 400 * 0.1 * 2 + 20 = 100.
			double thumbHeight = m_BookControl.PageHeight * ThumbnailScale + 4;			
			double thumbZoomedHeight = m_BookControl.PageHeight * ThumbnailZoomedScale + 4;
			double thumbItemWidth = m_BookControl.PageWidth * ThumbnailScale * 2 + m_BookControl.ThumbnailMargin;
			// m_ThumbnailTopOffset still holds its default of zero here, so the zoomed top equals
			// thumbZoomedHeight, e.g. PageHeight 500 at zoomed scale 0.3 gives 154.
			m_ThumbnailZoomedTop = m_ThumbnailTopOffset + thumbZoomedHeight;
						
			// Half opacity is the resting state that DoThumbZoom(false) restores; the storyboard
			// raises it to 1.
			this.Opacity = 0.5;
			// Slot n starts at n * thumbItemWidth, shifted right by two scaled page widths; with
			// the numbers above, thumb 2 sits at 200 + 80 = 280.
			this.SetValue(Canvas.LeftProperty, index * thumbItemWidth + ThumbnailLeftOffset);
			this.SetValue(Canvas.TopProperty, m_ThumbnailTopOffset);
			
			m_ThumbnailBackground = new Rectangle();
			m_ThumbnailBackground.Height = thumbHeight;
			m_ThumbnailBackground.Width = thumbItemWidth;
			// Alpha 55 of 255 gives a faint dark backing; the press, enter and leave handlers
			// later swap in tinted brushes.
			m_ThumbnailBackground.Fill = new SolidColorBrush(Color.FromArgb(55, 0, 0, 0));
			m_ThumbnailBackground.Opacity = 1;
			
			// Centering the background on the thumb's Left matches the pages, which span one
			// scaled page width on either side of that point.
			Canvas.SetLeft(m_ThumbnailBackground, -thumbItemWidth / 2);
			Canvas.SetTop(m_ThumbnailBackground, 0);
			
			this.Children.Add(m_ThumbnailBackground);
			
			Canvas canvas = new Canvas();
			TransformGroup transforms = new TransformGroup();

			// The scale is added before the translate, so the Y offset is not multiplied by the
			// zoom factor and lifts the pages by exactly m_ThumbnailZoomedTop.
			canvas.RenderTransform = transforms;
			m_Scale = new ScaleTransform();
			m_Scale.ScaleX = thumbnailScale;
			m_Scale.ScaleY = thumbnailScale;
			transforms.Children.Add(m_Scale);

			m_Position = new TranslateTransform();
			m_Position.X = 0;
			m_Position.Y = 0;
			transforms.Children.Add(m_Position);
			this.Children.Add(canvas);

			//
			// Animation of zooming.
			//
			m_StoryboardZoomIn = new Storyboard();
			m_StoryboardZoomIn.BeginTime = INTERNAL_ANIMATION_START;
			m_StoryboardZoomIn.Duration = INTERNAL_ANIMATION_TIMESPAN;
			// FillBehavior.Stop drops the animated values when the storyboard ends, so the
			// Completed handler writes the same end values directly to keep the zoom.
			m_StoryboardZoomIn.FillBehavior = FillBehavior.Stop;

			// anim1 to anim4 all end at 300 ms: ScaleX and ScaleY reach the zoomed scale, Y
			// reaches the raised position, and Opacity reaches 1.
			DoubleAnimationUsingKeyFrames anim1 = new DoubleAnimationUsingKeyFrames();
			anim1.BeginTime = INTERNAL_ANIMATION_START;
			Storyboard.SetTarget(anim1, m_Scale);
			Storyboard.SetTargetProperty(anim1, new PropertyPath("ScaleX"));
			
			SplineDoubleKeyFrame zoomInKeyFrame_1 = new SplineDoubleKeyFrame();
			zoomInKeyFrame_1.KeyTime = KeyTime.FromTimeSpan(INTERNAL_ANIMATION_TIMESPAN);
			zoomInKeyFrame_1.Value = ThumbnailZoomedScale;
			zoomInKeyFrame_1.KeySpline = LpWpfBookControl.GetKeySpline(0.7, 0, 0.4, 1);
			anim1.KeyFrames.Add(zoomInKeyFrame_1);
			m_StoryboardZoomIn.Children.Add(anim1);
			
			DoubleAnimationUsingKeyFrames anim2 = new DoubleAnimationUsingKeyFrames();
			anim2.BeginTime = INTERNAL_ANIMATION_START;
			Storyboard.SetTarget(anim2, m_Scale);
			Storyboard.SetTargetProperty(anim2, new PropertyPath("ScaleY"));
			
			SplineDoubleKeyFrame zoomInKeyFrame_2 = new SplineDoubleKeyFrame();
			zoomInKeyFrame_2.KeyTime = KeyTime.FromTimeSpan(INTERNAL_ANIMATION_TIMESPAN);
			zoomInKeyFrame_2.Value = ThumbnailZoomedScale;
			zoomInKeyFrame_2.KeySpline = LpWpfBookControl.GetKeySpline(0.7, 0, 0.4, 1);
			anim2.KeyFrames.Add(zoomInKeyFrame_2);
			m_StoryboardZoomIn.Children.Add(anim2);
			
			DoubleAnimationUsingKeyFrames anim3 = new DoubleAnimationUsingKeyFrames();
			anim3.BeginTime = INTERNAL_ANIMATION_START;
			Storyboard.SetTarget(anim3, m_Position);
			Storyboard.SetTargetProperty(anim3, new PropertyPath("Y"));
			
			SplineDoubleKeyFrame zoomInKeyFrame_3 = new SplineDoubleKeyFrame();
			zoomInKeyFrame_3.KeyTime = KeyTime.FromTimeSpan(INTERNAL_ANIMATION_TIMESPAN);
			zoomInKeyFrame_3.Value = -m_ThumbnailZoomedTop;
			zoomInKeyFrame_3.KeySpline = LpWpfBookControl.GetKeySpline(0.7, 0, 0.4, 1);
			anim3.KeyFrames.Add(zoomInKeyFrame_3);
			m_StoryboardZoomIn.Children.Add(anim3);
			
			DoubleAnimationUsingKeyFrames anim4 = new DoubleAnimationUsingKeyFrames();
			anim4.BeginTime = INTERNAL_ANIMATION_START;
			Storyboard.SetTarget(anim4, this);
			Storyboard.SetTargetProperty(anim4, new PropertyPath("Opacity"));
			
			SplineDoubleKeyFrame zoomInKeyFrame_4 = new SplineDoubleKeyFrame();
			zoomInKeyFrame_4.KeyTime = KeyTime.FromTimeSpan(INTERNAL_ANIMATION_TIMESPAN);
			zoomInKeyFrame_4.Value = 1;
			zoomInKeyFrame_4.KeySpline = LpWpfBookControl.GetKeySpline(0.7, 0, 0.4, 1);
			anim4.KeyFrames.Add(zoomInKeyFrame_4);
			m_StoryboardZoomIn.Children.Add(anim4);

			if (leftPage != null)
			{			
				// Pages are placed in unscaled page units, so the 5-unit top gap is scaled along
				// with them.
				Canvas.SetTop(leftPage, 5);
				// The left page ends at the center and the right page starts there; either image
				// may be null, which leaves that half empty.
				Canvas.SetLeft(leftPage, -pageWidth);	
				canvas.Children.Add(leftPage);
			}					
			if (rightPage != null)
			{			
				Canvas.SetTop(rightPage, 5);
				Canvas.SetLeft(rightPage, 0);
				canvas.Children.Add(rightPage);
			}

			// Hook up the messages.			
			this.MouseEnter += OnThumbMouseEnter;
			this.MouseLeave += OnThumbMouseLeave;
			this.MouseLeftButtonDown += OnThumbMouseLeftButtonDown;
			this.MouseLeftButtonUp += OnThumbMouseLeftButtonUp;
			m_StoryboardZoomIn.Completed += OnThumbStoryboardZoomInCompleted;
		}

		public double ThumbnailScale
		{
			// The book stores scales as percentages, so 10 becomes 0.1.
			get { return m_BookControl.ThumbnailScale / 100.0; }
		}

		public double ThumbnailZoomedScale
		{
			get { return m_BookControl.ThumbnailZoomedScale / 100.0; }
		}

		public double ThumbnailLeftOffset
		{
			get
			{
				double pageWidth = m_BookControl.PageWidth;
				double thumbnailScale = ThumbnailScale;

				// Two scaled pages, i.e. the slot width without the margin.
				return pageWidth * thumbnailScale*2;
			}
		}

		/// <summary>
		/// Jumps to an end state without animation: on true the storyboard's target values, on
		/// false the resting ones.
		/// </summary>
		private void DoThumbZoom(bool on)
		{
			if (on)
			{
				m_Scale.ScaleX = ThumbnailZoomedScale;
				m_Scale.ScaleY = ThumbnailZoomedScale;				
				m_Position.Y = -m_ThumbnailZoomedTop;
				this.Opacity = 1;
			}
			else
			{
				m_Scale.ScaleX = ThumbnailScale;
				m_Scale.ScaleY = ThumbnailScale;				
				m_Position.Y = 0;
				this.Opacity = 0.5;
			}
		}
		
		//
		// Mouse message processing
		//
		void OnThumbStoryboardZoomInCompleted(object pSender, EventArgs pEventArgs)
		{
			// The final values are applied only under the zoom style, the same test that gates
			// starting the storyboard.
			if (m_BookControl.NavigationStyle == LpWpfBookPresentation.NavigationStyle.NsfThumbsWithZoom)
			{
				DoThumbZoom(true);
			}
		}

		void OnThumbMouseEnter(object pSender, MouseEventArgs pEventArgs)
		{
			// While the button is held, entering only re-tints the background blue instead of
			// raising or zooming the thumb.
			if (!m_IsMouseDown)
			{
				// Z-index 1 draws the hovered thumb, and its enlarged pages, above its neighbours
				// in the strip.
				this.SetValue(Canvas.ZIndexProperty, 1);
			
				if (m_BookControl.NavigationStyle == LpWpfBookPresentation.NavigationStyle.NsfThumbsWithZoom)
				{
					m_StoryboardZoomIn.Begin();
				}
			}
			else
			{			
				SolidColorBrush backgroundThumbnailBrush = new SolidColorBrush();
				backgroundThumbnailBrush.Color = Color.FromArgb(55, 35, 163, 224);
				
				m_ThumbnailBackground.Fill = backgroundThumbnailBrush;
			}
			
			m_IsMouseOver = true;
		}
		
		void OnThumbMouseLeave(object pSender, MouseEventArgs pEventArgs)
		{
			if (!m_IsMouseDown)
			{
				this.SetValue(Canvas.ZIndexProperty, 0);
			
				if (m_BookControl.NavigationStyle == LpWpfBookPresentation.NavigationStyle.NsfThumbsWithZoom)
				{				
					// Stopping removes the animation's effect on the transforms, and
					// DoThumbZoom(false) then sets the resting values explicitly.
					m_StoryboardZoomIn.Stop();

					DoThumbZoom(false);
				}
			}
			else
			{			
				// While the button is held, leaving switches to a faint white tint; m_IsMouseOver
				// becomes false, so a release from here does not select.
				SolidColorBrush backgroundThumbnailBrush = new SolidColorBrush();
				backgroundThumbnailBrush.Color = Color.FromArgb(55, 255, 255, 255);
				
				m_ThumbnailBackground.Fill = backgroundThumbnailBrush;
			}
				
			m_IsMouseOver = false;
		}

		void OnThumbMouseLeftButtonDown(Object pSender, MouseButtonEventArgs pEventArgs)
		{
			// STYLES
			SolidColorBrush backgroundThumbnailBrush = new SolidColorBrush();
			backgroundThumbnailBrush.Color = Color.FromArgb(55, 35, 163, 224);
			
			// The press tint is applied, and then the mouse is captured so that the release
			// reaches this thumb even after the pointer moves off it.
			m_ThumbnailBackground.Fill = backgroundThumbnailBrush;

			((Canvas)pSender).CaptureMouse();
			m_IsMouseDown = true;
		}

		void OnThumbMouseLeftButtonUp(Object pSender, MouseButtonEventArgs pEventArgs)
		{
			// A release restores the resting z-index, zoom and tint wherever the pointer is.
			this.SetValue(Canvas.ZIndexProperty, 0);
			
			if (m_BookControl.NavigationStyle == LpWpfBookPresentation.NavigationStyle.NsfThumbsWithZoom)
			{
				m_StoryboardZoomIn.Stop();

				DoThumbZoom(false);
			}
	
			// STYLES
			SolidColorBrush backgroundThumbnailBrush = new SolidColorBrush();
			backgroundThumbnailBrush.Color = Color.FromArgb(55, 255, 255, 255);
			
			m_ThumbnailBackground.Fill = backgroundThumbnailBrush;

			((Canvas)pSender).ReleaseMouseCapture();
			m_IsMouseDown = false;
			// Only a release with the pointer still over the thumb selects, focusing page 2n, the
			// right page of this spread.
			if (m_IsMouseOver)
			{
				m_BookControl.SetFocusItemIndex(m_Index * 2);			
			}
		}
	}
}
