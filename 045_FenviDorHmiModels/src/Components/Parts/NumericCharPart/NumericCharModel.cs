/*
 * Holds the editable model of a numeric/char display-and-input part and moves it to and from its
 * NumericCharInfoDto storage form. Load creates an instance, and LoadCore first upgrades the DTO
 * in place according to the Version it carries, filling in sections that older saves lacked. It
 * then builds each model or data object from whichever DTO sections are present. Save writes each
 * non-null section back into a given DTO, stamps Version 7 and calls the base save. Interface
 * properties expose the same objects under interface types, and GetDisplayName and GetAddressName
 * turn the read and write addresses into short text using services from the current project.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.ToDataDto;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Models;
using FenviDor.Models.HMI;


namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    /// <summary>
    /// Two parallel sets are kept: the older property models (CommonProperty, NumberFormatProperty
    /// and the rest) and the newer data objects (NormalData, NumericSetingData and the rest).
    /// LoadCore derives the newer set from the older one for saves below version 4, and Save writes
    /// both sets back.
    /// </summary>
    [Serializable]
    public class NumericCharModel : ComponentBaseModel,
        INumericCharModel
    {
        #region GraphicType
        /// <summary>
        /// Reports the numeric/char graphic type for code that branches on a component's
        /// GraphicType.
        /// </summary>
        public override GraphicType GraphicType
        {
            get
            {
                return GraphicTypes.NumericChar;
            }
        }
        #endregion

        #region Location

        /// <summary>
        /// Position is read through DisplaySettings, so reading it while DisplaySettings is still
        /// null throws a NullReferenceException.
        /// </summary>
        public override IGraphicPosition Position
        {
            get
            {
                return DisplaySettings.Position;
            }
        }

        #endregion

        #region NumericChar property
        /// <summary>
        /// Older-style property models. Each is set by LoadCore only when the matching DTO section
        /// exists, so any of them may stay null after loading.
        /// </summary>
        public NumericCharCommonPropertyModel CommonProperty
        {
            get;
            set;
        }

        public NumericCharNumberFormatPropertyModel NumberFormatProperty
        {
            get;
            set;
        }

        public NumericCharCharSetModel CharSetProperty
        {
            get;
            set;
        }

        public NumericCharKeySettingPropertyModel KeySettingProperty
        {
            get;
            set;
        }

        public NumericCharFontPropertyModel FontProperty
        {
            get;
            set;
        }

        public GraphPropertyModel GraphicsesProperty
        {
            get;
            set;
        }
        public ControlSettingsPropertyModel ControlSettingProperty { get; set; }

        #endregion

        /// <summary>
        /// The public property has the concrete type; the INumericCharModel member of the same name
        /// is implemented explicitly further down and returns this same object.
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        public CommunicationSettingModel CommunicationSettings { get; set; }

        /// <summary>
        /// Loaded from DynamicGraphInfo. Saves below version 1 get a default DTO section from the
        /// first upgrade step, so those saves always produce one.
        /// </summary>
        [NotNull]
        public DynamicGraphModel DynamicGraphInfo { get; set; }
        /// <summary>
        /// Newer data objects. Each wraps the DTO section of matching purpose when loading, and
        /// Save replaces that DTO section with the fresh object returned by its SaveTo.
        /// </summary>
        public CommunicationSettingData CommunicationSettingData { get; set; }
        public NumericCharNormalData NormalData { get; set; }
        public NumericCharCharSettingData CharSettingData { get; set; }
        public NumericCharNumericSettingData NumericSetingData { get; set; }
        public NewFontWithPostionData FontData { get; set; }
        public NumericCharKeyBoardData KeyBoardData { get; set; }
        public ControlSettingsData ControlSettingsData { get; set; }
        public DynamicGraphData DynamicGraphData { get; set; }
        /// <summary>
        /// Static, so one value is shared by every instance; GetDisplayName and GetAddressName
        /// overwrite both fields with the current project's services on each call.
        /// </summary>
        public static IDeviceService deviceServiceObj;
        public static IAddressLabelService addressLabelServiceObj;
        #region implement of INumericCharModel

        /// <summary>
        /// These getters hand out the stored property models under their interface types; they
        /// return the same references, so changes made through the interface reach this model.
        /// </summary>
        public INumericCharKeySettingPropertyModel CharKeySetting
        {
            get
            {
                return KeySettingProperty;
            }
        }

        public IControlSettingsPropertyModel ControlSettings
        {
            get
            {
                return ControlSettingProperty;
            }
        }

        public INumericCharFontPropertyModel CharFont
        {
            get
            {
                return FontProperty;
            }
        }

        public IGraphPropertyModel Graph
        {
            get
            {
                return GraphicsesProperty;
            }
        }

        public IDynamicGraphModel DynamicGraph
        {
            get
            {
                return DynamicGraphInfo;
            }
        }

        /// <summary>
        /// Set only when the DTO has a special-effects section, and written back by Save only when
        /// non-null.
        /// </summary>
        public NumericCharSpecialEffectsPropertyModel SpecialEffectsProperty
        {
            get;
            set;
        }




        #endregion implement of INumericCharModel

        /// <summary>
        /// A fresh model is filled by LoadCore. The DTO passed in is changed by the version
        /// upgrades, so it is not left as the caller supplied it.
        /// </summary>
        [NotNull]
        public static NumericCharModel Load(NumericCharInfoDto numericCharInfoDto)
        {
            if (numericCharInfoDto == null)
            {
                throw new ArgumentNullException("numericCharInfoDto");
            }

            var tmpResult = new NumericCharModel();
            tmpResult.LoadCore(numericCharInfoDto);
            return tmpResult;
        }


        /// <summary>
        /// Upgrade steps run in ascending version order and later ones depend on earlier ones. For
        /// example, a version 2 save skips the first two steps, runs step 3 on its stored
        /// CommunicationSettings, then runs steps 4 to 7, and only then are the sections loaded.
        /// </summary>
        private void LoadCore(NumericCharInfoDto numericCharInfoDto)
        {
            if (numericCharInfoDto == null)
            {
                throw new ArgumentNullException("numericCharInfoDto");
            }
            // Saves below version 1 had no dynamic-graph section. A default section with a word
            // control address for a numeric/char component is created so that the version 6 step
            // has a source to convert.
            if (numericCharInfoDto.Version < 1)
            {
                numericCharInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto()
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.NumericChar
                };
            }

            if (numericCharInfoDto.Version < 2)
            {
                // Default communication settings are supplied so that the version 3 step below has
                // a source to convert.
                numericCharInfoDto.CommunicationSettings = CommunicationSettingInfoDto.Default();
            }
            if (numericCharInfoDto.Version < 3)
            {
                // Converts the older communication settings into the newer form; for saves below
                // version 2 this converts the defaults created just above.
                numericCharInfoDto.CommunicationSettingNew =
                    CommunicationSettingSyncData.SyncCommunicationSettings(numericCharInfoDto.CommunicationSettings);
            }
            if (numericCharInfoDto.Version < 4)
            {
                // The newer data sections are derived from the older property sections. NormalData
                // and NumericSetingData both come from the common and number-format properties, so
                // they start out consistent with each other.
                var commonProperty = numericCharInfoDto.CommonProperty;
                var numberFormatProperty = numericCharInfoDto.NumberFormatProperty;
                var charSetProperty = numericCharInfoDto.CharSetProperty;
                var fontProperty = numericCharInfoDto.FontProperty;
                var keySettingProperty = numericCharInfoDto.KeySettingProperty;
                //NormalData 
                numericCharInfoDto.NormalData = NumericCharSyncData.SyncNormalData(commonProperty, numberFormatProperty);
                //NumericSettingData
                numericCharInfoDto.NumericSetingData = NumericCharSyncData.SyncNumericSettingData(commonProperty, numberFormatProperty);
                //CharSettingData
                numericCharInfoDto.CharSettingData = NumericCharSyncData.SyncCharSettingData(commonProperty, charSetProperty);
                //FontData
                numericCharInfoDto.FontData = NumericCharSyncData.SyncFontSettingData(fontProperty);
                //KeyBoardData
                numericCharInfoDto.KeyBoardData = NumericCharSyncData.SyncKeyBoardSettingData(keySettingProperty);


            }
            if (numericCharInfoDto.Version < 5)
            {
                // Builds ControlSettingsData from the DTO's ControlSettingProperty section for
                // saves below version 5.
                numericCharInfoDto.ControlSettingsData = numericCharInfoDto.ControlSettingProperty.Converter();
            }
            if (numericCharInfoDto.Version < 6)
            {
                // Builds the newer dynamic-graph data from DynamicGraphInfo. For saves below
                // version 1, that is the default created by the first step.
                numericCharInfoDto.DynamicGraphData = DynamicGraphSyncData.SyncDynamicGraphData(numericCharInfoDto.DynamicGraphInfo);
            }
            // For saves below version 7, the numeric fields are copied from NumericSetingData into
            // NormalData. The step is skipped unless both sections exist.
            if (numericCharInfoDto.Version < 7&& numericCharInfoDto.NumericSetingData!= null && numericCharInfoDto.NormalData != null)
            {
                numericCharInfoDto.NormalData.DataType = numericCharInfoDto.NumericSetingData.DataType;
                numericCharInfoDto.NormalData.IntegerValue = numericCharInfoDto.NumericSetingData.IntegerValue;
                numericCharInfoDto.NormalData.DecimalValue = numericCharInfoDto.NumericSetingData.DecimalValue;
                numericCharInfoDto.NormalData.IsShowPlus = numericCharInfoDto.NumericSetingData.IsShowPlus;
                numericCharInfoDto.NormalData.IsLeadZero = numericCharInfoDto.NumericSetingData.IsLeadZero;
                numericCharInfoDto.NormalData.NumericLimit = numericCharInfoDto.NumericSetingData.NumericLimit;
                numericCharInfoDto.NormalData.NumericOperator = numericCharInfoDto.NumericSetingData.NumericOperator;
                numericCharInfoDto.NormalData.IsShowZero = numericCharInfoDto.NumericSetingData.IsShowZero;
            }



            // From here on, each model or data object is loaded only when its DTO section is
            // present. A missing section leaves the property null instead of creating a default.
            if (numericCharInfoDto.CommonProperty != null)
            {
                CommonProperty = NumericCharCommonPropertyModel.Load(numericCharInfoDto.CommonProperty);
            }

            if (numericCharInfoDto.NumberFormatProperty != null)
            {
                NumberFormatProperty = NumericCharNumberFormatPropertyModel.Load(numericCharInfoDto.NumberFormatProperty);
            }

            if (numericCharInfoDto.CharSetProperty != null)
            {
                CharSetProperty = NumericCharCharSetModel.Load(numericCharInfoDto.CharSetProperty);
            }

            if (numericCharInfoDto.KeySettingProperty != null)
            {
                KeySettingProperty = NumericCharKeySettingPropertyModel.Load(numericCharInfoDto.KeySettingProperty);
            }

            if (numericCharInfoDto.FontProperty != null)
            {
                FontProperty = NumericCharFontPropertyModel.Load(numericCharInfoDto.FontProperty);
            }

            if (numericCharInfoDto.GraphicsesProperty != null)
            {
                GraphicsesProperty = GraphPropertyModel.Load(numericCharInfoDto.GraphicsesProperty);
            }
            // Built from the ControlSettingsData section, whether that came from the save itself
            // or from the version 5 step.
            if (numericCharInfoDto.ControlSettingsData != null)
            {
                ControlSettingsData = new ControlSettingsData(numericCharInfoDto.ControlSettingsData);
            }

            if (numericCharInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(numericCharInfoDto.DisplaySettings);
            }

            if (numericCharInfoDto.SpecialEffectsProperty != null)
            {
                SpecialEffectsProperty = NumericCharSpecialEffectsPropertyModel.Load(numericCharInfoDto.SpecialEffectsProperty);
            }



            // Always present for saves below version 1 because of the first upgrade step; for
            // newer saves it depends on what was stored.
            if (numericCharInfoDto.DynamicGraphInfo != null)
            {
                DynamicGraphInfo = DynamicGraphModel.Load(numericCharInfoDto.DynamicGraphInfo);
            }
            // CommunicationSettingNew is filled by the version 3 step for older saves, so those
            // saves always get this object.
            if (numericCharInfoDto.CommunicationSettingNew != null)
            {
                CommunicationSettingData = new CommunicationSettingData(numericCharInfoDto.CommunicationSettingNew);
            }

            // NormalData is built before the copy below, so it uses the NormalData values as they
            // stand after the version 7 step.
            if (numericCharInfoDto.NormalData != null)
            {
                NormalData = new NumericCharNormalData(numericCharInfoDto.NormalData);
            }
            if (numericCharInfoDto.NumericSetingData != null)
            {
                // This copy runs the opposite way from the version 7 step. When NormalData has a
                // numeric limit, its numeric fields overwrite those in NumericSetingData, so
                // NormalData wins. For a version 6 save, step 7 first copies NumericSetingData
                // into NormalData, and this block then copies the same values back.
                if (numericCharInfoDto.NormalData != null && numericCharInfoDto.NormalData.NumericLimit != null)
                {
                    numericCharInfoDto.NumericSetingData.DataType = numericCharInfoDto.NormalData.DataType;
                    numericCharInfoDto.NumericSetingData.IntegerValue = numericCharInfoDto.NormalData.IntegerValue;
                    numericCharInfoDto.NumericSetingData.DecimalValue = numericCharInfoDto.NormalData.DecimalValue;
                    numericCharInfoDto.NumericSetingData.IsShowPlus = numericCharInfoDto.NormalData.IsShowPlus;
                    numericCharInfoDto.NumericSetingData.IsLeadZero = numericCharInfoDto.NormalData.IsLeadZero;
                    numericCharInfoDto.NumericSetingData.NumericLimit = numericCharInfoDto.NormalData.NumericLimit;
                    numericCharInfoDto.NumericSetingData.NumericOperator = numericCharInfoDto.NormalData.NumericOperator;
                    numericCharInfoDto.NumericSetingData.IsShowZero = numericCharInfoDto.NormalData.IsShowZero;
                }
                // Built after the copy above, so it carries NormalData's numeric values whenever
                // that copy ran.
                NumericSetingData = new NumericCharNumericSettingData(numericCharInfoDto.NumericSetingData);
            }
            if (numericCharInfoDto.CharSettingData != null)
            {
                CharSettingData = new NumericCharCharSettingData(numericCharInfoDto.CharSettingData);
            }

            if (numericCharInfoDto.FontData != null)
            {
                FontData = new NewFontWithPostionData(numericCharInfoDto.FontData);
            }
            if (numericCharInfoDto.KeyBoardData != null)
            {
                KeyBoardData = new NumericCharKeyBoardData(numericCharInfoDto.KeyBoardData);
            }
            if (numericCharInfoDto.DynamicGraphData != null)
            {
                DynamicGraphData = new DynamicGraphData(numericCharInfoDto.DynamicGraphData);
            }


            // The base class loads its own shared fields last, after all the part-specific
            // sections and upgrades.
            base.LoadCore(numericCharInfoDto);
        }

        #region Save

        /// <summary>
        /// Writes into the given DTO and returns it. Sections whose model is null leave the DTO's
        /// existing section as it was, so values from an earlier save can remain.
        /// </summary>
        public NumericCharInfoDto Save(NumericCharInfoDto numericCharInfoDto)
        {
            if (numericCharInfoDto == null)
            {
                throw new ArgumentNullException("numericCharInfoDto");
            }

            // Older property sections are saved into the DTO's existing objects, and an object is
            // created first only when it is absent. Fields that a model's Save does not write keep
            // their previous values.
            if (CommonProperty != null)
            {
                if (numericCharInfoDto.CommonProperty == null)
                {
                    numericCharInfoDto.CommonProperty = new NumericCharCommonPropertyInfoDto();
                }

                CommonProperty.Save(numericCharInfoDto.CommonProperty);
            }

            if (NumberFormatProperty != null)
            {
                if (numericCharInfoDto.NumberFormatProperty == null)
                {
                    numericCharInfoDto.NumberFormatProperty = new NumericCharNumberFormatPropertyInfoDto();
                }

                NumberFormatProperty.Save(numericCharInfoDto.NumberFormatProperty);
            }

            if (CharSetProperty != null)
            {
                if (numericCharInfoDto.CharSetProperty == null)
                {
                    numericCharInfoDto.CharSetProperty = new NumericCharCharSetInfoDto();
                }

                CharSetProperty.Save(numericCharInfoDto.CharSetProperty);
            }

            if (KeySettingProperty != null)
            {
                if (numericCharInfoDto.KeySettingProperty == null)
                {
                    numericCharInfoDto.KeySettingProperty = new NumericCharKeySettingPropertyInfoDto();
                }

                KeySettingProperty.Save(numericCharInfoDto.KeySettingProperty);
            }

            if (FontProperty != null)
            {
                if (numericCharInfoDto.FontProperty == null)
                {
                    numericCharInfoDto.FontProperty = new NumericCharFontPropertyInfoDto();
                }

                FontProperty.Save(numericCharInfoDto.FontProperty);
            }

            if (GraphicsesProperty != null)
            {
                if (numericCharInfoDto.GraphicsesProperty == null)
                {
                    numericCharInfoDto.GraphicsesProperty = new GraphPropertyInfoDto();
                }

                GraphicsesProperty.Save(numericCharInfoDto.GraphicsesProperty);
            }

            // Newer data sections are handled differently: the DTO section is replaced outright by
            // the new object that SaveTo returns.
            if (ControlSettingsData != null)
            {
                numericCharInfoDto.ControlSettingsData = ControlSettingsData.SaveTo();
            }

            if (DisplaySettings != null)
            {
                if (numericCharInfoDto.DisplaySettings == null)
                {
                    numericCharInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }

                DisplaySettings.Save(numericCharInfoDto.DisplaySettings);
            }

            if (SpecialEffectsProperty != null)
            {
                if (numericCharInfoDto.SpecialEffectsProperty == null)
                {
                    numericCharInfoDto.SpecialEffectsProperty = new NumericCharSpecialEffectsPropertyInfoDto();
                }

                SpecialEffectsProperty.Save(numericCharInfoDto.SpecialEffectsProperty);
            }



            // Whatever communication section the DTO held is replaced by the result of SaveTo.
            if (CommunicationSettingData != null)
            {
                if (numericCharInfoDto.CommunicationSettingNew == null)
                {
                    numericCharInfoDto.CommunicationSettingNew = new CommunicationSettingDto();
                }
                numericCharInfoDto.CommunicationSettingNew = CommunicationSettingData.SaveTo();
            }

            // NormalData and NumericSetingData are saved independently here, and the next load's
            // copy steps bring them back into agreement.
            if (NormalData != null)
            {
                numericCharInfoDto.NormalData = NormalData.SaveTo();
            }
            if (CharSettingData != null)
            {
                numericCharInfoDto.CharSettingData = CharSettingData.SaveTo();
            }
            if (NumericSetingData != null)
            {
                numericCharInfoDto.NumericSetingData = NumericSetingData.SaveTo();
            }
            if (FontData != null)
            {
                numericCharInfoDto.FontData = FontData.SaveTo();
            }
            if (KeyBoardData != null)
            {
                numericCharInfoDto.KeyBoardData = KeyBoardData.SaveTo();
            }
            if (DynamicGraphData != null)
            {
                numericCharInfoDto.DynamicGraphData = DynamicGraphData.SaveTo();
            }
            //更新版本号
            numericCharInfoDto.Version = 7;
            //保存组件实现
            base.Save(numericCharInfoDto);
            // The returned DTO carries Version 7, which is the highest upgrade step in LoadCore,
            // so loading it again runs none of the upgrades.
            return numericCharInfoDto;
        }
        #endregion

        #region #181 控件包属性接口的实现
        /// <summary>
        /// GET CommonProperty 公共属性设置
        /// </summary>
        public INumericCharCommonPropertyModel Common
        {
            get
            {
                return CommonProperty;
            }
        }



        /// <summary>
        /// GET NumberFormatProperty 数字格式设置
        /// </summary>
        public INumericCharNumberFormatPropertyModel NumberFormat
        {
            get
            {
                return NumberFormatProperty;
            }
        }



        /// <summary>
        /// 显示设置
        /// </summary>
        IDisplaySettingsWithConditionModel INumericCharModel.DisplaySettings
        {
            // Explicit implementation that returns the same DisplaySettings model typed as the
            // interface, because the public property of that name has the concrete type.
            get
            {
                return DisplaySettings;
            }
        }

        /// <summary>
        /// GET CommunicationSetting 通讯配置
        /// </summary>
        public ICommunicationSettingModel CommunicationSetting
        {
            get
            {
                return CommunicationSettings;
            }
        }
        /// <summary>
        /// Some interface names differ from the stored names. CommunicationSettingNew maps to
        /// CommunicationSettingData, and the members below map to NormalData, NumericSetingData,
        /// CharSettingData, FontData, KeyBoardData, ControlSettingsData and DynamicGraphData.
        /// </summary>
        ICommunicationSettingData INumericCharModel.CommunicationSettingNew
        {
            get
            {
                return this.CommunicationSettingData;
            }
        }

        INumericCharNormal INumericCharModel.NumericCharNormalData
        {
            get
            {
                return this.NormalData;
            }
        }

        INumericCharNumericSet INumericCharModel.NumericCharNumericSetData
        {
            get
            {
                return NumericSetingData;
            }
        }

        INumericCharCharSetting INumericCharModel.NumericCharCharSettingData
        {
            get
            {
                return CharSettingData;
            }
        }

        INewFontWithPostion INumericCharModel.FontData
        {
            get { return FontData; }
        }



        INumericCharKeyBoard INumericCharModel.KeyBoardData
        {
            get
            {
                return this.KeyBoardData;
            }
        }

        IControlSettingsData INumericCharModel.ControlSettingsData
        {
            get
            {
                return ControlSettingsData;
            }
        }

        Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph INumericCharModel.DynamicGraphData
        {
            get
            {
                return this.DynamicGraphData;
            }
        }
        #endregion



        /// <summary>
        /// For input parts, builds "[read,write]" followed by the operation-attribute text; for
        /// other parts, builds "[read]" followed by that text. Returns an empty string when
        /// NormalData is null. For example, a numeric-input part whose shared address abbreviates
        /// to A gives "[A,A]" plus its attribute text.
        /// </summary>
        public string GetDisplayName()
        {
            // The services are kept in static fields shared by every instance, and are set from
            // the current project on each call.
            deviceServiceObj = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            addressLabelServiceObj = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
            var sb = new System.Text.StringBuilder();

            if (this.NormalData != null)
            {
                // Numeric-input and char-input parts show both a read slot and a write slot; every
                // other operation attribute takes the else branch.
                if (this.NormalData.OperationAttrib == OperationAttrib.NumericInput || this.NormalData.OperationAttrib == OperationAttrib.CharInput)
                {
                    var address1String = "";
                    // A formula address is shown by its RecipeAddress text, with null becoming
                    // empty text; any other address is abbreviated by AddressHelper using the
                    // device and label services. ReadAddress is dereferenced directly, so it must
                    // be set.
                    if (this.NormalData.ReadAddress.IsFormula)
                    {
                        address1String = this.NormalData.ReadAddress.RecipeAddress ?? "";
                    }
                    else
                    {
                        address1String = AddressHelper.GetAbbreviation(this.NormalData.ReadAddress, deviceServiceObj, addressLabelServiceObj);
                    }
                    string address2String = "";
                    if (this.NormalData.IsReadAndWriteAddressDifferent)
                    {
                        // A missing write address leaves the write part as empty text.
                        if (this.NormalData.WriteAddress != null && this.NormalData.WriteAddress.IsFormula)
                        {
                            address2String = this.NormalData.WriteAddress.RecipeAddress ?? "";
                        }
                        else if (this.NormalData.WriteAddress != null)
                        {
                            address2String = AddressHelper.GetAbbreviation(this.NormalData.WriteAddress, deviceServiceObj, addressLabelServiceObj);
                        }
                    }
                    // When the read and write addresses are the same, the read text fills both
                    // slots.
                    sb.AppendFormat("[{0},{1}]{2}", address1String, this.NormalData.IsReadAndWriteAddressDifferent ? address2String : address1String, ResourceEnumTextConverter.Instance.Convert(this.NormalData.OperationAttrib));
                }
                else
                {
                    var address1String = "";
                    // Same read-address text rule as in the input branch: a formula address uses
                    // its RecipeAddress, and any other address is abbreviated.
                    if (this.NormalData.ReadAddress.IsFormula)
                    {
                        address1String = this.NormalData.ReadAddress.RecipeAddress ?? "";
                    }
                    else
                    {
                        address1String = AddressHelper.GetAbbreviation(this.NormalData.ReadAddress, deviceServiceObj, addressLabelServiceObj);
                    }
                    // Non-input parts show only the read address, followed by the
                    // operation-attribute text.
                    sb.AppendFormat("[{0}]{1}", address1String, ResourceEnumTextConverter.Instance.Convert(this.NormalData.OperationAttrib));
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// For input parts, returns the abbreviated write address when it differs from the read
        /// address, and the read address otherwise. Returns null for other operation attributes or
        /// when NormalData is null. Unlike GetDisplayName, formula addresses are passed straight to
        /// AddressHelper here.
        /// </summary>
        public string GetAddressName()
        {
            deviceServiceObj = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            addressLabelServiceObj = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
            string resultAddressString = null;

            if (this.NormalData != null)
            {
                if (this.NormalData.OperationAttrib == OperationAttrib.NumericInput || this.NormalData.OperationAttrib == OperationAttrib.CharInput)
                {
                        resultAddressString = this.NormalData.IsReadAndWriteAddressDifferent ? AddressHelper.GetAbbreviation(this.NormalData.WriteAddress, deviceServiceObj, addressLabelServiceObj) : AddressHelper.GetAbbreviation(this.NormalData.ReadAddress, deviceServiceObj, addressLabelServiceObj);
                }
            }

            return resultAddressString;
        }
    }
}
