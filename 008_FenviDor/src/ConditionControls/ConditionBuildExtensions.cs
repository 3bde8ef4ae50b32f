/*
 * Turns display setting models into condition results, but only when the model asks for one. The
 * visibility path builds from the visibility info unless the visibility type is None. The
 * effective path reads the condition control from the settings and builds from its effective
 * condition unless the effective type is Immutable. Both paths return null when nothing applies,
 * so callers can store the result directly. Values arrive as object and are cast to their concrete
 * model types inside one-line accessors, so a wrong model type surfaces as an InvalidCastException
 * at that cast.
 */
using System.Runtime.CompilerServices;

namespace ConditionControls
{
	internal static class ConditionBuildExtensions
	{
		/// <summary>
		/// Layout, style, anchor and bounds are passed unchanged to the factory. A None visibility
		/// type yields null instead of a result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ConditionModels.ConditionResult BuildIfVisible(this  object  displaySetting, object layout, object style, object anchor, object bounds)
		{
			if( GetVisibilityType(displaySetting) != FenviDor.Hmi.Components.Graphicses.VisibilityType.None )
			{
				// The factory returns object, so this cast to ConditionResult throws if the
				// factory produces anything else.
				return (ConditionModels.ConditionResult)BuildVisibility(GetVisibilityInfo(displaySetting), layout, style, anchor, bounds);
			}
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ConditionModels.ConditionResult BuildIfEffective(this  object  settings, object layout, object style, object anchor, object bounds)
		{
			// Immutable means no condition object is built. Any other effective type builds one
			// from the control's effective condition.
			if( GetEffectiveType(GetConditionControl(settings)) != FenviDor.Hmi.ConditionControl.EffectiveType.Immutable )
			{
				return (ConditionModels.ConditionResult)BuildEffectiveCondition(GetEffectiveCondition(GetConditionControl(settings)), layout, style, anchor, bounds);
			}
			return null;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static FenviDor.Hmi.Components.Graphicses.VisibilityType GetVisibilityType(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)model).VisibilityType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetVisibilityInfo(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting.DisplaySettingModel)model).VisibilityInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  BuildVisibility(  object  model, object layout, object style, object anchor, object bounds)
		{
			return ConditionHelpers.ComponentFactory.CreateVisibility(model, layout, style, anchor, bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetConditionControl(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)model).ConditionControl;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static FenviDor.Hmi.ConditionControl.EffectiveType GetEffectiveType(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.ConditionControlData)model).EffectiveType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetEffectiveCondition(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Common.ConditionControl.ConditionControlData)model).EffectiveCondition;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  BuildEffectiveCondition(  object  model, object layout, object style, object anchor, object bounds)
		{
			return ConditionHelpers.ComponentFactory.CreateEffectiveCondition(model, layout, style, anchor, bounds);
		}
	}
}
