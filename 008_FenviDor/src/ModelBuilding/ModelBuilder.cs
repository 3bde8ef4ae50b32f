/*
 * Builds a ModelResult by running a fixed sequence of builders against one BuildContext. Each
 * builder is resolved through the resolver, and its output is stored in one field of the result.
 * Two values carry data between steps: the TagBuilder's product items feed the RebuildableBuilder,
 * and the IdMapBuilder's parameter ids feed a closing call on a PicLibBuilder. Because of this,
 * those producing steps must stay ahead of the steps that consume them.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;

namespace ModelBuilding {
    internal class ModelBuilder
    {
        /// <summary>
        /// Supplies a builder instance for every step of Build, and is resolved again on each call.
        /// </summary>
        private readonly IDependencyResolver resolver;
        private readonly ILoggingService loggingService;
        public ModelBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService){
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
        /// Throws ArgumentNullException for a null context or monitor; isNeedRebuild reaches only
        /// the RebuildableBuilder step.
        /// </summary>
        [NotNull]
        public q2gfBE2LUFl5SXyPAHl.ModelResult Build([NotNull] BuildContextModels.BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild){
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            if (progressMonitor == null) {
                throw new ArgumentNullException("progressMonitor");
            }
            var result = new q2gfBE2LUFl5SXyPAHl.ModelResult();
            // The post-processor is constructed directly rather than resolved, and works on the
            // still-empty result before any builder fills its fields.
            new ANV2kWsVICFdL0c6fA3.ModelPostProcessor(buildContext.Services.h161scLXan).Build(result, buildContext);
            IEnumerable<Pm9m3J6A17AjUYoVuw6.ProductItem> productItems;
            // The out productItems must be produced here because the rebuildable step below
            // consumes it.
            result.zdC8dQVvMf = this.resolver.Resolve<P405k8sCHrybAC1WPMl.TagBuilder>().Build(buildContext, out productItems);
            // The timer spans only the rebuildable step and ends when the using block disposes it.
            using(var timer = new bJyFgcnmSU2vYKVZhF.ElapsedTimer(this.loggingService, "Build libPic finished.")) {
                result.GhN82uYd9u = this.resolver.Resolve<x3LgZbs4tx6FBWwdxHf.RebuildableBuilder>().Build(buildContext, productItems, progressMonitor, isNeedRebuild);
            }
            result.hSs8eOM42g = this.resolver.Resolve<Fx5Ipqs0fPRJM4oGDKs.ReportBuilder>().Build(buildContext);
            result.YSA8tGsL0X = this.resolver.Resolve<h53WyCs7kw2ytHnDwj3.HeaderBuilder>().Build(buildContext);
            result.neP8mJHM6e = this.resolver.Resolve<BdJdZussQebDV5XUQ9N.ExtraBuilder>().Build(buildContext);
            // The record count is taken from the services before the IdMapBuilder step, which
            // receives it.
            var recordCount = buildContext.Services.O5N1rFN8Pw.DXe444NNNs();
            var picLibBuilder = this.resolver.Resolve<ejxi3AsQU0quW0QBIS7.PicLibBuilder>();
            result.OL28iGBTl9 = this.resolver.Resolve<ejxi3AsQU0quW0QBIS7.PicLibBuilder>().Build(buildContext);
            IDictionary<zsN8gy3XZyl6CPDhXGg.ParameterKey, int> parameterIds;
            result.cI48Ktr87o = this.resolver.Resolve<AGfVSEshWEjCQCepmDs.IdMapBuilder>().Build(buildContext, recordCount, out parameterIds);
            // The cast requires the PicLibBuilder output to be a ModelSource at run time; a
            // non-null value of another type throws InvalidCastException.
            picLibBuilder.mwW9JIi31Z((VpXymTCpaRn8GnreKU9.ModelSource)result.OL28iGBTl9, parameterIds, buildContext.Services.Rgf1MADah6, buildContext.Services.W9J1BKmZR4, buildContext.Services.Y6i1DgRi6H);
            return result;
        }
    }
}
