/*
 * Edits the normal settings of a switch-change component. The constructor prepares the key-mapping
 * list and the key window ids before it stores the model. While the view is open, the model's
 * PropertyChanged event is observed so that HelpContextKey is re-announced whenever the switch
 * type changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using FenviDor.Components.DataSource;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components;
using ICSharpCode.Core;
using FenviDor.View;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    public class SwitchChangeNormalViewModel : ScreenBase<SwitchChangeNormalInfo>
    {
        public string MapkeyHidden
        {
            get { return _mapkeyHidden; }
            set
            {
                _mapkeyHidden = value;
                NotifyOfPropertyChange(() => MapkeyHidden);
            }
        }

        public Collection<KeyInfo> Keys
        {
            get;
            set;
        }

        public NumericCharKeySettingKeyWindowIdCollection KeyWindowIdCollection
        {
            get;
            set;
        }

        string _mapkeyHidden;

        public SwitchChangeNormalViewModel(SwitchChangeNormalInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchChangePart.NormalName}");
            AdjustKeys();
            Model = info;
        }

        /// <summary>
        /// 调整按键映射数据
        /// </summary>
        void AdjustKeys()
        {
            // Only the first key whose Id is 0 is removed; the break also leaves the foreach
            // before its enumerator sees the changed collection, which would otherwise fail.
            Keys = KeysSource.Keys;
            foreach (KeyInfo info in Keys)
            {
                if (info.Id == 0)
                {
                    Keys.Remove(info);
                    break;
                }
            }
            // The values match Visibility names, so an empty key list hides the key-mapping area.
            MapkeyHidden = Keys.Count > 0 ? "Visible" : "Hidden";
            KeyWindowIdCollection = NumericCharKeySettingKeyWindowIdCollection.Fetch();
        }

        protected override object CreateView()
        {
            return new SwitchChangeNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is attached only while the view is open and detached in OnViewClosed, so
            // a closed view model no longer reacts to model changes.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a switch-type change matters here, because it is the one input HelpContextKey
            // reads.
            if (e.PropertyName == SwitchChangeNormalInfo.SwitchChangeTypeProperty.Name)
            {
                NotifyOfPropertyChange(() => HelpContextKey);
            }
        }

        public string HelpContextKey
        {
            get
            {
                // Bit and Word each get their own help key; any other type yields null.
                switch (Model.SwitchChangeType)
                {
                    case SwitchChangeType.Bit:
                        return "BitToggleButton";
                    case SwitchChangeType.Word:
                        return "WordToggleButton";
                    default:
                        return null;
                }
            }
        }
    }
}
