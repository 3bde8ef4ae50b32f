/*
 * Front end of the watch address table. It opens the manager or a selection view and exposes the
 * items and the table model. It locates either by session or asynchronously by context.
 */
namespace FenviDor.Hmi.WatchAddressTable
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Torvoto.Annotations;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IWatchAddressTableService
    {
        /// <summary>
        /// 打开监控变量管理
        /// </summary>
        /// <returns>是否保存修改变量</returns>
        bool? OpenWatchTableManager();

        /// <summary>
        /// Returns a string for the chosen watch item; isSelecetExitValid defaults to false.
        /// </summary>
        string OpenWatchTableAndSelectWatchItem(bool isSelecetExitValid = false);

        void Locate(LocatingSession locatingSession);

        IEnumerable<IWatchAddressItemModel> WatchAddressItems { get; }

        IWatchAddressTableModel WatchAddressTableInfo { get; }

        Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> callback);
    }
}
