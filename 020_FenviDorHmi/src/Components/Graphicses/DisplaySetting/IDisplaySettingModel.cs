using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;

namespace FenviDor.Hmi.Components.Graphicses.DisplaySetting
{
    /// <summary>
    /// The display settings of a drawn component: when it is shown (VisibilityType, and the
    /// condition in VisibilityInfo when it is shown by condition).
    /// </summary>
    public interface IDisplaySettingModel : IVisiblitySettingModel
    {
    }
}
