using FenviDor.Hmi.Window;
using FenviDor.Utility;
using Torvoto;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// A window's settings read from its saved file (HMIWindowInfoDto) without loading the window.
    /// </summary>
    public class WindowSettingsFromFile : WindowSettingsFixed
    {
        public WindowSettingsFromFile(FileName fileName)
        {
            var dto = DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(fileName);
            UniqueId = dto.UniqueId;
            Id = dto.Id;
            Type = dto.Type.FromDto();
            Name = dto.Name;
            UseCustomDescription = dto.UseCustomDescription;
            ConfigFileName = fileName;
            Width = dto.Width;
            Height = dto.Height;
        }
    }
}
