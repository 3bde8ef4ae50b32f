using System.Collections.ObjectModel;
using Caliburn.Micro;

namespace FenviDor.Project
{
    /// <summary>
    /// Asks whether to save the open windows with changes before the project closes: Save closes
    /// with true, Don't save with false, Cancel leaves DialogResult null (the project stays open).
    /// </summary>
    public class SaveViewContentViewModel : Screen
    {
        /// <summary>The titles of the windows with unsaved changes.</summary>
        public ObservableCollection<string> DataModel { get; set; }

        public bool? DialogResult { get; private set; }

        public override object GetView(object context = null)
        {
            return base.GetView(context) ?? new SaveViewContentView();
        }

        public void Save()
        {
            DialogResult = true;
            TryClose(true);
        }

        public void DontSave()
        {
            DialogResult = false;
            TryClose(false);
        }

        public void Cancel()
        {
            DialogResult = null;
            TryClose(false);
        }
    }
}
