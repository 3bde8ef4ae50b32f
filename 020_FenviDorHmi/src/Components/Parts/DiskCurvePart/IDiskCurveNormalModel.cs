/*
 * Holds the mini trend chart's normal settings. These are a variable start position with its
 * register, a variable time length with its address, a pause address and cursor settings. Browser,
 * previous, next and time-origin registers each come with a use switch. IsTimeVar is the only
 * settable member.
 */
namespace FenviDor.Hmi.Components.Parts.DiskCurvePart
{
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     表示迷你趋势图组件的接口。
    /// </summary>
    public interface IDiskCurveNormalModel
    {
        /// <summary>
        /// 获取一个值，该值确定起点方位是否可变。 
        /// </summary>
        bool IsStartPositionVar { get; }

        /// <summary>
        /// 获取数据操作界面的寄存器
        /// </summary>
        IWritableAddress StarPositionAddress { get; }

        /// <summary>
        /// 获取或者设置一个值，该值确定时间长度是否可变。 
        /// </summary>
        bool IsTimeVar { get; set; }

        /// <summary>
        /// 设定迷你趋势图显示区域覆盖的时间范围。
        /// </summary>
        IWritableAddress TimeLengthAddress { get; }

        /// <summary>
        /// 获取暂停绘图的寄存器地址。
        /// </summary>
        IWritableAddress PauseAddress { get; }

        /// <summary>
        /// The cursor members match those of the data block: a use switch, a visibility address and
        /// a data area address. This interface adds a cursor color string.
        /// </summary>
        bool IsUseCursor { get; }

        IWritableAddress CursorVisibility { get; }

        string CursorColor { get; }

        IWritableAddress CursorDataArea { get; }

        bool UseBrowserReg { get; }

        IWritableAddress BrowserAddress { get; }

        bool UsePreReg { get; }

        IWritableAddress PreAddress { get; }

        bool UseNexReg { get; }

        IWritableAddress NexAddress { get; }

        bool UseTimeOrigin { get; }

        IWritableAddress TimeOriginAddress { get; }
    }
}
