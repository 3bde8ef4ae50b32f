/*
 * Turns a media player model into one layout build item and, for projects whose target runtime is
 * a8, stages an mplayer file beside the build output. CollectBuildItems runs Build first and then
 * yields a single tuple keyed 2562 that carries the struct from ComponentGenerators. Because
 * CollectBuildItems is an iterator, Build only runs once the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Models.HMI;
using FenviDor.Project;
using LayoutBuild;
using PathUtilities;

namespace MediaPlayerBuildSupport
{
    class MediaPlayerBuilder : ILayoutBuildItems
    {
        private readonly MediaPlayerModel _model;

        public MediaPlayerBuilder([NotNull] MediaPlayerModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            Build(buildContext);
            yield return
                new Tuple<uint, StructBase>(2562u,
                    ComponentGenerators.MediaPlayerBuilder.CreateMediaPlayerStruct(_model, buildContext, offset));
        }

        private void Build([NotNull]IBuildContext buildContext)
        {
            var currentHMIInfo = FsProjectService.GetCurrentHMIInfo();
            var hmiConfig = currentHMIInfo != null ? currentHMIInfo.HMIConfig : null;
            // Without a current HMI configuration nothing is staged, but the struct is still
            // yielded.
            if (hmiConfig == null)
                return;

            string runtime;
            System.Collections.ObjectModel.Collection<FenviDor.Hmi.Device.Configuration.ISubCPUConfiguration> subCpUs = hmiConfig.SubCPUs;

            // A set sub-CPU index picks that sub-CPU's runtime, and an index past the end (3 with
            // two sub-CPUs) falls back to the first; with no index or no sub-CPUs, the HMI-wide
            // runtime is used.
            if (buildContext.CurrentSubCPUIndex != null && subCpUs.Count > 0)
            {
                if (buildContext.CurrentSubCPUIndex.Value < subCpUs.Count)
                    runtime = subCpUs[buildContext.CurrentSubCPUIndex.Value].Runtime;
                else
                    runtime = subCpUs[0].Runtime;
            }
            else
            {
                runtime = hmiConfig.Runtime;
            }


            // The match ignores case, so A8 also qualifies, while a null runtime never matches.
            if (string.Equals(runtime, "a8", StringComparison.OrdinalIgnoreCase))
            {
                var duplicated = System.IO.Path.Combine(
                    (string) PathProvider.BinDirectory((string) buildContext.ProjectDirectory), "mplayer");
                // An existing copy is kept, and File.Copy without overwrite would throw if the
                // target already existed.
                if (System.IO.File.Exists(duplicated))
                    return;

                var source = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mplayer");
                // A missing source is skipped silently rather than failing the build.
                if (System.IO.File.Exists(source))
                {
                    System.IO.File.Copy(source, duplicated);
                }
            }
        }
    }
}
