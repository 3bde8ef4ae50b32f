/*
 * Keeps the default keyboard window ids for number editing and text editing, loaded from an XML
 * file under the project directory when the object is built. GetKeyboardWindowId and
 * SetAsDefaultKeyboard read and change only the in-memory DTO. Nothing reaches disk until Save
 * writes the whole DTO back to the same file.
 */
using System.IO;
using static FenviDor.Hmi.IdentifierConstraint;
using FenviDor.Utility;

namespace FenviDor.Components.Parts
{
    public class DefaultKeyboardSettings : IDefaultKeyboardSettings
    {
        private readonly string _settingsFileName;
        private readonly DefaultKeyboardSettingsDto _settings;

        public DefaultKeyboardSettings(string projectDirectory)
        {
            // The path is fixed relative to projectDirectory, and Save writes to this same path.
            _settingsFileName = Path.Combine(projectDirectory, @"Settings\DefaultKeyboardSettings.xml");
            _settings = ReadFromFile(_settingsFileName);
        }

        public System.Guid GetKeyboardWindowId(bool isNumberEdit)
        {
            if (isNumberEdit)
            {
                return _settings.NumberEditWindowId;
            }
            return _settings.TextEditWindowId;
        }

        public void SetAsDefaultKeyboard(bool isNumberEdit, System.Guid windowId)
        {
            Windows.CheckIdArgument(windowId, "windowId");

            if (isNumberEdit)
            {
                _settings.NumberEditWindowId = windowId;
            }
            else
            {
                _settings.TextEditWindowId = windowId;
            }
        }

        public void Save()
        {
            DataContractSerializerHelper.SaveDto(_settings, _settingsFileName);
        }

        /// <summary>
        /// A missing file is not an error; a fresh DTO with its own default ids is used instead.
        /// </summary>
        private static DefaultKeyboardSettingsDto ReadFromFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                return DataContractSerializerHelper.LoadDto<DefaultKeyboardSettingsDto>(fileName);
            }
            return new DefaultKeyboardSettingsDto();
        }
    }
}
