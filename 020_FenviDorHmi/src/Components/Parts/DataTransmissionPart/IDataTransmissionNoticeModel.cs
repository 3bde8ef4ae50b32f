/*
 * Holds one transfer's notify settings: a macro before and after, and bit and word notify
 * addresses before and after, each with its own bool.
 */
namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    using System;
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     表示数据传送组件中一个传送的通知操作设定的接口。
    /// </summary>
    public interface IDataTransmissionNoticeModel
    {
        Guid TriggerMacroBefore { get; }

        bool IsTriggerMacroBefore { get; }

        bool IsTriggerMacroAfter { get; }

        Guid TriggerMacroAfter { get; }

        bool IsNoticeBitAddressBefore { get; }

        IWritableAddress BeforeBitAddress { get; }

        bool IsNoticeWordAddressBefore { get; }

        IWritableAddress BeforeWordAddress { get; }

        /// <summary>
        /// As in the control settings, the After bools come before their addresses rather than
        /// beside them, so pair them by name.
        /// </summary>
        bool IsNoticeBitAddressAfter { get; }

        bool IsNoticeWordAddressAfter { get; }

        IWritableAddress AfterBitAddress { get; }

        IWritableAddress AfterWordAddress { get; }
    }
}
