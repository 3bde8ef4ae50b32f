// The text-settings page of the numeric/char element, used by 027's NumericCharViewModel and by the handlers
// of NumericCharCharSettingChangedMessage in NumericCharNormalViewModel and FontViewModel.
using System;
using System.ComponentModel;
using Csla.Core;
using FenviDor.Hmi.Components.Parts.NumericChar.Message;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.NumericChar.CharSet
{
    /// <summary>
    /// Edits the row, character, encoding and browse settings; every change is announced with a
    /// NumericCharCharSettingChangedMessage so the general and font pages follow it.
    /// </summary>
    public sealed class NumericCharCharSettingViewModel : ScreenWithModel<NumericCharCharSettingInfo>
    {
        private OperationAttrib _operationAttrib;

        public NumericCharCharSettingViewModel()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharPart.NumericCharCharSet.Name}");
        }

        /// <summary>
        /// The element's operation mode, set by the owning dialog whenever the general page changes it.
        /// </summary>
        public OperationAttrib OperationAttrib
        {
            get { return _operationAttrib; }
            set
            {
                if (_operationAttrib == value) return;
                _operationAttrib = value;
                NotifyOfPropertyChange(() => OperationAttrib);
            }
        }

        /// <summary>
        /// Re-reads every bound property, for when the model was changed from another page.
        /// </summary>
        public void Notify()
        {
            Refresh();
        }

        protected override void ModelOnPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            EventAggregator?.Publish(new NumericCharCharSettingChangedMessage());
        }

        protected override void ModelOnChildChanged(Object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            EventAggregator?.Publish(new NumericCharCharSettingChangedMessage());
        }
    }
}
