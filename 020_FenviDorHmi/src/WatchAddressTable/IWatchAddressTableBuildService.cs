/*
 * Serves the watch table during a build. It looks up names by existence or index and offers Freeze
 * and the item list. Check takes an IRuleContext and a parent location.
 */
namespace FenviDor.Hmi.WatchAddressTable {
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IWatchAddressTableBuildService {
        bool IsWatchNameExists(string name);

        int GetWatchNameIndex(string name);

        void Freeze();

        IEnumerable<IWatchAddressItemModel> WatchAddressItems { get; }

        void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation);
    }
}
