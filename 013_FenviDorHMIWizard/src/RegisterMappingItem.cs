/*
 * Holds one source-to-target register pairing plus a start address for data binding. Each setter
 * raises PropertyChanged with its property name, but only when the new value differs from the old
 * one.
 */
using System.ComponentModel;
using FenviDor.Hmi.Device.Configuration;
namespace FenviDor.HMIWizard
{
    public class RegisterMappingItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private int _startAddress;
        public int StartAddress
        {
            get { return _startAddress; }
            set
            {
                // An equal value returns early, so assigning the same address raises no event.
                if (value == _startAddress)
                    return;
                _startAddress = value;
                OnPropertyChanged("StartAddress");
            }
        }
        public IRegister Target
        {
            get { return _target; }
            set
            {
                // == on an interface type compares references, so a distinct but equivalent
                // register object still replaces the old one and raises Target; Source behaves the
                // same way.
                if (value == _target)
                    return;
                _target = value;
                OnPropertyChanged("Target");
            }
        }
        public IRegister Source
        {
            get { return _source; }
            set
            {
                if (value == _source)
                    return;
                _source = value;
                OnPropertyChanged("Source");
            }
        }
        private IRegister _target;
        private IRegister _source;
    }
}
