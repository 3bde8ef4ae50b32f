/*
 * Notification settings with three triggers, bit, word and macro, each a flag beside its own data.
 */
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    /// <summary>
    /// Wraps the new-style address that a notification uses.
    /// </summary>
    public interface INotificationAddress
    {
        INewAddress Address { get; }        
    }

    public interface INotificationSettingsData
    {
        bool IsTriggerBit{ get;}
        IBitNotificationData BitNotification{ get;}

        bool IsTriggerWord{ get;}
        IWordNotificationData WordNotification{ get;}

        bool IsTriggerMacro { get;}
        /// <summary>
        /// The macro id is nullable, unlike the flag that enables the macro trigger.
        /// </summary>
        System.Guid? MacroId{ get;}
    }
}
