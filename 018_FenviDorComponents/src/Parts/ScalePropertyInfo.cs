/*
 * Describes the settings of a scale display as a CSLA child object held in registered properties:
 * axis and maximum lengths, main and sub tick counts and lengths, on/off switches, digit counts, a
 * line style and a font. CreateAsChild runs Child_Create, which fills in defaults. FetchAsChild
 * runs Child_Fetch, which copies a ScalePropertyInfoDto in, and Save copies the same fields back
 * out. LineStyle and FontInfo are child objects with their own fetch and save. IsPropertyEffective
 * and InitializeReferenceRelations both tie FontInfo to IsUseFlag and DisplayScale.
 */
using Csla;
using Csla.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.Reflection;
using FenviDor.Components.Graphicses;



namespace FenviDor.Components.Parts
{
    /// <summary>
    /// Every value lives in the CSLA field manager through the static PropertyInfo fields, so there
    /// are no backing fields to keep in step with the DTO.
    /// </summary>
    [Serializable]
    public class ScalePropertyInfo : XmlModelBase<ScalePropertyInfo>
    {
        #region 属性声明
        /// <summary>
        /// 轴Y轴长度
        /// </summary>
        public double AxisLength
        {
            // Each accessor goes through GetProperty/SetProperty with its registered PropertyInfo.
            // Outside BypassPropertyChecks, SetProperty runs the registered rules and raises
            // change notification.
            get { return GetProperty<double>(AxisLengthProperty); }
            set { SetProperty<double>(AxisLengthProperty, value); }
        }

        /// <summary>
        /// 标尺最大长度
        /// </summary>
        public double ScaleMaxLength
        { 
            get { return GetProperty<double>(ScaleMaxLengthProperty); }
            set { SetProperty<double>(ScaleMaxLengthProperty, value); }
        }

        /// <summary>
        /// 显示刻度
        /// </summary>
        public bool DisplayScale
        {
            get { return GetProperty<bool>(DisplayScaleProperty); }
            set { SetProperty<bool>(DisplayScaleProperty, value); }
        }

        /// <summary>
        /// 显示位置
        /// </summary>
        public ScalePositionType ScalePositionType
        {
            get { return GetProperty<ScalePositionType>(ScalePositionTypeProperty); }
            set { SetProperty<ScalePositionType>(ScalePositionTypeProperty, value); }
        }

        /// <summary>
        /// 线型
        /// </summary>
        public ScaleGraphicsDashStyle LineStyle
        {
            get { return GetProperty<ScaleGraphicsDashStyle>(LineStyleProperty); }
            set { SetProperty<ScaleGraphicsDashStyle>(LineStyleProperty, value); }
        }
        
        /// <summary>
        /// 主标尺个数
        /// </summary>
        public int MainScaleParts
        {
            get { return GetProperty(MainScalePartsProperty); }
            // These int and bool accessors use the type-inferring overloads of
            // GetProperty/SetProperty and behave the same as the explicitly typed ones above.
            set { SetProperty(MainScalePartsProperty, value); }
        }

        /// <summary>
        /// 主标尺长度
        /// </summary>
        public int MainScaleLength
        {
            get { return GetProperty(MainScaleLengthProperty); }
            set { SetProperty(MainScaleLengthProperty, value); }
        }

        /// <summary>
        /// 启用副标尺
        /// </summary>
        public bool IsUseSubScale
        {
            get { return GetProperty(IsUseSubScaleProperty); }
            set { SetProperty(IsUseSubScaleProperty, value); }
        }

        /// <summary>
        /// 副标尺个数
        /// </summary>
        public int SubScaleParts
        {
            get { return GetProperty(SubScalePartsProperty); }
            set { SetProperty(SubScalePartsProperty, value); }
        }

        /// <summary>
        /// 副标尺长度
        /// </summary>
        public int SubScaleLength
        {
            get { return GetProperty(SubScaleLengthProperty); }
            set { SetProperty(SubScaleLengthProperty, value); }
        }

