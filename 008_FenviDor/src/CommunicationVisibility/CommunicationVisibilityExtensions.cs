/*
 * Turns a communication setting into a visibility model, or into null when the setting imposes no
 * condition. Each method casts the untyped setting to its own concrete type. It then passes the
 * same four services unchanged to a ModelFactory call.
 */
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using tktpjXm88NteUZhvWOf;

namespace CommunicationVisibility
{
    internal static class CommunicationVisibilityExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static z1uWMUJXRiT1yG8e0Hd.VisibilityModel CreateVisibleCommunicationModel(this object setting, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            // Any object of another type throws InvalidCastException here.
            var a = (CommunicationSettingModel)setting;
            // Only a type other than None builds a model from VisibilityInfo. None yields null, so
            // callers must handle a null result.
            if (a.VisibilityType != FenviDor.Hmi.Components.Graphicses.VisibilityType.None)
            {
                return (z1uWMUJXRiT1yG8e0Hd.VisibilityModel)(ModelFactory.UlJ7wAd8OV(a.VisibilityInfo, channelService, deviceService, addressLabelService, licenseService));
            }

            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static z1uWMUJXRiT1yG8e0Hd.VisibilityModel CreateConditionControlModel(this object setting, object channelService, object deviceService, object addressLabelService, object licenseService)
        {
            // Expects CommunicationSettingData, a different type from the method above, and tests
            // its ConditionControl rather than a VisibilityType.
            var a = (CommunicationSettingData)setting;
            // EffectiveType.Always gives null. Any other effective type builds the model from
            // EffectiveCondition.
            if (a.ConditionControl.EffectiveType != EffectiveType.Always)
            {
                return (z1uWMUJXRiT1yG8e0Hd.VisibilityModel)(ModelFactory.dE37ajUUux(a.ConditionControl.EffectiveCondition, channelService, deviceService, addressLabelService, licenseService));
            }
            return null;
        }
    }
}
