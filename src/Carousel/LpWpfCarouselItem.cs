/*
 * Defines the items a carousel places on its canvas: a templated control showing an element and a
 * title with an optional mask rectangle, plus a line variant and an ellipse variant. The line
 * variant forwards its RotationY to the 3D wrapper that hosts it. The ellipse variant turns its
 * Angle, Center and Axis into a canvas position, scale, z-order and mask opacity. Each item's
 * TransformGroup holds a single ScaleTransform, at index 0, which the layout code reaches by
 * index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DALTAVO.Carousel
{
	/// <summary>
	/// The template is expected to supply the mask rectangle and a ContentControl named
	/// PART_ItemContainer; both are looked up in OnApplyTemplate and stay null until then.
	/// </summary>
	[TemplatePart ( Name = m_ItemMaskRectangleName, Type = typeof ( Rectangle ) )]
	public class LpWpfCarouselItem : Control
	{
		public const string m_ItemMaskRectangleName = "PART_ItemMask";
		public const string m_BorderStateGroupName = "BorderStateGroup";

		public static readonly DependencyProperty SourceProperty = DependencyProperty.Register ( "Source", typeof ( FrameworkElement ), typeof ( LpWpfCarouselItem ), new PropertyMetadata ( null ) );
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register ( "Title", typeof ( string ), typeof ( LpWpfCarouselItem ), new PropertyMetadata ( string.Empty ) );

		public LpWpfCarouselItem ()
		{
			Style = LpWpfApplication.LoadTemplateStyle ( LpWpfApplication.WpfCbvAssemblyName, "LpWpfCarouselControl.xaml", "LpWpfCarouselItemStyle" );
			// Layout code casts Children[0] to ScaleTransform to set and animate it, so nothing
			// may go ahead of it in the group. An origin of 0.5,0.5 scales the item around its
			// centre.
			RenderTransform = new TransformGroup ();
			var scaleTransform = new ScaleTransform ();
			scaleTransform.ScaleX = 1;
			scaleTransform.ScaleY = 1;
			( this.RenderTransform as TransformGroup ).Children.Add ( scaleTransform );
			RenderTransformOrigin = new Point ( 0.5, 0.5 );
			Canvas.SetLeft ( this, 0 );
			Canvas.SetTop ( this, 0 );
		}

		public FrameworkElement Source
		{
			get { return ( FrameworkElement ) GetValue ( SourceProperty ); }
			set { SetValue ( SourceProperty, value ); }
		}

		public string Title
		{
			get { return ( string ) GetValue ( TitleProperty ); }
			set { SetValue ( TitleProperty, value ); }
		}

		public ContentControl Container
		{
			get { return m_Container; }
		}

		public Rectangle MaskRectangle
		{
			get { return m_ItemMaskRectangle; }
		}

		public override void OnApplyTemplate ()
		{
			base.OnApplyTemplate ();
			m_Container = this.GetTemplateChild ( "PART_ItemContainer" ) as ContentControl;

			m_ItemMaskRectangle = this.GetTemplateChild ( m_ItemMaskRectangleName ) as Rectangle;

			// Tag must hold a boxed int, which the canvas InsertElement methods set to the item's
			// index. Item 0 hides its mask and clears its cursor.
			if ( ( int ) this.Tag == 0 )
			{
				m_ItemMaskRectangle.Visibility = Visibility.Collapsed;
				Cursor = null;
			}
		}
		private ContentControl m_Container;
		public Rectangle m_ItemMaskRectangle;
	}

	public class LpWpfCarouselItemLine : LpWpfCarouselItem
	{
		/// <summary>
		/// Set by the line canvas when it wraps this item. UpdateRotationY writes through it, so
		/// RotationY can only change once the wrapper exists.
		/// </summary>
		public LpWpf3DControl m_Wrapper;
		private LpWpfCarouselItemsCanvasLine m_ContainerPanel;

		public LpWpfCarouselItemLine ( LpWpfCarouselItemsCanvasLine containerPanel )
		{
			m_ContainerPanel = containerPanel;
		}

		/// <summary>
		/// Rotation in degrees, starting as NaN. Each change, whether set directly or by a
		/// storyboard, is copied to the wrapper's RotationY.
		/// </summary>
		public double RotationY
		{
			get { return ( double ) GetValue ( RotationYProperty ); }
			set { SetValue ( RotationYProperty, value ); }
		}

		private static void OnRotationYPropertyChanged ( DependencyObject d, DependencyPropertyChangedEventArgs pEventArgs )
		{
			LpWpfCarouselItemLine xItem = d as LpWpfCarouselItemLine;
			if ( d != null )
			{
				xItem.UpdateRotationY ();
			}
		}

		private void UpdateRotationY ()
		{
			m_Wrapper.SetValue ( LpWpf3DControl.RotationYProperty, RotationY );
		}

		public static readonly DependencyProperty RotationYProperty = DependencyProperty.Register ( "RotationY", typeof ( double ), typeof ( LpWpfCarouselItemLine ), new PropertyMetadata ( double.NaN, OnRotationYPropertyChanged ) );
	}

	public class LpWpfCarouselItemEllipse : LpWpfCarouselItem
	{
		/// <summary>
		/// Center is the point the ellipse is built around, and Axis holds its two radii. Each
		/// setter moves the item at once, using the current Angle.
		/// </summary>
		private Point m_Center;
		private Point m_Axis;

		public LpWpfCarouselItemEllipse ()
		{
		}

		/// <summary>
		/// Position on the ellipse in degrees. At 90 the item is lowest on the canvas (the front)
		/// and at 270 it is highest. It starts as NaN.
		/// </summary>
		public double Angle
		{
			get { return ( double ) GetValue ( AngleProperty ); }
			set { SetValue ( AngleProperty, value ); }
		}

		private static void OnAnglePropertyChanged ( DependencyObject d, DependencyPropertyChangedEventArgs pEventArgs )
		{
			LpWpfCarouselItemEllipse xItem = d as LpWpfCarouselItemEllipse;
			if ( xItem != null )
			{
				xItem.UpdateAngle ();
			}
		}

		public static readonly DependencyProperty AngleProperty = DependencyProperty.Register ( "Angle", typeof ( double ), typeof ( LpWpfCarouselItemEllipse ), new PropertyMetadata ( double.NaN, OnAnglePropertyChanged ) );

		public Point Center
		{
			get { return m_Center; }
			set
			{
				m_Center = value;
				UpdateCenter ();
			}
		}

		public Point Axis
		{
			get { return m_Axis; }
			set
			{
				m_Axis = value;
				UpdateAxis ();
			}
		}

		public double Scale
		{
			get
			{
				// Equals (1 + sin Angle) / 2, with a floor of 0.25: Angle 90 gives 1, Angle 0 or
				// 180 gives 0.5, and Angle 270 gives 0, which is raised to 0.25.
				double scale = ( 1 + Math.Cos ( Math.PI / 180 * Angle - Math.PI / 2 ) ) / 2;
				return Math.Max ( scale, 0.25 );
			}
		}

		private void UpdateAngle ()
		{
			//  convert to radians
			double theta = Math.PI / 180 * Angle;
			double phi = Math.PI / 2; //degrees that the front of our items will be angled

			//calc the points
			double xPos = Axis.X * Math.Cos ( theta ) + Center.X;
			// Example: with Center (300, 100), Axis (300, 200) and Angle 90, xPos is 300 and yPos
			// is 300; this lower point also gets the higher z-order.
			double yPos = Axis.Y * Math.Sin ( theta ) + Center.Y;

			Canvas.SetLeft ( this, xPos );
			Canvas.SetTop ( this, yPos );

			double scale = Scale;
			var scaleTransform = ( ( this.RenderTransform as TransformGroup ).Children [ 0 ] as ScaleTransform );
			scaleTransform.ScaleX = scale;
			scaleTransform.ScaleY = scale;

			//ensure that the items overlap correctly
			Panel.SetZIndex ( this, ( int ) yPos );

			// Opacity is (1 - sin Angle) * 0.3: 0 at 90°, 0.3 at 0° and 180°, and 0.6 at 270°.
			if ( m_ItemMaskRectangle != null )
				m_ItemMaskRectangle.Opacity = ( 1 - Math.Cos ( theta - phi ) ) * 0.3;
		}

		/// <summary>
		/// UpdateCenter and UpdateAxis only move the item and set its z-order; scale and mask
		/// depend on Angle alone.
		/// </summary>
		private void UpdateCenter ()
		{
			//  convert to radians
			double theta = Math.PI / 180 * Angle;

			//calc the points
			double xPos = Axis.X * Math.Cos ( theta ) + Center.X;
			double yPos = Axis.Y * Math.Sin ( theta ) + Center.Y;

			Canvas.SetLeft ( this, xPos );
			Canvas.SetTop ( this, yPos );

			//ensure that the items overlap correctly
			Panel.SetZIndex ( this, ( int ) yPos );
		}

		private void UpdateAxis ()
		{
			//  convert to radians
			double theta = Math.PI / 180 * Angle;

			//calc the points
			double xPos = Axis.X * Math.Cos ( theta ) + Center.X;
			double yPos = Axis.Y * Math.Sin ( theta ) + Center.Y;

			Canvas.SetLeft ( this, xPos );
			Canvas.SetTop ( this, yPos );

			//ensure that the items overlap correctly
			Panel.SetZIndex ( this, ( int ) yPos );
		}
	}
}
