/*
 * Renders a preview of a table-style list control. OnRender allocates a bitmap, builds a native
 * list parameter block through GetListPrmAndDoSomething, and fills a grid of per-cell text
 * bitmaps. In that grid, the title row shows each column's TitleText, the first data row shows
 * ExampleText, and every later row holds a single space. The grid goes to DrawList, and each cell
 * bitmap is disposed afterwards. Most dependency properties are registered with AffectsRender, so
 * a change schedules a redraw; the two font properties instead redraw from their callbacks and
 * from the font's own RequestInvalidateVisual event. When UseScrollBar is set, scroll bars are
 * drawn over the list, sized from OutlineBorderWidth and ScrollBarWidth.
 */
using Torvoto.Obdetor.Commons;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Common;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DrawingPoint = System.Drawing.Point;
using DrawingRectangle = System.Drawing.Rectangle;
using Torvoto;
using FenviDor.Components.Parts.AlertAndEventPart;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 描述: 列表 基类
    /// 及时: 2010-09-25
    /// 功能:  包含一个文本列表，可以添加左右上下的滚动条，相应值大于一页时开始滚动。
    /// 修改: 做Scroll Bar功能Mod (2011-03-18)
    /// </summary>
    public class ListControlBase : ItemsControlBase<Column>
    {
        /// <summary>
        /// Read only in OnRender. Both scroll bars are drawn when it is true, and none when it is
        /// false.
        /// </summary>
        public static readonly DependencyProperty UseScrollBarProperty = DependencyProperty.Register("UseScrollBar", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        public Boolean UseScrollBar
        {
            get { return (Boolean)GetValue(UseScrollBarProperty); }
            set { SetValue(UseScrollBarProperty, value); }
        }

        /// <summary>
        /// Gives the height of the horizontal bar and the width of the vertical bar, and is also
        /// subtracted from the other bar's length so the two do not overlap in the corner.
        /// </summary>
        public static readonly DependencyProperty ScrollBarWidthProperty = DependencyProperty.Register("ScrollBarWidth", typeof(Double), typeof(ListControlBase), new FrameworkPropertyMetadata(20d, FrameworkPropertyMetadataOptions.AffectsRender));

        public Double ScrollBarWidth
        {
            get { return (Double)GetValue(ScrollBarWidthProperty); }
            set { SetValue(ScrollBarWidthProperty, value); }
        }

        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 是否显示表头
        /// </summary>
        public Boolean ShowTitle
        {
            get { return (Boolean)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        /// <summary>
        /// Passed to native code through Convert.ToUInt32, so a negative value throws
        /// OverflowException while the list parameters are being built for rendering.
        /// </summary>
        public static readonly DependencyProperty RowSpacingProperty = DependencyProperty.Register("RowSpacing", typeof(Int32), typeof(ListControlBase), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 行距
        /// </summary>
        public Int32 RowSpacing
        {
            get { return (Int32)GetValue(RowSpacingProperty); }
            set { SetValue(RowSpacingProperty, value); }
        }

        /// <summary>
        /// Converted to UInt32 the same way as RowSpacing, so negative values throw during
        /// rendering.
        /// </summary>
        public static readonly DependencyProperty ColumnSpacingProperty = DependencyProperty.Register("ColumnSpacing", typeof(Int32), typeof(ListControlBase), new FrameworkPropertyMetadata(10, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 列距
        /// </summary>
        public Int32 ColumnSpacing
        {
            get { return (Int32)GetValue(ColumnSpacingProperty); }
            set { SetValue(ColumnSpacingProperty, value); }
        }

        /// <summary>
        /// Has no AffectsRender option; redraws come from OnTitleFontPropertyChanged instead.
        /// </summary>
        public static readonly DependencyProperty TitleFontProperty = DependencyProperty.Register("TitleFont", typeof(FontParameter), typeof(ListControlBase), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTitleFontPropertyChanged)));

        public FontParameter TitleFont
        {
            get { return (FontParameter)GetValue(TitleFontProperty); }
            set { SetValue(TitleFontProperty, value); }
        }

        /// <summary>
        /// Forwards to the instance handler, and throws ArgumentNullException if the object is not
        /// a ListControlBase.
        /// </summary>
        private static void OnTitleFontPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ListControlBase _sender = sender as ListControlBase;
            if (sender is ListControlBase == false)
            {
                throw new ArgumentNullException("sender");
            }
            _sender.OnTitleFontPropertyChanged(e);
        }

        /// <summary>
        /// Moves the event subscription from the old font to the new one. Without the removal, a
        /// replaced font would keep redrawing this control and keep it referenced.
        /// </summary>
        private void OnTitleFontPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            FontParameter oldValue = e.OldValue as FontParameter;
            if (oldValue != null)
            {
                oldValue.RequestInvalidateVisual -= new EventHandler(this.TitleFontRequestInvalidateVisual);
            }
            FontParameter newValue = e.NewValue as FontParameter;
            if (newValue != null)
            {
                newValue.RequestInvalidateVisual += new EventHandler(this.TitleFontRequestInvalidateVisual);
            }
            // Needed because the property metadata does not request a render on change.
            base.InvalidateVisual();
        }

        /// <summary>
        /// Handles edits made inside the same FontParameter instance, which the property system
        /// does not see because the reference itself is unchanged.
        /// </summary>
        private void TitleFontRequestInvalidateVisual(object sender, EventArgs e)
        {
            base.InvalidateVisual();
        }

        /// <summary>
        /// Follows the same subscription pattern as TitleFont, with its own handler.
        /// </summary>
        public static readonly DependencyProperty ListFontProperty = DependencyProperty.Register("ListFont", typeof(FontParameter), typeof(ListControlBase), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnListFontPropertyChanged)));

        public FontParameter ListFont
        {
            get { return (FontParameter)GetValue(ListFontProperty); }
            set { SetValue(ListFontProperty, value); }
        }

        private static void OnListFontPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ListControlBase _sender = sender as ListControlBase;
            if (sender is ListControlBase == false)
            {
                throw new ArgumentNullException("sender");
            }
            _sender.OnListFontPropertyChanged(e);
        }

        /// <summary>
        /// Unsubscribes from the old font and subscribes to the new one, as for TitleFont, then
        /// redraws.
        /// </summary>
        private void OnListFontPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            FontParameter oldValue = e.OldValue as FontParameter;
            if (oldValue != null)
            {
                oldValue.RequestInvalidateVisual -= new EventHandler(this.ListFontRequestInvalidateVisual);
            }
            FontParameter newValue = e.NewValue as FontParameter;
            if (newValue != null)
            {
                newValue.RequestInvalidateVisual += new EventHandler(this.ListFontRequestInvalidateVisual);
            }
            base.InvalidateVisual();
        }

        private void ListFontRequestInvalidateVisual(object sender, EventArgs e)
        {
            base.InvalidateVisual();
        }

        /// <summary>
        /// Becomes bit 8 of the table flag in GetListTableInf.
        /// </summary>
        public static readonly DependencyProperty ShowRowDividerLineProperty = DependencyProperty.Register("ShowRowDividerLine", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 是否显示行分隔线
        /// </summary>
        public Boolean ShowRowDividerLine
        {
            get { return (Boolean)GetValue(ShowRowDividerLineProperty); }
            set { SetValue(ShowRowDividerLineProperty, value); }
        }

        /// <summary>
        /// Becomes bit 9 of the table flag in GetListTableInf.
        /// </summary>
        public static readonly DependencyProperty ShowColDividerLineProperty = DependencyProperty.Register("ShowColDividerLine", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 是否显示列分隔线
        /// </summary>
        public Boolean ShowColDividerLine
        {
            get { return (Boolean)GetValue(ShowColDividerLineProperty); }
            set { SetValue(ShowColDividerLineProperty, value); }
        }

        public static readonly DependencyProperty TableBackgroundColorProperty = DependencyProperty.Register("TableBackgroundColor", typeof(Color), typeof(ListControlBase), new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color TableBackgroundColor
        {
            get { return (Color)GetValue(TableBackgroundColorProperty); }
            set { SetValue(TableBackgroundColorProperty, value); }
        }

        public static readonly DependencyProperty TitleBackgroundColorProperty = DependencyProperty.Register("TitleBackgroundColor", typeof(Color), typeof(ListControlBase), new FrameworkPropertyMetadata(Colors.Silver, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color TitleBackgroundColor
        {
            get { return (Color)GetValue(TitleBackgroundColorProperty); }
            set { SetValue(TitleBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Converted to a pen flag with ToFlag for the outer frame pen.
        /// </summary>
        public static readonly DependencyProperty OutlineBorderDashStyleProperty = DependencyProperty.Register("OutlineBorderDashStyle", typeof(DashStyleType), typeof(ListControlBase), new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 外框虚线类型
        /// </summary>
        public DashStyleType OutlineBorderDashStyle
        {
            get { return (DashStyleType)GetValue(OutlineBorderDashStyleProperty); }
            set { SetValue(OutlineBorderDashStyleProperty, value); }
        }

        public static readonly DependencyProperty OutlineBorderWidthProperty = DependencyProperty.Register("OutlineBorderWidth", typeof(Double), typeof(ListControlBase), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

        public Double OutlineBorderWidth
        {
            get { return (Double)GetValue(OutlineBorderWidthProperty); }
            set { SetValue(OutlineBorderWidthProperty, value); }
        }

        public static readonly DependencyProperty OutlineBorderColorProperty = DependencyProperty.Register("OutlineBorderColor", typeof(Color), typeof(ListControlBase), new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color OutlineBorderColor
        {
            get { return (Color)GetValue(OutlineBorderColorProperty); }
            set { SetValue(OutlineBorderColorProperty, value); }
        }

        /// <summary>
        /// Converted to a pen flag for the divider pen.
        /// </summary>
        public static readonly DependencyProperty SplitlineDashStyleProperty = DependencyProperty.Register("SplitlineDashStyle", typeof(DashStyleType), typeof(ListControlBase), new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 分割线虚线类型
        /// </summary>
        public DashStyleType SplitlineDashStyle
        {
            get { return (DashStyleType)GetValue(SplitlineDashStyleProperty); }
            set { SetValue(SplitlineDashStyleProperty, value); }
        }

        public static readonly DependencyProperty SplitlineWidthProperty = DependencyProperty.Register("SplitlineWidth", typeof(Double), typeof(ListControlBase), new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

        public Double SplitlineWidth
        {
            get { return (Double)GetValue(SplitlineWidthProperty); }
            set { SetValue(SplitlineWidthProperty, value); }
        }

        public static readonly DependencyProperty SplitlineColorProperty = DependencyProperty.Register("SplitlineColor", typeof(Color), typeof(ListControlBase), new FrameworkPropertyMetadata(Colors.Gray, FrameworkPropertyMetadataOptions.AffectsRender));

        public Color SplitlineColor
        {
            get { return (Color)GetValue(SplitlineColorProperty); }
            set { SetValue(SplitlineColorProperty, value); }
        }

        /// <summary>
        /// Unlike most properties here, it is registered without AffectsRender, so changing it
        /// alone does not request a redraw. When true, OnRender widens each cell bitmap by that
        /// column's ColumnSpacing.
        /// </summary>
        public static readonly DependencyProperty IsColumnSpacingSameProperty = DependencyProperty.Register("IsColumnSpacingSame", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False));

        /// <summary>
        /// 是否文本间隔等宽
        /// </summary>
        public Boolean IsColumnSpacingSame
        {
            get { return (Boolean)GetValue(IsColumnSpacingSameProperty); }
            set { SetValue(IsColumnSpacingSameProperty, value); }
        }

        /// <summary>
        /// Sets bit 25 of the horizontal scroll bar flag, whether or not the horizontal rectangle
        /// is filled in.
        /// </summary>
        public static readonly DependencyProperty IsIgnoreScrollBarHeightProperty = DependencyProperty.Register("IsIgnoreScrollBarHeight", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 是否在水平方向时忽略竖直方向滚动条高度
        /// </summary>
        public Boolean IsIgnoreScrollBarHeight
        {
            get { return (Boolean)GetValue(IsIgnoreScrollBarHeightProperty); }
            set { SetValue(IsIgnoreScrollBarHeightProperty, value); }
        }

        /// <summary>
        /// When true, the frame pen is a default TPen instead of one built from the outline
        /// settings.
        /// </summary>
        public static readonly DependencyProperty IsDontShowOutlineProperty = DependencyProperty.Register("IsDontShowOutline", typeof(Boolean), typeof(ListControlBase), new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 是否不绘制外框
        /// </summary>
        public Boolean IsDontShowOutline
        {
            get { return (Boolean)GetValue(IsDontShowOutlineProperty); }
            set { SetValue(IsDontShowOutlineProperty, value); }
        }

        /// <summary>
        /// All drawing goes into one off-screen bitmap, which is then drawn once at the control's
        /// full size.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The same origin-based rectangle sizes the buffer, the list parameters and the final
            // DrawImage call, so they all line up.
            Rect rt = new Rect(0d, 0d, this.ActualWidth, this.ActualHeight); //列表控件平台相对坐标位置
            // The delegate receives the buffer pointer that DspBuf wraps. The list and the scroll
            // bars are both painted into it before the bitmap is drawn.
            BitmapSource bitmapSource = BitmapHelper.GetBitmapSource(rt.Width, rt.Height, delegate(IntPtr t)
            {
                DspBuf dsp = new DspBuf { _rt = TRect.ConvertFrom(rt), _buf = t, _colorBits = this.ColorBits }; //注意: 缓冲区始终是以p飞所在平台的坐标位置为基点

                this.GetListPrmAndDoSomething(this, p =>
                {
                    // Rows are counted to fill the whole height, not from any data count.
                    Int32 rowCount = this.GetRowCount();
                    DspBufSource[][] dspBufSources = new DspBufSource[rowCount][];
                    // Only columns with IsUsed set are shown. If none are used, one column is
                    // still laid out so the area is filled with blank, colored cells.
                    Column[] columns = this.Items.Where(item => item.IsUsed).ToArray();
                    Int32 columnCount = columns.Length != 0 ? columns.Length : 1;
                    for (Int32 i = 0; i < rowCount; i++)
                    {
                        dspBufSources[i] = new DspBufSource[columnCount];
                        for (Int32 j = 0; j < columnCount; j++)
                        {
                            String str = this.GetStr(i, columns, j);
                            // Row 0 uses TitleFont only when ShowTitle is set; every other row
                            // uses ListFont. A null font falls back to a default FontParameter.
                            FontParameter font = this.ShowTitle == true && i == 0 ? this.TitleFont : this.ListFont;
                            // Title cells get the title background brush. Per-column color applies
                            // only when columns exist; with no used columns the "Black" fallback
                            // is never applied, because isCustomColor is false.
                            dspBufSources[i][j] = GetTextDspBuf(str, font ?? new FontParameter(), this.ShowTitle == true && i == 0 ? new SolidColorBrush(this.TitleBackgroundColor) : null, this.ShowTitle == true && i == 0, columns.Length != 0 ? columns[j].IsColumnColorValid : false, columns.Length != 0 ? columns[j].ColumnColor : "Black", this.IsColumnSpacingSame, columns.Length != 0 ? columns[j].ColumnSpacing : 0);
                        }
                    }
                    // The finally block disposes every cell bitmap even if the native draw throws.
                    try
                    {
                        DrawList.FGLDrawList4Pic(dspBufSources, rowCount, columnCount, p, dsp);
                    }
                    finally
                    {
                        for (Int32 i = 0; i < rowCount; i++)
                        {
                            for (Int32 j = 0; j < columnCount; j++)
                            {
                                dspBufSources[i][j].Dispose();
                            }
                        }
                    }
                });

                // Drawn after the list so the bars paint on top. The vertical bar is drawn first,
                // then the horizontal one.
                if (this.UseScrollBar)
                {
                    ScrollBarPrm hPrm = GetScrollBarPrm(true);
                    ScrollBarPrm vPrm = GetScrollBarPrm(false);
                    DrawScrollBar.FGLDrawScrollBar(vPrm, dsp);
                    DrawScrollBar.FGLDrawScrollBar(hPrm, dsp);
                }
            });
            drawingContext.DrawImage(bitmapSource, rt);
        }

        /// <summary>
        /// Builds one cell's bitmap. The font is copied first, so applying a column color does not
        /// change the shared TitleFont or ListFont.
        /// </summary>
        private static DspBufSource GetTextDspBuf(string text, FontParameter font, Brush backgroundBrush, bool isTitle, bool isCustomColor, string columnColor, bool isAdditionalSpace = false, int additionalSpace = 0)
        {
            FontParameter fontCopy = FontParameter.GetCopy(font);
            // Title cells keep their font color; only data cells take the column's color.
            if (!isTitle && isCustomColor)
            {
                fontCopy.FontColor = ColorHelper.GetColor(columnColor);
            }
            // Text containing mirror texts is laid out by WPF and copied as 32-bit pixels into a
            // native buffer. Each row is widened by the extra column space when it applies, and
            // the buffer is allocated at the widened size so the copy fits.
            if (text.ContainsMirrorTexts())
            {
                BitmapSource textImage = fontCopy.GetFormattedText(text).GetTextImage(backgroundBrush);
                byte[] pixels = textImage.GetPixels();
                // Example: with PixelWidth 50 and additionalSpace 10, width is 60. The source row
                // is 200 bytes, and the destination row is 240 bytes.
                int width = isAdditionalSpace ? textImage.PixelWidth + additionalSpace : textImage.PixelWidth;
                int srcStride = textImage.PixelWidth * 4;
                byte[] buffer = new byte[width * 4 * textImage.PixelHeight];
                for (int y = 0; y < textImage.PixelHeight; y++)
                {
                    // Each source row lands at y times the widened stride, so the extra 40 bytes
                    // at the right of each row stay zero.
                    Array.Copy(pixels, y * srcStride, buffer, y * width * 4, srcStride);
                }
                // The bit depth is 32 to match the 4 bytes per pixel used in the copy. The result
                // is disposed by OnRender's finally block.
                DspBufSource result = new DspBufSource(buffer.Length, new TRect(0, 0, width, textImage.PixelHeight), 32);
                System.Runtime.InteropServices.Marshal.Copy(buffer, 0, result.Pointer, buffer.Length);
                return result;
            }
            else
            {
                // Text without mirror texts goes through the GetTextBitmap extension, which gets
                // the same spacing options.
                return text.GetTextBitmap(fontCopy, isAdditionalSpace, additionalSpace);
            }
        }

        /// <summary>
        /// The ListPrm's _tab pointer is valid only while doSomething runs, because it is freed as
        /// soon as the action returns.
        /// </summary>
        private void GetListPrmAndDoSomething(ListControlBase list, Action<ListPrm> doSomething)
        {
            ListPrm listPrm = new ListPrm();
            // ShowTitle becomes bit 6 of the list flag.
            listPrm._flag |= (UInt32)(list.ShowTitle ? 0b1 : 0) << 6;
            listPrm._rt = TRect.ConvertFrom(new Rect(0d, 0d, list.ActualWidth, list.ActualHeight));
            listPrm._rowSpace = Convert.ToUInt32(list.RowSpacing);
            listPrm._colSpace = Convert.ToUInt32(list.ColumnSpacing);
            // _fts0 carries the title font and _fts1 the list font; null fonts are replaced by
            // defaults, as in OnRender.
            listPrm._fts0 = FontConverter.ConvertFrom(this.TitleFont ?? new FontParameter(), list.ColorBits);
            listPrm._fts1 = FontConverter.ConvertFrom(this.ListFont ?? new FontParameter(), list.ColorBits);

            // Unmanaged memory is sized to the marshaled layout of ListTableInf.
            var size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(ListTableInf));
            try
            {
                // Allocation happens inside try. If it fails, _tab is still IntPtr.Zero, and
                // FreeHGlobal does nothing for IntPtr.Zero.
                listPrm._tab = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                System.Runtime.InteropServices.Marshal.StructureToPtr(GetListTableInf(list), listPrm._tab, true);
                doSomething(listPrm);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(listPrm._tab);
            }
        }

        /// <summary>
        /// Converts the color, pen and divider settings into the native table description, using
        /// the control's ColorBits for every brush and pen.
        /// </summary>
        private ListTableInf GetListTableInf(ListControlBase list)
        {
            ListTableInf listTableInf = new ListTableInf();
            listTableInf._gridBrh = new TBrush(list.TableBackgroundColor, list.ColorBits);
            listTableInf._titleBrh = new TBrush(list.TitleBackgroundColor, list.ColorBits);
            // A hidden outline gets an empty pen, but the divider pen below is always built from
            // the split line settings.
            listTableInf._frmPen = list.IsDontShowOutline ? new TPen() : new TPen(list.OutlineBorderDashStyle.ToFlag(), list.OutlineBorderWidth, list.OutlineBorderColor, list.ColorBits);
            listTableInf._divPen = new TPen(list.SplitlineDashStyle.ToFlag(), list.SplitlineWidth, list.SplitlineColor, list.ColorBits);
            listTableInf._flag |= (UInt32)(list.ShowRowDividerLine ? 0b1 : 0) << 8;
            listTableInf._flag |= (UInt32)(list.ShowColDividerLine ? 0b1 : 0) << 9;
            return listTableInf;
        }

        /// <summary>
        /// Example with ShowTitle: title height 20, list height 16, ActualHeight 100. Since 100
        /// &gt; 36, rows = 2 + ceil(64 / 16) = 6. Without a title, rows = 1 + ceil(84 / 16) = 7.
        /// The last row may be clipped.
        /// </summary>
        private int GetRowCount()
        {
            Int32 rowCount = this.ShowTitle ? 2 : 1;
            // Row heights are measured from the sample text "AA" in each font.
            Double titleHeight = TextHelper.GetTextSize("AA", this.TitleFont ?? new FontParameter()).Height;
            Double listHeight = TextHelper.GetTextSize("AA", this.ListFont ?? new FontParameter()).Height;
            // If the height does not exceed one title row plus one list row, the base count of 1
            // or 2 is kept.
            if (this.ActualHeight > (this.ShowTitle ? titleHeight : 0) + listHeight)
            {
                rowCount = rowCount + Convert.ToInt32(Math.Ceiling((this.ActualHeight - (this.ShowTitle ? titleHeight : 0) - listHeight) / listHeight));
            }
            return rowCount;
        }

        /// <summary>
        /// Row 0 is the title (or the sample row when there is no title). Row 1 is the sample row
        /// when a title is shown. Every other row is blank.
        /// </summary>
        private String GetStr(Int32 rowIndex, Column[] columns, Int32 colIndex)
        {
            String str;
            if (rowIndex == 0)
            {
                str = this.ShowTitle ? this.GetTitleStr(columns, colIndex) : this.GetListStr(columns, colIndex);
            }
            else if (rowIndex == 1)
            {
                str = this.ShowTitle ? this.GetListStr(columns, colIndex) : this.GetBlankStr();
            }
            else
            {
                str = this.GetBlankStr();
            }
            return str;
        }

        private String GetTitleStr(Column[] columns, Int32 index)
        {
            String str = this.GetBlankStr();
            if (columns.Length != 0)
            {
                // columns.Length is 0 only in the fallback single-column case, where index is 0
                // and the blank string is returned.
                str = columns[index].TitleText;
            }
            return str;
        }

        private String GetListStr(Column[] columns, Int32 index)
        {
            String str = this.GetBlankStr();
            if (columns.Length != 0)
            {
                str = columns[index].ExampleText;
            }
            return str;
        }

        private String GetBlankStr()
        {
            return " "; //注意: 为使渲染时的空白区域有颜色，所以分配给它一个空白字符（不能为空字符，否则该区域没有颜色）
        }

        /// <summary>
        /// Builds one text brush per cell. Row 0 with ShowTitle uses TitleFont's color. Later rows
        /// use the column color when IsColumnColorValid is set. Otherwise the cell uses the
        /// column's ExampleFont color, or a default TBrush if there is none.
        /// </summary>
        protected virtual TBrush[][] GetBrhs(Int32 rowCount, Column[] columns)
        {
            TBrush[][] brhs = new TBrush[rowCount][];
            for (Int32 i = 0; i < rowCount; i++)
            {
                // Unlike OnRender, there is no one-column fallback here, so an empty columns array
                // gives empty rows.
                Int32 columnCount = columns.Length;
                brhs[i] = new TBrush[columnCount];
                for (Int32 j = 0; j < columnCount; j++)
                {
                    if (this.ShowTitle == true && i == 0)
                    {
                        brhs[i][j] = this.TitleFont != null ? new TBrush(this.TitleFont.FontColor, this.ColorBits) : new TBrush();
                    }
                    else if (i != 0 && columns[j].IsColumnColorValid)
                    {
                        brhs[i][j] = new TBrush(ColorHelper.GetColor(columns[j].ColumnColor), this.ColorBits);
                    }
                    else
                    {
                        brhs[i][j] = columns[j].ExampleFont != null ? new TBrush(columns[j].ExampleFont.FontColor, this.ColorBits) : new TBrush();
                    }
                }
            }
            return brhs;
        }

        /// <summary>
        /// Example: a 200 × 100 control with border 1 and bar width 20. The horizontal rectangle is
        /// (1, 79, 178, 20), stopping short of the vertical bar. The vertical rectangle is (179, 1,
        /// 20, 78), or height 98 when isShowBoth is false.
        /// </summary>
        private ScrollBarPrm GetScrollBarPrm(Boolean isHorizontal)
        {
            ScrollBarPrm scrollBarPrm = new ScrollBarPrm();
            AlertAndEvent overflower = this as AlertAndEvent;
            // Both bars are shown unless this control is an AlertAndEvent whose
            // ContentOverflowAction is something other than Scroll.
            Boolean isShowBoth = overflower == null || overflower.ContentOverflowAction == ContentOverflowActions.Scroll;
            if (isHorizontal) //水平方向滚动条
            {
                // When isShowBoth is false, the horizontal flag and rectangle stay at their
                // defaults, and only bit 25 may be set.
                if (isShowBoth)
                {
                    BitHelper.SetBits(ref scrollBarPrm._flag, 0, 4, 3);

                    //滚动条不应该撑满控件的大小，不然分为8份显示感觉很奇怪
                    scrollBarPrm._rt = new TRect(
                        this.OutlineBorderWidth,
                        this.ActualHeight - this.OutlineBorderWidth - this.ScrollBarWidth,
                        this.ActualWidth - this.OutlineBorderWidth * 2d - this.ScrollBarWidth,
                        this.ScrollBarWidth
                        );
                }
                if (IsIgnoreScrollBarHeight)
                {
                    BitHelper.SetBitOn(ref scrollBarPrm._flag, 25);
                }
            }
            else //竖直方向滚动条
            {
                // The vertical bar differs from the horizontal one by passing 1 instead of 3 as
                // the last SetBits argument. Its height gives up ScrollBarWidth only when the
                // horizontal bar is shown.
                BitHelper.SetBits(ref scrollBarPrm._flag, 0, 4, 1);
                scrollBarPrm._rt = new TRect(
                    this.ActualWidth - this.OutlineBorderWidth - this.ScrollBarWidth,
                    this.OutlineBorderWidth,
                    this.ScrollBarWidth,
                    this.ActualHeight - this.OutlineBorderWidth * 2d - (isShowBoth ? this.ScrollBarWidth : 0)
                    );
            }
            return scrollBarPrm;
        }
    }
}
