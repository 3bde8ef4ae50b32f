namespace FenviDor.Hmi.Options
{
    using FenviDor.Validation;

    /// <summary>
    /// 工程属性
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IProjectOptions
    {
        /// <summary>
        /// 获取是否自动加载上一次工程
        /// </summary>
        bool AutoLoadLastProject { get; }

        /// <summary>
        /// 获取是否启动时自动运行自检程序
        /// </summary>
        bool AutoStartPerfermanceMinitor { get; }


        /// <summary>
        /// 获取是否可以设置默认图形库
        /// </summary>
        bool CanSetDefaultGraph { get; }

        /// <summary>
        /// 获取是否可以设置默认键盘
        /// </summary>
        bool CanSetDefaultKeyboard { get; }

        /// <summary>
        /// 启用FBox
        /// </summary>
        bool EnableFBox { get; }
    }
}