        /// <summary>
        /// 启用轴线
        /// </summary>
        public bool IsUseAxis
        {
            get { return GetProperty(IsUseAxisProperty); }
            set { SetProperty(IsUseAxisProperty, value); }
        }

        /// <summary>
        /// 启用头尾标志
        /// </summary>
        public bool IsUseFlag
        {
            get { return GetProperty(IsUseFlagProperty); }
            set { SetProperty(IsUseFlagProperty, value); }
        }

        /// <summary>
        /// 整数位
        /// </summary>
        public int Interge
        {
            get { return GetProperty(IntergeProperty); }
            set { SetProperty(IntergeProperty, value); }
        }

        /// <summary>
        /// 小数位
        /// </summary>
        public int Decimal
        {
            get { return GetProperty(DecimalProperty); }
            set { SetProperty(DecimalProperty, value); }
        }

        /// <summary>
        /// 字体
        /// </summary>
        public FontInfo FontInfo
        {
            get { return GetProperty(FontInfoProperty); }
            // With a private setter, FontInfo is replaced only by Child_Create and Child_Fetch;
            // callers edit the existing child object instead.
            private set { SetProperty(FontInfoProperty, value); }
        }

        /// <summary>
        /// 刻度反转标志
        /// </summary>
        public bool IsReverse
        {
            get { return GetProperty(IsReverseProperty); }
            set { SetProperty(IsReverseProperty, value); }
        }
        #endregion

        /// <summary>
        /// Instances come through DataPortal, which calls Child_Create or Child_Fetch after
        /// construction.
        /// </summary>
        private ScalePropertyInfo()
        { /* Require use of factory methods */ }

        #region Factory methods
        /// <summary>
        /// DataPortal.CreateChild constructs the object and runs Child_Create, so a new instance
        /// already carries the defaults below.
        /// </summary>
        public static ScalePropertyInfo CreateAsChild()
        {
            return DataPortal.CreateChild<ScalePropertyInfo>();
        }
        #endregion

        #region ChildCreate
        protected override void Child_Create()
        {
            // Defaults are written under BypassPropertyChecks, so no rules or authorization checks
            // fire per value. DisplayScale, ScalePositionType, Decimal and IsReverse are not set
            // here and keep their type defaults: false, the enum's zero value, 0 and false.
            using (BypassPropertyChecks)
            {
                this.AxisLength = 240;
                this.ScaleMaxLength = 100;
                // LineStyle is a registered child, so its own CreateAsChild supplies its defaults.
                this.LineStyle = ScaleGraphicsDashStyle.CreateAsChild();
                // Tick defaults are MainScaleParts 5 with length 12 and SubScaleParts 2 with
                // length 8, with IsUseSubScale, IsUseAxis and IsUseFlag all on.
                this.MainScaleParts = 5;
                this.MainScaleLength = 12;
                this.SubScaleParts = 2;
                this.SubScaleLength = 8;
                this.IsUseSubScale = true;
                this.IsUseAxis = true;
                this.IsUseFlag = true;
                this.Interge = 3;
                // 初始生成FontInfo
                this.FontInfo = FontInfo.CreateAsChild();
                // The new FontInfo is set up after creation as vector type, size 8 and color
                // "Black". Because DisplayScale stays false, IsPropertyEffective still reports
                // this font as not effective on a new instance.
                this.FontInfo.FontType = FenviDor.Hmi.Font.FontType.Vector;
                this.FontInfo.FontSize = 8d;
                this.FontInfo.FontColor = "Black";
            }
            // This runs after the using block, so the base step sees every default already in
            // place.
            base.Child_Create();
        }
        #endregion

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Pairs FontInfoProperty with IsUseFlagProperty and DisplayScaleProperty, the same two
            // inputs IsPropertyEffective checks for it. The base list is filled first and this
            // entry is appended.
            referenceRelations.Add(new ReferenceRelationInfo(FontInfoProperty, new IPropertyInfo[] { IsUseFlagProperty, DisplayScaleProperty }));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // FontInfo counts only when both switches are on: IsUseFlag true with DisplayScale
            // false gives false, and both true gives true. Every other property is answered by the
            // base class.
            if (property == FontInfoProperty)
            {
                return IsUseFlag && DisplayScale;
            }
            return base.IsPropertyEffective(property);
        }

