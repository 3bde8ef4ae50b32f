/*
 * Dialog view model for editing a SwitchFormulaTransferInfo, which holds a source formula address,
 * a target formula address and a transfer direction. The constructor loads the action types and
 * the formula list, fills any empty address with the first formula's key, and turns the stored
 * keys into selected indices. While the view is open it listens to the model, so a change to
 * either address refreshes the matching word-count text. That text is looked up through the
 * HMI.GetFormulaById service. OpenFormulaLib lets the user create or open a formula, then reloads
 * the list and re-syncs the indices.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using Csla;
using Csla.Xaml;
using FenviDor.Services;
using FenviDor.View;
using FenviDor.Components.DataSource;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.HMI.Formula;
using FormulaCollection = FenviDor.Components.DataSource.FormulaCollection;
using ICSharpCode.Core;
using Torvoto.Core;
using System.Windows.Controls;
using System.Windows;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class SwitchFormulaTransferViewModel : DialogScreenBase<SwitchFormulaTransferInfo>
    {
        /// <summary>
        /// Backing fields for the two selected-index properties. They stay 0 until
        /// UpdateSelectedIndex finds a matching key.
        /// </summary>
        private int _formulaSourceAddressSelectedIndex;
        private int _formulaAddressSelectedIndex;
        public SwitchActionTypeCollection SwitchActionTypeCollection { get; private set; }
        public FormulaCollection FormulaCollection { get; set; }

        public SwitchFormulaTransferViewModel(SwitchFormulaTransferInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchPropertyView.SwitchFormulaTransfer}");
            SwitchActionTypeCollection = SwitchActionTypeCollection.Fetch();
            FormulaCollection = FormulaCollection.Fetch();
            Model = model;

            // Only an empty address is defaulted; an address already in the model is kept as it
            // is. Example: formulas keyed A and B with an empty source address give source A, and
            // later index 0.
            if (Model.FormulaSourceAddress == Guid.Empty && FormulaCollection.Count > 0 && FormulaCollection != null)
            {
                Model.FormulaSourceAddress = FormulaCollection.FirstOrDefault().Key;
            }

            if (Model.FormulaAddress == Guid.Empty && FormulaCollection.Count > 0 && FormulaCollection != null)
            {
                Model.FormulaAddress = FormulaCollection.FirstOrDefault().Key;
            }

            UpdateSelectedIndex();
        }

        /// <summary>
        /// Raised only between OnViewOpened and OnViewClosed. It maps a change of each address
        /// property to the word-count property derived from it, so that count is read again.
        /// </summary>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SwitchFormulaTransferInfo.FormulaSourceAddressProperty.Name)
            {
                NotifyOfPropertyChange(() => FormulaSourceAddressWordCount);
            }

            if (e.PropertyName == SwitchFormulaTransferInfo.FormulaAddressProperty.Name)
            {
                NotifyOfPropertyChange(() => FormulaAddressWordCount);
            }
        }

        protected override object CreateView()
        {
            return new SwitchFormulaTransferView();
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Expects the view's direct parent to be a Window, which is made fixed-size and kept
            // off the taskbar.
            var window = (view as UserControl).Parent as System.Windows.Window;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribing here and unsubscribing in OnViewClosed limits the handler to the time
            // the dialog is open.
            Model.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
        }
        /// <summary>
        /// With no formulas, the user is sent to create one. Otherwise the formula used by the
        /// current direction is opened: the source when sending to the PLC, the target when reading
        /// from it. Any other direction opens nothing but still refreshes.
        /// </summary>
        public void OpenFormulaLib()
        {
            if (FormulaCollection.Count == 0)
            {
                AppService.Invoke<FormulaInfo>("HMI.CreateFormula");
            }
            else if (Model.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC)
            {
                AppService.Invoke<FormulaInfo>("HMI.OpenFormula", Model.FormulaSourceAddress);
            }
            else if (Model.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
            {
                AppService.Invoke<FormulaInfo>("HMI.OpenFormula", Model.FormulaAddress);
            }
            // The list is fetched again because the invoked command may have added or changed
            // formulas. The new collection is announced so bindings pick it up.
            FormulaCollection = FormulaCollection.Fetch();
            NotifyOfPropertyChange(() => FormulaCollection);
            NotifyOfPropertyChange(() => FormulaSourceAddressWordCount);

            Model.SetContent();
            
            // Indices are recomputed last, against the reloaded list, since the stored keys may
            // now sit at other positions.
            UpdateSelectedIndex();
        }

        /// <summary>
        /// Finds the first position of each stored key in FormulaCollection. If a key is absent or
        /// the list is empty, the previous index is left unchanged. Example: with list [A, B, C]
        /// and FormulaAddress C, FormulaAddressSelectedIndex becomes 2.
        /// </summary>
        private void UpdateSelectedIndex()
        {
            for (int i = 0; i < FormulaCollection.Count; i++)
            {
                if (FormulaCollection[i].Key == Model.FormulaAddress)
                {
                    FormulaAddressSelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < FormulaCollection.Count; i++)
            {
                if (FormulaCollection[i].Key == Model.FormulaSourceAddress)
                {
                    FormulaSourceAddressSelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs the service lookup on every read and returns NormalInfo.FormulaLength as text. It
        /// returns an empty string when no address is set or no formula is found.
        /// </summary>
        public string FormulaSourceAddressWordCount
        {
            get
            {
                if (Model.FormulaSourceAddress != Guid.Empty)
                {
                    FormulaInfo formula = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", Model.FormulaSourceAddress);
                    if (formula != null)
                    {
                        return formula.NormalInfo.FormulaLength.ToString();
                    }
                    return string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Same lookup as the source word count, for the target formula address.
        /// </summary>
        public string FormulaAddressWordCount
        {
            get
            {
                if (Model.FormulaAddress != Guid.Empty)
                {
                    FormulaInfo formula = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", Model.FormulaAddress);
                    if (formula != null)
                    {
                        return formula.NormalInfo.FormulaLength.ToString();
                    }
                    return string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Both index setters notify on every assignment, even an unchanged value, so bound
        /// controls follow each update made by UpdateSelectedIndex.
        /// </summary>
        public int FormulaSourceAddressSelectedIndex
        {
            get
            {
                return _formulaSourceAddressSelectedIndex;
            }
            set
            {
                _formulaSourceAddressSelectedIndex = value;
                NotifyOfPropertyChange(() => FormulaSourceAddressSelectedIndex);
            }
        }
        public int FormulaAddressSelectedIndex
        {
            get
            {
                return _formulaAddressSelectedIndex;
            }
            set
            {
                _formulaAddressSelectedIndex = value;
                NotifyOfPropertyChange(() => FormulaAddressSelectedIndex);
            }
        }
        public string HelpContextKey
        {
            get
            {
                return "RecipeTransferSwitch";
            }
        }
        /// <summary>
        /// OK is enabled only while the model passes its own CSLA rules (IsSelfValid).
        /// </summary>
        public override bool CanOK
        {
            get
            {
                return Model.IsSelfValid;
            }
        }
    }
}
