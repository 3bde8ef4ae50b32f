namespace FenviDor.Hmi.Services {
    using System;
    using System.ComponentModel;

    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// Holds the status shown in the editor; setting CurrentStatusId raises CurrentStatusChanged.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IStatusService : INotifyPropertyChanged {
        /// <summary>
        /// Id of the displayed status; it matches StatusId of text library statuses.
        /// </summary>
        int CurrentStatusId { get; set; }

        /// <summary>
        /// Fires when the current status has been changed.
        /// </summary>
        event EventHandler<StatusChangedEventArgs> CurrentStatusChanged;
    }
}
