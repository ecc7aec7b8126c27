/*
 * Lays carousel items out on a canvas as a row with a centred focus item, a row that slides to
 * keep the focus item visible, a full ellipse or a half arc. Each layout creates items in
 * InsertElement, keeps the click handler off the focus item in UpdateHandlers, places items at
 * once in UpdateFocusItem and builds a storyboard toward the new arrangement in
 * BuildStoryboardAnimateToFocusItem. The row layouts work left to right, passing each item's left
 * edge on through m_LeftOfPrevItem. The ellipse layouts only set each item's Angle, Center and
 * Axis, and the item then places itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DALTAVO.Carousel
{
	/// <summary>
	/// Holds the left edge of the last item positioned, for the next CalculatePosition(index) call;
	/// each pass resets it to 0.
	/// </summary>
	public class LpWpfCarouselItemsCanvasLine : LpWpfCarouselItemsCanvas
	{
		private double m_LeftOfPrevItem;

		public LpWpfCarouselItemsCanvasLine ( LpWpfCarouselControl parent ) : base ( parent )
		{
		}

		/// <summary>
		/// The item's LpWpf3DControl wrapper is the actual canvas child, so Children.Count - 1 is
		/// this item's index. Item 0 starts without a click handler.
		/// </summary>
		public override void InsertElement ( LpWpfCarouselItemInfo cItemInfo )
		{
			LpWpfCarouselItemLine xCarouselItem = CreateAndInsertNewLineItem ();
			xCarouselItem.Width = m_CarouselControl.ItemWidth;
			xCarouselItem.Height = m_CarouselControl.ItemHeight;
			xCarouselItem.Background = m_CarouselControl.ItemBackground;
			xCarouselItem.Source = cItemInfo.FrameworkHandle;
			xCarouselItem.Tag = this.Children.Count - 1;
			xCarouselItem.Title = "";
			cItemInfo.ItemLine = xCarouselItem;

			// Item 0 is the focus item in the non 3D version of CBV, WPF scrolls all of the items to the left so that
			// item 0 is in front of teh container.
			if ( this.Children.Count - 1 != 0 )
				xCarouselItem.MouseLeftButtonDown += new MouseButtonEventHandler ( OnCarouselItemMouseLeftButtonDown );
		}

		/// <summary>
		/// The handler is removed from the new focus item and given back to the previous one.
		/// Removing through a new delegate works because delegates for the same method and target
		/// compare equal.
		/// </summary>
		public override void UpdateHandlers ( int newFocusItemIndex, int prevFocusItemIndex )
		{
			base.UpdateHandlers ( newFocusItemIndex, prevFocusItemIndex );
			LpWpfCarouselItem newItem = AsCarouselItem ( newFocusItemIndex );
			LpWpfCarouselItem prevItem = AsCarouselItem ( prevFocusItemIndex );
			if ( newItem != null )
				newItem.MouseLeftButtonDown -= new MouseButtonEventHandler ( OnCarouselItemMouseLeftButtonDown );
			if ( prevItem != null )
				prevItem.MouseLeftButtonDown += new MouseButtonEventHandler ( OnCarouselItemMouseLeftButtonDown );
		}

		/// <summary>
		/// Sets final values without animation and does nothing while the canvas has no size or no
		/// items. Items are visited from index 0 upward because each left edge builds on the
		/// previous one. RotationY goes to the item; left, top, z-order and ScaleY go to the
		/// wrapper.
		/// </summary>
		public override void UpdateFocusItem ()
		{
			if ( ActualHeight <= 0 | ActualWidth <= 0 || this.Children.Count < 1 )
				return;

			m_LeftOfPrevItem = 0;
			for ( int i = 0; i <= this.Children.Count - 1; i++ )
			{
				LpWpfCarouselItemPosition pPosition = CalculatePosition ( i );
				AsCarouselLineItem ( i ).RotationY = pPosition.m_Angle;

				UIElement pWrapper = this.Children [ i ];
				Canvas.SetLeft ( pWrapper, pPosition.m_Left );
				Canvas.SetTop ( pWrapper, pPosition.m_Top );
				Panel.SetZIndex ( pWrapper, pPosition.m_ZIndex );
				( ( pWrapper.RenderTransform as TransformGroup ).Children [ 0 ] as ScaleTransform ).ScaleY = pPosition.m_Scale;
			}
		}

		public override Storyboard BuildStoryboardAnimateToFocusItem ( LpWpfCarouselPresentation.TurnDirection direction )
		{
			// Animates RotationY, Canvas.Left and ScaleY from their current values to the targets.
			// Z-order changes at once, and top, which is the same for every item, is left alone.
			Storyboard pStoryboard = PreparedStoryboard;

			//  we'll need this when calculating positions
			m_LeftOfPrevItem = 0;

			for ( int i = 0; i <= this.Children.Count - 1; i++ )
			{
				LpWpfCarouselItemPosition pPosition = CalculatePosition ( i );
				LpWpfCarouselItemLine pItem = AsCarouselLineItem ( i );

				//  rotation y
				double oldRotY = pItem.RotationY;
				DoubleAnimation pDaRotY = LpAnimation.DoubleAnimation ( pItem, new PropertyPath ( "RotationY" ), oldRotY, pPosition.m_Angle, INTERNAL_ANIMATION_START, m_CarouselControl.TimeSpan );
				pStoryboard.Children.Add ( pDaRotY );

				UIElement pWrapper = this.Children [ i ];

				// left
				double oldLeft = Canvas.GetLeft ( pWrapper );
				DoubleAnimation pDaLeft = LpAnimation.DoubleAnimation ( pWrapper, new PropertyPath ( "(Canvas.Left)" ), oldLeft, pPosition.m_Left, INTERNAL_ANIMATION_START, m_CarouselControl.TimeSpan );
				pStoryboard.Children.Add ( pDaLeft );

				// scaleY
				double oldScale = ( ( pWrapper.RenderTransform as TransformGroup ).Children [ 0 ] as ScaleTransform ).ScaleY;
				DoubleAnimation pDaScale = LpAnimation.DoubleAnimation ( pWrapper, new PropertyPath ( "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)" ), oldScale, pPosition.m_Scale, INTERNAL_ANIMATION_START, m_CarouselControl.TimeSpan );
				pStoryboard.Children.Add ( pDaScale );

				Panel.SetZIndex ( pWrapper, pPosition.m_ZIndex );
			}
			return pStoryboard;
		}

		/// <summary>
		/// BeginAnimation with null removes each animation so its held end value no longer
		/// overrides the plain values that UpdateFocusItem then writes.
		/// </summary>
		protected override void DoStoryboardCompleted ()
		{
			for ( int i = 0; i <= this.Children.Count - 1; i++ )
			{
				AsCarouselLineItem ( i ).BeginAnimation ( LpWpfCarouselItemLine.RotationYProperty, null );
				UIElement child = this.Children [ i ];
				child.BeginAnimation ( Canvas.LeftProperty, null );
				( ( child.RenderTransform as TransformGroup ).Children [ 0 ] as ScaleTransform ).BeginAnimation ( ScaleTransform.ScaleYProperty, null );
			}

			UpdateFocusItem ();
		}

		/// <summary>
		/// The wrapper gets its own TransformGroup with a ScaleTransform at index 0, as the ScaleY
		/// property path expects. Item and wrapper are linked both ways through Content and
		/// m_Wrapper.
		/// </summary>
		private LpWpfCarouselItemLine CreateAndInsertNewLineItem ()
		{
			LpWpfCarouselItemLine pCarouselItem = new LpWpfCarouselItemLine ( this );

			LpWpf3DControl pOuterWrapper = new LpWpf3DControl ();
			pOuterWrapper.RenderTransform = new TransformGroup ();
			ScaleTransform pOuterScaleTransform = new ScaleTransform ();
			pOuterScaleTransform.ScaleX = 1;
			pOuterScaleTransform.ScaleY = 1;
			( pOuterWrapper.RenderTransform as TransformGroup ).Children.Add ( pOuterScaleTransform );
			pOuterWrapper.RenderTransformOrigin = new Point ( 0.5, 0.5 );

			pOuterWrapper.Content = pCarouselItem;
			pCarouselItem.m_Wrapper = pOuterWrapper;

			this.Children.Add ( pOuterWrapper );
			return pCarouselItem;
		}

		/// <summary>
		/// Returns the item unwrapped from its wrapper's Content, or null for any index outside the
		/// children, such as -1.
		/// </summary>
		public override LpWpfCarouselItem AsCarouselItem ( int index )
		{
			if ( index > -1 && index < this.Children.Count )
				return ( this.Children [ index ] as LpWpf3DControl ).Content as LpWpfCarouselItem;
			return null;
		}

		protected LpWpfCarouselItemLine AsCarouselLineItem ( int index )
		{
			LpWpfCarouselItem xItem = AsCarouselItem ( index );
			if ( xItem != null )
				return xItem as LpWpfCarouselItemLine;
			return null;
		}

		/// <summary>
		/// Callers must pass indexes in ascending order from 0 within one pass, because every call
		/// stores its left edge for the next index.
		/// </summary>
		public LpWpfCarouselItemPosition CalculatePosition ( int index )
		{
			LpWpfCarouselItemPosition pPosition;
			if ( index == 0 )
			{
				pPosition = CalculatePosition ( index, 0.0 );
				m_LeftOfPrevItem = pPosition.m_Left;
			}
			else
			{
				pPosition = CalculatePosition ( index, m_LeftOfPrevItem );
				m_LeftOfPrevItem = pPosition.m_Left;
			}

			return pPosition;
		}

		/// <summary>
		/// The focus item f sits centred at scale 1. Items before it turn by -ItemProjection and
		/// items after it by +ItemProjection, at ItemScale. A turned item takes width = ItemWidth *
		/// cos(projection) of room, and delta is half of what it gives up. Z-order is 10000 + index
		/// up to f and 10000 - index after it, so f is on top.
		/// </summary>
		public virtual LpWpfCarouselItemPosition CalculatePosition ( int index, double leftOfPrevItem )
		{
			double parentWidth = this.ActualWidth;
			double parentHeight = this.ActualHeight;
			double itemWidth = m_CarouselControl.ItemWidth;
			double itemHeight = m_CarouselControl.ItemHeight;
			double distanceBetweenItems = m_CarouselControl.DistanceBetweenItems;
			double distanceFromSelectedItem = m_CarouselControl.DistanceFromSelectedItem;
			double itemScale = m_CarouselControl.ItemScale;
			double itemProjection = m_CarouselControl.ItemProjection;
			int resolvedFocusItem = m_CarouselControl.ResolvedFocusItem;

			// item left
			double total;
			double scale = 1;
			double left = ( parentWidth - m_CarouselControl.ItemWidth ) / 2;
			double theta = 2 * Math.PI / 360 * itemProjection;
			double width = itemWidth * Math.Cos ( theta );
			double delta = ( itemWidth - width ) / 2;
			int z_Index = 10000;
			double top = ( parentHeight - itemHeight ) / 2;
			double angle = 0;

			if ( index == resolvedFocusItem )
			{
				total = left;
				z_Index = z_Index + index;
			}
			else
			{
				scale = itemScale;
				if ( index < resolvedFocusItem )
				{
					angle = itemProjection * -1;
					if ( index > 0 )
					{
						total = leftOfPrevItem;
						total = total + width;
						total = total + distanceBetweenItems;
					}
					else
					{
						// Places item 0 so the chain of items before f ends one focus gap short of
						// f. Example: parent 800, ItemWidth 200, projection 60° (width 100, delta
						// 50, focus left 300), f = 2, gaps 10 and 20: item 0 gets 300 - 50 - 200 -
						// 20 - 10 = 20, and item 1 gets 20 + 100 + 10 = 130.
						total = left - delta;
						total = total - resolvedFocusItem * width;
						if ( resolvedFocusItem == 1 )
							total = total - distanceFromSelectedItem;
						else
						{
							total = total - distanceFromSelectedItem;
							total = total - ( resolvedFocusItem - 1 ) * distanceBetweenItems;
						}
					}
					z_Index = z_Index + index;
				}
				else
				{
					angle = itemProjection;
					total = leftOfPrevItem;
					// The item right after f starts from f's full width. With the numbers above,
					// item 3 gets 300 - 50 + 200 + 20 = 470, and item 4 gets 470 + 100 + 10 = 580.
					if ( index - 1 == resolvedFocusItem )
					{
						total = total - delta;
						total = total + itemWidth;
						total = total + distanceFromSelectedItem;
					}
					else
					{
						total = total + width;
						total = total + distanceBetweenItems;
					}
					z_Index = z_Index - index;
				}
			}

			return new LpWpfCarouselItemPosition ( total, top, z_Index, angle, scale );
		}
	}

	public class LpWpfCarouselItemsCanvasSliding : LpWpfCarouselItemsCanvasLine
	{
		public LpWpfCarouselItemsCanvasSliding ( LpWpfCarouselControl parent ) : base ( parent )
		{
		}

		/// <summary>
		/// Centres the strip when it fits, and starts at 0 when the focus is item 0. Otherwise it
		/// measures from the left padding through the focus item and returns the negative overflow.
		/// Example: focus on item 4 of 5, Padding.Left 10, width 100, ItemWidth 200, gaps 10 and
		/// 20, actual width 600: 10 + 400 + 200 + 40 + 40 = 690, so the start is -90.
		/// </summary>
		private double CalculateVisibleStartLeft ( double totalReqWidth, double actualWidth )
		{
			double xVisibleStartLeft = 0;

			if ( actualWidth >= totalReqWidth )
			{
				xVisibleStartLeft = ( this.ActualWidth - totalReqWidth ) / 2;
			}
			else if ( m_CarouselControl.ResolvedFocusItem == 0 )
			{
				xVisibleStartLeft = 0;
			}
			else
			{
				double theta = 2 * Math.PI / 360 * m_CarouselControl.ItemProjection;

				int itemCount = this.Children.Count;
				double width = m_CarouselControl.ItemWidth * Math.Cos ( theta );

				double widthIfFocusOnLastItem = m_CarouselControl.Padding.Left + m_CarouselControl.ResolvedFocusItem * width + m_CarouselControl.ItemWidth;
				if ( m_CarouselControl.ResolvedFocusItem == itemCount - 1 )
				{
					widthIfFocusOnLastItem = widthIfFocusOnLastItem + m_CarouselControl.ResolvedFocusItem * m_CarouselControl.DistanceBetweenItems + m_CarouselControl.DistanceFromSelectedItem * 2;
				}
				else
				{
					widthIfFocusOnLastItem = widthIfFocusOnLastItem + ( m_CarouselControl.ResolvedFocusItem - 1 ) * m_CarouselControl.DistanceBetweenItems + m_CarouselControl.DistanceFromSelectedItem * 2;
				}

				if ( actualWidth >= widthIfFocusOnLastItem )
				{
					xVisibleStartLeft = 0;
				}
				else
				{
					xVisibleStartLeft = actualWidth - widthIfFocusOnLastItem;
				}
			}

			return xVisibleStartLeft;
		}

		/// <summary>
		/// Sums both paddings, n - 1 turned widths, one full width, the ordinary gaps (n - 2 when
		/// the focus is at either end, n - 3 otherwise) and two focus gaps. Example: 5 items,
		/// paddings 10, width 100, ItemWidth 200, gaps 10 and 20, focus 2: 20 + 400 + 200 + 20 + 40
		/// = 680.
		/// </summary>
		private double CalculateTotalReqRenderWidth ()
		{
			int itemCount = this.Children.Count;

			double theta = 2 * Math.PI / 360 * m_CarouselControl.ItemProjection;
			double width = m_CarouselControl.ItemWidth * Math.Cos ( theta );

			double widthIfFocusOnLastItem = m_CarouselControl.Padding.Left + m_CarouselControl.Padding.Right + ( itemCount - 1 ) * width + m_CarouselControl.ItemWidth;
			if ( m_CarouselControl.ResolvedFocusItem == 0 || m_CarouselControl.ResolvedFocusItem == itemCount - 1 )
			{
				widthIfFocusOnLastItem = widthIfFocusOnLastItem + ( itemCount - 2 ) * m_CarouselControl.DistanceBetweenItems + m_CarouselControl.DistanceFromSelectedItem * 2;
			}
			else
			{
				widthIfFocusOnLastItem = widthIfFocusOnLastItem + ( itemCount - 3 ) * m_CarouselControl.DistanceBetweenItems + m_CarouselControl.DistanceFromSelectedItem * 2;
			}

			return widthIfFocusOnLastItem;
		}

		/// <summary>
		/// Index 0 starts at the visible start offset, plus the focus gap if it is the focus item,
		/// or minus delta if not. Each later item adds the previous item's width (full if that item
		/// was the focus, turned otherwise). It then adds the focus gap plus delta if it is the
		/// focus item, the focus gap minus delta right after the focus, or an ordinary gap
		/// elsewhere. Z-order drops by one per step away from the focus item.
		/// </summary>
		public override LpWpfCarouselItemPosition CalculatePosition ( int index, double leftOfPrevItem )
		{
			double leftPosition = 0;
			double top = ( this.ActualHeight - m_CarouselControl.ItemHeight ) / 2;
			int zIndex = 10000;
			double angle = 0;

			double scale = 1;
			double theta = 2 * Math.PI / 360 * m_CarouselControl.ItemProjection;
			double width = m_CarouselControl.ItemWidth * Math.Cos ( theta );
			double delta = ( m_CarouselControl.ItemWidth - width ) / 2;
			if ( index == 0 )
			{
				double renderWidth = CalculateTotalReqRenderWidth ();
				double visibleStartLeft = CalculateVisibleStartLeft ( renderWidth, ActualWidth );
				if ( index == m_CarouselControl.ResolvedFocusItem )
				{
					leftPosition = leftPosition + visibleStartLeft + m_CarouselControl.DistanceFromSelectedItem;
				}
				else
				{
					leftPosition = leftPosition + visibleStartLeft - delta;
				}
			}
			else if ( index > 0 )
			{
				leftPosition = leftPosition + leftOfPrevItem;

				// using width here shows that there is a space where the transform is being applied but the right edge of the item is still where it should be - the gap is visible
				if ( index - 1 == m_CarouselControl.ResolvedFocusItem )
					leftPosition = leftPosition + m_CarouselControl.ItemWidth;
				else
					leftPosition = leftPosition + width;

				if ( index == m_CarouselControl.ResolvedFocusItem )
				{
					leftPosition = leftPosition + delta;
					leftPosition = leftPosition + m_CarouselControl.DistanceFromSelectedItem;
				}
				else if ( index == m_CarouselControl.ResolvedFocusItem + 1 )
				{
					leftPosition = leftPosition - delta;
					leftPosition = leftPosition + m_CarouselControl.DistanceFromSelectedItem;
				}
				else
					leftPosition = leftPosition + m_CarouselControl.DistanceBetweenItems;
			}

			zIndex = zIndex - Math.Abs ( m_CarouselControl.ResolvedFocusItem - index );

			if ( index != m_CarouselControl.ResolvedFocusItem )
			{
				scale = m_CarouselControl.ItemScale;
				if ( index < m_CarouselControl.ResolvedFocusItem )
				{
					angle = m_CarouselControl.ItemProjection * -1;
				}
				else if ( index > m_CarouselControl.ResolvedFocusItem )
				{
					angle = m_CarouselControl.ItemProjection;
				}
			}

			return new LpWpfCarouselItemPosition ( leftPosition, top, zIndex, angle, scale );
		}
	}
	/// <summary>
	/// At 90° an item is lowest on the canvas, at full scale and unmasked.
	/// </summary>
	public class LpWpfCarouselItemsCanvasEllipse : LpWpfCarouselItemsCanvas
	{
		protected static double m_FocusItemOffsetAngle = 90;

		public LpWpfCarouselItemsCanvasEllipse ( LpWpfCarouselControl parent ) : base ( parent )
		{
		}

		/// <summary>
		/// Items here are direct canvas children, with no wrapper.
		/// </summary>
		public override LpWpfCarouselItem AsCarouselItem ( int index )
		{
			LpWpfCarouselItem xItem = null;
			if ( index > -1 && index < this.Children.Count )
				xItem = this.Children [ index ] as LpWpfCarouselItem;
			return xItem;
		}

		protected LpWpfCarouselItemEllipse AsCarouselEllipseItem ( int index )
		{
			LpWpfCarouselItemEllipse xItem = null;
			LpWpfCarouselItem pItem = AsCarouselItem ( index );
			if ( pItem != null )
				xItem = pItem as LpWpfCarouselItemEllipse;
			return xItem;
		}

		public override void InsertElement ( LpWpfCarouselItemInfo cItemInfo )
		{
			LpWpfCarouselItemEllipse pCarouselItem = new LpWpfCarouselItemEllipse ();

			this.Children.Add ( pCarouselItem );
			pCarouselItem.Width = m_CarouselControl.ItemWidth;
			pCarouselItem.Height = m_CarouselControl.ItemHeight;
			pCarouselItem.Background = m_CarouselControl.ItemBackground;
			pCarouselItem.Source = cItemInfo.FrameworkHandle;
			pCarouselItem.Tag = this.Children.Count - 1;
			pCarouselItem.Title = "";

			// Item 0 is the focus item in the non 3D version of CBV, WPF scrolls all of the items to the left so that
			// item 0 is in front of the control.
			if ( this.Children.Count - 1 != 0 )
				pCarouselItem.MouseLeftButtonDown += new MouseButtonEventHandler ( OnCarouselItemMouseLeftButtonDown );
		}

		public override void UpdateHandlers ( int newFocusItemIndex, int prevFocusItemIndex )
		{
			base.UpdateHandlers ( newFocusItemIndex, prevFocusItemIndex );
			LpWpfCarouselItem newItem = AsCarouselItem ( newFocusItemIndex );
			LpWpfCarouselItem prevItem = AsCarouselItem ( prevFocusItemIndex );
			if ( newItem != null )
				newItem.MouseLeftButtonDown -= new MouseButtonEventHandler ( OnCarouselItemMouseLeftButtonDown );
			if ( prevItem != null )
				prevItem.MouseLeftButtonDown += new MouseButtonEventHandler ( OnCarouselItemMouseLeftButtonDown );
		}

		/// <summary>
		/// Spaces items 360 / count degrees apart, with index 0 at 90°; three items get 90, 210 and
		/// 330. The radii are half the free width and height. Angle is set last, so its update, the
		/// only one that also scales and masks, uses the new Center and Axis.
		/// </summary>
		public override void UpdateFocusItem ()
		{
			if ( ActualHeight <= 0 || ActualWidth <= 0 || this.Children.Count < 1 )
				return;

			int count = this.Children.Count;

			double portionOfEllipse = 360.0 / count;
			double axisx = ( this.ActualWidth / 2 ) - ( m_CarouselControl.ItemWidth / 2 );
			double axisy = ( this.ActualHeight / 2 ) - ( m_CarouselControl.ItemHeight / 2 );
			double centerx = axisx;
			double centery = ( this.ActualHeight / 2 ) - ( m_CarouselControl.ItemHeight / 1.5 );

			Point center = new Point ( centerx, centery ); // where on the canvas should be considered the center
			Point axis = new Point ( axisx, axisy ); // center of the ellipse shape

			for ( int i = 0; i < count; i++ )
			{
				LpWpfCarouselItemEllipse pItem = AsCarouselEllipseItem ( i );

				pItem.Center = center;
				pItem.Axis = axis;

				// offset and get bounded angle
				double angle = i * portionOfEllipse + m_FocusItemOffsetAngle;

				// Keeps the angle within -359..359: the fourth of four items gets 360, which
				// becomes 0.
				while ( angle < -359 )
				{
					angle += 360;
				}

				while ( angle > 359 )
				{
					angle -= 360;
				}
				pItem.Angle = angle;
			}

			// Forces a layout pass so the new positions apply before returning.
			this.UpdateLayout ();
		}

		public override Storyboard BuildStoryboardAnimateToFocusItem ( LpWpfCarouselPresentation.TurnDirection direction )
		{
			Storyboard pStoryboard = PreparedStoryboard;
			int count = this.Children.Count;

			double i_angle = AsCarouselEllipseItem ( m_CarouselControl.ResolvedFocusItem ).Angle;

			double delta = 0;
			// delta is how far the focus item must turn to reach 90°. From 330°, plain 90 - 330 =
			// -240 would go the long way, so angles above 270 go forward through 360: 90 + 30 =
			// 120. From 210°, delta is -120. The same delta is passed to every item's Angle
			// animation.
			if ( i_angle > 270 ) // moving around the bottom of the zero degree
			{
				delta = ( m_FocusItemOffsetAngle + ( 360 - i_angle ) );
			}
			else
			{
				delta = ( m_FocusItemOffsetAngle - i_angle );
			}

			for ( int i = 0; i < count; i++ )
			{
				DoubleAnimation pCenterAnimate = LpAnimation.DoubleAnimation ( AsCarouselEllipseItem ( i ), new PropertyPath ( "Angle" ), delta, INTERNAL_ANIMATION_START, m_CarouselControl.TimeSpan );
				pStoryboard.Children.Add ( pCenterAnimate );
			}

			return pStoryboard;
		}

		protected override void DoStoryboardCompleted ()
		{
			for ( int i = 0; i <= this.Children.Count - 1; i++ )
			{
				AsCarouselEllipseItem ( i );
			}
			UpdateFocusItem ();
		}
	}

	/// <summary>
	/// Spreads items over half a circle, 180 / count degrees apart from 90°; four items sit at 90,
	/// 135, 180 and 225.
	/// </summary>
	public class LpWpfCarouselItemsCanvasArc : LpWpfCarouselItemsCanvasEllipse
	{
		public LpWpfCarouselItemsCanvasArc ( LpWpfCarouselControl parent ) : base ( parent )
		{
		}

		public override void UpdateFocusItem ()
		{
			if ( ActualHeight <= 0 || ActualWidth <= 0 || this.Children.Count < 1 )
				return;

			int count = this.Children.Count;

			double portionOfArc = 180.0 / count;
			double axisx = ( this.ActualWidth / 2 ) - ( m_CarouselControl.ItemWidth / 2 );
			double axisy = ( this.ActualHeight / 2 ) - ( m_CarouselControl.ItemHeight / 2 );
			double centerx = axisx;
			double centery = ( this.ActualHeight / 2 ) - ( m_CarouselControl.ItemHeight / 1.5 );

			Point center = new Point ( centerx, centery ); // where on the canvas should be considered the center
			Point axis = new Point ( axisx, axisy ); // center of the ellipse shape

			for ( int i = 0; i < count; i++ )
			{
				LpWpfCarouselItemEllipse pItem = AsCarouselEllipseItem ( i );

				pItem.Center = center;
				pItem.Axis = axis;

				// offset and get bounded angle
				double angle = i * portionOfArc + m_FocusItemOffsetAngle;

				while ( angle < -359 )
				{
					angle += 360;
				}

				while ( angle > 359 )
				{
					angle -= 360;
				}
				pItem.Angle = angle;
			}

			this.UpdateLayout ();
		}

		public override Storyboard BuildStoryboardAnimateToFocusItem ( LpWpfCarouselPresentation.TurnDirection direction )
		{
			Storyboard pStoryboard = PreparedStoryboard;
			int count = this.Children.Count;

			double i_angle = AsCarouselEllipseItem ( m_CarouselControl.ResolvedFocusItem ).Angle;
			double delta = 0;
			// No wrap case here: from 180°, delta is -90.
			delta = m_FocusItemOffsetAngle - i_angle;

			for ( int i = 0; i < count; i++ )
			{
				DoubleAnimation pCenterAnimate = LpAnimation.DoubleAnimation ( AsCarouselEllipseItem ( i ), new PropertyPath ( "Angle" ), delta, INTERNAL_ANIMATION_START, m_CarouselControl.TimeSpan );
				pStoryboard.Children.Add ( pCenterAnimate );
			}

			return pStoryboard;
		}
	}
}
