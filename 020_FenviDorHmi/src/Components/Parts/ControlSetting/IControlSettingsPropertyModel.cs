/*
 * Holds a component's control settings as flat flags and values. They cover whether and how it is
 * enabled, its visibility, a sound to play, operation logging with its message, and macros run
 * before and after. They also cover bit and word notify addresses before and after, keyboard use
 * and a key id.
 */
namespace FenviDor.Hmi.Components.Parts.ControlSetting
{
    using System;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;

    /// <summary>
    ///     表示组件的控制设定的接口。
    /// </summary>
    public interface IControlSettingsPropertyModel
    {
        bool IsEnabled { get; }

        ControlSettingsEnableType EnableType { get; }

        IGraphicsVisibilityModel VisibilityInfo { get; }

        bool PlaySound { get; }

        Guid AudioToPlay { get; }

        bool IsRecordOperation { get; }

        /// <summary>
        ///     表示生成操作记录时，记录的信息。
        /// </summary>
        ITitleSettingModel OperationMsg { get; }

        /// <summary>
        /// Each before or after macro and notify address has its own bool. The declaration order
        /// does not keep each bool next to its value, so match them by name.
        /// </summary>
        Guid TriggerMacroBefore { get; }

        bool IsTriggerMacroBefore { get; }

        bool IsTriggerMacroAfter { get; }

        Guid TriggerMacroAfter { get; }

        bool IsNoticeBitAddressBefore { get; }

        IWritableAddress BeforeBitAddress { get; }

        bool IsNoticeWordAddressBefore { get; }

        IWritableAddress BeforeWordAddress { get; }

        bool IsNoticeBitAddressAfter { get; }

        bool IsNoticeWordAddressAfter { get; }

        IWritableAddress AfterBitAddress { get; }

        IWritableAddress AfterWordAddress { get; }

        bool IsUseKeyboard { get; }

        int KeyId { get; }
    }
}
