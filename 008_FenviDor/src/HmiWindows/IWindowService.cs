/*
 * Declares three internal contracts: a window service that extends the read-only one with the
 * splash screen, window lookup, build-id queries and rule checking; a hit-test provider that maps
 * a vector and build context to numbered serializers; and a block builder that writes into a
 * checksummed block writer.
 */
using System;
using System.Collections.Generic;
using FenviDor.Locating;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Models.Window;
namespace HmiWindows
{
    internal interface IWindowService : IReadonlyWindowService
    {
        [Torvoto.Annotations.NotNull]
        SplashScreenConfigModel SplashScreen { get; }
        [Torvoto.Annotations.NotNull]
        IEnumerable<HmiWindowModel> Windows { get; }
        [Torvoto.Annotations.NotNull]
        IEnumerable<HmiWindowModel> GetWindows(FenviDor.Hmi.Window.WindowType windowType);
        [Torvoto.Annotations.NotNull]
        HmiWindowModel GetWindow(Guid windowId);
        /// <summary>
        /// Build ids are uint values: one per window Guid, plus separate getters for drop-down and
        /// public windows.
        /// </summary>
        uint GetWindowBuildId(Guid windowId);
        uint GetDropDownWindowBuildId();
        uint GetPulicWindowBuildId();
        /// <summary>
        /// Both arguments are annotated as not null.
        /// </summary>
        void Check([Torvoto.Annotations.NotNull] FenviDor.Hmi.Rule.IRuleContext ruleContext, [Torvoto.Annotations.NotNull] Location parentLocation);
    }
}
namespace HitTesting
{
    internal interface IHitTestProvider
    {
        [Torvoto.Annotations.NotNull]
        IEnumerable<Tuple<uint, eJA32X7M2Xh5A7F7rL8.SerializerBase>> HitTest(System.Windows.Vector nextVector, [Torvoto.Annotations.NotNull] Options.BuildContext buildContext);
    }
}
namespace BlockBuilders
{
    internal interface IBlockBuilder
    {
        void Build(App.Serialization.Blocks.ChecksummedBlockWriter startSeg);
    }
}