        #region 静态属性
        // 轴Y轴长度
        public static readonly PropertyInfo<double> AxisLengthProperty =
            RegisterProperty<double>(c => c.AxisLength);

        // 标尺最大长度
        public static readonly PropertyInfo<double> ScaleMaxLengthProperty =
            RegisterProperty<double>(c => c.ScaleMaxLength);

        // 显示刻度
        public static readonly PropertyInfo<bool> DisplayScaleProperty =
            RegisterProperty<bool>(c => c.DisplayScale);

        // 显示位置
        public static readonly PropertyInfo<ScalePositionType> ScalePositionTypeProperty =
            RegisterProperty<ScalePositionType>(c => c.ScalePositionType);
        
        // 线型
        public static readonly PropertyInfo<ScaleGraphicsDashStyle> LineStyleProperty =
            RegisterProperty<ScaleGraphicsDashStyle>(c => c.LineStyle, RelationshipTypes.Child);

        // 主标尺个数
        public static readonly PropertyInfo<int> MainScalePartsProperty =
            RegisterProperty<int>(c => c.MainScaleParts);

        // 主标尺长度
        public static readonly PropertyInfo<int> MainScaleLengthProperty =
            RegisterProperty<int>(c => c.MainScaleLength);

        // 启用副标尺
        public static readonly PropertyInfo<bool> IsUseSubScaleProperty =
            RegisterProperty<bool>(c => c.IsUseSubScale);

        // 副标尺个数
        public static readonly PropertyInfo<int> SubScalePartsProperty =
            RegisterProperty<int>(c => c.SubScaleParts);

        // 副标尺长度
        public static readonly PropertyInfo<int> SubScaleLengthProperty =
            RegisterProperty<int>(c => c.SubScaleLength);

        // 启用轴线
        public static readonly PropertyInfo<bool> IsUseAxisProperty =
            RegisterProperty<bool>(c => c.IsUseAxis);

        // 启用头尾标志
        public static readonly PropertyInfo<bool> IsUseFlagProperty =
            RegisterProperty<bool>(c => c.IsUseFlag);

        // 整数位
        public static readonly PropertyInfo<int> IntergeProperty =
            RegisterProperty<int>(c => c.Interge);

        // 小数位
        public static readonly PropertyInfo<int> DecimalProperty =
            RegisterProperty<int>(c => c.Decimal);

