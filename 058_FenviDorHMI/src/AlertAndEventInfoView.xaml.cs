/*
 * Code-behind for a WPF user control that shows alert and event settings and that a locating
 * request can point into. The constructor loads the XAML layout, which creates the named controls.
 * Locate hands the request, its cancellation token and its error callback to
 * LocatingHelper.LocateOnViewLoaded. With them it passes a factory that maps each location frame
 * to the control that displays it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Locating;
using Xceed.Wpf.Toolkit;
using System.Threading;
using Microsoft.Win32;
using Torvoto.Obdetor.Commons;
using FenviDor;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;


namespace FenviDor.HMI
{
    /// <summary>
    /// AlertAndEventInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class AlertAndEventInfoView : UserControl, ILocator
    {

        public AlertAndEventInfoView()
        {
            // Loading the XAML here assigns the named fields, such as dataGrid_Alerts and
            // hisDataBox, that the table in Locate refers to.
            InitializeComponent();
        }

        /// <summary>
        /// Returns the helper's task unchanged, so callers await or cancel it through the same
        /// token.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The table is built inside a lambda, so it is created only when the helper calls it.
            // Keys come from two location tables. A duplicate key would make the collection
            // initializer throw ArgumentException.
            return LocatingHelper.LocateOnViewLoaded(locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
                   {
                        { AlertAndEventConfigLocationTable.AlertAndEventItems, dataGrid_Alerts },
                        { AlertAndEventConfigLocationTable.AlertAndEventGlobalSet, tab_EventSet},
                        { AlertAndEventConfigLocationTable.CurEventCountAddress, address_Cur },
                        { AlertAndEventConfigLocationTable.AccEventCountAddress, address_Acc },
                        { AlertAndEventConfigLocationTable.ClearAccEventCountAddress, address_Clear},
                        { AlertAndEventConfigLocationTable.GroupCurEventCountAddress, groupaddress_Cur },
                        { AlertAndEventConfigLocationTable.GroupAccEventCountAddress, groupaddress_Acc },
                        { AlertAndEventConfigLocationTable.GroupClearAccEventCountAddress, groupaddress_Clear},
                        { AlertAndEventConfigLocationTable.ShieldcommunicationAddress, groupAddressShield},
                        { AlertAndEventConfigLocationTable.CurrentAlarmStatusAddress, address_CurrentAlarmStatus},
                        { AlertAndEventConfigLocationTable.AlarmStateTriggerTextId, AlarmStateTriggerTextId},
                        { AlertAndEventConfigLocationTable.AlarmStateResumeTextId, AlarmStateResumeTextId},
                        { AlertAndEventConfigLocationTable.AlarmStateConfirmTextId, AlarmStateConfirmTextId},
                        { AlertAndEventConfigLocationTable.TriggerTimesAddress, TriggerTimesAddress },
                        { AlertAndEventConfigLocationTable.ContinuedTimeAddress, ContinuedTimeAddress },
                        { AlertAndEventConfigLocationTable.ClearRecordsAddress, ClearSingleRecordsAddress},
                        { HistoryDataSaveLocationTable.HistoryDataSave,hisDataBox}
                   });
        }

    }
}
