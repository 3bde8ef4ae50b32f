using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.View;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The keyboard tab of CommunicationSettingViewModel, made from the project's KeyboardInfo, with
    /// KeyboardSettingView's Reset default button; it has the form of the printer tab beside it.
    /// </summary>
    public class KeyboardSettingViewModel : ScreenBase<KeyboardInfo>
    {
        public KeyboardSettingViewModel(KeyboardInfo model)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.Keyboard}");
            Model = model;
            // The keys on offer follow the chosen keyboard.
            model.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == KeyboardInfo.KeyboardIDProperty.Name)
                {
                    NotifyOfPropertyChange(() => Keys);
                }
            };
        }

        /// <summary>
        /// The keys of the chosen keyboard, offered for each of its six mapped keys; none when the
        /// keyboard has no configuration or its file lists no keys.
        /// </summary>
        public IList<KeyInfo> Keys
        {
            get
            {
                var config = Model.KeyboardConfigs.FirstOrDefault(t => t.ID == Model.KeyboardID);
                return config == null || config.KeyConfigSettings.Count == 0 ? new KeyInfo[0] : config.GetKeyConfigSettings();
            }
        }

        /// <summary>
        /// Puts back the line settings of the chosen keyboard's configuration; nothing changes when
        /// the keyboard has none.
        /// </summary>
        public void ResetDefault()
        {
            var config = Model.KeyboardConfigs.FirstOrDefault(t => t.ID == Model.KeyboardID);
            if (config == null)
            {
                return;
            }
            Model.WorkMode = config.WorkMode;
            Model.Baud = config.Baud;
            Model.DataBits = config.DataBits;
            Model.StopBits = config.StopBits;
            Model.Parity = config.ParityType;
        }

        protected override object CreateView()
        {
            return new KeyboardSettingView();
        }

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return TaskExtensions.FromResult();
        }
    }
}
