/*
 * User control code-behind that takes part in locating by mapping the time-zone location frame to
 * its combo box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Locating;
using System.Threading;
using FenviDor.Asynchronous;
using System.Threading.Tasks;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// CalendarAndTimeNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class CalendarAndTimeNormalView : UserControl , ILocator
    {
        public CalendarAndTimeNormalView()
        {
            InitializeComponent();
        }
        public Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
        {
            // The map is built inside a lambda, so it is only created when LocateOnViewLoaded
            // invokes it; the task that call returns is handed straight back to the caller.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {CalendarAndTimeLocationTable.TimeZone,ComboBox1},
            });
        }
       
    }
}
