/*
 * Holds counter settings for one alarm group, keyed by GroupId, with flag-and-address pairs for
 * current count, accumulated count, clearing and communication shielding.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IGroupAlertAndEventCounterSetModel
    {
        int GroupId { get; }
        bool IsReportCurEventCount { get; }
        IWritableAddress CurEventCountAddress { get; }
        bool IsReportAccEventCount { get; }
        IWritableAddress AccEventCountAddress { get; }
        bool IsClearAccEventCount { get; }
        IWritableAddress ClearAccEventCountAddress { get; }
        /// <summary>
        /// Unlike the rest of this interface, the shielding flag is settable.
        /// </summary>
        bool IsShieldcommunication { get; set; }
        IWritableAddress ShieldcommunicationAddress { get; }
    }
}
