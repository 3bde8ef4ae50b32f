/*
 * Builds an AudioFileCollection by copying each audio file the registry lists into the output
 * directory under a name made from its numeric build id, and adds one entry per file keyed by that
 * id. Build reads the registry and the output directory from the BuildContext and resets the
 * target directory once. It then walks the audio models in registry order: it gets each model's
 * ushort id, copies the file, makes an AudioFileEntry from the new name and adds it to the
 * collection. Each small static helper casts its object arguments to the expected type and makes
 * one call, so a wrong type throws InvalidCastException inside that helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Text;
using System.Runtime.InteropServices;
using Torvoto.Annotations;
namespace AudioBuild
{
	internal partial class AudioFileBuilder
	{
		
		[NotNull]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AudioFileCollection Build([NotNull] Options.BuildContext buildContext)
		{
			// The null check comes before any directory is touched, so a missing context leaves
			// the file system as it was.
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			
			AudioFileCollection result = new AudioFileCollection();
			AudioBuildRegistry audioBuildIdService = (AudioBuildRegistry)GetBuildTarget(GetServices(buildContext));
			Torvoto.DirectoryName audioDir = (Torvoto.DirectoryName)ToDirectoryName(GetOutputDirectory(buildContext));
			IEnumerable<FenviDor.Hmi.Models.AudioFileModel> audios = audioBuildIdService.GetAudios();
			// The directory goes to ClearOrCreateDirectory once, before the loop, so it is ready
			// before the first copy.
			ResetDirectory(ToPathString(audioDir));
			
			// The enumerator is driven by hand inside try/finally, so it is disposed even when a
			// file fails and the loop ends with an exception.
			IEnumerator<FenviDor.Hmi.Models.AudioFileModel> enumerator = audios.GetEnumerator();
			try
			{
				while (MoveNextItem(enumerator))
				{
					FenviDor.Hmi.Models.AudioFileModel audioFile = enumerator.Current;
					try
					{
						// The registry looks the id up by the model's FileId Guid; a failure here
						// is replaced by the exception thrown in the catch below.
						ushort buildId = GetAudioBuildId2(audioBuildIdService,
															GetFileId(audioFile));
						// The name is the decimal id followed by the original extension with its
						// dot: id 7 with FileName "bell.wav" gives "7.wav", and a FileName with no
						// extension gives just "7".
						string audioFileName =
						(string)
					ConcatStrings(buildId.ToString(),
							GetFileExtension(GetFileName(audioFile)));
						Torvoto.FileName filePath =
						(Torvoto.FileName)
					CombineWithFile(audioDir, audioFileName);
						// The source is the model's FileName under the context's WvL7F2mgOa
						// directory, and the target is the new name inside audioDir. Overwrite is
						// true, so if two models get the same id and extension, the later copy
						// replaces the earlier file.
						CopyFile(ToPathString
					(CombineWithFile
					(GetOutputDirectory
					(buildContext), GetFileName(audioFile))),
						ToPathString
						(filePath), true);
						AudioFileEntry bufferInfo = (AudioFileEntry)
					CreateEntry
						(audioFile, audioFileName);
						// Each entry is stored with its build id in the list returned by
						// yMhru8mok7, in the order the registry yields the models.
						result.yMhru8mok7().Add(new AddressEntry<AudioFileEntry>(buildId, bufferInfo));
					}
					catch (Exception)
					{
						// Any exception from the per-file steps is replaced by this one, which
						// carries only the source path. The first failure stops the whole build,
						// and the partly filled collection is never returned.
						Torvoto.FsDataException.FsProjectFileLostException exception = new Torvoto.FsDataException.FsProjectFileLostException();
						SetFilePath(
							exception,
							ToPathString(
							CombineWithFile(GetOutputDirectory(buildContext), GetFileName(audioFile))
							)
							);
						throw exception;
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeEnumerator(enumerator);
				}
			}
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static AudioFileEntry CreateFileEntry(object content, object contentName)
		{
			AudioFileEntry entry;
			// The entry gets JLlxBNLt7g set to 1 and its bytes from the ASCII encoding of
			// contentName, so "7.wav" gives 5 bytes; characters outside ASCII are encoded as '?'.
			entry =
				new AudioFileEntry
				{
					JLlxBNLt7g =
						(uint)1
				};
			SetContentBytes
			(entry,
										EncodeText(
										GetAsciiEncoding(),
										contentName)
			);
			return entry;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AudioFileBuilder()
		{
			// InitializeRuntime runs first, and only then is the new instance handed to
			// rW5J4x2BmWcuYTV1JSbv.
			InitializeRuntime();
			{
				rW5J4x2BmWcuYTV1JSbv(this);
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static AudioFileBuilder() { InitializeModule(); }
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			return
				((Options.BuildContext)a).Services;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetBuildTarget(object a)
		{
			return
				((BuildServices)a).oUa242I8qv;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetOutputDirectory(object a)
		{
			return
				((Options.BuildContext)a).WvL7F2mgOa;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToDirectoryName(object a)
		{
			return
				PathConverter.wk3GKDcbMn(a);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ToPathString(object a)
		{
			// The argument must cast to Torvoto.PathName; the string comes from that type's
			// conversion, which handles both the DirectoryName and the FileName values passed
			// here.
			return
				(string)(Torvoto.PathName)a;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ResetDirectory(object a)
		{
				Torvoto.FileHelper.ClearOrCreateDirectory((string)a);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.Guid GetFileId(object a)
		{
			return
				((FenviDor.Hmi.Models.AudioFileModel)a).FileId;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static ushort GetAudioBuildId2(object a, System.Guid guid)
		{
			return
				((AudioBuildRegistry)a).GetAudioBuildId(guid);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFileName(object a)
		{
			return
				((FenviDor.Hmi.Models.AudioFileModel)a).FileName;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetFileExtension(object a)
		{
			// Path.GetExtension keeps the leading dot and returns an empty string when the name
			// has no extension.
			return
				System.IO.Path.GetExtension((string)a);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object b)
		{
			return
				string.Concat((string)a, (string)b);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CombineWithFile(object a, object b)
		{
			return
				((Torvoto.DirectoryName)a).CombineFile((string)b);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void CopyFile(object a, object b, bool c)
		{
				// The third argument is passed as true, which lets an existing target be replaced.
				// A missing source throws, and Build turns that into the project-file-lost
				// exception.
				System.IO.File.Copy((string)a, (string)b, c);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateEntry(object a, object b)
		{
			return
				CreateFileEntry(a, b);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFilePath(object a, object b)
		{
				((Torvoto.FsDataException.FsProjectFileLostException)a).Path = (string)b;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool MoveNextItem(object a)
		{
			// This goes through the non-generic IEnumerator, which IEnumerator<T> extends, so the
			// generic enumerator from Build passes the cast.
			return
				((System.Collections.IEnumerator)a).MoveNext();
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void DisposeEnumerator(object a)
		{
			((System.IDisposable)a).Dispose();
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetAsciiEncoding()
		{
			return
				System.Text.Encoding.ASCII;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object EncodeText(object a, object b)
		{
			return
				((System.Text.Encoding)a).GetBytes((string)b);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetContentBytes(object a, object b)
		{
				((AudioFileEntry)a).F5PxCJsHOr((byte[])b);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime() { Diagnostics.StartupHook.EnsureLoaded(); }
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeModule() { Bootstrapper.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
	}
}
