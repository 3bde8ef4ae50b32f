/*
 * One window's editable content, extending the graphic container model with identity, cascade
 * links, actions, background, timers, data transmission, popup and title-bar options, and security
 * levels.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.HMI.Window;

namespace FenviDor.Hmi.Window {
    public interface IHmiWindowModel : IGraphicContainerModel {
        WindowType Type { get; }

        int Id { get; }

        string Name { get; }

        bool UseCustomDescription { get; }

        /// <summary>
        /// Cascaded windows are referenced by Guid, not by the int Id.
        /// </summary>
        Guid BottomCascadedWindow { get; }

        Guid MiddleCascadedWindow { get; }

        Guid TopCascadedWindow { get; }

        IEnumerable<IHMIWindowActionModel> Actions { get; }

        IHMIWindowBackgroundModel WindowBackground { get; }

        ITimerListModel TimerList { get; }

        IDataTransmissionListModel DataTransmissionListInfo { get; }

        bool IsPopup { get; }

        bool ShowTitleBar { get; }

        ITitleSettingModel TitleSettingInfo { get; }

        /// <summary>
        /// Save returns nothing, while SaveTo hands back the window's state as a data transfer
        /// object.
        /// </summary>
        void Save();

        int SecurityLevel { get; }

        int NewSecurityLevel { get; }

        bool SwitchSecurityLevel { get; }

        HMIWindowInfoDto SaveTo();
    }
}
