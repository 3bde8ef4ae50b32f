/*
 * Holds one device entry for binding: its name, serial number and a collection of checkable
 * modules. Each setter raises a change notification only when the value differs.
 */
using System.Collections.ObjectModel;
using Torvoto.Model;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public class BoxSearchModel : PropertyChangedBase
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // Returning early when the value is unchanged stops bound views from getting
                // updates for no change.
                if (value == _name) return;
                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        private string _serialNumber;
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                if (value == _serialNumber) return;
                _serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }

        private ObservableCollection<SelectedModule> _modules;
        public ObservableCollection<SelectedModule> Modules
        {
            get { return _modules; }
            set
            {
                // This compares references, so only assigning a different collection notifies;
                // adding or removing items relies on the collection's own change events.
                if(value == _modules) return;
                _modules = value;
                NotifyOfPropertyChange(()=> Modules);
            }
        }
    }
}
