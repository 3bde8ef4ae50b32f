/*
 * Fills a new SegmentSet that is attached to a StartSegment. Twelve builders run in a fixed order,
 * and each stores its output in one field of the set. Every step sits between a PerfLog start/end
 * pair that uses the same label. Two steps also receive progress sub-tasks and ElapsedTimer
 * logging: the WndSegResultBuilder takes 0.7 of the monitor and the ModelBuilder takes the
 * remaining 0.3, so together they cover the whole range. The final step delegates to
 * ModelBuilder.Build, which is the only place isNeedRebuild is used.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Utility;

namespace SegmentTabBuilding
{
    internal class SegmentTabBuilder
    {
        /// <summary>
        /// Resolves each segment builder afresh on every Build call.
        /// </summary>
        private readonly IDependencyResolver resolver;
        /// <summary>
        /// Passed to the two ElapsedTimer instances so that the slow steps are logged.
        /// </summary>
        private readonly ILoggingService loggingService;
        /// <summary>
        /// Rejects a null resolver or logging service with ArgumentNullException.
        /// </summary>
        public SegmentTabBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService){
            if (resolver == null) {
                throw new ArgumentNullException("resolver");
            }
            if (loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }
            this.resolver = resolver;
            this.loggingService = loggingService;
        }
        /// <summary>
        /// Throws ArgumentNullException for a null start segment, context or monitor, before
        /// anything is attached or built.
        /// </summary>
        public void Build(DfOScOHb21pd5Dth74j.StartSegment startSeg, BuildContextModels.BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild){
            if (startSeg == null) {
                throw new ArgumentNullException("startSeg");
            }
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            if (progressMonitor == null) {
                throw new ArgumentNullException("progressMonitor");
            }
            var segmentSet = new jJgPR6CEW7ZL9rUl481.SegmentSet();
            // The set is attached before any builder runs, so a builder that throws leaves
            // startSeg holding a partly filled set.
            startSeg.iKdW64wCKZ = segmentSet;

            // Every section passes 1 as the second argument, and its label must match the one
            // given to EndPerfLog exactly.
            PerfLog.StartPerfLog("SegTabBuilder.SysSegBuilder", 1);
            segmentSet.Q9ZbDPwHR8 = this.resolver.Resolve<hGDKVms9u38MUCulyVj.RemoteSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.SysSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.LangSegBuilder", 1);
            // Unlike the other steps, this builder receives a single service from the context
            // rather than the whole BuildContext.
            segmentSet.xANbbWytw0 = this.resolver.Resolve<kMXFfPsLiSDQCJJHXKH.LangSegBuilder>().Build(buildContext.Services.viK1ktMs6J);
            PerfLog.EndPerfLog("SegTabBuilder.LangSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.PlcCtrSegBuilder", 1);
            segmentSet.DH1bWVtmLY = this.resolver.Resolve<nI56rXsZxTdiuayA8it.PlcCtrSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.PlcCtrSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.EvtSegBuilder", 1);
            // Alert and event data are built by a builder from the AlertAndEventBuilders namespace
            // and stored in gOXb5tKmvv.
            segmentSet.gOXb5tKmvv = this.resolver.Resolve<AlertAndEventBuilders.AlertAndEventBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.EvtSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.PlanSegBuilder", 1);
            segmentSet.JFJbotvUHb = this.resolver.Resolve<YJHgPOsgxxBdM74UymN.ProfileBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.PlanSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.UserGrdSegBuilder", 1);
            segmentSet.nQdbRNXwRy = this.resolver.Resolve<xPuncGsBNhM65O6MFOf.LibSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.UserGrdSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.UserAuthSegBuilder", 1);
            segmentSet.iyKbxuEoQ7 = this.resolver.Resolve<G3QZgEsEq85aCAVdD37.WndSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.UserAuthSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.ComSegBuilder", 1);
            segmentSet.zLibBsAfKp = this.resolver.Resolve<kEgNxGs60CY3OfgS2oa.ComSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.ComSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.RemoteSegBuilder", 1);
            segmentSet.kReb0gyfqa = this.resolver.Resolve<SDlFqOsYyKAwMnVYXIm.SysSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.RemoteSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.WndSegBuilder", 1);
            // This step gets a sub-task worth 0.7 of the monitor's progress, so its internal
            // progress reports map onto the first 70 percent.
            using(var wndSegTimer = new bJyFgcnmSU2vYKVZhF.ElapsedTimer(this.loggingService, "Build the WndSeg finished.")) {
                segmentSet.Msnb9xrjo0 = this.resolver.Resolve<q4jGoxst0CZM4n8oTOW.WndSegResultBuilder>().Build(buildContext, progressMonitor.CreateSubTask(0.7));
            }
            PerfLog.EndPerfLog("SegTabBuilder.WndSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.SmpSegBuilder", 1);
            // Runs after the WndSeg step, so its PerfLog section measures only its own Build call.
            segmentSet.P7Lbs4dxZT = this.resolver.Resolve<z65LSosm1QDAOu68eue.PlanSegBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.SmpSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.LibSegBuilder", 1);
            // The timer is disposed at the end of the using block, so its span covers the whole
            // ModelBuilder run.
            using(var libSegTimer = new bJyFgcnmSU2vYKVZhF.ElapsedTimer(this.loggingService, "Build the LibSeg finished.")) {
                // ModelBuilder is resolved like the other builders and gets the last 0.3 of
                // progress; isNeedRebuild is passed through unchanged to its rebuildable step.
                segmentSet.vs2bkoQSEs = this.resolver.Resolve<ModelBuilding.ModelBuilder>().Build(buildContext, progressMonitor.CreateSubTask(0.3), isNeedRebuild);
            }
            PerfLog.EndPerfLog("SegTabBuilder.LibSegBuilder");
        }
    }
}
