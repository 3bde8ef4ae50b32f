/*
 * Holds the drawing settings of a table part as CSLA managed properties: background and title
 * colours, outline and split-line style, size and colour, row parity shading, and a child
 * print-settings object. New instances come from CreateAsChild, where Child_Create fills the
 * defaults. Loaded instances come from FetchAsChild, where Child_Fetch first upgrades an older
 * TableDrawingInfoDto in place and then copies it into the properties. Save writes the properties
 * back into a DTO the caller supplies and stamps it as version 2, so a later fetch of that DTO
 * skips the upgrade steps. IsEnabled is kept outside the managed properties and only affects
 * validity.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts
{
    [Serializable]
    public class TableDrawingInfo : XmlModelBase<TableDrawingInfo>, ITableDrawingModel
    {
        #region 属性

        /// <summary>
        /// Plain field, not a managed property: it is left out of serialization and of CSLA undo
        /// snapshots, and neither Save nor Child_Fetch copies it.
        /// </summary>
        [NotUndoable]
        [NonSerialized]
        private bool _isEnabled;

        /// <summary>
        /// Each registration ties a static PropertyInfo to its property through the lambda; the
        /// accessors below pass it to GetProperty and SetProperty, which give change tracking and
        /// rule checks.
        /// </summary>
        public static readonly PropertyInfo<string> TableBackgroundColorProperty = RegisterProperty<string>(c => c.TableBackgroundColor);
        public static readonly PropertyInfo<string> TitleBackgroundColorProperty = RegisterProperty<string>(c => c.TitleBackgroundColor);
        public static readonly PropertyInfo<DashStyleType> OutlineBorderDashStyleProperty = RegisterProperty<DashStyleType>(c => c.OutlineBorderDashStyle);
        public static readonly PropertyInfo<double> OutlineBorderSizeProperty = RegisterProperty<double>(c => c.OutlineBorderSize);
        public static readonly PropertyInfo<string> OutlineBorderColorProperty = RegisterProperty<string>(c => c.OutlineBorderColor);
        public static readonly PropertyInfo<DashStyleType> SplitlineDashStyleProperty = RegisterProperty<DashStyleType>(c => c.SplitlineDashStyle);
        public static readonly PropertyInfo<double> SplitlineSizeProperty = RegisterProperty<double>(c => c.SplitlineSize);
        public static readonly PropertyInfo<string> SplitlineColorProperty = RegisterProperty<string>(c => c.SplitlineColor);
        public static readonly PropertyInfo<bool> UseRowSplitLineProperty = RegisterProperty<bool>(c => c.UseRowSplitLine);
        public static readonly PropertyInfo<bool> UseColumnSplitLineProperty = RegisterProperty<bool>(c => c.UseColumnSplitLine);
        public static readonly PropertyInfo<bool> UseParityColorProperty = RegisterProperty<bool>(c => c.UseParityColor);
        public static readonly PropertyInfo<string> ParityColorProperty = RegisterProperty<string>(c => c.ParityColor);
        public static readonly PropertyInfo<bool> DisableOutlineBorderProperty = RegisterProperty<bool>(c => c.DisableOutlineBorder);
        /// <summary>
        /// Registered as a child relationship, so CSLA treats the print settings as part of this
        /// object's state, for example when working out whether the object is dirty or valid.
        /// </summary>
        public static readonly PropertyInfo<PrinttingSettingInfo> PrinttingSettingInfoProperty = RegisterProperty<PrinttingSettingInfo>(c => c.PrinttingSettingInfo, RelationshipTypes.Child);

        /// <summary>
        /// 表格背景色 如"White"
        /// </summary>
        public string TableBackgroundColor
        {
            get { return GetProperty(TableBackgroundColorProperty); }
            set { SetProperty(TableBackgroundColorProperty, value); }
        }

        /// <summary>
        /// 表格标题背景色 如"Black"
        /// </summary>
        public string TitleBackgroundColor
        {
            get { return GetProperty(TitleBackgroundColorProperty); }
            set { SetProperty(TitleBackgroundColorProperty, value); }
        }

        /// <summary>
        /// 外边框虚线样式
        /// </summary>
        public DashStyleType OutlineBorderDashStyle
        {
            get { return GetProperty(OutlineBorderDashStyleProperty); }
            set { SetProperty(OutlineBorderDashStyleProperty, value); }
        }

        /// <summary>
        /// 外边框线大小
        /// </summary>
        public double OutlineBorderSize
        {
            get { return GetProperty(OutlineBorderSizeProperty); }
            set { SetProperty(OutlineBorderSizeProperty, value); }
        }

        /// <summary>
        /// 外边框线颜色
        /// </summary>
        public string OutlineBorderColor
        {
            get { return GetProperty(OutlineBorderColorProperty); }
            set { SetProperty(OutlineBorderColorProperty, value); }
        }

        /// <summary>
        /// 分割线虚线样式
        /// </summary>
        public DashStyleType SplitlineDashStyle
        {
            get { return GetProperty(SplitlineDashStyleProperty); }
            set { SetProperty(SplitlineDashStyleProperty, value); }
        }

        /// <summary>
        /// 分割线大小
        /// </summary>
        public double SplitlineSize
        {
            get { return GetProperty(SplitlineSizeProperty); }
            set { SetProperty(SplitlineSizeProperty, value); }
        }

        /// <summary>
        /// 分割线颜色
        /// </summary>
        public string SplitlineColor
        {
            get { return GetProperty(SplitlineColorProperty); }
            set { SetProperty(SplitlineColorProperty, value); }
        }

        /// <summary>
        /// 行分割线
        /// </summary>
        public bool UseRowSplitLine
        {
            get { return GetProperty(UseRowSplitLineProperty); }
            set { SetProperty(UseRowSplitLineProperty, value); }
        }

        /// <summary>
        /// 列分割线
        /// </summary>
        public bool UseColumnSplitLine
        {
            get { return GetProperty(UseColumnSplitLineProperty); }
            set { SetProperty(UseColumnSplitLineProperty, value); }
        }

        /// <summary>
        /// 是否使用奇偶行契色
        /// </summary>
        public bool UseParityColor
        {
            get { return GetProperty(UseParityColorProperty); }
            set { SetProperty(UseParityColorProperty, value); }
        }

        /// <summary>
        ///奇偶行色
        /// </summary>
        public string ParityColor
        {
            get { return GetProperty(ParityColorProperty); }
            set { SetProperty(ParityColorProperty, value); }
        }

        /// <summary>
        /// 打印设置（含触发器）
        /// </summary>
        public PrinttingSettingInfo PrinttingSettingInfo
        {
            get { return GetProperty(PrinttingSettingInfoProperty); }
            set { SetProperty(PrinttingSettingInfoProperty, value); }
        }

        /// <summary>
        /// 是否禁用外边框
        /// </summary>
        public bool DisableOutlineBorder
        {
            get { return GetProperty(DisableOutlineBorderProperty); }
            set { SetProperty(DisableOutlineBorderProperty, value); }
        }

        /// <summary>
        /// 表格是否可用
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                // Raised by hand because the backing field bypasses SetProperty; this also runs
                // inside BypassPropertyChecks blocks.
                OnPropertyChanged("IsEnabled");
            }
        }

        public override bool IsValid
        {
            // A disabled table always counts as valid. For example, with broken rules but
            // IsEnabled false, the result is false || true, which is true.
            get { return base.IsValid || !IsEnabled; }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the same child object through the
        /// interface type, so callers using ITableDrawingModel need not know PrinttingSettingInfo.
        /// </summary>
        IPrinttingSettingModel ITableDrawingModel.PrinttingSettingInfo
        {
            get { return PrinttingSettingInfo; }
        }

        #endregion

        #region 创建对象

        /// <summary>
        /// Private so that instances are built only through the data portal factories below, which
        /// run Child_Create or Child_Fetch.
        /// </summary>
        private TableDrawingInfo()
        { /* Require use of factory methods */ }

        public static TableDrawingInfo CreateAsChild()
        {
            // The data portal constructs the object and calls Child_Create on it.
            return DataPortal.CreateChild<TableDrawingInfo>();
        }

        protected override void Child_Create()
        {
            // Property checks are suppressed while defaults are assigned, so each assignment does
            // not trigger rules or authorization one at a time.
            using (BypassPropertyChecks)
            {
                // Every new table starts enabled; only the setter elsewhere can make IsValid
                // ignore broken rules.
                IsEnabled = true;

                TableBackgroundColor = "White";
                TitleBackgroundColor = "Black";
                OutlineBorderSize = 1;
                OutlineBorderColor = "Black";
                OutlineBorderDashStyle = DashStyleType.Solid;

                SplitlineColor = "Black";
                SplitlineSize = 1;
                SplitlineDashStyle = DashStyleType.Solid;

                // The nested print settings get their own defaults through their own child
                // factory.
                PrinttingSettingInfo = PrinttingSettingInfo.CreateAsChild();

                // Same literal as the fallback in Child_Fetch; change both together so created and
                // loaded tables agree.
                ParityColor = "#FFEBEBEB";
                // UseRowSplitLine and UseColumnSplitLine are not set here, so they keep the bool
                // default of false.
                UseParityColor = false;
            }

            // Runs after the defaults are in place, so the base step sees the filled values rather
            // than empty ones.
            base.Child_Create();
        }

        #endregion

        #region Data Access

        public static TableDrawingInfo FetchAsChild(TableDrawingInfoDto tableDrawingInfoDto)
        {
            // The data portal creates the object and passes the DTO to the private Child_Fetch,
            // which it finds by its parameter type.
            return DataPortal.FetchChild<TableDrawingInfo>(tableDrawingInfoDto);
        }

        [UsedImplicitly,Obfuscation]
        private void Child_Fetch(TableDrawingInfoDto tableDrawingInfoDto)
        {
            if (tableDrawingInfoDto == null)
            {
                // The upgrade steps below write into the DTO, so a null DTO is rejected before
                // anything is touched.
                throw new ArgumentNullException("tableDrawingInfoDto");
            }

            // Version 0 files may lack print settings. This supplies them with a bit trigger
            // address, and it must run before PrinttingSettingInfo.FetchAsChild below reads that
            // DTO.
            if (tableDrawingInfoDto.Version < 1 && tableDrawingInfoDto.PrinttingSettingInfo == null)
            {
                tableDrawingInfoDto.PrinttingSettingInfo = new PrinttingSettingInfoDto()
                                                               {
                                                                   TriggerAddress = AddressInfoDto.GetBitAddress()
                                                               };
            }

            // DTOs of version 0 or 1 have their stored DisableOutlineBorder overwritten with
            // false. For example, a version 1 DTO holding true loads with the outline border
            // enabled. Note that this changes the caller's DTO object itself.
            if (tableDrawingInfoDto.Version < 2)
            {
                tableDrawingInfoDto.DisableOutlineBorder = false;
            }
            // The copy runs with checks bypassed, so loaded values are taken as they are, without
            // rule or authorization checks on each assignment.
            using (BypassPropertyChecks)
            {
                TableBackgroundColor = tableDrawingInfoDto.TableBackgroundColor;
                TitleBackgroundColor = tableDrawingInfoDto.TitleBackgroundColor;
                OutlineBorderDashStyle = tableDrawingInfoDto.OutlineBorderDashStyle.FromDto();
                OutlineBorderSize = tableDrawingInfoDto.OutlineBorderSize;
                OutlineBorderColor = tableDrawingInfoDto.OutlineBorderColor;
                SplitlineDashStyle = tableDrawingInfoDto.SplitlineDashStyle.FromDto();
                SplitlineSize = tableDrawingInfoDto.SplitlineSize;
                SplitlineColor = tableDrawingInfoDto.SplitlineColor;
                UseRowSplitLine = tableDrawingInfoDto.UseRowSplitLine;
                UseColumnSplitLine = tableDrawingInfoDto.UseColumnSplitLine;
                // Reads the DTO after the version 0 step above may have attached a print-settings
                // DTO to it.
                PrinttingSettingInfo = PrinttingSettingInfo.FetchAsChild(tableDrawingInfoDto.PrinttingSettingInfo);
                DisableOutlineBorder = tableDrawingInfoDto.DisableOutlineBorder;

                // A null or empty stored parity colour is replaced with the default and written
                // back into the DTO, so the DTO and this object end up holding the same value.
                if (string.IsNullOrEmpty(tableDrawingInfoDto.ParityColor))
                {
                    tableDrawingInfoDto.ParityColor = "#FFEBEBEB";
                }
                ParityColor = tableDrawingInfoDto.ParityColor;
                UseParityColor = tableDrawingInfoDto.UseParityColor;
            }
        }

        /// <summary>
        /// Fills a DTO the caller owns instead of returning a new one. Fields that this method does
        /// not write keep whatever the DTO held before.
        /// </summary>
        public void Save(TableDrawingInfoDto tableDrawingInfoDto)
        {
            if (tableDrawingInfoDto == null)
            {
                throw new ArgumentNullException("tableDrawingInfoDto");
            }

            tableDrawingInfoDto.TableBackgroundColor = this.TableBackgroundColor;
            tableDrawingInfoDto.TitleBackgroundColor = this.TitleBackgroundColor;
            tableDrawingInfoDto.OutlineBorderDashStyle = this.OutlineBorderDashStyle.ToDto();
            tableDrawingInfoDto.OutlineBorderSize = this.OutlineBorderSize;
            tableDrawingInfoDto.OutlineBorderColor = this.OutlineBorderColor;
            tableDrawingInfoDto.SplitlineDashStyle = this.SplitlineDashStyle.ToDto();
            tableDrawingInfoDto.SplitlineSize = this.SplitlineSize;
            tableDrawingInfoDto.SplitlineColor = this.SplitlineColor;
            tableDrawingInfoDto.UseRowSplitLine = this.UseRowSplitLine;
            tableDrawingInfoDto.UseColumnSplitLine = this.UseColumnSplitLine;

            // The child Save needs a target object, so one is created when the DTO has none; an
            // existing one is reused and overwritten in place.
            if (tableDrawingInfoDto.PrinttingSettingInfo == null)
            {
                tableDrawingInfoDto.PrinttingSettingInfo = new PrinttingSettingInfoDto();
            }
            PrinttingSettingInfo.Save(tableDrawingInfoDto.PrinttingSettingInfo);

            tableDrawingInfoDto.DisableOutlineBorder = this.DisableOutlineBorder;

            // Stamping version 2 means that when Child_Fetch later reads this DTO, it skips both
            // upgrade blocks, and the saved DisableOutlineBorder is kept.
            tableDrawingInfoDto.Version = 2;
            tableDrawingInfoDto.ParityColor = ParityColor;
            tableDrawingInfoDto.UseParityColor = UseParityColor;
        }

        #endregion
    }
}
