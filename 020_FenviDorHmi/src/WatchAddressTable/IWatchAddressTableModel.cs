/*
 * Holds the watch table's items as a sequence marked NotNull, so callers can enumerate it
 * directly.
 */
namespace FenviDor.Hmi.WatchAddressTable
{
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IWatchAddressTableModel
    {
        [NotNull]
        IEnumerable<IWatchAddressItemModel> WatchAddressItems { get; }
    }
}
