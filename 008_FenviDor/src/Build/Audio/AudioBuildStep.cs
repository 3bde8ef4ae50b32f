/*
 * Copies each audio file listed by the build catalog into the output audio directory, renamed to
 * its numeric build id plus its original extension. Each copy is recorded in the BuildResult as an
 * asset keyed by that id. Build runs the loop, and the static helpers each do one cast and one
 * call. CreateAudioAsset builds the asset from the ASCII bytes of the new file name. A failure on
 * any file stops the build with FsProjectFileLostException, which names the source path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.Hmi.Models;
using BuildContexts;
using ServiceHost;

namespace Build.Audio {

	internal class AudioBuildStep {

		/// <summary>
		/// Only the new name feeds the asset: for "12.wav", its ASCII bytes go to SetAudioHash.
		/// </summary>
		public static AudioAsset CreateAudioAsset(object audioFile, object fileName)
		{
			AudioAsset asset = new AudioAsset() {
				Xjn4iLylJp = 0x1u,
			};
			SetAudioHash(asset, EncodeAscii(GetAsciiEncoding(), fileName));
			return asset;
		}

		[NotNull]
		public BuildResult Build([NotNull] ServiceContainer buildContext) {
			// Throws before any directory is prepared or any file is copied.
			if (buildContext == null) {
				throw new ArgumentNullException("buildContext");
			}
			BuildResult result = new BuildResult();
			AudioBuildCatalog catalog = (AudioBuildCatalog)GetBuildCatalog(GetServices(buildContext));
			DirectoryName audioDirectory = (DirectoryName)ToDirectoryName(GetOutputDirectory(buildContext));
			IEnumerable<AudioFileModel> audios = catalog.GetAudios();
			// Prepares the target directory once, before the first copy is made into it.
			PrepareDirectory(ToPathString(audioDirectory));
			// The enumerator is driven by hand inside try/finally, so it is disposed even when a
			// copy throws.
			IEnumerator<AudioFileModel> enumerator = audios.GetEnumerator();
			try {
				while (MoveNext3(enumerator)) {
					AudioFileModel audio = enumerator.Current;
					try {
						ushort id = GetAudioBuildId2(catalog, GetFileId(audio));
						// Example: build id 12 and source "intro.wav" give "12.wav";
						// Path.GetExtension keeps the dot, and a name with no extension gives just
						// "12".
						string fileName = (string)ConcatStrings(id.ToString(), GetFileExtension(GetFileName(audio)));
						FileName target = (FileName)CombineFilePath(audioDirectory, fileName);
						// Passing true for overwrite means an existing target with the same name
						// is replaced, where File.Copy would otherwise throw.
						CopyFile(ToPathString(CombineFilePath(GetOutputDirectory(buildContext), GetFileName(audio))), ToPathString(target), true);
						AudioAsset asset = (AudioAsset)CreateAsset(audio, fileName);
						// Each entry pairs the build id with its asset, so the result maps ids to
						// assets in catalog order.
						result.ztQNURHWcp().Add(new IdentifiedItem<AudioAsset>(id, asset));
					}
					catch (Exception) {
						FsProjectFileLostException exception = new FsProjectFileLostException();
						SetExceptionPath(exception, ToPathString(CombineFilePath(GetOutputDirectory(buildContext), GetFileName(audio))));
						throw exception;
					}
				}
			}
			finally {
				if (enumerator != null) {
					DisposeEnumerator(enumerator);
				}
			}
			return result;
		}

		internal static object GetServices(object context) {
			return ((ServiceContainer)context).Services;
		}

		internal static object GetBuildCatalog(object services) {
			return ((AppServices)services).LibraryService;
		}

		internal static object GetOutputDirectory(object context) {
			return ((ServiceContainer)context).z5GNU5p6kF;
		}

		internal static object ToDirectoryName(object path) {
			return PathConverter.icW16ZLxkl(path);
		}

		internal static object ToPathString(object path) {
			return (string)(PathName)path;
		}

		internal static void PrepareDirectory(object path) {
			FileHelper.ClearOrCreateDirectory((string)path);
		}

		internal static Guid GetFileId(object audioFile) {
			return ((AudioFileModel)audioFile).FileId;
		}

		/// <summary>
		/// The id is a ushort, so it lies in the range 0–65535.
		/// </summary>
		internal static ushort GetAudioBuildId2(object catalog, Guid fileId) {
			return ((AudioBuildCatalog)catalog).GetAudioBuildId(fileId);
		}

		internal static object GetFileName(object audioFile) {
			return ((AudioFileModel)audioFile).FileName;
		}

		internal static object GetFileExtension(object fileName) {
			return Path.GetExtension((string)fileName);
		}

		internal static object ConcatStrings(object first, object second) {
			return string.Concat((string)first, (string)second);
		}

		internal static object CombineFilePath(object directory, object fileName) {
			return ((DirectoryName)directory).CombineFile((string)fileName);
		}

		internal static void CopyFile(object source, object destination, bool overwrite) {
			File.Copy((string)source, (string)destination, overwrite);
		}

		internal static object CreateAsset(object audioFile, object fileName) {
			return CreateAudioAsset(audioFile, fileName);
		}

		internal static void SetExceptionPath(object exception, object path) {
			((FsProjectFileLostException)exception).Path = (string)path;
		}

		internal static bool MoveNext3(object enumerator) {
			return ((IEnumerator)enumerator).MoveNext();
		}

		internal static void DisposeEnumerator(object enumerator) {
			((IDisposable)enumerator).Dispose();
		}

		internal static object GetAsciiEncoding() {
			// Encoding.ASCII turns characters outside ASCII into '?' bytes, so such names still
			// encode.
			return Encoding.ASCII;
		}

		internal static object EncodeAscii(object encoding, object text) {
			return ((System.Text.Encoding)encoding).GetBytes((string)text);
		}

		internal static void SetAudioHash(object asset, object bytes) {
			((AudioAsset)asset).hr14ZRjn9x((byte[])bytes);
		}
	}
}
