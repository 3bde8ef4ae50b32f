namespace ComponentAccessors
{
    using System.Runtime.CompilerServices;

    internal static partial class BindingAccessors
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings2(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel) a).Settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return((global::BuildContexts.BuildContext) a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeFirstStep(object a)
        {
            return((global::DeviceHosting.StudioServiceContainer) a).GetTempStore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeSecondStep(object a)
        {
            return((global::DeviceHosting.StudioServiceContainer) a).GetHmiProjectBuilder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeThirdStep(object a)
        {
            return((global::DeviceHosting.StudioServiceContainer) a).GetAddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeFourthStep(object a)
        {
            return((global::DeviceHosting.StudioServiceContainer) a).GetBuildService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeFifthStep(object a)
        {
            return((global::DeviceHosting.StudioServiceContainer) a).GetTagLibraryUpdater();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ForwardSixArguments(object a, object b, object c, object f, object g, object i)
        {
            return global::ConditionControlBuild.ConditionControlBuilder.BuildEffectiveCondition(a, b, c, f, g, i);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPosition(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel) a).Position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TranslateByVector(object a, global::System.Windows.Vector b)
        {
            return global::RectHelpers.LayoutExtensions.GetBoundsWithOffset(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EndPerformanceLog(object a)
        {
            global::FenviDor.Utility.PerfLog.EndPerfLog((string) a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRecipeControlSettings(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel) a).ControlSettings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::System.Guid CreateNewGuid()
        {
            return global::System.Guid.NewGuid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUniqueId(object a, global::System.Guid b)
        {
            ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).UniqueId = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComment(object a, object b)
        {
            ((global::FenviDor.Components.ComponentBaseDto) a).Comment = (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGraphicsName(object a, object b)
        {
            ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).GraphicsName = (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIconKey(object a, object b)
        {
            ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).IconKey = (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetZIndex(object a, int b)
        {
            ((global::FenviDor.GraphicsDesign.GraphicsBaseDto) a).ZIndex = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComponentId(object a, int b)
        {
            ((global::FenviDor.Components.ComponentBaseDto) a).ComponentId = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlSettingsProperty(object a, object b)
        {
            ((global::FenviDor.Components.Parts.SwitchPart.SwitchInfoDto) a).ControlSettingsProperty = (global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlSettingsProperty(object a)
        {
            return((global::FenviDor.Components.Parts.SwitchPart.SwitchInfoDto) a).ControlSettingsProperty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsEnabled(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsEnabled(object a, bool b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsEnabled = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetPlaySound(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).PlaySound;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPlaySound(object a, bool b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).PlaySound = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::System.Guid GetAudioToPlay(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).AudioToPlay;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAudioToPlay(object a, global::System.Guid b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).AudioToPlay = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.ControlSettingsEnableType GetEnableType(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).EnableType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnableType(object a, global::FenviDor.Components.Parts.ControlSettingsEnableTypeDto b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).EnableType = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsShowDirtyMark(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsShowDirtyMark;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsShowDirtyMark(object a, bool b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsShowDirtyMark = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsHideWhenNotMatch(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsHideWhenNotMatch;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsHideWhenNotMatch(object a, bool b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsHideWhenNotMatch = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVisibilityInfo(object a, object b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).VisibilityInfo = (global::FenviDor.Components.GraphicsVisibilityInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVisibilityInfo(object a)
        {
            return((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).VisibilityInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModelVisibilityInfo(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).VisibilityInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsControlUserLevel(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).IsControlUserLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsControlUserLevel(object a, bool b)
        {
            ((global::FenviDor.Components.GraphicsVisibilityInfoDto) a).IsControlUserLevel = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsControlUserPermission(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).IsControlUserPermission;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsControlUserPermission(object a, bool b)
        {
            ((global::FenviDor.Components.GraphicsVisibilityInfoDto) a).IsControlUserPermission = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsControlLogic(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).IsControlLogic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsControlLogic(object a, bool b)
        {
            ((global::FenviDor.Components.GraphicsVisibilityInfoDto) a).IsControlLogic = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMinEnableLevel(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).MinEnableLevel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMinEnableLevel(object a, int b)
        {
            ((global::FenviDor.Components.GraphicsVisibilityInfoDto) a).MinEnableLevel = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSelectedPermission(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).SelectedPermission;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectedPermission(object a, int b)
        {
            ((global::FenviDor.Components.GraphicsVisibilityInfoDto) a).SelectedPermission = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetConditionCount(object a)
        {
            return((global::System.Collections.Generic.List<global::FenviDor.Hmi.Models.GraphicsConditionSettingModel>) a).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Address.AddressType GetConditionModel(object a)
        {
            return((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).ConditionModel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConditionModel(object a, global::FenviDor.Models.HMI.AddressTypeDto b)
        {
            ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).ConditionModel = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBitAddressInfo(object a)
        {
            return((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).BitAddressInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertAddressModelToDto(object a, object b)
        {
            return((global::FenviDor.Hmi.Models.Address.AddressModel) a).ToDto((global::FenviDor.Hmi.Models.Address.AddressModel) b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBitAddressInfo(object a, object b)
        {
            ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).BitAddressInfo = (global::FenviDor.Models.HMI.AddressInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetWordAddressInfo(object a)
        {
            return((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).WordAddressInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWordAddressInfo(object a, object b)
        {
            ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).WordAddressInfo = (global::FenviDor.Models.HMI.AddressInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsConditionOn(object a)
        {
            return((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).IsConditionOn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsConditionOn(object a, bool b)
        {
            ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).IsConditionOn = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConditionValue(object a, object b)
        {
            ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).ConditionValue = (global::FenviDor.Models.HMI.WordConditionInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConditionValue(object a)
        {
            return((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).ConditionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModelConditionValue(object a)
        {
            return((global::FenviDor.Hmi.Models.GraphicsConditionSettingModel) a).ConditionValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.ComparatorType GetComparatorA(object a)
        {
            return((global::FenviDor.Hmi.Models.WordConditionModel) a).ComparatorA;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Models.HMI.ComparatorTypeDto ConvertComparatorToDto(global::FenviDor.Hmi.ComparatorType a)
        {
            return global::FenviDor.Hmi.ComparatorTypeExtension.ToDto(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComparatorA(object a, global::FenviDor.Models.HMI.ComparatorTypeDto b)
        {
            ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).ComparatorA = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.ComparatorType GetComparatorB(object a)
        {
            return((global::FenviDor.Hmi.Models.WordConditionModel) a).ComparatorB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComparatorB2(object a, global::FenviDor.Models.HMI.ComparatorTypeDto b)
        {
            ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).ComparatorB = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.RelationshipType GetRelationshipAB(object a)
        {
            return((global::FenviDor.Hmi.Models.WordConditionModel) a).RelationshipAB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Models.HMI.RelationshipTypeDto ConvertRelationshipToDto(global::FenviDor.Hmi.RelationshipType a)
        {
            return global::FenviDor.Hmi.RelationshipTypeExtension.ToDto(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRelationshipAB(object a, global::FenviDor.Models.HMI.RelationshipTypeDto b)
        {
            ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).RelationshipAB = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAValue(object a, object b)
        {
            ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).AValue = (global::FenviDor.Models.HMI.NumberInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAValue(object a)
        {
            return((global::FenviDor.Models.HMI.WordConditionInfoDto) a).AValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModelAValue(object a)
        {
            return((global::FenviDor.Hmi.Models.WordConditionModel) a).AValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.NumberType GetNumberType(object a)
        {
            return((global::FenviDor.Hmi.Models.Number.NumberModel) a).Type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Models.HMI.NumberTypeDto ConvertNumberTypeToDto(global::FenviDor.Hmi.NumberType a)
        {
            return global::FenviDor.Hmi.NumberTypeExtension.ToDto(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetNumberType(object a, global::FenviDor.Models.HMI.NumberTypeDto b)
        {
            ((global::FenviDor.Models.HMI.NumberInfoDto) a).Type = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetConstant(object a)
        {
            return((global::FenviDor.Hmi.Models.Number.NumberModel) a).Constant;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetConstant(object a, double b)
        {
            ((global::FenviDor.Models.HMI.NumberInfoDto) a).Constant = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariable(object a)
        {
            return((global::FenviDor.Hmi.Models.Number.NumberModel) a).Variable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertVariableAddressToDto(object a, object b)
        {
            return((global::FenviDor.Hmi.Models.Address.AddressModel) a).ToDto((global::FenviDor.Hmi.Models.Address.AddressModel) b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariable(object a, object b)
        {
            ((global::FenviDor.Models.HMI.NumberInfoDto) a).Variable = (global::FenviDor.Models.HMI.AddressInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEnable(object a)
        {
            return((global::FenviDor.Hmi.Models.Number.NumberModel) a).Enable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnable(object a, bool b)
        {
            ((global::FenviDor.Models.HMI.NumberInfoDto) a).Enable = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBValue(object a, object b)
        {
            ((global::FenviDor.Models.HMI.WordConditionInfoDto) a).BValue = (global::FenviDor.Models.HMI.NumberInfoDto) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBValue(object a)
        {
            return((global::FenviDor.Models.HMI.WordConditionInfoDto) a).BValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModelBValue(object a)
        {
            return((global::FenviDor.Hmi.Models.WordConditionModel) a).BValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVersion(object a, int b)
        {
            ((global::FenviDor.Models.HMI.GraphicsVisibilityConditionInfoDto) a).Version = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetEnabled(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.GraphicsVisibilityModel) a).Enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEnabled(object a, bool b)
        {
            ((global::FenviDor.Components.GraphicsVisibilityInfoDto) a).Enabled = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsAutoPopupPasswordWindow(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsAutoPopupPasswordWindow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsAutoPopupPasswordWindow(object a, bool b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsAutoPopupPasswordWindow = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetMinPressTime(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).MinPressTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMinPressTime(object a, uint b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).MinPressTime = b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsConfirmBeforeOperation(object a)
        {
            return((global::FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel) a).IsConfirmBeforeOperation;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetIsConfirmBeforeOperation(object a, bool b)
        {
            ((global::FenviDor.Components.Parts.ControlSettingsPropertyInfoDto) a).IsConfirmBeforeOperation = b;
        }
    }
}
