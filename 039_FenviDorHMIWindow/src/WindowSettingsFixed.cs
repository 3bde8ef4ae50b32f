using System;
using System.ComponentModel;
using Torvoto;
using FenviDor.Hmi.Window;
using FenviDor.Utility;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// A window's settings copied out of its model or its file, so the window manager's lists keep no
    /// reference to a closed editor. ChangeId writes the new number into the window's file.
    /// </summary>
    public class WindowSettingsFixed : IWindowSettings
    {
        public WindowSettingsFixed(IWindowSettings settings)
        {
            if (settings == null) throw new ArgumentNullException("settings");
            UniqueId = settings.UniqueId;
            Id = settings.Id;
            Type = settings.Type;
            Name = settings.Name;
            UseCustomDescription = settings.UseCustomDescription;
            ConfigFileName = settings.ConfigFileName;
            Width = settings.Width;
            Height = settings.Height;
        }

        protected WindowSettingsFixed()
        {
        }

        public Guid UniqueId { get; protected set; }

        public int Id { get; protected set; }

        public WindowType Type { get; protected set; }

        public string Name { get; protected set; }

        public bool UseCustomDescription { get; protected set; }

        public FileName ConfigFileName { get; protected set; }

        public int Width { get; protected set; }

        public int Height { get; protected set; }

        /// <summary>
        /// The window is closed when this is called, so its file is the one copy to change.
        /// </summary>
        public void ChangeId(int id)
        {
            var dto = DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(ConfigFileName);
            dto.Id = id;
            DataContractSerializerHelper.SaveDto(dto, ConfigFileName);
            Id = id;
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("Id"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
