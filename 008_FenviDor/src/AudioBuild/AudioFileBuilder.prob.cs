/*
 * Copies every audio that the audio library service lists into a freshly emptied audio directory,
 * naming each copy by its build id plus its original extension. For each copy it adds a library
 * item whose parameter carries that new file name in ASCII. If every audio succeeds, the full
 * audio list is then handed to the shared registry.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BuildContexts;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;

namespace AudioBuild
{
    /// <summary>
    /// Build data object reader. Read and build for target system with proper format.
    /// </summary>
    internal class AudioBuilder
    {
        /// <summary>
        /// Build all audio files to the library folder.
        /// </summary>
        /// <param name="buildContext">The context of the building.</param>
        [NotNull]
        public AudPrmLibFrm Build([NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            var result = new AudPrmLibFrm();
            var service = buildContext.Services.GetAudioLibService();

            var libraryPath = PathResolver.GetAudioDirectory(buildContext.HmiProjectFolderName);
            var audios = service.GetAudios();
            // Emptying the directory first stops files from earlier builds from staying in the
            // output.
            FileHelper.ClearOrCreateDirectory((string)libraryPath);
            foreach (var audio in audios)
            {
                try
                {
                    var id = service.GetAudioBuildId(audio.FileId);
                    string data;
                    // For example, build id 7 and source "ding.wav" give "7.wav", which is both
                    // the copied file's name and the parameter payload.
                    data = id + Path.GetExtension(audio.FileName);
                    var path = libraryPath.CombineFile(data);

                    File.Copy(buildContext.HmiProjectFolderName.CombineFile(audio.FileName), path, true);

                    var prm = EncodeAudioParam(audio, data);

                    result.Items.Add(new LibFrmItem<AudPrm>(id, prm));
                }
                catch (Exception)
                {
                    // Any failure in the loop, including the id lookup or encoding, becomes a
                    // lost-file error naming the source path, and the original exception is
                    // dropped.
                    throw new FsProjectFileLostException { Path = buildContext.HmiProjectFolderName.CombineFile(audio.FileName) };
                }
            }
            // This line is reached only when no audio threw, so the registry never receives a
            // partly built list.
            AudioRegistry.GetInstance().SetAudios(audios.ToList());
            return result;
        }

        /// <summary>
        /// Build the audio parameter holding the ASCII encoded library file name.
        /// </summary>
        public static AudPrm EncodeAudioParam(object audio, object data)
        {
            var prm = new AudPrm { _flag = 1u };
            // The cast requires a string, and any non-ASCII character in the name is encoded as
            // '?'.
            prm.Data = Encoding.ASCII.GetBytes((string)data);
            return prm;
        }
    }
}
