/*
 * A dialog view model for four clear-record flags. The constructor loads the flags from a settings
 * file under the current project directory and shows them as bindable properties. OK writes them
 * back to that file and closes with a true result, while Cancel closes with false and writes
 * nothing. One settings instance is shared by the constructor and OK, and the file path is rebuilt
 * from the current project each time.
 */
using Caliburn.Micro;
using Torvoto.Services;
using FenviDor.Services;
using FenviDor.Project;
using System.IO;
using System.Linq.Expressions;

namespace FenviDor.Build.Views
{
    public class ClearRecordViewModel:Screen
    {
        /// <summary>
        /// Created and loaded in the constructor, then updated and saved by OK.
        /// </summary>
        ClearRecordSettings clearRecordSettings;
        bool isClearRw;
        bool isClearRecipe;
        bool isClearHistoryData;
        bool isClearSpecialReg;
        public bool IsClearRw
        {
            get { return isClearRw; }
            set
            {
                // Returning early on an unchanged value skips the change notification, so bindings
                // are not refreshed for assignments that change nothing.
                if (value == isClearRw)
                {
                    return;
                }


                isClearRw = value;

                NotifyOfPropertyChange(() => IsClearRw);
            }
        }
        public bool IsClearRecipe
        {
            get { return isClearRecipe; }
            set
            {
                if (value == isClearRecipe)
                {
                    return;
                }


                isClearRecipe = value;
                NotifyOfPropertyChange(() => IsClearRecipe);
            }
        }
        public bool IsClearHistoryData
        {
            get { return isClearHistoryData; }
            set
            {
                if (value == isClearHistoryData)
                {
                    return;
                }

                isClearHistoryData = value;
                NotifyOfPropertyChange(() => IsClearHistoryData);
            }
        }
        public bool IsClearSpecialReg
        {
            get { return isClearSpecialReg; }
            set
            {
                if (value == isClearSpecialReg)
                {
                    return;
                }

                isClearSpecialReg = value;
                NotifyOfPropertyChange(() => IsClearSpecialReg);
            }
        }
        public ClearRecordViewModel()
        {
            // The title is looked up from a resource key through the string parser, not set from a
            // literal.
            DisplayName = Fs.StringParser.Parse("${res:ClearRecord}");
            
            clearRecordSettings = new ClearRecordSettings();

            // Loading must come before the flags are copied below; if CurrentProject is null, the
            // constructor throws here.
            clearRecordSettings.Load(Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, ClearRecordSettings.RelativeConfigFileName));

            
            // Assigning through the setters raises a notification only where the loaded value
            // differs from the default false.
            IsClearRw = clearRecordSettings.IsClearRw;
            IsClearRecipe = clearRecordSettings.IsClearRecipe;
            IsClearHistoryData = clearRecordSettings.IsClearHistoryData;
            IsClearSpecialReg = clearRecordSettings.IsClearSpecialReg;
        }
        /// <summary>
        /// Always builds a new view instance instead of relying on view location.
        /// </summary>
        public override object GetView(object context = null)
        {
            return new ClearRecordView();
        }

        public void OK()
        {
            // The flags are copied into the settings object before Save, so the file gets the
            // values currently shown in the dialog.
            clearRecordSettings.IsClearRw = IsClearRw;
            clearRecordSettings.IsClearRecipe = IsClearRecipe;
            clearRecordSettings.IsClearHistoryData = IsClearHistoryData;
            clearRecordSettings.IsClearSpecialReg = IsClearSpecialReg;
            
            // The path is worked out again here, so if the current project has changed since
            // construction, the save goes to a different directory than the load came from.
            clearRecordSettings.Save(Path.Combine((string)FsProjectService.CurrentProject.ProjectDirectory, ClearRecordSettings.RelativeConfigFileName));
            
            // A true result lets the code that opened the dialog tell OK apart from Cancel.
            TryClose(true);
        }
        public void Cancel()
        {
            // Closes without saving, so the settings file keeps its previous contents.
            TryClose(false);
        }
    }
}
