/*
 * A view and screen model for communication settings. The screen model wraps a
 * CommunicationSettingInfo as its Model, takes its title from a resource string and creates the
 * view on request. The view answers locating requests by mapping two frames to its condition check
 * box and to its nested visibility condition control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Parts
{
	/// <summary> CommunicationSettingsView </summary>
    public partial class CommunicationSettingsView : UserControl ,ILocator
    {
        public CommunicationSettingsView()
        {
            InitializeComponent();
        }


        #region Implementation of ILocator

        /// <summary>
        /// Both frames map to elements named in the XAML. Resolution waits for the view to load
        /// through LocatingHelper, and the arguments are passed on without checks.
        /// </summary>
        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token,
            Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                      {
                              { DisplaySettingLocationTable.ConditionOfDisplay, CkbCondition },
                              { DisplaySettingLocationTable.GraphicsVisibilityCondition, GraphicsVisibilityCondition },
                      }
            );
        }

        #endregion

    }


    public class CommunicationSettingsViewModel : ScreenBase<CommunicationSettingInfo>
    {

        public CommunicationSettingsViewModel(CommunicationSettingInfo info)
        {
            // The title comes from StringParser resolving a ${res:...} resource key.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.CommunicationSettings}");
            Model = info;
        }


        /// <summary>
        /// Each call builds a new view instance.
        /// </summary>
        protected override object CreateView()
        {
            return new CommunicationSettingsView();
        }

        #region IHelpContext Members

        /// <summary>
        /// A fixed key used to find the help context for this screen.
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                return "CommunicationSettings";
            }
        }

        #endregion

    }



}
