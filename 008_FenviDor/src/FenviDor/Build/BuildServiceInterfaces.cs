namespace FenviDor.Build// 输出消息服务
{
    using Torvoto.Annotations;

    public interface IBuildMessageService
    {
        /// <summary>
        /// Null text is allowed here and in AppendText, so callers need not guard message strings.
        /// </summary>
        void AppendLine([CanBeNull] string text);
        void AppendText([CanBeNull] string text);
        void Clear();
        void BringToFront();
    }
}
namespace FenviDor.Build.Configurations
{
    using FenviDor.Hmi.Configurations.Email;
    using FenviDor.Hmi.Configurations.UserPermission;
    using System;
    using System.Collections.Generic;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Configurations.ExtendedProperty;

    public interface IEmailConfigService
    {
        IEmailConfigModel GetEmailConfigModel();
    }

    public interface IExtendedPropertyInfoService
    {
        bool IsDefaultSlidingAround { get; }

        /// <summary>
        /// 新建组件或者链接文件组件时的组件预显示类型属性
        /// </summary>
        ComponentInitDisplayType InitDisplayType { get; }

        /// <summary>
        /// Build中 出现以下错误时, 报警显示图标 
        /// 创作站 站点/按钮/报警开关 当页面显示状态为报警页面/不为报警页面时, 显示在报警页面/显示在非报警页面操作异常!
        /// </summary>
        bool IsShowErrorIcon { get; }
    }

    public interface IUserPermissionService : IReadOnlyUserPermissionService
    {
        UserPermissionConfigModel UserPermissionConfig { get; }
    }
}
namespace FenviDor.Build.Operations
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.Asynchronous;

    public interface IBuildOperation
    {
        bool IsBuilding { get; }

        /// <summary>
        /// The project file name must not be null.
        /// </summary>
        void Build([NotNull] FileName projectFileName);

        [NotNull]
        Task<bool> BuildAsync([NotNull] FileName projectFileName, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback);
    }

    public interface ICleanOperation
    {
        bool IsCleaning { get; }

        /// <summary>
        /// The project directory must not be null.
        /// </summary>
        void Clean([NotNull] DirectoryName projectDirectory, bool isNeedWin);
    }
}
