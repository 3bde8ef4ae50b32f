/*
 * Renders a recipe table and an optional strip of action buttons as bitmaps inside WPF's OnRender.
 * Dependency properties hold the layout, font, color and button flags, and most of them are
 * registered with AffectsRender so that a change repaints the control. The list is drawn first:
 * GetListPrmAndDoSomething builds a ListPrm with an unmanaged table descriptor and runs a
 * callback. That callback builds one text buffer per cell and passes them all to
 * DrawList.FGLDrawList4Pic, and scroll bars can then be drawn over the result. A second bitmap
 * holds the buttons and the status box, placed just below the control's ActualHeight, and it is
 * drawn only if at least one of them was placed.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
	using System;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Media;

	using Torvoto;
	using Torvoto.Presentation;
	using FenviDor.GraphicsDesigner.Presentation.Media;
	using FenviDor.GraphicsDesigner.Presentation.Win32;
	using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
	using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
	using FenviDor.Hmi.Font;
	/// <summary>
	/// Definition of RecipeDisplay
	/// </summary>
	public partial class RecipeDisplay : ItemsControlBase<Column>
	{
		#region properties

		/// <summary>
		/// When true, OnRender draws a vertical and then a horizontal scroll bar into the list
		/// buffer after the table, so both bars lie on top of the cells.
		/// </summary>
		public static readonly DependencyProperty UseScrollBarProperty =
			DependencyProperty.Register(
			"UseScrollBar",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool UseScrollBar
		{
			get { return (bool)GetValue(UseScrollBarProperty); }
			set { SetValue(UseScrollBarProperty, value); }
		}

		/// <summary>
		/// Used as the thickness of both scroll bars, and also subtracted from the length of the
		/// other bar, so the bottom-right corner square is left uncovered.
		/// </summary>
		public static readonly DependencyProperty ScrollBarWidthProperty =
			DependencyProperty.Register(
			"ScrollBarWidth",
			typeof(double),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(20d, FrameworkPropertyMetadataOptions.AffectsRender));

		public double ScrollBarWidth
		{
			get { return (double)GetValue(ScrollBarWidthProperty); }
			set { SetValue(ScrollBarWidthProperty, value); }
		}

		public static readonly DependencyProperty ShowTitleProperty =
			DependencyProperty.Register(
			"ShowTitle",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool ShowTitle
		{
			get { return (bool)GetValue(ShowTitleProperty); }
			set { SetValue(ShowTitleProperty, value); }
		}

		/// <summary>
		/// Passed to ListPrm through Convert.ToUInt32, so a negative value makes rendering throw an
		/// OverflowException instead of being clamped.
		/// </summary>
		public static readonly DependencyProperty RowSpacingProperty =
			DependencyProperty.Register(
			"RowSpacing",
			typeof(int),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

		public int RowSpacing
		{
			get { return (int)GetValue(RowSpacingProperty); }
			set { SetValue(RowSpacingProperty, value); }
		}

		/// <summary>
		/// Also converted with Convert.ToUInt32 for ListPrm, so the value must not be negative; it
		/// defaults to 10.
		/// </summary>
		public static readonly DependencyProperty ColumnSpacingProperty =
			DependencyProperty.Register(
			"ColumnSpacing",
			typeof(int),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(10, FrameworkPropertyMetadataOptions.AffectsRender));

		public int ColumnSpacing
		{
			get { return (int)GetValue(ColumnSpacingProperty); }
			set { SetValue(ColumnSpacingProperty, value); }
		}

		/// <summary>
		/// Registered without AffectsRender; repainting is instead driven by the change callback
		/// and by the font's own RequestInvalidateVisual event. A null value is replaced by a
		/// default FontParameter wherever it is read.
		/// </summary>
		public static readonly DependencyProperty TitleFontProperty =
			DependencyProperty.Register(
			"TitleFont",
			typeof(FontParameter),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(null, OnTitleFontPropertyChanged));

		public FontParameter TitleFont
		{
			get { return (FontParameter)GetValue(TitleFontProperty); }
			set { SetValue(TitleFontProperty, value); }
		}
		/// <summary>
		/// Static entry point for the property system, which passes the instance through as the
		/// sender and forwards the change to the instance handler.
		/// </summary>
		private static void OnTitleFontPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			RecipeDisplay RecipeDisplay = sender as RecipeDisplay;
			if (!(sender is RecipeDisplay))
				throw new ArgumentNullException("sender");

			RecipeDisplay.OnTitleFontPropertyChanged(e);
		}

		/// <summary>
		/// Moves the repaint subscription from the old font object to the new one, so that edits
		/// made inside the assigned FontParameter repaint this control. Unsubscribing first stops a
		/// replaced font from going on invalidating this control. InvalidateVisual is called at the
		/// end because the assignment itself also changes the rendering.
		/// </summary>
		void OnTitleFontPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			var OldFontParameter = e.OldValue as FontParameter;
			if (OldFontParameter != null)
				OldFontParameter.RequestInvalidateVisual -= TitleFontRequestInvalidateVisual;
			var newFontParameter = e.NewValue as FontParameter;
			if (newFontParameter != null)
				newFontParameter.RequestInvalidateVisual += TitleFontRequestInvalidateVisual;
			InvalidateVisual();
		}

		void TitleFontRequestInvalidateVisual(object sender, EventArgs e)
		{
			InvalidateVisual();
		}

		/// <summary>
		/// Font for every non-title row. It follows the same subscribe and unsubscribe pattern as
		/// TitleFont, and a null value falls back to a default FontParameter when the control is
		/// drawn.
		/// </summary>
		public static readonly DependencyProperty ListFontProperty =
			DependencyProperty.Register(
			"ListFont",
			typeof(FontParameter),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(null, OnListFontPropertyChanged));

		public FontParameter ListFont
		{
			get { return (FontParameter)GetValue(ListFontProperty); }
			set { SetValue(ListFontProperty, value); }
		}
		private static void OnListFontPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			RecipeDisplay RecipeDisplay = sender as RecipeDisplay;
			if (!(sender is RecipeDisplay))
				throw new ArgumentNullException("sender");

			RecipeDisplay.OnListFontPropertyChanged(e);
		}

		/// <summary>
		/// Same handover as for the title font: detach from the old FontParameter, attach to the
		/// new one, then repaint.
		/// </summary>
		void OnListFontPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			var OldFontParameter = e.OldValue as FontParameter;
			if (OldFontParameter != null)
				OldFontParameter.RequestInvalidateVisual -= ListFontRequestInvalidateVisual;
			var newFontParameter = e.NewValue as FontParameter;
			if (newFontParameter != null)
				newFontParameter.RequestInvalidateVisual += ListFontRequestInvalidateVisual;
			InvalidateVisual();
		}

		void ListFontRequestInvalidateVisual(object sender, EventArgs e)
		{
			InvalidateVisual();
		}

		/// <summary>
		/// Stored as bit 8 of the table descriptor flag in GetListTableInf.
		/// </summary>
		public static readonly DependencyProperty ShowRowDividerLineProperty =
			DependencyProperty.Register(
			"ShowRowDividerLine",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool ShowRowDividerLine
		{
			get { return (bool)GetValue(ShowRowDividerLineProperty); }
			set { SetValue(ShowRowDividerLineProperty, value); }
		}

		/// <summary>
		/// Stored as bit 9 of the table descriptor flag in GetListTableInf.
		/// </summary>
		public static readonly DependencyProperty ShowColDividerLineProperty =
			DependencyProperty.Register(
			"ShowColDividerLine",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool ShowColDividerLine
		{
			get { return (bool)GetValue(ShowColDividerLineProperty); }
			set { SetValue(ShowColDividerLineProperty, value); }
		}

		/// <summary>
		/// Converted into the table's grid brush in GetListTableInf at the control's ColorBits.
		/// </summary>
		public static readonly DependencyProperty TableBackgroundColorProperty =
			DependencyProperty.Register(
			"TableBackgroundColor",
			typeof(Color),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.AffectsRender));

		public Color TableBackgroundColor
		{
			get { return (Color)GetValue(TableBackgroundColorProperty); }
			set { SetValue(TableBackgroundColorProperty, value); }
		}

		/// <summary>
		/// Used twice: as the table's title brush, and as the solid background of each title-row
		/// cell bitmap in OnRender.
		/// </summary>
		public static readonly DependencyProperty TitleBackgroundColorProperty =
			DependencyProperty.Register(
			"TitleBackgroundColor",
			typeof(Color),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Colors.Silver, FrameworkPropertyMetadataOptions.AffectsRender));

		public Color TitleBackgroundColor
		{
			get { return (Color)GetValue(TitleBackgroundColorProperty); }
			set { SetValue(TitleBackgroundColorProperty, value); }
		}

		/// <summary>
		/// These three outline properties build the frame pen. IsDontShowOutline replaces that pen
		/// with a default TPen.
		/// </summary>
		public static readonly DependencyProperty OutlineBorderDashStyleProperty =
			DependencyProperty.Register(
			"OutlineBorderDashStyle",
			typeof(DashStyleType),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

		public DashStyleType OutlineBorderDashStyle
		{
			get { return (DashStyleType)GetValue(OutlineBorderDashStyleProperty); }
			set { SetValue(OutlineBorderDashStyleProperty, value); }
		}

		/// <summary>
		/// Also used as the inset of the scroll bars: each bar is moved in by this width from the
		/// edges and shortened by twice this width.
		/// </summary>
		public static readonly DependencyProperty OutlineBorderWidthProperty =
			DependencyProperty.Register(
			"OutlineBorderWidth",
			typeof(double),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

		public double OutlineBorderWidth
		{
			get { return (double)GetValue(OutlineBorderWidthProperty); }
			set { SetValue(OutlineBorderWidthProperty, value); }
		}

		public static readonly DependencyProperty OutlineBorderColorProperty =
			DependencyProperty.Register(
			"OutlineBorderColor",
			typeof(Color),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

		public Color OutlineBorderColor
		{
			get { return (Color)GetValue(OutlineBorderColorProperty); }
			set { SetValue(OutlineBorderColorProperty, value); }
		}

		/// <summary>
		/// These three splitline properties always build the divider pen. ShowRowDividerLine and
		/// ShowColDividerLine decide through flag bits whether the dividers appear.
		/// </summary>
		public static readonly DependencyProperty SplitlineDashStyleProperty =
			DependencyProperty.Register(
			"SplitlineDashStyle",
			typeof(DashStyleType),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

		public DashStyleType SplitlineDashStyle
		{
			get { return (DashStyleType)GetValue(SplitlineDashStyleProperty); }
			set { SetValue(SplitlineDashStyleProperty, value); }
		}

		public static readonly DependencyProperty SplitlineWidthProperty =
			DependencyProperty.Register(
			"SplitlineWidth",
			typeof(double),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

		public double SplitlineWidth
		{
			get { return (double)GetValue(SplitlineWidthProperty); }
			set { SetValue(SplitlineWidthProperty, value); }
		}

		public static readonly DependencyProperty SplitlineColorProperty =
			DependencyProperty.Register(
			"SplitlineColor",
			typeof(Color),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Colors.Gray, FrameworkPropertyMetadataOptions.AffectsRender));

		public Color SplitlineColor
		{
			get { return (Color)GetValue(SplitlineColorProperty); }
			set { SetValue(SplitlineColorProperty, value); }
		}

		/// <summary>
		/// When true, every column's own ColumnSpacing is passed to GetTextDspBuf as extra width
		/// for its cell bitmaps. Unlike most flags here it is registered without AffectsRender, so
		/// setting it alone does not schedule a repaint.
		/// </summary>
		public static readonly DependencyProperty IsColumnSpacingSameProperty =
			DependencyProperty.Register(
			"IsColumnSpacingSame",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False));

		public bool IsColumnSpacingSame
		{
			get { return (bool)GetValue(IsColumnSpacingSameProperty); }
			set { SetValue(IsColumnSpacingSameProperty, value); }
		}

		/// <summary>
		/// Read only for the horizontal scroll bar, where it sets bit 25 of that bar's flag.
		/// </summary>
		public static readonly DependencyProperty IsIgnoreScrollBarHeightProperty =
			DependencyProperty.Register(
			"IsIgnoreScrollBarHeight",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool IsIgnoreScrollBarHeight
		{
			get { return (bool)GetValue(IsIgnoreScrollBarHeightProperty); }
			set { SetValue(IsIgnoreScrollBarHeightProperty, value); }
		}

		/// <summary>
		/// When true, the frame pen is a default-constructed TPen rather than one built from the
		/// outline properties.
		/// </summary>
		public static readonly DependencyProperty IsDontShowOutlineProperty =
			DependencyProperty.Register(
			"IsDontShowOutline",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool IsDontShowOutline
		{
			get { return (bool)GetValue(IsDontShowOutlineProperty); }
			set { SetValue(IsDontShowOutlineProperty, value); }
		}

		/// <summary>
		/// The six action flags are placed in the fixed order Add, Delete, Copy, Save, Download,
		/// Upload, whatever order they are declared or set in. Each one also goes out through
		/// NotifyPropertyChanged.
		/// </summary>
		public static readonly DependencyProperty ButtonAddProperty =
			DependencyProperty.Register(
			"ButtonAdd",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ButtonAdd
		{
			get { return (bool)GetValue(ButtonAddProperty); }
			set { SetValue(ButtonAddProperty, value); }
		}

		public static readonly DependencyProperty ButtonDownloadProperty =
			DependencyProperty.Register(
			"ButtonDownload",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ButtonDownload
		{
			get { return (bool)GetValue(ButtonDownloadProperty); }
			set { SetValue(ButtonDownloadProperty, value); }
		}

		public static readonly DependencyProperty ButtonDeleteProperty =
		   DependencyProperty.Register(
		   "ButtonDelete",
		   typeof(bool),
		   typeof(RecipeDisplay),
		   new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ButtonDelete
		{
			get { return (bool)GetValue(ButtonDeleteProperty); }
			set { SetValue(ButtonDeleteProperty, value); }
		}

		public static readonly DependencyProperty ButtonUploadProperty =
		DependencyProperty.Register(
		"ButtonUpload",
		typeof(bool),
		typeof(RecipeDisplay),
		new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ButtonUpload
		{
			get { return (bool)GetValue(ButtonUploadProperty); }
			set { SetValue(ButtonUploadProperty, value); }
		}

		public static readonly DependencyProperty ButtonSaveProperty =
		   DependencyProperty.Register(
		   "ButtonSave",
		   typeof(bool),
		   typeof(RecipeDisplay),
		   new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ButtonSave
		{
			get { return (bool)GetValue(ButtonSaveProperty); }
			set { SetValue(ButtonSaveProperty, value); }
		}

		public static readonly DependencyProperty ButtonCopyProperty =
		   DependencyProperty.Register(
		   "ButtonCopy",
		   typeof(bool),
		   typeof(RecipeDisplay),
		   new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ButtonCopy
		{
			get { return (bool)GetValue(ButtonCopyProperty); }
			set { SetValue(ButtonCopyProperty, value); }
		}

		/// <summary>
		/// This flag and ExportRecipe are forwarded through NotifyPropertyChanged like the button
		/// flags. They are not among the flags that decide the strip height when StatusPrompt is
		/// on.
		/// </summary>
		public static readonly DependencyProperty ImportRecipeProperty =
		   DependencyProperty.Register(
		   "ImportRecipe",
		   typeof(bool),
		   typeof(RecipeDisplay),
		   new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ImportRecipe
		{
			get { return (bool)GetValue(ImportRecipeProperty); }
			set { SetValue(ImportRecipeProperty, value); }
		}

		public static readonly DependencyProperty ExportRecipeProperty =
		   DependencyProperty.Register(
		   "ExportRecipe",
		   typeof(bool),
		   typeof(RecipeDisplay),
		   new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool ExportRecipe
		{
			get { return (bool)GetValue(ExportRecipeProperty); }
			set { SetValue(ExportRecipeProperty, value); }
		}

		/// <summary>
		/// Adds a 130-pixel-wide status box after the buttons, and changes the strip height to 80
		/// if any action button is set or to 30 if none is.
		/// </summary>
		public static readonly DependencyProperty StatusPromptProperty =
		  DependencyProperty.Register(
		  "StatusPrompt",
		  typeof(bool),
		  typeof(RecipeDisplay),
		  new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
		public bool StatusPrompt
		{
			get { return (bool)GetValue(StatusPromptProperty); }
			set { SetValue(StatusPromptProperty, value); }
		}

		/// <summary>
		/// Defaults to true. In GetBrhs, only a false value lets the title row take its brush color
		/// from TitleFont rather than from the column's ExampleFont.
		/// </summary>
		public static readonly DependencyProperty IsUseFontFitProperty =
			DependencyProperty.Register(
			"IsUseFontFit",
			typeof(bool),
			typeof(RecipeDisplay),
			new FrameworkPropertyMetadata(Boxes.True, FrameworkPropertyMetadataOptions.AffectsRender));

		public bool IsUseFontFit
		{
			get { return (bool)GetValue(IsUseFontFitProperty); }
			set { SetValue(IsUseFontFitProperty, value); }
		}

		#endregion

		#region initialization

		/// <summary>
		/// Points the default style key at this type so that a theme style keyed by RecipeDisplay
		/// is applied.
		/// </summary>
		static RecipeDisplay()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(RecipeDisplay), new FrameworkPropertyMetadata(typeof(RecipeDisplay)));
		}
		#endregion

		#region methods
		/// <summary>
		/// Besides normal dependency property handling, changes to the nine button and status flags
		/// are re-raised by name through NotifyPropertyChanged. No other property is forwarded this
		/// way.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			if (e.Property == ButtonAddProperty ||
				e.Property == ButtonDownloadProperty ||
				e.Property == ButtonDeleteProperty ||
				e.Property == ButtonUploadProperty ||
				e.Property == ButtonSaveProperty ||
				e.Property == ButtonCopyProperty ||
				e.Property == ImportRecipeProperty ||
				e.Property == ExportRecipeProperty ||
				e.Property == StatusPromptProperty
				)
			{
				NotifyPropertyChanged(e.Property.Name);
			}
		}

		/// <summary>
		/// Draws two separate bitmaps. The first covers the control's own bounds and holds the
		/// table and scroll bars. The second starts at ActualHeight, just below those bounds, and
		/// holds the buttons and status box.
		/// </summary>
		protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
		{
			var rt = new Rect(0, 0, this.ActualWidth, this.ActualHeight);

			var listRt = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
			// Everything inside this callback writes into the unmanaged pixel buffer that ptr
			// points to. The DspBuf wraps that pointer together with its rectangle and color depth
			// for the native drawing calls.
			var listImg = BitmapHelper.GetBitmapSource(listRt.Width, listRt.Height, ptr =>
			{
				var dsp = new DspBuf()
				{
					_rt = TRect.ConvertFrom(listRt),
					_buf = ptr,
					_colorBits = this.ColorBits
				};
				// The ListPrm given to this lambda holds a pointer to unmanaged memory that is
				// freed as soon as the lambda returns, so it must not be stored for later use.
				GetListPrmAndDoSomething(this, p =>
				{
					// The row count follows the control height rather than the data: after the
					// title row and the single example row, the remaining rows hold blank text.
					var rc = GetRowCount();
					var srcs = new DspBufSource[rc][];
					// Only columns marked IsUsed are drawn. With none, cc is still 1, so a single
					// blank column is drawn with the color "Black" and zero spacing.
					var cols = Items.Where(item => item.IsUsed).ToArray();
					var cc = cols.Length != 0 ? cols.Length : 1;
					for (int i = 0; i < rc; i++)
					{
						srcs[i] = new DspBufSource[cc];
						for (int j = 0; j < cc; j++)
						{
							string str = GetStr(i, cols, j);
							// The title row is row 0 only when ShowTitle is set. It uses TitleFont
							// and a title background brush, while the other rows use ListFont and
							// no background brush.
							FontParameter font = ((ShowTitle && i == 0) ? this.TitleFont : this.ListFont) ?? new FontParameter();
							Brush backgroundBrush = (ShowTitle && i == 0) ? new SolidColorBrush(this.TitleBackgroundColor) : null;
							// A column's custom color is applied only if the column says it is
							// valid, and GetTextDspBuf ignores it for the title row anyway.
							bool isCustomColor = (cols.Length != 0) && cols[j].IsColumnColorValid;
							string columnColor = (cols.Length != 0) ? cols[j].ColumnColor : "Black";
							// The extra width is always read from the column, but it only takes
							// effect when IsColumnSpacingSame is true.
							bool isAdditionalSpace = (IsColumnSpacingSame);
							int additionalSpace = (cols.Length != 0) ? cols[j].ColumnSpacing : 0;
							srcs[i][j] = GetTextDspBuf(str, font, backgroundBrush, ShowTitle && i == 0, isCustomColor, columnColor, isAdditionalSpace, additionalSpace);
						}
					}
					// The native call only borrows the cell buffers. The finally block disposes
					// every one of them, even if drawing throws.
					try
					{
						DrawList.FGLDrawList4Pic(srcs, rc, cc, p, dsp);
					}
					finally
					{
						for (int i = 0; i < rc; i++)
						{
							for (int j = 0; j < cc; j++)
							{
								srcs[i][j].Dispose();
							}
						}
					}
				});
				// Drawn after the list into the same buffer, vertical first and then horizontal,
				// so the bars cover the table edges.
				if (this.UseScrollBar)
				{
					DrawScrollBar.FGLDrawScrollBar(GetScrollBarPrm(false), dsp);
					DrawScrollBar.FGLDrawScrollBar(GetScrollBarPrm(true), dsp);
				}
			});
			drawingContext.DrawImage(listImg, listRt);

			// Declared outside the button callback but changed inside it. It starts at 0 on every
			// render and decides each button's x and y in turn.
			int placedCount = 0;
			// By default the strip is 50 pixels tall. With StatusPrompt it becomes 80 if any of
			// the six action buttons is set, or 30 if none is; ImportRecipe and ExportRecipe do
			// not count.
			var buttonRt = new Rect(0, this.ActualHeight, this.ActualWidth, 50);
			if (this.StatusPrompt)
			{
				if (this.ButtonAdd || this.ButtonDelete || this.ButtonCopy || this.ButtonSave || this.ButtonDownload || this.ButtonUpload)
				{
					buttonRt = new Rect(0, this.ActualHeight, this.ActualWidth, 80);
				}
				else
				{
					buttonRt = new Rect(0, this.ActualHeight, this.ActualWidth, 30);
				}
			}
			// Set to true inside the callback whenever something is placed. The strip image is
			// drawn only when it is true, so with no flags set nothing appears below the control.
			var isbuttonRt = false;
			var buttonImg = BitmapHelper.GetBitmapSource(buttonRt.Width, buttonRt.Height, ptr =>
			{
				var dsp = new DspBuf()
				{
					_rt = TRect.ConvertFrom(buttonRt),
					_buf = ptr,
					_colorBits = this.ColorBits
				};
				// y starts at 2 and x at 0. Each placed button moves x on by 70. For example, with
				// Add and Copy set, Add goes at x 0 and Copy at x 70, both at y 2.
				int x = 0, y = 2;
				TRect rttt = TRect.ConvertFrom(buttonRt);
				if (this.ButtonAdd)
				{
					isbuttonRt = true;
					// placedCount counts placed blocks. Below 6 the next button stays on the first row at y
					// 2; the first placed button resets x to 0.
					if (placedCount < 6)
					{
						y = 2;
						if (placedCount == 0)
						{
							x = 0;
						}
						else
						{
							x += 70;
						}
					}
					else
					{
						x = 0;
						y += 70;
					}
					placedCount++;
					// These coordinates add the strip's own origin, so they match the buffer
					// rectangle, which is buttonRt itself, and not a zero-based space.
					var rectX = buttonRt.X + x;
					var rectY = buttonRt.Y + y;
					var rectWidth = 45;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					// Each button's look is described as a Rectangle shape and turned by
					// PropertiesParser into native drawing parameters at the control's color
					// depth. The width and height come from the 45 by 45 cell, and the other
					// values are fixed.
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#FFEBEBEB"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						ForegroundFillColor = ConvertColorFromString("#a46244"),
						BackgroundFillColor = ConvertColorFromString("#FFEBEBEB"),
						GradientType = GradientType.RadialGradient,
						GradientOrientation = GradientOrientationType.DiagonalUp,
						FillType = BackgroundFillType.Texture,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineColor = ConvertColorFromString("#636e72"),
						LineWidth = 1,
						Margin = new Thickness(30, 125, 20, 10),
						DrawingMode = FenviDor.GraphicsDesigner.Presentation.Shapes.DrawingMode.Drawing,
						Opacity = 10
					}, this.ColorBits);
					// The button face is drawn before its caption, so the text lies on top of the
					// fill.
					DrawRect.FGLDrawRect(innerRect, prm, dsp);

					var fp = new FontParameter();
					fp.Alignment = FontAlignment.Center;
					fp.FontColor = ConvertColorFromString("#FF000000");
					fp.FontName = "Alibaba PuHuiTi";
					fp.FontSize = 16;
					fp.FontType = FenviDor.Hmi.Font.FontType.Bold;
					DrawText("", new FontParameter(), innerRect, dsp, this.ColorBits);
					// The caption rectangle is moved 1 pixel right and 6 pixels down from the
					// button cell and keeps the same 45 by 45 size.
					Rect centerRect = new Rect(rectX + 1, rectY + 6, 45, 45);
					DrawText("增加", new FontParameter(), centerRect, dsp, this.ColorBits);
				}
				if (this.ButtonDelete)
				{
					isbuttonRt = true;
					// Same placement rule as for the first button. Every button block repeats this
					// logic with its own caption and its own fill settings.
					if (placedCount < 6)
					{
						y = 2;
						if (placedCount == 0)
						{
							x = 0;
						}
						else
						{
							x += 70;
						}
					}
					else
					{
						x = 0;
						y += 70;
					}
					placedCount++;
					var rectX = buttonRt.X + x + 0;
					var rectY = buttonRt.Y + y;
					var rectWidth = 45;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#Black"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						ForegroundFillColor = ConvertColorFromString("#FFFFFFFF"),
						BackgroundFillColor = ConvertColorFromString("#FFEBEBEB"),
						GradientType = GradientType.RadialGradient,
						GradientOrientation = GradientOrientationType.DiagonalDown,
						FillType = BackgroundFillType.Texture,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineColor = ConvertColorFromString("#636e72"),
						LineWidth = 1,
						Margin = new Thickness(30, 125, 20, 10),
					}, this.ColorBits);
					DrawRect.FGLDrawRect(innerRect, prm, dsp);
					DrawText("", new FontParameter(), innerRect, dsp, this.ColorBits);
					Rect centerRect = new Rect(rectX + 1, rectY + 6, 45, 45);
					DrawText("删除", new FontParameter(), centerRect, dsp, this.ColorBits);
				}
				if (this.ButtonCopy)
				{
					isbuttonRt = true;
					if (placedCount < 6)
					{
						y = 2;
						if (placedCount == 0)
						{
							x = 0;
						}
						else
						{
							x += 70;
						}
					}
					else
					{
						x = 0;
						y += 70;
					}
					placedCount++;
					var rectX = buttonRt.X + x;
					var rectY = buttonRt.Y + y;
					var rectWidth = 45;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#Black"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						ForegroundFillColor = ConvertColorFromString("#FFFFFFFF"),
						BackgroundFillColor = ConvertColorFromString("#FFEBEBEB"),
						GradientType = GradientType.RadialGradient,
						GradientOrientation = GradientOrientationType.DiagonalDown,
						FillType = BackgroundFillType.Texture,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineColor = ConvertColorFromString("#636e72"),
						LineWidth = 1,
						Margin = new Thickness(30, 125, 20, 10),
					}, this.ColorBits);
					DrawRect.FGLDrawRect(innerRect, prm, dsp);
					DrawText("", new FontParameter(), innerRect, dsp, this.ColorBits);
					Rect centerRect = new Rect(rectX + 1, rectY + 6, 45, 45);
					DrawText("复制", new FontParameter(), centerRect, dsp, this.ColorBits);
				}
				if (this.ButtonSave)
				{
					isbuttonRt = true;
					if (placedCount < 6)
					{
						y = 2;
						if (placedCount == 0)
						{
							x = 0;
						}
						else
						{
							x += 70;
						}
					}
					else
					{
						x = 0;
						y += 70;
					}
					placedCount++;
					var rectX = buttonRt.X + x;
					var rectY = buttonRt.Y + y;
					var rectWidth = 45;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#Black"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						ForegroundFillColor = ConvertColorFromString("#FFFFFFFF"),
						BackgroundFillColor = ConvertColorFromString("#FFEBEBEB"),
						GradientType = GradientType.RadialGradient,
						GradientOrientation = GradientOrientationType.DiagonalDown,
						FillType = BackgroundFillType.Texture,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineColor = ConvertColorFromString("#636e72"),
						LineWidth = 1,
						Margin = new Thickness(30, 125, 20, 10),

					}, this.ColorBits);
					DrawRect.FGLDrawRect(innerRect, prm, dsp);
					DrawText("", new FontParameter(), innerRect, dsp, this.ColorBits);
					Rect centerRect = new Rect(rectX + 1, rectY + 6, 45, 45);
					DrawText("保存", new FontParameter(), centerRect, dsp, this.ColorBits);
				}
				if (this.ButtonDownload)
				{
					isbuttonRt = true;
					if (placedCount < 6)
					{
						y = 2;
						if (placedCount == 0)
						{
							x = 0;
						}
						else
						{
							x += 70;
						}
					}
					else
					{
						x = 0;
						y += 70;
					}
					placedCount++;
					var rectX = buttonRt.X + x;
					var rectY = buttonRt.Y + y;
					var rectWidth = 45;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#Black"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						ForegroundFillColor = ConvertColorFromString("#FFFFFFFF"),
						BackgroundFillColor = ConvertColorFromString("#FFEBEBEB"),
						GradientType = GradientType.RadialGradient,
						GradientOrientation = GradientOrientationType.DiagonalDown,
						FillType = BackgroundFillType.Texture,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineColor = ConvertColorFromString("#636e72"),
						LineWidth = 1,
						Margin = new Thickness(30, 125, 20, 10),

					}, this.ColorBits);
					DrawRect.FGLDrawRect(innerRect, prm, dsp);
					DrawText("", new FontParameter(), innerRect, dsp, this.ColorBits);
					Rect centerRect = new Rect(rectX + 1, rectY + 6, 45, 45);
					DrawText("下载", new FontParameter(), centerRect, dsp, this.ColorBits);
				}
				if (this.ButtonUpload)
				{
					isbuttonRt = true;
					if (placedCount < 6)
					{
						y = 2;
						if (placedCount == 0)
						{
							x = 0;
						}
						else
						{
							x += 70;
						}
					}
					else
					{
						x = 0;
						y += 70;
					}
					placedCount++;
					var rectX = buttonRt.X + x;
					var rectY = buttonRt.Y + y;
					var rectWidth = 45;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#Black"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						ForegroundFillColor = ConvertColorFromString("#FFFFFFFF"),
						BackgroundFillColor = ConvertColorFromString("#FFEBEBEB"),
						GradientType = GradientType.RadialGradient,
						GradientOrientation = GradientOrientationType.DiagonalDown,
						FillType = BackgroundFillType.Texture,
						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineColor = ConvertColorFromString("#636e72"),
						LineWidth = 1,
						Margin = new Thickness(30, 125, 20, 10),

					}, this.ColorBits);
					DrawRect.FGLDrawRect(innerRect, prm, dsp);
					DrawText("", new FontParameter(), innerRect, dsp, this.ColorBits);
					Rect centerRect = new Rect(rectX + 1, rectY + 6, 45, 45);
					DrawText("上传", new FontParameter(), centerRect, dsp, this.ColorBits);
				}

				if (this.StatusPrompt)
				{
					isbuttonRt = true;
					// The status box starts its own row at x 0. After any button it goes 50 pixels
					// below the button row, which puts it at y 52; on its own it goes at y 0.
					if (placedCount > 0)
					{
						x = 0;
						y += 50;
					}
					else
					{
						x = 0;
						y = 0;
					}
					placedCount++;
					var rectX = buttonRt.X + x;
					var rectY = buttonRt.Y + y;
					// At 130 pixels the status box is wider than one button cell. It uses a zero
					// line width and draws its caption directly in the box.
					var rectWidth = 130;
					var rectHeight = 45;
					var innerRect = new Rect(rectX, rectY, rectWidth, rectHeight);
					var prm = PropertiesParser.Parse(new FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle()
					{
						UseFill = true,
						ShadowColor = ConvertColorFromString("#Black"),
						ShadowX = 104,
						ShadowY = 4,
						BorderStrategy = BorderStrategy.Inner,
						MaxHeight = Double.PositiveInfinity,
						MaxWidth = Double.PositiveInfinity,
						MinWidth = 20,
						MinHeight = 50,
						Width = innerRect.Width,
						Height = innerRect.Height,
						GradientType = GradientType.RadialGradient,

						HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
						VerticalAlignment = System.Windows.VerticalAlignment.Center,
						TextureUri = "pack://application:,,,/FenviDor;component/Images/Textures/texture00200.png",
						IsLineUsed = true,
						LineWidth = 0,
						Margin = new Thickness(30, 125, 20, 10),

					}, this.ColorBits);
					DrawRect.FGLDrawRect(innerRect, prm, dsp);
					DrawText("状态提示：无", new FontParameter(), innerRect, dsp, this.ColorBits);
				}
			});
			if (isbuttonRt)
			{
				drawingContext.DrawImage(buttonImg, buttonRt);
			}
		}


		/// <summary>
		/// Parses hex color strings with or without a leading "#": 3 digits for RGB, 4 for ARGB, 6
		/// for RRGGBB, 8 for AARRGGBB. With 3 or 4 digits each digit is doubled, so "abc" gives aa,
		/// bb, cc. Any other length leaves all channels at 255, which is opaque white.
		/// </summary>
		private System.Windows.Media.Color ConvertColorFromString(string colorStr)
		{
			var color = Colors.White;
			if (!String.IsNullOrWhiteSpace(colorStr))
			{
				colorStr = colorStr.Trim();
				if (colorStr.StartsWith("#"))
					colorStr = colorStr.Substring(1);
				byte a = 255, r = 255, g = 255, b = 255;
				switch (colorStr.Length)
				{
					// For example, "#636e72" loses its "#" and has length 6, so r = 0x63 = 99, g =
					// 0x6e = 110, b = 0x72 = 114, with alpha kept at 255. Digits that are not hex
					// make Convert.ToByte throw a FormatException.
					case 3:
						r = Convert.ToByte(colorStr.Substring(0, 1) + colorStr.Substring(0, 1), 16);
						g = Convert.ToByte(colorStr.Substring(1, 1) + colorStr.Substring(1, 1), 16);
						b = Convert.ToByte(colorStr.Substring(2, 1) + colorStr.Substring(2, 1), 16);
						break;
					case 4:
						a = Convert.ToByte(colorStr.Substring(0, 1) + colorStr.Substring(0, 1), 16);
						r = Convert.ToByte(colorStr.Substring(1, 1) + colorStr.Substring(1, 1), 16);
						g = Convert.ToByte(colorStr.Substring(2, 1) + colorStr.Substring(2, 1), 16);
						b = Convert.ToByte(colorStr.Substring(3, 1) + colorStr.Substring(3, 1), 16);
						break;
					case 6:
						r = Convert.ToByte(colorStr.Substring(0, 2), 16);
						g = Convert.ToByte(colorStr.Substring(2, 2), 16);
						b = Convert.ToByte(colorStr.Substring(4, 2), 16);
						break;
					case 8:
						a = Convert.ToByte(colorStr.Substring(0, 2), 16);
						r = Convert.ToByte(colorStr.Substring(2, 2), 16);
						g = Convert.ToByte(colorStr.Substring(4, 2), 16);
						b = Convert.ToByte(colorStr.Substring(6, 2), 16);
						break;
				}
				color = Color.FromArgb(a, r, g, b);
			}
			else
			{
				// A null, empty or whitespace-only string gives the opaque gray 213, 214, 216, not
				// the white default.
				color = Color.FromRgb(213, 214, 216);
			}
			return color;
		}
		#region 列表
		/// <summary>
		/// Counts the rows that fill the control's height. It starts with 2 if ShowTitle is set
		/// (title plus example) or 1 if not, then adds as many list-height rows as the leftover
		/// height needs, rounding up. For example, with a title height of 20, a list height of 16
		/// and ActualHeight 100: the count starts at 2, and ceil((100 − 20 − 16) / 16) = 4 is
		/// added, giving 6.
		/// </summary>
		private int GetRowCount()
		{
			int rc = this.ShowTitle ? 2 : 1;
			var tHeight = TextHelper.GetTextSize("AA", this.TitleFont ?? new FontParameter()).Height;
			var lHeight = TextHelper.GetTextSize("AA", this.ListFont ?? new FontParameter()).Height;
			// If the height does not go beyond the fixed rows, only those rows are returned, so
			// the last row may be clipped. Both text heights are measured on the sample "AA".
			if (ActualHeight > (ShowTitle ? (tHeight) : 0d) + lHeight)
			{
				rc += Convert.ToInt32(Math.Ceiling((this.ActualHeight - (this.ShowTitle ? (tHeight) : 0d) - lHeight) / lHeight));
			}
			return rc;
		}

		/// <summary>
		/// Gives row 0 the column title, or the example text when there is no title. Row 1 gets the
		/// example text only when a title is shown. Every later row gets a single space.
		/// </summary>
		private string GetStr(int rowIndex, Column[] columns, int colIndex)
		{
			string str;
			if (rowIndex == 0)
			{
				str = this.ShowTitle ? GetTitleStr(columns, colIndex) : GetListStr(columns, colIndex);
			}
			else if (rowIndex == 1)
			{
				str = this.ShowTitle ? GetListStr(columns, colIndex) : GetBlankStr();
			}
			else
			{
				str = GetBlankStr();
			}
			return str;
		}

		/// <summary>
		/// With no used columns the caller still asks for column 0, so the empty-array check
		/// returns a blank in place of indexing.
		/// </summary>
		private string GetTitleStr(Column[] columns, int index)
		{
			string titleStr = GetBlankStr();
			if (columns.Length != 0)
			{
				titleStr = columns[index].TitleText;
			}
			return titleStr;
		}

		private string GetListStr(Column[] columns, int index)
		{
			string listStr = GetBlankStr();
			if (columns.Length != 0)
			{
				listStr = columns[index].ExampleText;
			}
			return listStr;
		}

		/// <summary>
		/// A single space rather than an empty string, so that every cell gets some text to render.
		/// </summary>
		private string GetBlankStr()
		{
			return " ";
		}

		/// <summary>
		/// Builds one cell's pixel buffer, which the caller owns and must dispose.
		/// </summary>
		private static DspBufSource GetTextDspBuf(string text, FontParameter font, Brush backgroundBrush, bool isTitle, bool isCustomColor, string columnColor, bool isAdditionalSpace = false, int additionalSpace = 0)
		{
			// A copy is changed here so that setting a column color never alters the shared
			// TitleFont or ListFont object.
			var fontCopy = FontParameter.GetCopy(font);
			// Title cells always keep the font's own color, even when their column has a valid
			// custom color.
			if (!isTitle && isCustomColor)
			{
				fontCopy.FontColor = ColorHelper.GetColor(columnColor);
			}
			// Mirror-script text is rendered through WPF formatted text and copied into a 32-bit
			// buffer. Each row is widened by additionalSpace when isAdditionalSpace is set, and the
			// buffer is allocated at the widened size so the copy fits.
			if (text.ContainsMirrorTexts())
			{
				// Text containing mirror characters is rendered through WPF formatted text onto
				// the given background brush, instead of the native text-bitmap path.
				var bitmapSource = fontCopy.GetFormattedText(text).GetTextImage(backgroundBrush);
				var pixels = bitmapSource.GetPixels();
				// The copy treats each pixel as 4 bytes. For example, a 100-pixel-wide image with
				// additionalSpace 10 gets 110-pixel rows: each row copies 400 bytes to offset y ×
				// 440, and the 40 bytes left at the end of each row stay zero.
				var width = isAdditionalSpace ? bitmapSource.PixelWidth + additionalSpace : bitmapSource.PixelWidth;
				var buffer = new byte[width * 4 * bitmapSource.PixelHeight];
				for (var y = 0; y < bitmapSource.PixelHeight; y++)
				{
					Array.Copy(pixels, y * bitmapSource.PixelWidth * 4, buffer, y * width * 4, bitmapSource.PixelWidth * 4);
				}
				// The native buffer is sized to match the managed array exactly, so Marshal.Copy
				// fills it without writing past its end.
				var src = new DspBufSource(buffer.Length, new TRect(0, 0, width, bitmapSource.PixelHeight), 32);
				Marshal.Copy(buffer, 0, src.Pointer, buffer.Length);
				return src;
			}
			// Other text goes through the GetTextBitmap extension, which receives the same
			// widening arguments.
			return text.GetTextBitmap(fontCopy, isAdditionalSpace, additionalSpace);
		}

		/// <summary>
		/// Builds the list parameters and places a ListTableInf in unmanaged memory for the length
		/// of the callback. The pointer stored in prm is valid only while doSomething runs.
		/// </summary>
		private void GetListPrmAndDoSomething(RecipeDisplay list, Action<ListPrm> doSomething)
		{
			ListPrm prm = new ListPrm() { };
			// Bit 6 of the list flag records whether a title row is shown.
			prm._flag |= (uint)((list.ShowTitle ? 1 : 0) << 6);
			prm._rt = TRect.ConvertFrom(new Rect(0, 0, list.ActualWidth, list.ActualHeight));
			prm._rowSpace = Convert.ToUInt32(list.RowSpacing);
			prm._colSpace = Convert.ToUInt32(list.ColumnSpacing);
			// Fonts are read from this instance, while the other values come from the list
			// argument. A missing font is replaced by a default FontParameter.
			prm._fts0 = FontConverter.ConvertFrom(this.TitleFont ?? new FontParameter(), list.ColorBits);
			prm._fts1 = FontConverter.ConvertFrom(this.ListFont ?? new FontParameter(), list.ColorBits);
			int size = Marshal.SizeOf(typeof(ListTableInf));
			try
			{
				// If allocation fails, _tab is still IntPtr.Zero, and FreeHGlobal does nothing
				// when given zero.
				prm._tab = Marshal.AllocHGlobal(size);
				Marshal.StructureToPtr(GetListTableInf(list), prm._tab, true);
				doSomething(prm);
			}
			finally
			{
				// Always freed after the callback, so no native call may keep the table pointer
				// once it returns.
				Marshal.FreeHGlobal(prm._tab);
			}
		}

		/// <summary>
		/// Collects the table's brushes and pens and sets divider bits 8 (rows) and 9 (columns) in
		/// its flag.
		/// </summary>
		private ListTableInf GetListTableInf(RecipeDisplay list)
		{
			ListTableInf tab;
			var _gridBrh = new TBrush(list.TableBackgroundColor, list.ColorBits);
			var _titleBrh = new TBrush(list.TitleBackgroundColor, list.ColorBits);
			TPen _frmPen, _divPen;
			// A default-constructed TPen stands in for the outline; the divider pen is built in
			// either case.
			if (this.IsDontShowOutline)
			{
				_frmPen = new TPen();
			}
			else
			{
				_frmPen = new TPen(
					   list.OutlineBorderDashStyle.ToFlag(),
					   list.OutlineBorderWidth,
					   list.OutlineBorderColor,
					   list.ColorBits);
			}
			_divPen = new TPen(
				   list.SplitlineDashStyle.ToFlag(),
				   list.SplitlineWidth,
				   list.SplitlineColor,
				   list.ColorBits);
			tab = new ListTableInf()
			{
				_gridBrh = _gridBrh,
				_titleBrh = _titleBrh,
				_frmPen = _frmPen,
				_divPen = _divPen
			};
			tab._flag |= (uint)((list.ShowRowDividerLine ? 1 : 0) << 8);
			tab._flag |= (uint)((list.ShowColDividerLine ? 1 : 0) << 9);
			return tab;
		}

		/// <summary>
		/// 获得滚动条参数
		/// </summary>
		/// <param name="isHorizontal">是否为横向滚动条</param>
		/// <returns></returns>
		private ScrollBarPrm GetScrollBarPrm(bool isHorizontal)
		{
			// Builds the rectangle and flags for one scroll bar. Both bars leave a
			// ScrollBarWidth-sized square free at the bottom-right. For example, with width 200,
			// height 100, border 1 and bar width 20, the horizontal bar is (1, 79, 178, 20) and
			// the vertical bar is (179, 1, 20, 78).
			ScrollBarPrm prm = new ScrollBarPrm();
			if (isHorizontal)
			{
				// The field written by SetBits is the only flag that differs between the two bars:
				// 3 here, 1 for the vertical bar.
				BitHelper.SetBits(ref prm._flag, 0, 4, 3);
				prm._rt = new TRect(this.OutlineBorderWidth, this.ActualHeight - this.OutlineBorderWidth - ScrollBarWidth, this.ActualWidth - this.OutlineBorderWidth * 2 - ScrollBarWidth, ScrollBarWidth);
				if (IsIgnoreScrollBarHeight)
				{
					// Bit 25 is set only for the horizontal bar, and only when
					// IsIgnoreScrollBarHeight is true.
					BitHelper.SetBitOn(ref prm._flag, 25);
				}
			}
			else
			{
				BitHelper.SetBits(ref prm._flag, 0, 4, 1);
				prm._rt = new TRect(this.ActualWidth - this.OutlineBorderWidth - ScrollBarWidth, this.OutlineBorderWidth, ScrollBarWidth, this.ActualHeight - this.OutlineBorderWidth * 2 - ScrollBarWidth);
			}
			return prm;
		}

		/// <summary>
		/// Builds one brush per row and column from font colors. The title row, when ShowTitle is
		/// set and IsUseFontFit is false, takes TitleFont's color. Every other cell takes its
		/// column's ExampleFont color, and a missing font gives a default TBrush. With an empty
		/// columns array each row gets an empty array.
		/// </summary>
		protected TBrush[][] GetBrhs(int rowCount, Column[] columns)
		{
			TBrush[][] brhs = new TBrush[rowCount][];
			for (int i = 0; i < rowCount; i++)
			{
				int cc = columns.Length;
				brhs[i] = new TBrush[cc];
				for (int j = 0; j < cc; j++)
				{
					if (this.ShowTitle && !this.IsUseFontFit && i == 0)
					{
						if (this.TitleFont != null)
						{
							brhs[i][j] = new TBrush(this.TitleFont.FontColor, this.ColorBits);
						}
						else
						{
							brhs[i][j] = new TBrush();
						}
					}
					else
					{
						// This branch also covers row 0 when IsUseFontFit is true, so a fitted
						// title row uses the column's example color.
						var exampleFont = columns[j].ExampleFont;
						if (exampleFont != null)
						{
							brhs[i][j] = new TBrush(exampleFont.FontColor, this.ColorBits);
						}
						else
						{
							brhs[i][j] = new TBrush();
						}
					}
				}
			}
			return brhs;
		}
		#endregion

		/// <summary>
		/// Plain text goes straight to the DrawText extension with the given font. Text containing
		/// mirror characters goes to DrawArbicText instead, and only that branch uses colorBit.
		/// </summary>
		private void DrawText(string text, FontParameter font, Rect rt, DspBuf dsp, int colorBit)
		{
			if (!text.ContainsMirrorTexts())
			{
				text.DrawText(font, rt, dsp);
				return;
			}
			DrawArbicText(text, font, rt, dsp, colorBit);
		}
		#endregion
	}
}
