/*
 * Builds one media player component part from the stored model and, the first time the sequence is
 * enumerated, may copy an "mplayer" file from the application base directory into a folder taken
 * from the build context. The copy happens only when the selected runtime is "a8", the destination
 * file is absent and the source file exists.
 */
#pragma warning disable
using Torvoto;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Project;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
namespace MediaPlayerPartSupport
{
    internal class MediaPlayerPartBuilder:PartBuilderBase
{
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MediaPlayerPartBuilder([Torvoto.Annotations.NotNullAttribute]MediaPlayerModel model)
    {
            // A null model fails at construction, not at build time.
            this._model = model??throw new ArgumentNullException("model");
    }
    /// <summary>
    /// Held as object and cast back to MediaPlayerModel in BuildElements.
    /// </summary>
    private readonly object _model;
        /// <param name="offset"></param>
        /// <param name="buildContext"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IEnumerable<Tuple<uint,ComponentPart>> BuildElements(Vector offset,BuildContext buildContext)
        {
            // Because this is an iterator, the copy runs on the first MoveNext, before the part is
            // made, so copy errors surface during enumeration.
            EnsureMediaPlayerBinary(buildContext);
            // Exactly one tuple is produced, keyed 2562.
            yield return new Tuple<uint,ComponentPart>(
        (uint)2562,(ComponentPart)ElementFactory.XkUpHZ01Sk((MediaPlayerModel)this._model, buildContext, offset));
yield break;
        }
        /// <summary>
        /// copies the mplayer binary into the project folder when the selected runtime is a8
        /// </summary>
        /// <param name="buildContext"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void EnsureMediaPlayerBinary(BuildContext buildContext)
        {
            HMIProjectInfo hmiInfo=FsProjectService.GetCurrentHMIInfo();
            HMIConfig info=hmiInfo != null?hmiInfo.HMIConfig:null;
            // With no current project or config, nothing is copied.
            if(info == null)
            {
                return;
            }
            string media=string.Empty;
            int? subCpuIndex=buildContext.eOB27roN1B();
            // A sub-CPU index is used only when the config lists sub-CPUs; otherwise the top-level
            // runtime applies.
            if(subCpuIndex.HasValue&&info.SubCPUs.Count > 0)
            {
                if(subCpuIndex.Value < info.SubCPUs.Count)
                {
                    media=info.SubCPUs[subCpuIndex.Value].Runtime;
                }
                else
                {
                    // An index at or past the end falls back to the first sub-CPU, e.g. index 3
                    // with two sub-CPUs reads SubCPUs[0].
                    media=info.SubCPUs[0].Runtime;
                }
            }
            else
            {
media=info.Runtime;
            }
            // Case is ignored, so "A8" matches too.
            if(string.Equals("a8",media,StringComparison.OrdinalIgnoreCase))
            {
                var destinationLocation=System.IO.Path.Combine((string)PathHelper.vUCoHlgGiQ((string)buildContext.pi82WJC0CD),"mplayer");
                // An existing destination is never overwritten.
                if(!File.Exists(destinationLocation))
                {
                    var sourceLocation=System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"mplayer");
                    if(File.Exists(sourceLocation))
                    {
                        File.Copy(sourceLocation,destinationLocation);
                    }
                }
            }
        }
    }
}
