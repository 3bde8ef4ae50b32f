/*
 * Builds the media player part's single output struct and, before building it, may copy an
 * "mplayer" file into a build directory. The copy happens only when the current HMI
 * configuration's runtime is "a8" (case-insensitive). The runtime comes from the build context's
 * sub-CPU or from the top-level config.
 */
using BuildContexts;
using Components2;
using Converters4;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Project;
using MediaPlayerBuilder;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace MediaPlayerHost
{
    class MediaPlayerPartBuilder : BuilderBase
    {
        private readonly object model;

        public MediaPlayerPartBuilder([NotNull] MediaPlayerModel model)
        {
            this.model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// As an iterator, nothing runs until enumeration starts, and the copy then happens before
        /// the one struct is built.
        /// </summary>
        public IEnumerable<Tuple<uint, StructBase>> BuildStructs(Vector offset, BuildContext buildContext)
        {
            this.CopyMediaPlayer(buildContext);

            yield return new Tuple<uint, StructBase>(2562u, (StructBase)MediaPlayerBuildExtensions.BuildMediaPlayer((MediaPlayerModel)this.model, buildContext, offset));

            yield break;
        }

        void CopyMediaPlayer(BuildContext buildContext)
        {
            var hmiInfo = FsProjectService.GetCurrentHMIInfo();
            var config = hmiInfo?.HMIConfig;

            String runtime;

            Int32? subCpuIndex;

            if (config != null)
            {
                subCpuIndex = buildContext.CurrentSubCPUIndex;
            }
            else
            {
                // Without an HMI config nothing is copied.
                return;
            }

            // Example: index 3 with two sub-CPUs falls back to SubCPUs[0]; a null index or no
            // sub-CPUs uses config.Runtime.
            if (subCpuIndex != null
                && config.SubCPUs.Count > 0)
            {
                if (subCpuIndex.Value < config.SubCPUs.Count)
                {
                    runtime = config.SubCPUs[subCpuIndex.Value].Runtime;
                }
                else
                {
                    runtime = config.SubCPUs[0].Runtime;
                }
            }
            else
            {
                runtime = config.Runtime;
            }

            if (String.Equals("a8", runtime, StringComparison.OrdinalIgnoreCase) == false)
            {
                return;
            }

            var target = Path.Combine((string)PathResolver.NH409IKMhC((string)buildContext.AE250eXChu), "mplayer");

            // An existing target is kept, which also keeps File.Copy, called without overwrite,
            // from throwing.
            if (File.Exists(target))
            {
                return;
            }

            var source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mplayer");

            // A missing source file is skipped silently.
            if (File.Exists(source))
            {
                File.Copy(source, target);
            }
        }
    }
}
