using System.Collections.Generic;
using System.Data;
using Caliburn.Micro;
using FenviDor.Hmi.Window;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// The translation dialog of the International command. It is handed the copies the command made
    /// in a temporary folder (the windows, the alarm and event texts, the text library, the database)
    /// and closes with true when the changes are to be applied: the command then copies the
    /// temporary files back into the project; with false they are deleted.
    /// </summary>
    public class InternationalConfigViewModel : Screen
    {
        public InternationalConfigViewModel(string tempFilePath, List<IHmiWindowModel> hmiWindowModels, DataTable alarmAndEventTexts,
            TextLibConfigInfoDto textLibConfigInfo, string databaseFilePath, string[] windowFiles, string textLibConfigFilePath)
        {
            TempFilePath = tempFilePath;
            HmiWindowModels = hmiWindowModels ?? new List<IHmiWindowModel>();
            AlarmAndEventTexts = alarmAndEventTexts;
            TextLibConfigInfo = textLibConfigInfo;
            DatabaseFilePath = databaseFilePath;
            WindowFiles = windowFiles ?? new string[0];
            TextLibConfigFilePath = textLibConfigFilePath;

            DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioSetup.International}");
        }

        /// <summary>The temporary folder that holds the copies.</summary>
        public string TempFilePath { get; }

        /// <summary>The windows loaded from the copied window files.</summary>
        public List<IHmiWindowModel> HmiWindowModels { get; }

        /// <summary>The alarm and event rows of the copied database (null when it could not be read).</summary>
        public DataTable AlarmAndEventTexts { get; }

        public TextLibConfigInfoDto TextLibConfigInfo { get; }

        /// <summary>The copied database file.</summary>
        public string DatabaseFilePath { get; }

        /// <summary>The copied window files.</summary>
        public string[] WindowFiles { get; }

        /// <summary>The copied text library file.</summary>
        public string TextLibConfigFilePath { get; }

        /// <summary>Closes the dialog with true: the command applies the copies to the project.</summary>
        public void Apply()
        {
            TryClose(true);
        }

        /// <summary>Closes the dialog with false: the command deletes the copies.</summary>
        public void Cancel()
        {
            TryClose(false);
        }
    }
}
