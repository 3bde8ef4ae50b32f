/*
 * View model for the character-address dialog over a CharAddressInfo model, with undo handling on.
 * While its view is open it watches the model's property changes and recomputes CanOK from the
 * address's own validity. OK refreshes the abbreviation and closes with a true result.
 */
using System;
using FenviDor.Models.HMI;
using FenviDor.View;
using FenviDor.Hmi.Services;
using System.ComponentModel;
using FenviDor.Hmi;
using FenviDor.Services.Fs;
using System.Windows;

namespace FenviDor.HMI.Controls
{
    public class CharAddressViewModel : ScreenBase<CharAddressInfo>
    {
        private bool _canOK;

        public CharAddressViewModel([Torvoto.Annotations.NotNull]CharAddressInfo model)
        {
            this.HandleUndo = true;
            this.Model = model ?? throw new ArgumentNullException("model");
            this.DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.Controls.CharAddress}");
        }

        public bool CanOK
        {
            get
            {
                // With the CheckConductorSavable debug option off, OK is always enabled and the
                // stored flag is ignored.
                if (!HmiServices.DebugOptions.CheckConductorSavable)
                    return true;
                return this._canOK;
            }
            set
            {
                this._canOK = value;
                this.NotifyOfPropertyChange(() => this.CanOK);
            }
        }

        public void OK()
        {
            Model.AddressInfo.UpdateAbbreviation();
            this.TryClose(true);
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            this.Model.PropertyChanged += new PropertyChangedEventHandler(this.Model_PropertyChanged);
        }

        /// <summary>
        /// Any model property change, whatever its name, re-reads IsSelfValid. With the check on,
        /// _canOK starts false, so OK stays disabled until the first change after opening.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.CanOK = this.Model.AddressInfo.IsSelfValid;
        }

        protected override void OnViewClosed()
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // handler that OnViewOpened added.
            this.Model.PropertyChanged -= new PropertyChangedEventHandler(this.Model_PropertyChanged);
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            return new CharAddressView(); ;
        }
    }
}
