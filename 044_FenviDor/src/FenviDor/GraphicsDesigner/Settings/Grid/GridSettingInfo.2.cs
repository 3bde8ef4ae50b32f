/*
 * Holds the graphics designer's grid settings as a CSLA business object persisted to an XML file
 * in the configuration directory: whether the grid is shown, whether items auto-align, the colour
 * type, the colour string, and the horizontal and vertical spacing. The static Instance property
 * loads one shared object through TryLoadAsChild with FileName and caches it. Loading runs through
 * Child_Fetch, which reads a GridSettingInfoDto and copies it into the properties. Save builds the
 * same DTO with CreateDto and writes it back. Child_Create supplies defaults, and AddBusinessRules
 * attaches rules that flag either spacing outside the range 2 to 200 with a localized message.
 */
#region

using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Extensions.Grid;
using FenviDor.Model;
using FenviDor.Utility;
using ICSharpCode.Core;

#endregion

namespace FenviDor.GraphicsDesigner.Settings.Grid
{
    /// <summary>
    ///     表示网格设置信息的类。
    /// </summary>
    [Serializable]
    public class GridSettingInfo : XmlFileModelBase<GridSettingInfo>, IGridSettings
    {
        #region Static Fields

        /// <summary>
        /// Fixed when the type is initialized from PropertyService.ConfigDirectory, so changing the
        /// config directory afterwards does not move the file that Instance loads.
        /// </summary>
        private static readonly string FileName = Path.Combine(PropertyService.ConfigDirectory, "GridSettings.xml");

        /// <summary>
        /// Cache behind Instance: it stays null until first access, and every later access returns
        /// the same object.
        /// </summary>
        [NonSerialized]
        private static GridSettingInfo _instance;

        /// <summary>
        ///     是否显示网格。
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowProperty =
            RegisterProperty<bool>(c => c.IsShow);

        /// <summary>
        ///     自动对齐网格。
        /// </summary>
        public static readonly PropertyInfo<bool> AutoAlignProperty =
            RegisterProperty<bool>(c => c.AutoAlign);

        /// <summary>
        ///     网格颜色类型。
        /// </summary>
        public static readonly PropertyInfo<GridColorType> GridColorTypeProperty =
            RegisterProperty<GridColorType>(c => c.GridColorType);

        /// <summary>
        ///     网格颜色。
        /// </summary>
        public static readonly PropertyInfo<string> GridColorProperty =
            RegisterProperty<string>(c => c.GridColor);

        /// <summary>
        ///     水平网格间距。
        /// </summary>
        public static readonly PropertyInfo<double> HorizontalOffSetProperty =
            RegisterProperty<double>(c => c.HorizontalOffset);

        /// <summary>
        ///     垂直网格间距。
        /// </summary>
        public static readonly PropertyInfo<double> VerticalOffSetProperty =
            RegisterProperty<double>(c => c.VerticalOffset);

        #endregion Static Fields

        #region Fields

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Private, so code outside the class cannot call new; the shared object is obtained
        /// through Instance and TryLoadAsChild.
        /// </summary>
        private GridSettingInfo()
        {
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        ///     是否显示网格。
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         <code language="C#">IsShow = true;</code>
        ///     </example>
        /// </remarks>
        public bool IsShow
        {
            // CSLA stores each value in its managed field, keyed by the registered PropertyInfo.
            get { return GetProperty(IsShowProperty); }
            // SetProperty runs the rules registered for the property, so a setter can leave the
            // object with broken rules rather than throwing.
            set { SetProperty(IsShowProperty, value); }
        }

        /// <summary>
        ///     自动对齐网格。
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         <code language="C#">AutoAlign = true;</code>
        ///     </example>
        /// </remarks>
        public bool AutoAlign
        {
            get { return GetProperty(AutoAlignProperty); }
            set { SetProperty(AutoAlignProperty, value); }
        }

        /// <summary>
        ///     网格颜色类型。
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         <code language="C#">GridColorType = GridColorType.BLACK;</code>
        ///     </example>
        /// </remarks>
        public GridColorType GridColorType
        {
            get { return GetProperty(GridColorTypeProperty); }
            set { SetProperty(GridColorTypeProperty, value); }
        }

        /// <summary>
        ///     网格颜色。
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         <code language="C#">GridColor = "black";</code>
        ///     </example>
        /// </remarks>
        public string GridColor
        {
            get { return GetProperty(GridColorProperty); }
            set { SetProperty(GridColorProperty, value); }
        }

        /// <summary>
        ///     水平网格间距。
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         <code language="C#">HorizontalOffset = 10;</code>
        ///     </example>
        /// </remarks>
        public double HorizontalOffset
        {
            get { return GetProperty(HorizontalOffSetProperty); }
            // Assigning, for example, 250 stores the value, and the horizontal rule then records a
            // broken rule against this property.
            set { SetProperty(HorizontalOffSetProperty, value); }
        }

        /// <summary>
        ///     垂直网格间距。
        /// </summary>
        /// <remarks>
        ///     <example>
        ///         <code language="C#">VerticalOffset = 10;</code>
        ///     </example>
        /// </remarks>
        public double VerticalOffset
        {
            get { return GetProperty(VerticalOffSetProperty); }
            set { SetProperty(VerticalOffSetProperty, value); }
        }

        #endregion Properties

        #region Instance

        /// <summary>
        ///     获取 <see cref="GridSettingInfo" />的实例。
        /// </summary>
        [NotNull]
        public static GridSettingInfo Instance => _instance ?? (_instance = TryLoadAsChild(FileName));

        #endregion Instance

        #region Overrides of XmlFileModelBase<SettingInfo>

        /// <summary>
        ///     使用默认值创建一个新对象。
        /// </summary>
        protected override void Child_Create()
        {
            // Checks are suppressed so the defaults are assigned without running rules;
            // GridColorType is not assigned and keeps its field default.
            using (BypassPropertyChecks)
            {
                IsShow = true;
                HorizontalOffset = 10;
                GridColor = "black";
                AutoAlign = true;
                VerticalOffset = 10;
            }
            // Runs only after the defaults are set, so any base-class processing sees the default
            // values.
            base.Child_Create();
        }

        /// <summary>
        /// 复制数据
        /// </summary>
        /// <param name="gridSettingInfoDto"></param>
        private void CopyDataFromDto(GridSettingInfoDto gridSettingInfoDto)
        {
            // A null DTO throws ArgumentNullException, which propagates out of Child_Fetch to the
            // caller of the load.
            if (gridSettingInfoDto == null)
            {
                throw new ArgumentNullException("gridSettingInfoDto");
            }

            // Loaded values skip rule checks here, so an out-of-range spacing in the file is
            // stored as read.
            using (BypassPropertyChecks)
            {
                IsShow = gridSettingInfoDto.IsShow;
                HorizontalOffset = gridSettingInfoDto.HorizontalOffset;
                // The DTO uses its own colour-type representation; FromDto maps it back, mirroring
                // ToDto in CreateDto.
                GridColorType = gridSettingInfoDto.GridColorType.FromDto();
                AutoAlign = gridSettingInfoDto.AutoAlign;
                // The cast requires the DTO's colour value to be a string or null, otherwise it
                // throws InvalidCastException.
                GridColor = (string) gridSettingInfoDto.GridColor;
                VerticalOffset = gridSettingInfoDto.VerticalOffset;
            }
        }

        /// <summary>
        ///     将一个现有对象加载到对象，从指定的XML文件。
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            // The base fetch runs first, and the values copied from the file then overwrite the
            // properties it covers.
            base.Child_Fetch(fileName);
            // The DTO is read from the same fileName passed to the base, so both work on one file.
            var gridSettingInfoDto = DataContractSerializerHelper.LoadDto<GridSettingInfoDto>(fileName);
            CopyDataFromDto(gridSettingInfoDto);
        }

