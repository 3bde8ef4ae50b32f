/*
 * Holds the editable settings of a plain grid-style table graphic as a CSLA business object:
 * colors, line styles, row and column counts, per-row heights and per-column widths stored as
 * text, and an address that applies only when selection is enabled. Business rules on RowCount,
 * ColumnCount, EquleHeight and EquleWidth rebuild the height and width lists, and OnChildChanged
 * rescales them when the Position height or width is edited. _preHeight and _preWidth remember the
 * size the lists were last fitted to; they are not serialized, so SetVars reloads them after
 * create, fetch and deserialization. The _isRowCountChanging and _isColumnCountChanging flags keep
 * a size change caused by a count change from being rescaled a second time. Child_Fetch and Save
 * copy the properties from and to the DTO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Media;
using ContinuousLinq;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Presentation;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services.Fs;
using Reversible;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class TableNormalInfo : XmlModelBase<TableNormalInfo>, ITableNormalModel
    {
        #region
        #region _isRowCountChanging

        /// <summary>
        /// Set only while RowCountChanged runs. OnChildChanged checks it, so the Position.Height
        /// change made by RefreshUnEquleCustomRowHeights is not fed back into HeightChanged and
        /// rescaled again. It is kept out of both serialization and undo state.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private bool _isRowCountChanging = false;

        /// <summary>
        /// Column counterpart of _isRowCountChanging, set only during ColumnCountChanged so that
        /// WidthChanged skips the width change that method makes itself.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private bool _isColumnCountChanging;

        #endregion

        #region 常规

        /// <summary>
        /// Registered as a child relationship, so edits inside the GraphicsPosition arrive through
        /// OnChildChanged, which is where height and width changes rescale the rows and columns.
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
            RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);


        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            // Private: the position object is replaced only in Child_Create and Child_Fetch; other
            // code changes its members instead.
            private set
            {
                SetProperty(PositionProperty, value);
            }
        }

        public static readonly PropertyInfo<string> BackgroundColorProperty =
            RegisterProperty<string>(c => c.BackgroundColor);
        /// <summary>
        /// 表格背景色。
        /// </summary>
        public string BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set
            {
                SetProperty(BackgroundColorProperty, value);
            }
        }

        public static readonly PropertyInfo<DashStyleType> OutlineBorderDashStyleProperty =
            RegisterProperty<DashStyleType>(c => c.OutlineBorderDashStyle);
        /// <summary>
        /// 表格外边框的线型。
        /// </summary>
        public DashStyleType OutlineBorderDashStyle
        {
            get { return GetProperty(OutlineBorderDashStyleProperty); }
            set
            {
                SetProperty(OutlineBorderDashStyleProperty, value);
            }
        }

        public static readonly PropertyInfo<string> OutlineBorderColorProperty =
            RegisterProperty<string>(c => c.OutlineBorderColor);
        /// <summary>
        /// 表格外边框的颜色。
        /// </summary>
        public string OutlineBorderColor
        {
            get { return GetProperty(OutlineBorderColorProperty); }
            set
            {
                SetProperty(OutlineBorderColorProperty, value);
            }
        }

        public static readonly PropertyInfo<double> OutlineBorderSizeProperty =
            RegisterProperty<double>(c => c.OutlineBorderSize);
        /// <summary>
        /// 表格外边框的粗细。
        /// </summary>
        public double OutlineBorderSize
        {
            get { return GetProperty(OutlineBorderSizeProperty); }
            set
            {
                SetProperty(OutlineBorderSizeProperty, value);
            }
        }

        public static readonly PropertyInfo<DashStyleType> SplitlineDashStyleProperty =
            RegisterProperty<DashStyleType>(c => c.SplitlineDashStyle);
        /// <summary>
        /// 表格分割线的线型。
        /// </summary>
        public DashStyleType SplitlineDashStyle
        {
            get { return GetProperty(SplitlineDashStyleProperty); }
            set
            {
                SetProperty(SplitlineDashStyleProperty, value);
            }
        }

        public static readonly PropertyInfo<string> SplitlineColorProperty =
            RegisterProperty<string>(c => c.SplitlineColor);
        /// <summary>
        /// 表格分割线的颜色。
        /// </summary>
        public string SplitlineColor
        {
            get
            {
                return GetProperty(SplitlineColorProperty);
            }
            set
            {
                SetProperty(SplitlineColorProperty, value);
            }
        }

        public static readonly PropertyInfo<double> SplitlineSizeProperty =
            RegisterProperty<double>(c => c.SplitlineSize);
        /// <summary>
        /// 表格分割线的粗细。
        /// </summary>
        public double SplitlineSize
        {
            get { return GetProperty(SplitlineSizeProperty); }
            set
            {
                SetProperty(SplitlineSizeProperty, value);
            }
        }

        /// <summary>
        /// Changing this runs the rule added in AddRowCountRule, which resizes CustomRowHeights
        /// and, in unequal mode, grows or shrinks Position.Height.
        /// </summary>
        public static readonly PropertyInfo<int> RowCountProperty =
            RegisterProperty<int>(c => c.RowCount);
        /// <summary>
        /// 表格行数。
        /// </summary>
        public int RowCount
        {
            get { return GetProperty(RowCountProperty); }
            set
            {

                SetProperty(RowCountProperty, value);
            }
        }

        /// <summary>
        /// Turning this on runs the rule from AddEquleHeightRule, which refits CustomRowHeights to
        /// the current height; turning it off keeps the current list.
        /// </summary>
        public static readonly PropertyInfo<bool> EquleHeightProperty =
            RegisterProperty<bool>(c => c.EquleHeight);
        /// <summary>
        /// 等高表示每一行的高度是一样的。
        /// </summary>
        public bool EquleHeight
        {
            get { return GetProperty(EquleHeightProperty); }
            set
            {
                SetProperty(EquleHeightProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> HorizontalSplitLineProperty =
            RegisterProperty<bool>(c => c.HorizontalSplitLine);
        /// <summary>
        /// 是否显示水平方向的分隔线（行边线）。
        /// </summary>
        public bool HorizontalSplitLine
        {
            get { return GetProperty(HorizontalSplitLineProperty); }
            set
            {
                SetProperty(HorizontalSplitLineProperty, value);
            }
        }

        /// <summary>
        /// Changing this runs the rule added in AddColumnCountRule, which resizes
        /// CustomColumnWidths and, in unequal mode, changes Position.Width.
        /// </summary>
        public static readonly PropertyInfo<int> ColumnCountProperty =
            RegisterProperty<int>(c => c.ColumnCount);
        /// <summary>
        /// 表格列数。
        /// </summary>
        public int ColumnCount
        {
            get { return GetProperty(ColumnCountProperty); }
            set
            {

                SetProperty(ColumnCountProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> EquleWidthProperty =
            RegisterProperty<bool>(c => c.EquleWidth);
        /// <summary>
        /// 等宽表示每一列的宽度是一样的。
        /// </summary>
        public bool EquleWidth
        {
            get { return GetProperty(EquleWidthProperty); }
            set
            {
                SetProperty(EquleWidthProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> VerticalSplitLineProperty =
            RegisterProperty<bool>(c => c.VerticalSplitLine);
        /// <summary>
        /// 是否显示垂直方向的分隔线（列边线）。
        /// </summary>
        public bool VerticalSplitLine
        {
            get { return GetProperty(VerticalSplitLineProperty); }
            set
            {
                SetProperty(VerticalSplitLineProperty, value);
            }
        }

        /// <summary>
        /// The Dependency rule in AddBusinessRules reruns the UnitAddressInfo check whenever this
        /// changes, because that check reports an error only when selection is enabled.
        /// </summary>
        public static readonly PropertyInfo<bool> CanSelectedProperty =
            RegisterProperty<bool>(c => c.CanSelected);
        /// <summary>
        /// 是否可以进行选择。
        /// </summary>
        public bool CanSelected
        {
            get { return GetProperty(CanSelectedProperty); }
            set
            {

                SetProperty(CanSelectedProperty, value);
            }
        }

        public static readonly PropertyInfo<TableSelectedType> TableSelectedTypeProperty =
            RegisterProperty<TableSelectedType>(c => c.TableSelectedType);
        /// <summary>
        /// 选中后的表格类型。
        /// </summary>
        public TableSelectedType TableSelectedType
        {
            get { return GetProperty(TableSelectedTypeProperty); }
            set
            {
                SetProperty(TableSelectedTypeProperty, value);
            }
        }

        public static readonly PropertyInfo<string> SelectedColorProperty =
            RegisterProperty<string>(c => c.SelectedColor);
        /// <summary>
        /// 选中后的表格的颜色。
        /// </summary>
        public string SelectedColor
        {
            get { return GetProperty(SelectedColorProperty); }
            set
            {
                SetProperty(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// 表示要设置的选中变量。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> UnitAddressInfoProperty =
            RegisterProperty<AddressInfo>(c => c.UnitAddressInfo, RelationshipTypes.Child);
        /// <summary>
        /// 获取或设置地址信息。
        /// </summary>
        public AddressInfo UnitAddressInfo
        {
            get { return GetProperty(UnitAddressInfoProperty); }
            private set { SetProperty(UnitAddressInfoProperty, value); }
        }

        /// <summary>
        /// 自定义行的高度。
        /// </summary>
        public static readonly PropertyInfo<string> CustomRowHeightsProperty =
            RegisterProperty<string>(c => c.CustomRowHeights);
        /// <summary>
        /// 自定义行的高度。
        /// </summary>
        public string CustomRowHeights
        {
            get { return GetProperty(CustomRowHeightsProperty); }
            set
            {
                SetProperty(CustomRowHeightsProperty, value);
            }
        }

        /// <summary>
        /// 获取自定义行的高度集合。
        /// </summary>
        public ICollection<double> GetCustomRowHeightCollection()
        {
            // The stored text is parsed on every call into a new collection, so editing the result
            // does not change CustomRowHeights; assign the property to keep a change.
            return DoubleCollection.Parse(CustomRowHeights);
        }

        /// <summary>
        /// 自定义列的宽度。
        /// </summary>
        public static readonly PropertyInfo<string> CustomColumnWidthsProperty =
            RegisterProperty<string>(c => c.CustomColumnWidths);
        /// <summary>
        /// 自定义列的宽度。
        /// </summary>
        public string CustomColumnWidths
        {
            get { return GetProperty(CustomColumnWidthsProperty); }
            set
            {
                SetProperty(CustomColumnWidthsProperty, value);
            }
        }

        /// <summary>
        /// 获取自定义列的宽度集合。
        /// </summary>
        public ICollection<double> GetCustomColumnWidthCollection()
        {
            // Parsed on every call like GetCustomRowHeightCollection; assign CustomColumnWidths to
            // keep any edit.
            return DoubleCollection.Parse(CustomColumnWidths);
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// The data portal routes this to Child_Create with the same flag.
        /// </summary>
        public static TableNormalInfo CreateAsChild(bool equleTable)
        {
            return DataPortal.CreateChild<TableNormalInfo>(equleTable);
        }

        [Obfuscation]
        private void Child_Create(bool equleTable)
        {
            // Property checks are bypassed here, so no rule runs while the defaults are set. That
            // is why the row heights, column widths and saved size are filled in explicitly below.
            using (this.BypassPropertyChecks)
            {
                EquleHeight = equleTable;
                EquleWidth = equleTable;
                // Position must exist before the refresh calls below, because they read its Height
                // and Width.
                Position = GraphicsPosition.CreateAsChild();
                BackgroundColor = "White";
                OutlineBorderSize = 1;
                OutlineBorderColor = "Black";
                OutlineBorderDashStyle = DashStyleType.Solid;
                SplitlineColor = "Black";
                SplitlineSize = 1;
                SplitlineDashStyle = DashStyleType.Solid;
                // The refresh calls below run regardless of equleTable, so a new 2 × 2 table
                // starts with evenly divided rows and columns even when the flag is false.
                RowCount = 2;
                ColumnCount = 2;
                TableSelectedType = TableSelectedType.SelectedRow;
                SelectedColor = "Blue";

                // 选中变量默认为空值。
                UnitAddressInfo = AddressInfo.CreateAsChild();

                // Subscribes to address changes, fills both lists from the Table averages for the
                // current size, then records that size in _preHeight and _preWidth.
                BindEvents();
                RefreshEquleCustomRowHeights();
                RefreshEquleCustomColumnWidths();
                SetVars();
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// 当被获取后执行。
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();

            // The properties were loaded with checks bypassed, so the saved height and width lists
            // are kept as stored; only the handler and the base size need restoring here.
            BindEvents();
            SetVars();
        }

        /// <summary>
        /// 当被反序列化后执行。
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            // The base-size fields are NonSerialized and come back as zero. Without SetVars, the
            // next resize in unequal mode would throw in HeightChanged or WidthChanged on a zero
            // previous size.
            base.OnDeserialized(context);

            BindEvents();
            SetVars();
        }

        /// <summary>
        /// Writes the fields directly rather than through PreHeight and PreWidth, so setting the
        /// starting size adds no entry to Transaction.
        /// </summary>
        private void SetVars()
        {
            _preHeight = Position.Height;
            _preWidth = Position.Width;
        }

        /// <summary>
        /// 将事件绑定到相应的方法。
        /// </summary>
        private void BindEvents()
        {
            // Lets edits inside the address object re-run this object's address rule; the handler
            // has to be attached again whenever the instance is created, fetched or deserialized.
            UnitAddressInfo.PropertyChanged += UnitAddressInfoPropertyChanged;
        }

        private void UnitAddressInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Rechecks the UnitAddressInfo rule and raises the change for that property, so the
            // missing-address error appears or clears as soon as the address itself is edited.
            CheckRulesAndNotifyChanged(UnitAddressInfoProperty);
        }

        /// <summary>
        /// PropertyHasChanged runs the RowCount and ColumnCount rules again, so the row heights,
        /// column widths and maximum-count errors are recomputed against the current Position
        /// without changing the counts.
        /// </summary>
        public void NotifyPropertyChanged()
        {         
            PropertyHasChanged(RowCountProperty);
            PropertyHasChanged(ColumnCountProperty);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Only property changes on Position itself matter; notifications that carry no
            // property change are ignored.
            if (e.ChildObject == Position && e.PropertyChangedArgs != null)
            {
                // A ProjectContext change is handled like a height change here and like a width
                // change below, so both lists are refitted.
                if (e.PropertyChangedArgs.PropertyName == GraphicsPosition.HeightProperty.Name || e.PropertyChangedArgs.PropertyName == "ProjectContext")
                {
                    // Skipped while a row count change is resizing the table, and while the height
                    // itself is being reversed, so that undoing a resize does not run the
                    // rescaling logic again.
                    if (!_isRowCountChanging
                    && !Position.IsPropertyReversing(GraphicsPosition.HeightProperty))
                    {
                        
                        HeightChanged();
                    }
                }

                if (e.PropertyChangedArgs.PropertyName == GraphicsPosition.WidthProperty.Name || e.PropertyChangedArgs.PropertyName == "ProjectContext")
                {
                    // Same guards as the height case, using the column flag and the width
                    // property.
                    if (!_isColumnCountChanging
                    && !Position.IsPropertyReversing(GraphicsPosition.WidthProperty))
                    {
                        WidthChanged();
                    }
                }
            }
        }

        #region AddBusinessRules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // 添加属性之间的依赖关系
            BusinessRules.AddRule(new Dependency(CanSelectedProperty, UnitAddressInfoProperty));

            AddUnitAddressInfoRule();
            AddEquleHeightRule();
            AddRowCountRule();
            AddEquleWidthRule();
            AddColumnCountRule();
        }

        private void AddUnitAddressInfoRule()
        {
            // Reports an error only when selection is enabled and the address is null, invalid or
            // has an empty Abbreviation; when CanSelected is false, any address passes.
            Lambda axisVariableRule = new Lambda(UnitAddressInfoProperty, context =>
            {
                TableNormalInfo tableNormalInfo = context.Target as TableNormalInfo;

                if (tableNormalInfo == null)
                {
                    return;
                }

                if (tableNormalInfo.CanSelected)
                {
                    if (tableNormalInfo.UnitAddressInfo == null || !tableNormalInfo.UnitAddressInfo.IsValid || tableNormalInfo.UnitAddressInfo.Abbreviation == string.Empty)
                    {
                        context.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Graphicses.TableNormalInfo.AddressSetError}"));
                    }
                }
            });

            BusinessRules.AddRule(axisVariableRule);
        }

        private void AddEquleHeightRule()
        {
            // Only switching the flag on refits the rows; switching it off keeps the current list
            // as the starting point for unequal edits. Nothing is recomputed while the flag is
            // being reversed.
            BusinessRules.AddRule(new Lambda(EquleHeightProperty, context =>
            {
                TableNormalInfo tableNormalInfo = context.Target as TableNormalInfo;

                if (tableNormalInfo == null || tableNormalInfo.IsPropertyReversing(EquleHeightProperty))
                {
                    return;
                }

                if (tableNormalInfo.EquleHeight)
                {
                    tableNormalInfo.RefreshEquleCustomRowHeights();
                }
            }));
        }

        private void AddRowCountRule()
        {
            BusinessRules.AddRule(new Lambda(RowCountProperty, context =>
            {
                TableNormalInfo tableNormalInfo = context.Target as TableNormalInfo;

                if (tableNormalInfo == null || tableNormalInfo.IsPropertyReversing(RowCountProperty))
                {
                    return;
                }

                // The heights are resized before the limit is checked, so an over-limit count
                // still changes CustomRowHeights and possibly Position.Height.
                tableNormalInfo.RowCountChanged();

                // The limit is the height divided by four, and Convert.ToInt32 rounds to the
                // nearest integer with ties to even: a height of 100 allows 25 rows, while a
                // height of 50 gives 12.5, which rounds to 12.
                if (tableNormalInfo.RowCount > Convert.ToInt32(tableNormalInfo.Position.Height / 4))
                {
                    string message = StringParser.Parse("${res:RowMaxCount}");
                    context.AddErrorResult(message.FormatWith(Convert.ToInt32(tableNormalInfo.Position.Height / 4)));
                }
            }));
        }

        /// <summary>
        /// 当行的数量发生改变时调用的方法。
        /// </summary>
        private void RowCountChanged()
        {
            try
            {
                // The finally block clears the flag even if a refresh throws; a flag left set
                // would make OnChildChanged ignore every later height change.
                _isRowCountChanging = true;

                if (EquleHeight)
                {
                    RefreshEquleCustomRowHeights();
                }
                else
                {
                    RefreshUnEquleCustomRowHeights();
                }
            }
            finally
            {
                _isRowCountChanging = false;
            }
        }

        /// <summary>
        /// 刷新等高的自定义行的高度。
        /// </summary>
        private void RefreshEquleCustomRowHeights()
        {
            // The list is derived from RowCount and the current Position.Height, and the height
            // itself is left unchanged.
            IEnumerable<double> heights = Table.GetAverageRowHeights(RowCount, Position.Height);

            CustomRowHeights = new DoubleCollection(heights).ConvertToString();
        }

        /// <summary>
        /// 刷新不等高的自定义行的高度。
        /// </summary>
        private void RefreshUnEquleCustomRowHeights()
        {
            // Unequal mode keeps each existing row height and changes the table height instead.
            DoubleCollection heights = CustomRowHeights.ToDoubleCollection();
            if (heights == null)
            {
                throw new ArgumentNullException("heights");
            }

            // Growing copies the last row height. For example, heights 30,20 with RowCount 4
            // become 30,20,20,20, and Position.Height grows by 2 × 20 = 40.
            if (RowCount > heights.Count)
            {
                double lastHeight = heights[heights.Count - 1];
                int currentCount = heights.Count;

                for (int i = 0; i < RowCount - currentCount; i++)
                {
                    heights.Add(lastHeight);
                }

                CustomRowHeights = heights.ConvertToString();
                // This height change is reported through OnChildChanged, where _isRowCountChanging
                // stops HeightChanged from rescaling the rows just added.
                Position.Height += lastHeight * (RowCount - currentCount);
            }
            else if (RowCount < heights.Count)
            {
                // Shrinking removes rows from the end and subtracts their heights. For example,
                // heights 30,20,10 with RowCount 1 remove 10 and then 20, so heightPoor is 30 and
                // Position.Height drops by 30.
                int currentCount = heights.Count;
                double heightPoor = 0;

                for (int i = 0; i < currentCount - RowCount; i++)
                {
                    if (heights.Count < 0)
                    {
                        break;
                    }

                    heightPoor += heights[heights.Count - 1];

                    heights.RemoveAt(heights.Count - 1);
                }

                CustomRowHeights = heights.ConvertToString();
                Position.Height -= heightPoor;
            }

            // The resulting height becomes the base for the next ratio in HeightChanged. When the
            // count already matches the list length, neither branch runs and only this update
            // happens.
            PreHeight = Position.Height;
        }

        [NonSerialized]
        [NotUndoable]
        private double _preHeight;

        /// <summary>
        /// Write-only setter. It gives Transaction the old and new values together with a setter
        /// for the field, so reversing can put the base height back. Values that
        /// DoubleUtil.AreClose treats as equal are not recorded.
        /// </summary>
        private double PreHeight
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preHeight))
                {
                    return;
                }

                var oldValue = _preHeight;
                _preHeight = value;
                Transaction.AddPropertyChange(t => _preHeight = t, oldValue, value);
            }
        }

        /// <summary>
        /// 当表格的高度改变时调用的方法。
        /// </summary>
        private void HeightChanged()
        {
            // 高度改变时调整row heights。
            if (EquleHeight)
            {
                // Equal rows are simply recomputed from the new height.
                RefreshEquleCustomRowHeights();
            }
            else
            {
                // 验证前一高度和当前高度是否为零。
                if (DoubleUtil.IsZero(_preHeight) || DoubleUtil.IsZero(Position.Height))
                {
                    // A zero base or zero new height would make the ratio infinite or zero, so
                    // unequal scaling refuses it.
                    throw new InvalidOperationException("表格高度不能为0.");
                }

                // 改变比例。
                double ratio = Position.Height / _preHeight;

                // 反射改变高度集合。
                DoubleCollection heights = CustomRowHeights.ToDoubleCollection();
                if (heights == null)
                {
                    throw new ArgumentNullException("heights");
                }
                // Every row keeps its share of the total. For example, a base of 100 resized to
                // 150 gives a ratio of 1.5, so heights 60,40 become 90,60.
                for (int i = 0; i < heights.Count; i++)
                {
                    heights[i] = heights[i] * ratio;
                }
                CustomRowHeights = heights.ConvertToString();
            }

            // Recorded through PreHeight so that undoing this resize also restores the base used
            // for the next ratio.
            PreHeight = Position.Height;
        }
        #endregion

        #region Equle Width
        private void AddEquleWidthRule()
        {
            // Mirrors the EquleHeight rule: only switching it on refits the columns, and a
            // reversal is ignored.
            BusinessRules.AddRule(new Lambda(EquleWidthProperty, context =>
            {
                TableNormalInfo tableNormalInfo = context.Target as TableNormalInfo;

                if (tableNormalInfo == null || tableNormalInfo.IsPropertyReversing(EquleWidthProperty))
                {
                    return;
                }

                if (tableNormalInfo.EquleWidth)
                {
                    tableNormalInfo.RefreshEquleCustomColumnWidths();
                }
            }));
        }

        #region AddColumnCountRule

        private void AddColumnCountRule()
        {
            BusinessRules.AddRule(new Lambda(ColumnCountProperty, context =>
            {
                TableNormalInfo tableNormalInfo = context.Target as TableNormalInfo;

                if (tableNormalInfo == null || tableNormalInfo.IsPropertyReversing(ColumnCountProperty))
                {
                    return;
                }

                // Follows the same order as the row rule: the widths are adjusted first, then the
                // count is checked against the width divided by four as rounded by
                // Convert.ToInt32, so a width of 80 allows 20 columns.
                tableNormalInfo.ColumnCountChanged();

                if (tableNormalInfo.ColumnCount > Convert.ToInt32(tableNormalInfo.Position.Width / 4))
                {
                    string message = StringParser.Parse("${res:ColumnMaxCount}");
                    context.AddErrorResult(message.FormatWith(Convert.ToInt32(tableNormalInfo.Position.Width / 4)));
                }
            }));
        }
        #endregion
        /// <summary>
        /// 当列的数量发生改变时调用的方法。
        /// </summary>
        private void ColumnCountChanged()
        {
            try
            {
                // Cleared in finally, so WidthChanged resumes rescaling even if a refresh throws.
                _isColumnCountChanging = true;

                if (EquleWidth)
                {
                    RefreshEquleCustomColumnWidths();
                }
                else
                {
                    RefreshUnEquleCustomColumnWidths();
                }
            }
            finally
            {
                _isColumnCountChanging = false;
            }
        }

        /// <summary>
        /// 刷新等宽的自定义列的宽度。
        /// </summary>
        private void RefreshEquleCustomColumnWidths()
        {
            // The list is derived from ColumnCount and the current Position.Width, and the width
            // itself is left unchanged.
            IEnumerable<double> columnWidths = Table.GetAverageColumnWidths(ColumnCount, Position.Width);

            CustomColumnWidths = new DoubleCollection(columnWidths).ConvertToString();
        }

        /// <summary>
        /// 刷新不等宽的自定义列的宽度。
        /// </summary>
        private void RefreshUnEquleCustomColumnWidths()
        {
            // Keeps existing column widths and changes the table width instead. For example,
            // widths 50,30 with ColumnCount 3 become 50,30,30, and Position.Width grows by 30.
            DoubleCollection widths = CustomColumnWidths.ToDoubleCollection();
            if (widths == null)
            {
                throw new ArgumentNullException("widths");
            }

            if (ColumnCount > widths.Count)
            {
                double lastWidth = widths[widths.Count - 1];
                int currentCount = widths.Count;

                for (int i = 0; i < ColumnCount - currentCount; i++)
                {
                    widths.Add(lastWidth);
                }

                CustomColumnWidths = widths.ConvertToString();
                // 增加宽度。
                Position.Width += lastWidth * (ColumnCount - currentCount);

            }
            else if (ColumnCount < widths.Count)
            {
                // For example, widths 50,30,30 with ColumnCount 1 remove the last 30 twice, so
                // widthPoor is 60 and Position.Width shrinks by 60.
                int currentCount = widths.Count;
                double widthPoor = 0;
                for (int i = 0; i < currentCount - ColumnCount; i++)
                {
                    if (widths.Count < 0)
                    {
                        break;
                    }
                    widthPoor += widths[widths.Count - 1];
                    widths.RemoveAt(widths.Count - 1);
                }

                CustomColumnWidths = widths.ConvertToString();
                // 减少宽度。
                Position.Width -= widthPoor;
            }

            // The resulting width becomes the base for the next ratio in WidthChanged.
            PreWidth = Position.Width;
        }
        #endregion
        #region Width changed

        [NonSerialized]
        [NotUndoable]
        private double _preWidth = 0;

        /// <summary>
        /// Works like PreHeight: it records the old and new base width in Transaction and skips
        /// values that are close enough to count as equal.
        /// </summary>
        private double PreWidth
        {
            set
            {
                if (DoubleUtil.AreClose(value, _preWidth))
                {
                    return;
                }

                var oldValue = _preWidth;
                _preWidth = value;
                Transaction.AddPropertyChange(t => _preWidth = t, oldValue, value);
            }
        }
        #region ITableNormalModel Members


        /// <summary>
        /// Explicit interface member that exposes the address as an IWritableAddress and is
        /// read-only through the interface.
        /// </summary>
        IWritableAddress ITableNormalModel.UnitAddressInfo
        {
            get { return UnitAddressInfo; }
        }

        #endregion
        /// <summary>
        /// Column counterpart of HeightChanged: equal columns are recomputed, and unequal ones are
        /// scaled by new width over previous width, so going from 200 to 100 turns 80,120 into
        /// 40,60.
        /// </summary>
        private void WidthChanged()
        {
            // 宽度改变时调整column widths。
            if (EquleWidth)
            {
                RefreshEquleCustomColumnWidths();
            }
            else
            {
                // 验证前一宽度和当前宽度是否为零。
                if (DoubleUtil.IsZero(_preWidth) || DoubleUtil.IsZero(Position.Width))
                {
                    throw new InvalidOperationException("表格高度不能为0.");
                }

                // 改变比例。
                double ratio = Position.Width / _preWidth;

                // 反射改变宽度集合。
                DoubleCollection widths = CustomColumnWidths.ToDoubleCollection();
                if (widths == null)
                {
                    throw new ArgumentNullException("widths");
                }
                for (int i = 0; i < widths.Count; i++)
                {
                    widths[i] = widths[i] * ratio;
                }
                CustomColumnWidths = widths.ConvertToString();
            }

            PreWidth = Position.Width;
        }
        #endregion

        #region ReferenceRelations

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Ties UnitAddressInfo to CanSelected as an address reference, added after the base
            // relations.
            referenceRelations.Add(new ReferenceRelationInfo(UnitAddressInfoProperty, CanSelectedProperty, ReferenceTypes.Address));
        }

        #endregion

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // The address counts as in effect only while selection is enabled; every other
            // property falls back to the base rule.
            if (property == UnitAddressInfoProperty)
            {
                return CanSelected;
            }

            return base.IsPropertyEffective(property);
        }
        #region  数据访问

        /// <summary>
        /// 作为子对象，从数据传输层对象中获取数据。
        /// </summary>
        public static TableNormalInfo FetchAsChild(TableNormalInfoDto tableNormalInfoDto)
        {
            // The data portal routes this to Child_Fetch with the same DTO.
            return DataPortal.FetchChild<TableNormalInfo>(tableNormalInfoDto);
        }

        /// <summary>
        /// 作为子对象，从数据传输层对象中获取数据。
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(TableNormalInfoDto tableNormalInfoDto)
        {
            if (tableNormalInfoDto == null)
            {
                throw new ArgumentNullException("tableNormalInfoDto");
            }
            // Checks are bypassed, so CustomRowHeights and CustomColumnWidths are taken as stored
            // rather than being recomputed by the count and equal-size rules.
            using (BypassPropertyChecks)
            {
                // Position and UnitAddressInfo are replaced only when the DTO carries them.
                if (tableNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(tableNormalInfoDto.Position);
                }
                BackgroundColor = tableNormalInfoDto.BackgroundColor;
                OutlineBorderDashStyle = tableNormalInfoDto.OutlineBorderDashStyle.FromDto();
                OutlineBorderColor = tableNormalInfoDto.OutlineBorderColor;
                OutlineBorderSize = tableNormalInfoDto.OutlineBorderSize;
                SplitlineDashStyle = tableNormalInfoDto.SplitlineDashStyle.FromDto();
                SplitlineColor = tableNormalInfoDto.SplitlineColor;
                SplitlineSize = tableNormalInfoDto.SplitlineSize;
                RowCount = tableNormalInfoDto.RowCount;
                EquleHeight = tableNormalInfoDto.EquleHeight;
                HorizontalSplitLine = tableNormalInfoDto.HorizontalSplitLine;
                ColumnCount = tableNormalInfoDto.ColumnCount;
                EquleWidth = tableNormalInfoDto.EquleWidth;
                VerticalSplitLine = tableNormalInfoDto.VerticalSplitLine;
                CanSelected = tableNormalInfoDto.CanSelected;
                TableSelectedType = tableNormalInfoDto.TableSelectedType.FromDto();
                SelectedColor = tableNormalInfoDto.SelectedColor;
                if (tableNormalInfoDto.UnitAddressInfo != null)
                {
                    UnitAddressInfo = AddressInfo.FetchAsChild(tableNormalInfoDto.UnitAddressInfo);
                }
                CustomRowHeights = tableNormalInfoDto.CustomRowHeights;
                CustomColumnWidths = tableNormalInfoDto.CustomColumnWidths;
            }

            // Runs after the bypass scope ends. It attaches the address handler and takes the
            // loaded size as the base for later rescaling.
            OnFetched();
        }

        /// <summary>
        /// 将属性的值存储到数据传输层对象中。
        /// </summary>
        public void Save(TableNormalInfoDto tableNormalInfoDto)
        {
            // Writes every registered property into the given DTO. Nested position and address
            // DTOs are created when absent and left untouched when this object has no matching
            // child.
            if (tableNormalInfoDto == null)
            {
                throw new ArgumentNullException("tableNormalInfoDto");
            }
            if (Position != null)
            {
                if (tableNormalInfoDto.Position == null)
                {
                    tableNormalInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(tableNormalInfoDto.Position);
            }
            tableNormalInfoDto.BackgroundColor = BackgroundColor;
            tableNormalInfoDto.OutlineBorderDashStyle = OutlineBorderDashStyle.ToDto();
            tableNormalInfoDto.OutlineBorderColor = OutlineBorderColor;
            tableNormalInfoDto.OutlineBorderSize = OutlineBorderSize;
            tableNormalInfoDto.SplitlineDashStyle = SplitlineDashStyle.ToDto();
            tableNormalInfoDto.SplitlineColor = SplitlineColor;
            tableNormalInfoDto.SplitlineSize = SplitlineSize;
            tableNormalInfoDto.RowCount = RowCount;
            tableNormalInfoDto.EquleHeight = EquleHeight;
            tableNormalInfoDto.HorizontalSplitLine = HorizontalSplitLine;
            tableNormalInfoDto.ColumnCount = ColumnCount;
            tableNormalInfoDto.EquleWidth = EquleWidth;
            tableNormalInfoDto.VerticalSplitLine = VerticalSplitLine;
            tableNormalInfoDto.CanSelected = CanSelected;
            tableNormalInfoDto.TableSelectedType = TableSelectedType.ToDto();
            tableNormalInfoDto.SelectedColor = SelectedColor;
            if (UnitAddressInfo != null)
            {
                if (tableNormalInfoDto.UnitAddressInfo == null)
                {
                    tableNormalInfoDto.UnitAddressInfo = new AddressInfoDto();
                }
                UnitAddressInfo.Save(tableNormalInfoDto.UnitAddressInfo);
            }
            tableNormalInfoDto.CustomRowHeights = CustomRowHeights;
            tableNormalInfoDto.CustomColumnWidths = CustomColumnWidths;
        }

        #endregion
    }
}
