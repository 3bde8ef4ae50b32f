using Caliburn.Micro;

namespace FenviDor.Update.AddIn.Update
{
    /// <summary>
    /// The update information window: the installed and the new version with the changes; its buttons
    /// (UpdateImmediately, SkipThisVersion, RemindMeLater) set UpdateResult and close it.
    /// </summary>
    public class UpdateInformationViewModel : Screen
    {
        public UpdateInformationViewModel(string currentVersion, string newVersion, string changes)
        {
            CurrentVersion = currentVersion;
            NewVersion = newVersion;
            Changes = changes;
            UpdateResult = UpdateResult.RemindMeLater;
        }

        public string CurrentVersion { get; private set; }

        public string NewVersion { get; private set; }

        public string Changes { get; private set; }

        public UpdateResult UpdateResult { get; private set; }

        public void UpdateImmediately()
        {
            Close(UpdateResult.UpdateImmediately);
        }

        public void SkipThisVersion()
        {
            Close(UpdateResult.Skip);
        }

        public void RemindMeLater()
        {
            Close(UpdateResult.RemindMeLater);
        }

        private void Close(UpdateResult result)
        {
            UpdateResult = result;
            TryClose();
        }
    }
}
