/*
 * Maps configuration location frames for an alert or event item onto this WPF control's named
 * child elements, so a location request can resolve to a concrete element; Locate hands the work
 * to LocatingHelper with the control and a map factory.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Collections.Generic;
using FenviDor.HMIConfiguration;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.HMI
{

    public partial class AlertAndEventItemView:UserControl,ILocator
    {
        public AlertAndEventItemView()
        {
            // Assigns the XAML-named fields such as TriggerConditionCollection; the map in Locate
            // reads them.
            InitializeComponent();
        }

        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // The map is passed as a lambda, so it is built only when the helper invokes it and
            // reads the named elements at that time; the Actions frame points at tab_Actions.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {AlertAndEventConfigLocationTable.TriggerConditionCollection,this.TriggerConditionCollection},
                    {AlertAndEventConfigLocationTable.TextItemID,this.TextItemID},
                    {AlertAndEventConfigLocationTable.StringTableContent,this.StringTableContent},
                    {AlertAndEventConfigLocationTable.AudioFileId,this.AudioFileId},
                    {AlertAndEventConfigLocationTable.Actions,this.tab_Actions}
                });
        }
    }
}
