using System;
using System.IO;
using FenviDor.Hmi.Macro;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.Macro
{
    /// <summary>
    /// The user's macro editor choice (normal or AI), kept across sessions in the user's
    /// settings folder; the menu commands check the entry of the stored choice.
    /// </summary>
    [Serializable]
    public class MacroEditorSettingInfo
    {
        static MacroEditorSettingInfo instance;

        /// <summary>Where the choice is saved (in the host's settings folder).</summary>
        internal static string FilePath = Path.Combine(PropertyService.ConfigDirectory, "MacroEditorSetting.xml");

        /// <summary>The editor chosen last; the normal editor until one is chosen.</summary>
        public MacroEditorType LastEditorType { get; set; } = MacroEditorType.Normal;

        /// <summary>Raised by <see cref="RaiseEditorTypeChanged"/> after the choice changed.</summary>
        public static event EventHandler EditorTypeChanged;

        /// <summary>The setting read from <see cref="FilePath"/> on first use.</summary>
        public static MacroEditorSettingInfo Instance
        {
            get { return instance ?? (instance = Load()); }
        }

        /// <summary>Tells the listeners (the menu check marks) that the editor choice changed.</summary>
        public static void RaiseEditorTypeChanged()
        {
            var handler = EditorTypeChanged;
            if (handler != null)
                handler(Instance, EventArgs.Empty);
        }

        /// <summary>Writes the setting to <see cref="FilePath"/>.</summary>
        public void Save()
        {
            var directory = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            XMLConvertUtil.SerializeToFile(this, FilePath);
        }

        /// <summary>Reads the setting from <see cref="FilePath"/>; a missing or unreadable file gives the default.</summary>
        internal static MacroEditorSettingInfo Load()
        {
            try
            {
                if (File.Exists(FilePath))
                    return (MacroEditorSettingInfo)XMLConvertUtil.Deserialize(typeof(MacroEditorSettingInfo), File.ReadAllText(FilePath));
            }
            catch (InvalidOperationException ex)
            {
                LoggingService.Warn("MacroEditorSetting unreadable: " + ex.Message);
            }
            return new MacroEditorSettingInfo();
        }
    }
}
