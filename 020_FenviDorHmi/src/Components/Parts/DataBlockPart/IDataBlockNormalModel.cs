/*
 * Holds the data block's normal settings: a mode box, and stop and clear switches, each with an
 * address. It also holds a cursor switch with visibility and data area addresses, and zoom
 * switches. Every member is read-only.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    using FenviDor.Hmi.Address;
    using ModeBox;

    /// <summary>
    ///     表示数据块组件中的普通设定接口。
    /// </summary>
    public interface IDataBlockNormalModel
    {
        IModeBoxModel ModeBoxInfo
        {
            get;
        }

        bool IsStopControl
        {
            get;
        }

        IWritableAddress StopControl
        {
            get;
        }

        bool IsClearControl
        {
            get;
        }

        IWritableAddress ClearControl
        {
            get;
        }

        bool IsUseCursor
        {
            get;
        }

        IWritableAddress CursorVisibility
        {
            get;
        }

        IWritableAddress CursorDataArea
        {
            get;
        }

        bool IsUseZoom
        {
            get;
        }

        /// <summary>
        /// IsRegisterControlZoom goes with RegisterControlZoom, just as each switch above goes with
        /// the address or addresses that follow it.
        /// </summary>
        bool IsRegisterControlZoom
        {
            get;
        }

        IWritableAddress RegisterControlZoom { get; }
    }
}
