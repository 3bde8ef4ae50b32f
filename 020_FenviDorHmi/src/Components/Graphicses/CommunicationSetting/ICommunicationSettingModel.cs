using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;

namespace FenviDor.Hmi.Components.Graphicses.CommunicationSetting
{
    /// <summary>
    /// The communication settings of a part: when the part talks to its device, shown through the
    /// same visibility setting as the display settings.
    /// </summary>
    public interface ICommunicationSettingModel : IVisiblitySettingModel
    {
    }
}
