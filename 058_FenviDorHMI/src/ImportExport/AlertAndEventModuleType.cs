/*
 * Lists the sections of an alert-and-event item handled by import and export, each tied to a
 * display-text resource through ResourceKey.
 */
using System.Windows;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.HMI.ImportExport.Models;
using NPOI.SS.UserModel;
using Caliburn.Micro;
using FenviDor.Utility;
using FenviDor.DBModel;
using System.Text.RegularExpressions;
using FenviDor.HMI.AlarmAndEventItems;

namespace FenviDor.HMI.ImportExport
{
    /// <summary>
    /// Group starts the numbering at 1, so the later members take 2 through 7 in declaration order,
    /// ending with Recovering at 7.
    /// </summary>
    public enum AlertAndEventModuleType
    {
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_BasicSetting")]
        Group = 1,

        [ResourceKey("FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.TriggerCondition")]
        TriggerCondition,
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_WordAndRecord")]
        WordAndRecord,
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_Sound")]
        Voice,
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_ActionTriggering")]
        Triggering,
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_ActionConfirming")]
        Confirming,
        [ResourceKey("FenviDor.HMI.AlertAndEventItemView_ActionRestoreing")]
        Recovering
    }
}
