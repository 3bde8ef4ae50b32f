/*
 * Holds operation log settings: history saving, user info recording, display language and text
 * library use, then flag-and-text-id pairs for user level success and failure, login success and
 * failure, and logout, plus an optional sign address.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;

namespace FenviDor.Hmi.Configurations.ExtendedProperty
{
    public interface IExtendedPropertyModel
    {
        IHistoryDataSaveModel HistoryDataSaveInfo { get; }
        bool IsRecordUserInfo { get; }
        int DisplayLanguage { get; }
        bool IsUseTextLib { get; }
        bool IsRecordUserLevelSuccess { get; }
        Guid UserLevelSuccessTextId { get; }
        bool IsRecordUserLevelFailed { get; }
        Guid UserLevelFailedTextId { get; }
        bool IsRecordUserLoginSuccess { get; }
        Guid UserLoginSuccessTextId { get; }
        bool IsRecordUserLoginFailed { get; }
        Guid UserLoginFailedTextId { get; }
        bool IsRecordLogout { get; }
        Guid UserLogoutTextId { get; }
        bool IsUseSignAddress { get; }
        ICharAddressModel SignAddress { get; }
    }
}