        // 字体
        public static readonly PropertyInfo<FontInfo>
            FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo, RelationshipTypes.Child);

        // 刻度反转标志
        public static readonly PropertyInfo<bool> IsReverseProperty =
            RegisterProperty<bool>(c => c.IsReverse);

        #endregion

        #region 数据传输对象处理
        public static ScalePropertyInfo FetchAsChild(ScalePropertyInfoDto scalePropertyInfoDto)
        {
            // DataPortal.FetchChild constructs the object and runs Child_Fetch with this DTO.
            // Child_Create does not run on this path, so none of its defaults apply.
            return DataPortal.FetchChild<ScalePropertyInfo>(scalePropertyInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(ScalePropertyInfoDto scalePropertyInfoDto)
        {
            // A null DTO throws before any property changes.
            if (scalePropertyInfoDto == null) { throw new ArgumentNullException("scalePropertyInfoDto"); }
            using (BypassPropertyChecks)
            {
                this.AxisLength = scalePropertyInfoDto.AxisLength;
                this.ScaleMaxLength = scalePropertyInfoDto.ScaleMaxLength;
                this.DisplayScale = scalePropertyInfoDto.DisplayScale;
                // ScalePositionType is converted from its DTO form with FromDto; Save uses ToDto
                // for the reverse step.
                this.ScalePositionType = scalePropertyInfoDto.ScalePositionType.FromDto();
                // LineStyle is fetched only when the DTO carries one. Otherwise it stays
                // unassigned, because the create defaults are not applied on fetch.
                if (scalePropertyInfoDto.LineStyle != null)
                {
                    this.LineStyle = ScaleGraphicsDashStyle.FetchAsChild(scalePropertyInfoDto.LineStyle);
                }
                // Scalar fields are copied one to one, in the same order Save writes them back.
                this.MainScaleParts = scalePropertyInfoDto.MainScaleParts;
                this.MainScaleLength = scalePropertyInfoDto.MainScaleLength;
                this.IsUseSubScale = scalePropertyInfoDto.IsUseSubScale;
                this.SubScaleParts = scalePropertyInfoDto.SubScaleParts;
                this.SubScaleLength = scalePropertyInfoDto.SubScaleLength;
                this.IsUseAxis = scalePropertyInfoDto.IsUseAxis;
                this.IsUseFlag = scalePropertyInfoDto.IsUseFlag;
                this.Interge = scalePropertyInfoDto.Interge;
                this.Decimal = scalePropertyInfoDto.Decimal;
                // FontInfo follows the same rule: a DTO without a font leaves FontInfo unassigned,
                // and Save then skips it.
                if (scalePropertyInfoDto.FontInfo != null)
                {
                    this.FontInfo = FontInfo.FetchAsChild(scalePropertyInfoDto.FontInfo);
                }
                this.IsReverse = scalePropertyInfoDto.IsReverse;
            }
        }

        public void Save(ScalePropertyInfoDto scalePropertyInfoDto)
        {
            // Writes into the caller's DTO in place; a null DTO throws before anything is written.
            if (scalePropertyInfoDto == null) { throw new ArgumentNullException("scalePropertyInfoDto"); }
            scalePropertyInfoDto.AxisLength = this.AxisLength;
            scalePropertyInfoDto.ScaleMaxLength = this.ScaleMaxLength;
            scalePropertyInfoDto.DisplayScale = this.DisplayScale;
            scalePropertyInfoDto.ScalePositionType = this.ScalePositionType.ToDto();
            // A null LineStyle leaves whatever the DTO already holds. Otherwise an existing nested
            // DTO is reused and updated, and one is created only when missing.
            if (this.LineStyle != null)
            {
                if (scalePropertyInfoDto.LineStyle == null) { scalePropertyInfoDto.LineStyle = new ScaleGraphicsDashStyleDto(); }
                this.LineStyle.Save(scalePropertyInfoDto.LineStyle);
            }
            scalePropertyInfoDto.MainScaleParts = this.MainScaleParts;
            scalePropertyInfoDto.MainScaleLength = this.MainScaleLength;
            scalePropertyInfoDto.IsUseSubScale = this.IsUseSubScale;
            scalePropertyInfoDto.SubScaleParts = this.SubScaleParts;
            scalePropertyInfoDto.SubScaleLength = this.SubScaleLength;
            scalePropertyInfoDto.IsUseAxis = this.IsUseAxis;
            scalePropertyInfoDto.IsUseFlag = this.IsUseFlag;
            scalePropertyInfoDto.Interge = this.Interge;
            scalePropertyInfoDto.Decimal = this.Decimal;
            // Uses the same pattern as LineStyle: the nested FontInfoDto is created on demand and
            // filled by FontInfo.Save.
            if (this.FontInfo != null)
            {
                if (scalePropertyInfoDto.FontInfo == null) { scalePropertyInfoDto.FontInfo = new FontInfoDto(); }
                this.FontInfo.Save(scalePropertyInfoDto.FontInfo);
            }
            scalePropertyInfoDto.IsReverse = this.IsReverse;
        }
        #endregion
    }
}
