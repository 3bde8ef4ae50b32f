/*
 * Code-behind for the global configuration view: it builds the XAML-defined controls and, as an
 * ILocator, tells the locating system which control stands for each entry of
 * GlobalConfigLocationTable, so that a location frame can be resolved to a concrete element on
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.HMI
{
    public partial class GlobalConfigView : ILocator
    {



        public GlobalConfigView()
        {
            InitializeComponent();
        }


        #region Implementation of ILocator

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The map is passed to LocateOnViewLoaded as a factory lambda, together with this
            // view, so the named fields are read only when that method invokes it. The
            // ScreensaverWindow entry maps to the control named comboBox.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.InitWindow, this.InitWindow},
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.InitMacro, this.InitMacro},
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.HomeWindowId, this.HomeWindow},
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.ScreensaverWindow, this.comboBox},
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.ClockAddress, this.ClockAddress},
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.BuzzerAddress, this.BuzzerAddress},
                    {FenviDor.Hmi.Models.Configurations.GlobalConfig.GlobalConfigLocationTable.SoundRegAddress, this.SoundRegAddress},
                }
            );
        }

        #endregion
    }
}
