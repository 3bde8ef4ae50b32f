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
            AlarmAndEventTexts = alarmAndEventTexts;

            DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioSetup.International}");
        }

        /// <summary>The temporary folder that holds the copies.</summary>
        public string TempFilePath { get; }

        /// <summary>The alarm and event rows of the copied database (null when it could not be read).</summary>
        public DataTable AlarmAndEventTexts { get; }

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
