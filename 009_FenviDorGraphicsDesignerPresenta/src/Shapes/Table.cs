/*
 * Draws a WPF table element by painting a native pixel buffer and showing the result as one
 * bitmap. OnRender gets a destination rectangle from the border settings, has BitmapHelper hand it
 * a buffer, and passes DrawTable.FGLDrawTable three things: the selection parameters from
 * GetSelGridPrm, the table parameters from GetTabPrm, and a DspBuf for that buffer. GetTabPrm
 * copies the row heights and column widths, converted to uint, into unmanaged arrays that the
 * native draw reads through raw pointers. It returns a disposer that frees those arrays, so
 * drawing must finish before it is disposed. Most dependency properties re-render through
 * AffectsRender, while the selection type and colour re-render only when the table is selectable.
 * Static helpers split a total height or width into equal parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using ICSharpCode.Core;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Rendering is done entirely in OnRender through native drawing calls, so the layout
    /// properties reach the screen only as the flags and arrays built in GetTabPrm and
    /// GetSelGridPrm.
    /// </summary>
    public class Table : FrameworkElementBase
    {
    #region 依赖属性定义
        #region 表格属性
        /// <summary>
        /// Fill colour of the table, turned into a TBrush in GetTabPrm. AffectsRender makes any
        /// change redraw the element.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor",
            typeof(Color),
            typeof(Table),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Dash style of the outer border. It feeds both the TPen in GetTabPrm and the border
        /// parameters that OnRender uses to size the destination rectangle.
        /// </summary>
        public static readonly DependencyProperty BorderDashProperty =
            DependencyProperty.Register("BorderDash",
            typeof(DashStyleType),
            typeof(Table),
            new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty BorderWidthProperty =
            DependencyProperty.Register("BorderWidth",
            typeof(Double),
            typeof(Table),
            new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty BorderColorProperty =
            DependencyProperty.Register("BorderColor",
            typeof(Color),
            typeof(Table),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Dash, width and colour of the inner dividing lines. Together they form the _split pen in
        /// GetTabPrm.
        /// </summary>
        public static readonly DependencyProperty SplitLineDashProperty =
            DependencyProperty.Register("SplitLineDash",
            typeof(DashStyleType),
            typeof(Table),
            new FrameworkPropertyMetadata(DashStyleType.Solid, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty SplitLineWidthProperty =
            DependencyProperty.Register("SplitLineWidth",
            typeof(Double),
            typeof(Table),
            new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty SplitLineColorProperty =
            DependencyProperty.Register("SplitLineColor",
            typeof(Color),
            typeof(Table),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Shared default for both collection properties. The coerce callbacks also substitute it
        /// for null, so the RowHeights and ColumnWidths getters never return null, and GetTabPrm
        /// and the position methods rely on that.
        /// </summary>
        private static readonly DoubleCollection EmptyDoubleCollection = new DoubleCollection();
        /// <summary>
        /// The number of entries becomes the column count passed to native code. Each width is
        /// converted with RoundToUInt32Collection before use, so fractional widths never reach the
        /// drawing call.
        /// </summary>
        public static readonly DependencyProperty ColumnWidthsProperty =
            DependencyProperty.Register("ColumnWidths",
            typeof(DoubleCollection),
            typeof(Table),
            new FrameworkPropertyMetadata(EmptyDoubleCollection, FrameworkPropertyMetadataOptions.AffectsRender, null, CustomColumnWidthsCoerceValueCallback));
        /// <summary>
        /// The number of entries becomes the row count passed to native code. Heights are converted
        /// to uint the same way as the column widths.
        /// </summary>
        public static readonly DependencyProperty RowHeightsProperty =
            DependencyProperty.Register("RowHeights",
            typeof(DoubleCollection),
            typeof(Table),
            new FrameworkPropertyMetadata(EmptyDoubleCollection, FrameworkPropertyMetadataOptions.AffectsRender, null, CustomRowHeightsCoerceValueCallback));
        /// <summary>
        /// Registered without AffectsRender and never read during rendering here. A change is only
        /// forwarded through NotifyPropertyChanged in OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsSameRowHeightProperty =
            DependencyProperty.Register("IsSameRowHeight",
            typeof(Boolean),
            typeof(Table),
            new FrameworkPropertyMetadata(Boxes.True));
        public static readonly DependencyProperty IsSameColumnWidthProperty =
            DependencyProperty.Register("IsSameColumnWidth",
            typeof(Boolean),
            typeof(Table),
            new FrameworkPropertyMetadata(Boxes.True));
        /// <summary>
        /// Sets bit 2 of the table flag in GetTabPrm. IsVerticalSplitLineHidden below sets bit 3.
        /// </summary>
        public static readonly DependencyProperty IsHorizontalSplitLineHiddenProperty =
            DependencyProperty.Register("IsHorizontalSplitLineHidden",
            typeof(Boolean),
            typeof(Table),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty IsVerticalSplitLineHiddenProperty =
            DependencyProperty.Register("IsVerticalSplitLineHidden",
            typeof(Boolean),
            typeof(Table),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion

        #region 选中属性
        /// <summary>
        /// When false, GetSelGridPrm returns an empty parameter block and the selection properties
        /// stop triggering redraws. When true it also sets bit 4 of the table flag.
        /// </summary>
        public static readonly DependencyProperty CanSelectedProperty =
            DependencyProperty.Register("CanSelected",
            typeof(Boolean),
            typeof(Table),
            new FrameworkPropertyMetadata(Boxes.False, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Has no AffectsRender. The change callback redraws only while CanSelected is true,
        /// because otherwise the selection type has no effect on the image.
        /// </summary>
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType",
            typeof(TableSelectedType),
            typeof(Table),
            new FrameworkPropertyMetadata(TableSelectedType.Grid, OnSelectedTypePropertyChanged));
        /// <summary>
        /// Defaults to Transparent and follows the same conditional redraw rule as SelectedType.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor",
            typeof(Color),
            typeof(Table),
            new FrameworkPropertyMetadata(Colors.Transparent, OnSelectedColorPropertyChanged));
        #endregion

    #endregion

    #region 属性
        public Color BackgroundColor
        {
            get
            {
                return (Color)GetValue(BackgroundColorProperty);
            }
            set
            {
                SetValue(BackgroundColorProperty, value);
            }
        }
        public DashStyleType BorderDash
        {
            get
            {
                return (DashStyleType)GetValue(BorderDashProperty);
            }
            set
            {
                SetValue(BorderDashProperty, value);
            }
        }
        public double BorderWidth
        {
            get
            {
                return (double)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                SetValue(BorderColorProperty, value);
            }
        }
        public DashStyleType SplitLineDash
        {
            get
            {
                return (DashStyleType)GetValue(SplitLineDashProperty);
            }
            set
            {
                SetValue(SplitLineDashProperty, value);
            }
        }
        public double SplitLineWidth
        {
            get
            {
                return (double)GetValue(SplitLineWidthProperty);
            }
            set
            {
                SetValue(SplitLineWidthProperty, value);
            }
        }
        public Color SplitLineColor
        {
            get
            {
                return (Color)GetValue(SplitLineColorProperty);
            }
            set
            {
                SetValue(SplitLineColorProperty, value);
            }
        }
        public DoubleCollection ColumnWidths
        {
            get
            {
                return (DoubleCollection)GetValue(ColumnWidthsProperty);
            }
            set
            {
                SetValue(ColumnWidthsProperty, value);
            }
        }
        /// <summary>
        /// Replacing a null base value with the shared empty collection keeps ColumnWidths.Count
        /// safe in GetTabPrm.
        /// </summary>
        private static object CustomColumnWidthsCoerceValueCallback(DependencyObject dependencyObject, object baseValue)
        {
            return baseValue ?? EmptyDoubleCollection;
        }
        public DoubleCollection RowHeights
        {
            get
            {
                return (DoubleCollection)GetValue(RowHeightsProperty);
            }
            set
            {
                SetValue(RowHeightsProperty, value);
            }
        }
        /// <summary>
        /// Same null replacement as the column callback, applied to row heights.
        /// </summary>
        private static object CustomRowHeightsCoerceValueCallback(DependencyObject d, object baseValue)
        {
            return baseValue ?? EmptyDoubleCollection;
        }
        public bool IsSameRowHeight
        {
            get
            {
                return (bool)GetValue(IsSameRowHeightProperty);
            }
            set
            {
                SetValue(IsSameRowHeightProperty, value);
            }
        }
        public bool IsSameColumnWidth
        {
            get
            {
                return (bool)GetValue(IsSameColumnWidthProperty);
            }
            set
            {
                SetValue(IsSameColumnWidthProperty, value);
            }
        }
        public bool IsHorizontalSplitLineHidden
        {
            get
            {
                return (bool)GetValue(IsHorizontalSplitLineHiddenProperty);
            }
            set
            {
                SetValue(IsHorizontalSplitLineHiddenProperty, value);
            }
        }
        public bool IsVerticalSplitLineHidden
        {
            get
            {
                return (bool)GetValue(IsVerticalSplitLineHiddenProperty);
            }
            set
            {
                SetValue(IsVerticalSplitLineHiddenProperty, value);
            }
        }
        public bool CanSelected
        {
            get
            {
                return (bool)GetValue(CanSelectedProperty);
            }
            set
            {
                SetValue(CanSelectedProperty, value);
            }
        }
        public TableSelectedType SelectedType
        {
            get
            {
                return (TableSelectedType)GetValue(SelectedTypeProperty);
            }
            set
            {
                SetValue(SelectedTypeProperty, value);
            }
        }
        private static void OnSelectedTypePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ReRenderWhenCanSelected(sender);
        }
        /// <summary>
        /// Throws ArgumentNullException whenever sender is not a Table, including a non-null object
        /// of another type. A non-selectable table is not invalidated, since its selection
        /// parameters stay empty and the image would not change.
        /// </summary>
        private static void ReRenderWhenCanSelected(DependencyObject sender)
        {
            var table = sender as Table;
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            //当选中时才渲染
            if (table.CanSelected)
            {
                //使用InvalidateVisual时注意入口
                table.InvalidateVisual();
            }
        }
        public Color SelectedColor
        {
            get
            {
                return (Color)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }
        private static void OnSelectedColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ReRenderWhenCanSelected(sender);
        }
    #endregion

    #region 渲染
        /// <summary>
        /// Rendering runs in a fixed order: destination rectangle, then buffer, then table
        /// parameters, then the native draw. The finished bitmap is drawn at the same rectangle it
        /// was sized to.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            //渲染呈现区域
            Rect renderRect = new Rect(0, 0, ActualWidth, ActualHeight);
            // FGLGetDstRect uses these border parameters, together with the element bounds, to
            // work out where the bitmap goes and how large it is.
            var borderDrawPrm = MediaHelper.GetBorderDrawPrm(BorderDash, BorderWidth, BorderColor, ColorBits);
            Rect dstRect = GetDstRect.FGLGetDstRect(renderRect, borderDrawPrm);
            //渲染表格
            BitmapSource bitmapSource = BitmapHelper.GetBitmapSource(dstRect.Width, dstRect.Height, (IntPtr pBuf) =>
            {
                // The callback receives the pixel buffer pointer from GetBitmapSource. DspBuf
                // tells the native drawing code that buffer's rectangle and colour depth.
                var dspBuf = new DspBuf()
                {
                    _rt = TRect.ConvertFrom(dstRect),
                    _buf = pBuf,
                    _colorBits = ColorBits
                };
                //创建表格模式参数
                TabPrm tabPrm;
                // TabPrm holds raw pointers into the unmanaged row and column arrays. The using
                // block keeps them alive exactly for the FGLDrawTable call and frees them right
                // after, even if drawing throws.
                using (GetTabPrm(out tabPrm))
                {
                    DrawTable.FGLDrawTable(GetSelGridPrm(), tabPrm, dspBuf);
                }
            });
            // The bitmap is placed at dstRect, not at the full element rectangle, so the offset
            // produced by the border calculation is kept.
            drawingContext.DrawImage(bitmapSource, dstRect);
        }
        /// <summary>
        /// 获取表格选择效果的参数
        /// </summary>
        /// <returns></returns>
        private SelGridPrm GetSelGridPrm()
        {
            // A default SelGridPrm has a zero flag, which is what a non-selectable table sends.
            var selGridPrm = new SelGridPrm();
            if (!CanSelected)
            {
                // Returning early also leaves _selBrh unset, so SelectedColor is ignored while
                // selection is off.
                return selGridPrm;
            }
            //选择线
            selGridPrm._flag |= (uint)(SelectedType == TableSelectedType.Grid
                || SelectedType == TableSelectedType.All ? 1 : 0);
            //选择表格
            selGridPrm._flag |= (uint)(SelectedType == TableSelectedType.Tab
                || SelectedType == TableSelectedType.All ? 1 : 0) << 1;
            // Bit 0 marks grid selection and bit 1 marks table selection. For example, All gives 1
            // | 2 = 3, Grid gives 1, and Tab gives 2.
            selGridPrm._selBrh = new TBrush(SelectedColor, ColorBits);
            return selGridPrm;
        }
        /// <summary>
        /// 获取表格模式参数
        /// </summary>
        /// <returns></returns>
        private CallbackOnDispose GetTabPrm(out TabPrm tabPrm)
        {
            // _rt is built from the element's actual size, whereas the bitmap uses dstRect. The
            // row and column counts come straight from the collection sizes.
            tabPrm = new TabPrm()
            {
                //矩形区域
                _rt = new TRect(ActualWidth, ActualHeight),
                //背景
                _bkGrd = new TBrush(BackgroundColor, ColorBits),
                //边框
                _frm = new TPen(DashStyleTypeExtension.ToFlag(BorderDash), BorderWidth, BorderColor, ColorBits),
                //分割线
                _split = new TPen(DashStyleTypeExtension.ToFlag(SplitLineDash), SplitLineWidth, SplitLineColor, ColorBits),
                //行高列宽数量
                _rows = (uint)RowHeights.Count,
                _cols = (uint)ColumnWidths.Count
            };
            //三个属性值需要特殊处理
            tabPrm._flag |= (uint)(IsHorizontalSplitLineHidden ? 1 : 0) << 2;
            // Vertical divider hiding goes into bit 3, next to the horizontal flag in bit 2.
            // Hiding both horizontal and vertical lines adds 4 + 8 = 12 to the flag.
            tabPrm._flag |= (uint)(IsVerticalSplitLineHidden ? 1 : 0) << 3;
            // Bit 4 passes the selectable state to the table drawing itself, separately from
            // SelGridPrm.
            tabPrm._flag |= (uint)(CanSelected ? 1 : 0) << 4;
            // Both disposers start as null so the catch block can free whichever allocation
            // actually succeeded before a failure.
            CallbackOnDispose rowHeightsDispose = null;
            CallbackOnDispose columnWidthsDispose = null;
            // If the column allocation throws, the already allocated row array is freed before the
            // exception is rethrown. The caller then receives no disposer to manage.
            try
            {
                //这两个集合不可能为null
                rowHeightsDispose = GetCollectionPtr(RowHeights.RoundToUInt32Collection(), out tabPrm._gridHt);
                columnWidthsDispose = GetCollectionPtr(ColumnWidths.RoundToUInt32Collection(), out tabPrm._gridWd);
            }
            catch (Exception)
            {
                if (rowHeightsDispose != null) rowHeightsDispose.Dispose();
                if (columnWidthsDispose != null) columnWidthsDispose.Dispose();
                throw;
            }
            // The caller owns this disposer. Disposing it frees both unmanaged arrays, after which
            // _gridHt and _gridWd in tabPrm must no longer be used.
            return new CallbackOnDispose(() =>
            {
                if (rowHeightsDispose != null) rowHeightsDispose.Dispose();
                if (columnWidthsDispose != null) columnWidthsDispose.Dispose();
            });
        }
        /// <summary>
        /// Only these five properties are forwarded by name to NotifyPropertyChanged. All other
        /// property changes reach only the base class.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == SplitLineWidthProperty
                || e.Property == RowHeightsProperty
                || e.Property == ColumnWidthsProperty
                || e.Property == IsSameColumnWidthProperty
                || e.Property == IsSameRowHeightProperty)
            {
                NotifyPropertyChanged(e.Property.Name);
            }
        }
        #region 获取点的位置
        /// <summary>
        /// Adds up the converted heights of rows 0 through rowIndx inclusive, so the result is the
        /// bottom edge of that row. For example, with converted heights 10, 21 and 30, index 1
        /// gives 31. An index past the last row makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public double GetRowPosition(int rowIndx)
        {
            if (rowIndx < 0)
            {
                throw new ArgumentOutOfRangeException("rowIndx");
            }
            var rowHeights = RowHeights.RoundToUInt32Collection();
            double rowPosition = 0d;
            for (int i = 0; i <= rowIndx; i++)
            {
                rowPosition += rowHeights.ElementAt(i);
            }
            return rowPosition;
        }
        /// <summary>
        /// Works like GetRowPosition on the converted column widths and returns the right edge of
        /// the given column. For example, with widths 40, 40 and 20, index 2 gives 100.
        /// </summary>
        public double GetColumnPosition(int columnIndex)
        {
            if (columnIndex < 0)
            {
                throw new ArgumentOutOfRangeException("columnIndex");
            }
            var columnWidths = ColumnWidths.RoundToUInt32Collection();
            double columnPosition = 0d;
            for (int i = 0; i <= columnIndex; i++)
            {
                columnPosition += columnWidths.ElementAt(i);
            }
            return columnPosition;
        }
        #endregion
        #endregion

    #region 帮助函数
    #region const
    /// <summary>
    /// Each marshalled element takes 4 bytes, which sets both the allocation size and the pointer
    /// step in GetCollectionPtr.
    /// </summary>
    private const int UInt32Size = sizeof(UInt32);
        #endregion

        #region static method
        /// <summary>
        /// Copies the values, in enumeration order, into one unmanaged block of Count × 4 bytes and
        /// passes its address out. The returned disposer is the only thing that frees the block, so
        /// losing it leaks the memory.
        /// </summary>
        private static CallbackOnDispose GetCollectionPtr(ICollection<uint> collection, out IntPtr ptr)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            IntPtr hGlobal = Marshal.AllocHGlobal(collection.Count * UInt32Size);
            IntPtr pChar = hGlobal;
            foreach (var val in collection)
            {
                Marshal.StructureToPtr(val, pChar, true);
                // Advancing by one uint after each write lays the values out as a contiguous
                // native uint array, which is the layout the table parameters point into.
                pChar += UInt32Size;
            }
            ptr = hGlobal;
            return new CallbackOnDispose(() =>
            {
                // The zero check means the disposer frees nothing when no block address was
                // obtained.
                if (hGlobal != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(hGlobal);
                }
            });
        }
        #region Row
        /// <summary>
        /// This is an iterator, so the rowCount check runs only when enumeration starts, not when
        /// the method is called. A zero height yields an empty sequence rather than rowCount zeros.
        /// </summary>
        public static IEnumerable<double> GetAverageRowHeights(int rowCount, double tableHeight)
        {
            if (rowCount < 1)
            {
                throw new ArgumentOutOfRangeException("rowCount", rowCount, "rowCount cant not < 1");
            }
            if (tableHeight.IsZero())
            {
                yield break;
            }
            for (int i = 0; i < rowCount; i++)
            {
                // Each height is the difference between two cumulative boundaries, so the parts
                // add up to tableHeight. For i = 0, index -1 supplies the boundary 0. For example,
                // 3 rows over 100 give boundaries 33.33, 66.67 and 100, and heights of about 33.33
                // each.
                var val = GetAverageRowHeight(i, rowCount, tableHeight) - GetAverageRowHeight(i - 1, rowCount, tableHeight);
                yield return val;
            }
        }
        /// <summary>
        /// 获取平均行高
        /// </summary>
        /// <param name="rowIndex">rowIndex为-1时高度为0</param>
        /// <param name="rowCount"></param>
        /// <param name="tableHeight"></param>
        /// <returns></returns>
        public static double GetAverageRowHeight(int rowIndex, int rowCount, double tableHeight)
        {
            // Index -1 is allowed and stands for the top edge. Valid indexes run from -1 to
            // rowCount - 1, and these checks run eagerly because this method is not an iterator.
            if (rowIndex < -1)
            {
                throw new ArgumentOutOfRangeException("rowIndex", rowIndex, "rowIndex cant not < -1");
            }
            if (rowCount < 1)
            {
                throw new ArgumentOutOfRangeException("rowCount", rowCount, "rowCount cant not < 1");
            }
            if (rowIndex >= rowCount)
            {
                throw new ArgumentOutOfRangeException("rowIndex", "rowIndex can not >= rowCount");
            }
            if (tableHeight.IsZero())
            {
                return 0d;
            }
            // Returns the lower boundary of row rowIndex. For example, rowIndex 1 with 3 rows over
            // a height of 100 gives 2 × 100 / 3 ≈ 66.67, and rowIndex -1 gives 0.
            return (rowIndex + 1) * tableHeight / rowCount;
        }
        #endregion
        #region Column
        /// <summary>
        /// Mirrors GetAverageRowHeights for columns, with the same lazy validation and the same
        /// empty result for a zero width.
        /// </summary>
        public static IEnumerable<double> GetAverageColumnWidths(int columnCount, double tableWidth)
        {
            if (columnCount < 1)
            {
                throw new ArgumentOutOfRangeException("columnCount", columnCount, "columnCount cant not < 1");
            }
            if (tableWidth.IsZero())
            {
                yield break;
            }
            for (int i = 0; i < columnCount; i++)
            {
                // For example, 4 columns over a width of 90 give boundaries 22.5, 45, 67.5 and 90,
                // so each yielded width is 22.5.
                var val = GetAverageColumnWidth(i, columnCount, tableWidth) - GetAverageColumnWidth(i - 1, columnCount, tableWidth);
                yield return val;
            }
        }
        /// <summary>
        /// 获取平均列宽
        /// </summary>
        /// <param name="columnIndex">columnIndex为-1时宽度为0</param>
        /// <param name="columnCount"></param>
        /// <param name="tableWidth"></param>
        /// <returns></returns>
        public static double GetAverageColumnWidth(int columnIndex, int columnCount, double tableWidth)
        {
            // Index -1 stands for the left edge. The valid range runs from -1 to columnCount - 1.
            if (columnIndex < -1)
            {
                throw new ArgumentOutOfRangeException("columnIndex", columnIndex, "columnIndex cant not < -1");
            }
            if (columnCount < 1)
            {
                throw new ArgumentOutOfRangeException("columnCount", columnCount, "columnCount cant not < 1");
            }
            if (columnIndex >= columnCount)
            {
                throw new ArgumentOutOfRangeException("columnIndex", "columnIndex can not >= columnCount");
            }
            if (tableWidth.IsZero())
            {
                return 0d;
            }
            // Returns the right boundary of the given column. For example, columnIndex 0 with 4
            // columns over a width of 90 gives 22.5.
            return (columnIndex + 1) * tableWidth / columnCount;
        }
        #endregion
        #endregion
    #endregion
    }
}
