using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Hmi.Window;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// The translation dialog of the International command. It is handed the copies the command made
    /// in a temporary folder (the windows, the alarm and event texts, the text library, the database)
    /// and closes with true when the changes are to be applied: the texts edited here are written into
    /// the copies first, then the command copies the temporary files back into the project; with false
    /// they are deleted.
    /// </summary>
    public class InternationalConfigViewModel : Screen
    {
        private readonly string _databaseFilePath;
        private readonly string _textLibConfigFilePath;

        public InternationalConfigViewModel(string tempFilePath, List<IHmiWindowModel> hmiWindowModels, DataTable alarmAndEventTexts,
            TextLibConfigInfoDto textLibConfigInfo, string databaseFilePath, string[] windowFiles, string textLibConfigFilePath)
        {
            TempFilePath = tempFilePath;
            AlarmAndEventTexts = alarmAndEventTexts;
            _databaseFilePath = databaseFilePath;
            _textLibConfigFilePath = textLibConfigFilePath;
            // The command hands no text library object (its field is never set): the copy's file is read.
            TextLibrary = textLibConfigInfo ?? (File.Exists(textLibConfigFilePath) ? DataContractSerializerHelper.LoadDto<TextLibConfigInfoDto>(textLibConfigFilePath) : null);
            LibraryTexts = TextLibrary?.TextItemInfos == null ? new List<LibraryText>() : TextLibrary.TextItemInfos
                .SelectMany(item => (item.TextStatusInfos ?? new List<TextStatusInfoDto>())
                    .SelectMany(state => (state.LanguageTextInfos ?? new List<LanguageTextInfoDto>()).Select(text => new LibraryText(item.Name, state.SN, text))))
                .ToList();

            DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioSetup.International}");
        }

        /// <summary>The temporary folder that holds the copies.</summary>
        public string TempFilePath { get; }

        /// <summary>The alarm and event rows of the copied database (null when it could not be read); their texts are edited in place.</summary>
        public DataTable AlarmAndEventTexts { get; }

        /// <summary>The copied text library (null when the copy has none).</summary>
        public TextLibConfigInfoDto TextLibrary { get; }

        /// <summary>Each text of the library: item, state and language, its text edited in the library itself.</summary>
        public List<LibraryText> LibraryTexts { get; }

        /// <summary>Writes the edited texts into the copies and closes the dialog with true: the command applies the copies to the project.</summary>
        public void Apply()
        {
            WriteAlarmAndEventTexts();
            if (TextLibrary != null)
            {
                DataContractSerializerHelper.SaveDto(TextLibrary, _textLibConfigFilePath);
            }
            TryClose(true);
        }

        /// <summary>Closes the dialog with false: the command deletes the copies.</summary>
        public void Cancel()
        {
            TryClose(false);
        }

        /// <summary>The edited rows' language texts (LanguageTextA to H) go into the copied database, row by Id.</summary>
        private void WriteAlarmAndEventTexts()
        {
            var edited = AlarmAndEventTexts?.GetChanges(DataRowState.Modified);
            if (edited == null)
            {
                return;
            }
            var texts = edited.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(name => name.StartsWith("LanguageText")).ToList();
            var sql = "UPDATE AlarmAndEventDetailInfo SET " + string.Join(", ", texts.Select(name => name + " = @" + name)) + " WHERE Id = @Id";
            using (var connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = _databaseFilePath }.ConnectionString))
            {
                connection.Open();
                foreach (DataRow row in edited.Rows)
                {
                    using (var command = new SQLiteCommand(sql, connection))
                    {
                        command.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@Id", DbType.Guid, row["Id"]));
                        foreach (var name in texts)
                        {
                            command.Parameters.Add(SQLiteHelper.MakeSQLiteParameter("@" + name, DbType.String, row[name]));
                        }
                        command.ExecuteNonQuery();
                    }
                }
            }
            AlarmAndEventTexts.AcceptChanges();
        }

        /// <summary>One text of the library, for the dialog's grid.</summary>
        public class LibraryText
        {
            private readonly LanguageTextInfoDto _text;

            public LibraryText(string item, int state, LanguageTextInfoDto text)
            {
                Item = item;
                State = state;
                _text = text;
            }

            public string Item { get; }

            public int State { get; }

            public int Language
            {
                get { return _text.LanguageSN; }
            }

            public string Text
            {
                get { return _text.LanguageText; }
                set { _text.LanguageText = value; }
            }
        }
    }
}