        /// <summary>
        ///     将当前属性信息保存到XML文件。
        /// </summary>
        protected override void Save(string fileName)
        {
            // Only the six DTO fields reach the file; broken rules are not checked here, so
            // out-of-range spacings are saved as they are.
            var gridSettingInfoDto = CreateDto();

            DataContractSerializerHelper.SaveDto(gridSettingInfoDto, fileName);
        }

        private GridSettingInfoDto CreateDto()
        {
            var gridSettingInfoDto = new GridSettingInfoDto();
            // Each property assigned here must also be read back in CopyDataFromDto, or a saved
            // value would be lost on the next load.
            gridSettingInfoDto.IsShow = this.IsShow;
            gridSettingInfoDto.AutoAlign = this.AutoAlign;
            gridSettingInfoDto.GridColor = this.GridColor;
            gridSettingInfoDto.GridColorType = this.GridColorType.ToDto();
            gridSettingInfoDto.HorizontalOffset = this.HorizontalOffset;
            gridSettingInfoDto.VerticalOffset = this.VerticalOffset;
            return gridSettingInfoDto;
        }

        #endregion Overrides of XmlFileModelBase<SettingInfo>

        #region AddRules

        /// <summary>
        /// The base rules are added first, then the spacing rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The base rules are registered first, then one spacing rule for each axis.
            base.AddBusinessRules();
            AddHorizontalOffsetRule();
            AddVerticalOffsetRule();
        }

        /// <summary>
        ///水平网格间距校验
        /// </summary>
        public void AddHorizontalOffsetRule()
        {
            // The Lambda rule is tied to HorizontalOffSetProperty, so CSLA runs it whenever that
            // property is set through SetProperty.
            var hr = new Lambda(HorizontalOffSetProperty, t =>
            {
                // The value is read from the rule's target object rather than from this instance,
                // so the check applies to whichever object owns the rule context.
                var gridSettingInfo = t.Target as GridSettingInfo;
                double value = 0;
                value =gridSettingInfo.GetProperty(HorizontalOffSetProperty);
                // Both bounds are inclusive: 2 and 200 pass, while 1.5 and 200.5 each add the
                // width error message.
                if (value > 200 || value < 2)
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.GraphicsDesigner.Extensions.Grid.WidthRule}"));
            });

            // Adding the rule here means it is re-registered each time this method is called.
            BusinessRules.AddRule(hr);
        }

        /// <summary>
        ///垂直网格间距校验
        /// </summary>
        public void AddVerticalOffsetRule()
        {
            // Bound to VerticalOffSetProperty, so it runs only when the vertical spacing changes
            // or the rules are checked.
            var hr = new Lambda(VerticalOffSetProperty, t =>
            {
                double value = 0;
                var gridSettingInfo = t.Target as GridSettingInfo;
                value = gridSettingInfo.GetProperty(VerticalOffSetProperty);
                // The same inclusive 2 to 200 range as the horizontal rule, but reported with the
                // height message; for example, 0 fails and 10 passes.
                if (value < 2 || value > 200)
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.GraphicsDesigner.Extensions.Grid.HeightRule}"));
            });

            // The rule joins the CSLA rule set, and its broken result is what the object reports
            // for VerticalOffset.
            BusinessRules.AddRule(hr);
            
        }

        #endregion AddRules
    }
}
