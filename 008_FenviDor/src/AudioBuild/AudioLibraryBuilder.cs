/*
 * Builds the audio parameter library. Each audio from the build context's audio service is copied
 * into an output directory, renamed after its numeric build ID, and added as a library item keyed
 * by that ID. The full audio list then goes to the window metadata manager, and the filled library
 * is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Torvoto;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using AudioInfos;
using BuildContexts;
using PathUtilities;
using WindowMetadata;
namespace AudioBuild
{
    internal class AudioLibraryBuilder
    {
        [Torvoto.Annotations.NotNull]
        public AudPrmLibFrm Build([Torvoto.Annotations.NotNull] IBuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            var actual = new AudPrmLibFrm();
            IEnumerable<AudioFileModel> audios;
            IAudioInfoService audioGroup = buildContext.Services.AudioLibraryService();
            audios = audioGroup.GetAudios();
            DirectoryName audioPaths = PathProvider.AudioDirectory(buildContext.ProjectDirectory);
            // Prepared once before the loop so every copy below has its target directory.
            FileHelper.ClearOrCreateDirectory(audioPaths);
            string newName;
            FileName audioBuildOutputFile;
            foreach (var audio in audios)
            {
                try
                {
                    ushort id = audioGroup.GetAudioBuildId(audio.FileId);
                    // Only the source extension survives, e.g. build ID 12 for "sounds/intro.wav"
                    // gives "12.wav".
                    newName = id.ToString() + Path.GetExtension(audio.FileName);
                    audioBuildOutputFile = audioPaths.CombineFile(newName);
                    AudPrm aud = CreateAudioPrm(audio, newName);
                    // Overwrite is true, so a file already at the target name is replaced instead
                    // of failing the copy.
                    File.Copy(buildContext.ProjectDirectory.CombineFile(audio.FileName),
                        audioBuildOutputFile,
                        true);
                    actual.Items.Add(new LibFrmItem<AudPrm>(id, aud));

                }
                catch (Exception ex)
                {
                    // Any exception in the loop body, including the ID lookup, ends the build as a
                    // lost-file exception whose Path is the source file inside the project
                    // directory.
                    var exception = new Torvoto.FsDataException.FsProjectFileLostException();
                    exception.Path = buildContext.ProjectDirectory.CombineFile(audio.FileName);
                    throw exception;
                }
            }
            WindowMetadataManager.GetInstance().SaveLibAudMetadata(audios.ToList());
            return actual;
        }

        /// <summary>
        /// Data holds the ASCII bytes of the output name, with non-ASCII characters becoming '?'.
        /// FileName must be a string or the cast throws.
        /// </summary>
        public static AudPrm CreateAudioPrm(object source, object FileName)
        {
            AudPrm actual = new AudPrm()
            {
                _flag = 1,
            };
            actual.Data = Encoding.ASCII.GetBytes((string)FileName);
            return actual;
        }
    }
}
