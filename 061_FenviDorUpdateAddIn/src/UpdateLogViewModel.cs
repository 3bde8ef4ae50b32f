using Caliburn.Micro;

namespace FenviDor.Update.AddIn
{
    /// <summary>
    /// The change-log window: the text of the downloaded change log.
    /// </summary>
    public class UpdateLogViewModel : Screen
    {
        public UpdateLogViewModel(string log)
        {
            Log = log;
        }

        public string Log { get; private set; }
    }
}
