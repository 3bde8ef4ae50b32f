/*
 * Keeps the scale-area settings of an XY chart: a background colour and a scale-area colour, each
 * with an on/off flag, plus one child scale setting per axis, each gated by its own Use flag.
 * Child_Create sets the defaults, and Child_Fetch loads from a DTO after first upgrading DTOs
 * older than version 1. Save writes everything back and stamps Version 1. OnPropertyChanged keeps
 * each axis child's UseSetting equal to its flag, and IsPropertyEffective and the reference
 * relations tie each axis setting to that flag.
 */
using System;

using Csla;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Model;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.XYChartPart
{
    /// <summary>
    /// The colour values are plain strings and are stored exactly as given, with no parsing or
    /// validation in this class.
    /// </summary>
    [Serializable]
    public class XYChartScaleInfo : XmlModelBase<XYChartScaleInfo>, IXYChartScaleModel
    {
        #region Implementation of IXYChartScaleModel

        // 背景颜色
        public static readonly PropertyInfo<bool> IsBackgroundColorProperty =
            RegisterProperty<bool>(c => c.IsBackgroundColor);

        public bool IsBackgroundColor
        {
            get { return GetProperty(IsBackgroundColorProperty); }
            set { SetProperty(IsBackgroundColorProperty, value); }
        }

        public static readonly PropertyInfo<string> BackgroundColorProperty =
            RegisterProperty<string>(c => c.BackgroundColor);

        public string BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        // 刻度区域颜色
        public static readonly PropertyInfo<bool> IsScaleAeraColorProperty =
            RegisterProperty<bool>(c => c.IsScaleAeraColor);

        public bool IsScaleAeraColor
        {
            get { return GetProperty(IsScaleAeraColorProperty); }
            set { SetProperty(IsScaleAeraColorProperty, value); }
        }

        public static readonly PropertyInfo<string> ScaleAeraColorProperty =
            RegisterProperty<string>(c => c.ScaleAeraColor);

        public string ScaleAeraColor
        {
            get { return GetProperty(ScaleAeraColorProperty); }
            set { SetProperty(ScaleAeraColorProperty, value); }
        }

        /// <summary>
        /// 是否横坐标使用刻度设置
        /// </summary>
        public static readonly PropertyInfo<bool> UseXAxisScaleProperty =
            RegisterProperty<bool>(c => c.UseXAxisScale);

        public bool UseXAxisScale
        {
            get { return GetProperty(UseXAxisScaleProperty); }
            set { SetProperty(UseXAxisScaleProperty, value); }
        }

        /// <summary>
        /// 横坐标数据设置
        /// </summary>
        public static readonly PropertyInfo<ScaleSettingInfo> XAxisSettingProperty =
            RegisterProperty<ScaleSettingInfo>(c => c.XAxisSetting,
                RelationshipTypes.Child);

        public ScaleSettingInfo XAxisSetting
        {
            get { return GetProperty(XAxisSettingProperty); }
            private set { SetProperty(XAxisSettingProperty, value); }
        }

        /// <summary>
        /// 是否纵坐标使用刻度设置
        /// </summary>
        public static readonly PropertyInfo<bool> UseYAxisScaleProperty =
            RegisterProperty<bool>(c => c.UseYAxisScale);

        public bool UseYAxisScale
        {
            get { return GetProperty(UseYAxisScaleProperty); }
            set { SetProperty(UseYAxisScaleProperty, value); }
        }

        /// <summary>
        /// 纵坐标数据设置
        /// </summary>
        public static readonly PropertyInfo<ScaleSettingInfo> YAxisSettingProperty =
            RegisterProperty<ScaleSettingInfo>(c => c.YAxisSetting,
                                               RelationshipTypes.Child);

        public ScaleSettingInfo YAxisSetting
        {
            get { return GetProperty(YAxisSettingProperty); }
            private set { SetProperty(YAxisSettingProperty, value); }
        }

        /// <summary>
        /// The explicit implementation returns the same child as the public XAxisSetting, typed as
        /// the interface, so interface users cannot reach the private setter.
        /// </summary>
        IScaleSettingModel IXYChartScaleModel.XAxisSetting
        {
            get { return XAxisSetting; }
        }

        IScaleSettingModel IXYChartScaleModel.YAxisSetting
        {
            get { return YAxisSetting; }
        }

        #endregion

        /// <summary>
        /// The private constructor forces creation through CreateAsChild or FetchAsChild, which
        /// Csla completes by calling Child_Create or Child_Fetch.
        /// </summary>
        private XYChartScaleInfo() { }

        public static XYChartScaleInfo CreateAsChild()
        {
            return DataPortal.CreateChild<XYChartScaleInfo>();
        }


        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                IsBackgroundColor = true;
                BackgroundColor = "#FF008000";

                IsScaleAeraColor = true; //XY图_刻度范围设置_"显示刻度区域颜色"默认CheckBox框是被选中的，即默认显示刻度区域颜色
                // 浅灰色
                ScaleAeraColor = "#FFC5C5C5";

                XAxisSetting = ScaleSettingInfo.CreateAsChild();
                // Inside BypassPropertyChecks, Csla raises no change handling, so
                // OnPropertyChanged will not copy UseXAxisScale into the child here; both are set
                // explicitly so they start out equal.
                XAxisSetting.UseSetting = true; //XY图_"刻度范围设置"—"使用本刻度设置"默认CheckBox框是被选中的，即默认使用本刻度设置
                UseXAxisScale = true;
                // Both bounds of a new axis default to Int64; this relies on CreateAsChild
                // supplying CurrentMinimum, CurrentMaximum and their Variable.
                XAxisSetting.CurrentMinimum.Variable.DataType = DataType.Int64;
                XAxisSetting.CurrentMaximum.Variable.DataType = DataType.Int64;

                YAxisSetting = ScaleSettingInfo.CreateAsChild();
                YAxisSetting.UseSetting = true; //XY图_"刻度范围设置"—"使用本刻度设置"默认CheckBox框是被选中的，即默认使用本刻度设置
                UseYAxisScale = true;
                YAxisSetting.CurrentMinimum.Variable.DataType = DataType.Int64;
                YAxisSetting.CurrentMaximum.Variable.DataType = DataType.Int64;
            }

            base.Child_Create();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Example: when the user clears UseXAxisScale, XAxisSetting.UseSetting also becomes
            // false. This runs only on notified changes, not during create or fetch.
            if (propertyName == UseXAxisScaleProperty.Name)
            {
                XAxisSetting.UseSetting = UseXAxisScale;
            }
            else if (propertyName == UseYAxisScaleProperty.Name)
            {
                YAxisSetting.UseSetting = UseYAxisScale;
            }
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Each relation pairs an axis setting with the flag that switches it on.
            referenceRelations.Add(new ReferenceRelationInfo(XAxisSettingProperty, UseXAxisScaleProperty));
            referenceRelations.Add(new ReferenceRelationInfo(YAxisSettingProperty, UseYAxisScaleProperty));
        }

        public override bool IsPropertyEffective( Csla.Core.IPropertyInfo property )
        {
          // An axis setting counts as effective only while its flag is on, so with UseYAxisScale
          // false the YAxisSetting is reported as not effective.
          if ( XAxisSettingProperty == property ) return UseXAxisScale;
          if ( YAxisSettingProperty == property ) return UseYAxisScale;

          return base.IsPropertyEffective( property );
        }

        #region Data Access

        public static XYChartScaleInfo FetchAsChild(XYChartScaleInfoDto xYChartScaleInfoDto)
        {
            return DataPortal.FetchChild<XYChartScaleInfo>(xYChartScaleInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(XYChartScaleInfoDto xYChartScaleInfoDto)
        {
            if (xYChartScaleInfoDto == null)
            {
                throw new ArgumentNullException("xYChartScaleInfoDto");
            }

            // DTOs saved before Save began stamping the version read as below 1, for example 0.
            // For these, the Variable of each min and max bound that is present gets
            // DataTypeIsVisible set to true, checking every level for null first. The DTO passed
            // in is changed in place.
            if (xYChartScaleInfoDto.Version < 1)
            {
                if (xYChartScaleInfoDto.XAxisSetting != null)
                {
                    if (xYChartScaleInfoDto.XAxisSetting.CurrentMinimum != null &&
                        xYChartScaleInfoDto.XAxisSetting.CurrentMinimum.Variable != null)
                    {
                        xYChartScaleInfoDto.XAxisSetting.CurrentMinimum.Variable.DataTypeIsVisible = true;
                    }

                    if (xYChartScaleInfoDto.XAxisSetting.CurrentMaximum != null &&
                        xYChartScaleInfoDto.XAxisSetting.CurrentMaximum.Variable != null)
                    {
                        xYChartScaleInfoDto.XAxisSetting.CurrentMaximum.Variable.DataTypeIsVisible = true;
                    }
                }

                if (xYChartScaleInfoDto.YAxisSetting != null)
                {
                    if (xYChartScaleInfoDto.YAxisSetting.CurrentMaximum != null &&
                        xYChartScaleInfoDto.YAxisSetting.CurrentMaximum.Variable != null)
                    {
                        xYChartScaleInfoDto.YAxisSetting.CurrentMaximum.Variable.DataTypeIsVisible = true;
                    }

                    if (xYChartScaleInfoDto.YAxisSetting.CurrentMinimum != null &&
                        xYChartScaleInfoDto.YAxisSetting.CurrentMinimum.Variable != null)
                    {
                        xYChartScaleInfoDto.YAxisSetting.CurrentMinimum.Variable.DataTypeIsVisible = true;
                    }
                }
            }



            // Fetch does not call Child_Create, so an axis missing from the DTO leaves that axis
            // property unset, and Save then skips it.
            using (BypassPropertyChecks)
            {
                IsBackgroundColor = xYChartScaleInfoDto.IsBackgroundColor;
                BackgroundColor = xYChartScaleInfoDto.BackgroundColor;

                IsScaleAeraColor = xYChartScaleInfoDto.IsScaleAeraColor;
                ScaleAeraColor = xYChartScaleInfoDto.ScaleAeraColor;

                // The flags are read straight from the DTO; each child's UseSetting comes from its
                // own DTO, because the sync in OnPropertyChanged does not run while checks are
                // bypassed.
                UseXAxisScale = xYChartScaleInfoDto.UseXAxisScale;
                if (xYChartScaleInfoDto.XAxisSetting != null)
                {
                    XAxisSetting = ScaleSettingInfo.FetchAsChild(xYChartScaleInfoDto.XAxisSetting);
                }

                UseYAxisScale = xYChartScaleInfoDto.UseYAxisScale;
                if (xYChartScaleInfoDto.YAxisSetting != null)
                {
                    YAxisSetting = ScaleSettingInfo.FetchAsChild(xYChartScaleInfoDto.YAxisSetting);
                }
            }
        }

        /// <summary>
        /// Writes the scalar fields first, then saves each axis child that exists into the DTO's
        /// existing sub-DTO, or into a new one when that slot is null.
        /// </summary>
        public void Save(XYChartScaleInfoDto xYChartScaleInfoDto)
        {
            if (xYChartScaleInfoDto == null)
                throw new ArgumentNullException("xYChartScaleInfoDto");

            xYChartScaleInfoDto.IsBackgroundColor = IsBackgroundColor;
            xYChartScaleInfoDto.BackgroundColor = BackgroundColor;
            xYChartScaleInfoDto.IsScaleAeraColor = IsScaleAeraColor;
            xYChartScaleInfoDto.ScaleAeraColor = ScaleAeraColor;

            xYChartScaleInfoDto.UseXAxisScale = UseXAxisScale;
            if (XAxisSetting != null)
            {
                if (xYChartScaleInfoDto.XAxisSetting == null)
                {
                    xYChartScaleInfoDto.XAxisSetting = new ScaleSettingInfoDto();
                }

                XAxisSetting.Save(xYChartScaleInfoDto.XAxisSetting);
            }

            xYChartScaleInfoDto.UseYAxisScale = UseYAxisScale;
            if (YAxisSetting != null)
            {
                if (xYChartScaleInfoDto.YAxisSetting == null)
                {
                    xYChartScaleInfoDto.YAxisSetting = new ScaleSettingInfoDto();
                }
                YAxisSetting.Save(xYChartScaleInfoDto.YAxisSetting);
            }

           

            // Stamping Version 1 keeps the pre-version-1 upgrade in Child_Fetch from running again
            // when this DTO is loaded later.
            xYChartScaleInfoDto.Version = 1; //保存版本信息，方便升级
        }

        #endregion
    }
}
