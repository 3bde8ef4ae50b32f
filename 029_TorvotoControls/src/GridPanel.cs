/*
 * Panel that paints a tiled dot grid as its own background. The constructor and every change to
 * GridColor, BackColor, HorizontalOffset, VerticalOffset or GridOn go through SetGrid, which
 * rebuilds the background. With GridOn set, it tiles a HorizontalOffset by VerticalOffset cell
 * filled with BackColor and marked by a 1×1 GridColor square at its top-left corner. Otherwise the
 * background is BackColor alone.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;

namespace Torvoto.Controls
{
	public class GridPanel:Panel
	{
		public GridPanel():base(){
			this.SnapsToDevicePixels=true;
			// Neither the panel nor its children take mouse input; clicks reach whatever lies
			// beneath.
			this.IsHitTestVisible=false;
			// Default values do not raise OnPropertyChanged, so the first background is built
			// here.
			SetGrid(this);


		}
		public static readonly DependencyProperty GridColorProperty=DependencyProperty.Register("GridColor",typeof(System.Windows.Media.Brush),typeof(GridPanel),new PropertyMetadata(new SolidColorBrush(){Color=Colors.Black},OnPropertyChanged));

		[Bindable(true)]
		[Category("Appearance")]
		public System.Windows.Media.Brush GridColor {
			get {return (System.Windows.Media.Brush)this.GetValue(GridColorProperty);}
			set {this.SetValue(GridColorProperty, value);}
		}

		public static readonly DependencyProperty BackColorProperty=DependencyProperty.Register("BackColor",typeof(System.Windows.Media.Brush),typeof(GridPanel),new PropertyMetadata(new SolidColorBrush(){Color=Colors.Transparent},OnPropertyChanged));

		[Bindable(true)]
		[Category("Appearance")]
		public System.Windows.Media.Brush BackColor {
			get {return (System.Windows.Media.Brush)this.GetValue(BackColorProperty);}
			set {this.SetValue(BackColorProperty, value);}
		}

		public static readonly DependencyProperty HorizontalOffsetProperty=DependencyProperty.Register("HorizontalOffset",typeof(double),typeof(GridPanel),new PropertyMetadata(20D,OnPropertyChanged));

		[Bindable(true)]
		[Category("Layout")]
		public double HorizontalOffset {
			get {return (double)this.GetValue(HorizontalOffsetProperty);}
			set {this.SetValue(HorizontalOffsetProperty, value);}
		}

		public static readonly DependencyProperty VerticalOffsetProperty=DependencyProperty.Register("VerticalOffset",typeof(double),typeof(GridPanel),new PropertyMetadata(20D,OnPropertyChanged));

		[Bindable(true)]
		[Category("Layout")]
		public double VerticalOffset {
			get {return (double)this.GetValue(VerticalOffsetProperty);}
			set {this.SetValue(VerticalOffsetProperty, value);}
		}

		public static readonly DependencyProperty GridOnProperty=DependencyProperty.Register("GridOn",typeof(bool),typeof(GridPanel),new UIPropertyMetadata(true,OnPropertyChanged));

		public bool GridOn {
			get {return (bool)this.GetValue(GridOnProperty);}
			set {this.SetValue(GridOnProperty, value);}
		}

		private static void OnPropertyChanged(DependencyObject d,DependencyPropertyChangedEventArgs e){
			GridPanel gridpanel=d as GridPanel;
			if(gridpanel!=null){
				SetGrid(gridpanel);
			}
		}
		/// <summary>
		/// A single brush field shared by every GridPanel; each call replaces it before assigning
		/// it to the panel being updated.
		/// </summary>
		private static DrawingBrush drawingbrush;
		private static void SetGrid(GridPanel gridpanel){
			if(gridpanel.GridOn){
				drawingbrush=new DrawingBrush();
				drawingbrush.TileMode=TileMode.Tile;
				// Viewport and Viewbox share absolute units and size, so each tile maps one to
				// one. With the 20 by 20 defaults, a one-unit dot appears every 20 units across
				// and down.
				drawingbrush.Viewport=drawingbrush.Viewbox=new Rect(0,0,gridpanel.HorizontalOffset,gridpanel.VerticalOffset);
				drawingbrush.ViewportUnits=drawingbrush.ViewboxUnits=BrushMappingMode.Absolute;
				DrawingGroup bg = new DrawingGroup();
				GeometryDrawing backgroundDrawing = new GeometryDrawing()
					{ Geometry = new RectangleGeometry() { Rect = new Rect(0,0,gridpanel.HorizontalOffset,gridpanel.VerticalOffset)}, 
						Brush = gridpanel.BackColor };
				GeometryDrawing lineDrawing = new GeometryDrawing() 
					{ Geometry = new RectangleGeometry() { Rect = new Rect(0, 0, 1, 1)}, 
						Brush = gridpanel.GridColor };
				bg.Children.Add(backgroundDrawing);
				// The 1×1 square is added after the cell background, so it is drawn on top at each
				// tile's origin.
				bg.Children.Add(lineDrawing);
				drawingbrush.Drawing=bg;
				gridpanel.Background=drawingbrush;
			}else{
				gridpanel.Background=gridpanel.BackColor;
			}
		}

	}
}
