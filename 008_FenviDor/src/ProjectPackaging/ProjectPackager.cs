/*
 * Wraps project-packing operations so that callers get failures back as an Error value instead of
 * an exception. Each method returns null on success, or a new Error holding a parsed resource
 * message and the caught exception when an expected failure occurs. The two zip methods treat only
 * IOException and InvalidOperationException as expected and rethrow anything else. CreatePackage
 * catches only InvalidOperationException, while CompileTools catches every exception. CompileTools
 * builds an argument string from the project directory, the current language code and OEM
 * settings, then runs an external process with it between start and end perf-log entries.
 */
namespace ProjectPackaging {
using System.IO;
using System.Threading.Tasks;
using FenviDor.Options;
using FenviDor.Utility;
using global::Torvoto;
using ProjectPacking;
using static Torvoto.Services.ServiceExtensions;
internal static class ProjectPackager {
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static async Task<FenviDor.Asynchronous.Error> PackageProjectAsync([global::Torvoto.Annotations.NotNull] global::Torvoto.DirectoryName projectDirectory, [global::Torvoto.Annotations.NotNull] string decompilePassword, [global::Torvoto.Annotations.NotNull] global::Torvoto.Services.IFileSystem fileSystem, [global::Torvoto.Annotations.NotNull] global::Torvoto.Services.IStringParser stringParser)
{
		try
		{
			// The await sits inside the try, so exceptions raised during the asynchronous work
			// reach this catch and become an Error rather than a faulted task.
			await global::ProjectPacking.ProjectPacker.UncompileProjectAsync(projectDirectory, decompilePassword, fileSystem, stringParser);
			return null;
		}
		catch (global::System.Exception ex)
		{
			// Only I/O and invalid-operation failures become an Error; the bare throw rethrows any
			// other exception with its original stack trace.
			if (ex is IOException || ex is System.InvalidOperationException)
			{
				return new FenviDor.Asynchronous.Error(stringParser.Parse("${res:Build_ZipFailed}"), ex);
			}
			else
			{
				throw;
			}
		}
	}

	[global::System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::Torvoto.Annotations.CanBeNull]
	public static global::FenviDor.Asynchronous.Error ZipProject([global::Torvoto.Annotations.NotNull] global::Torvoto.DirectoryName projectDirectory, [global::Torvoto.Annotations.NotNull] string decompilePassword, [global::Torvoto.Annotations.NotNull] global::Torvoto.Services.IFileSystem fileSystem, [global::Torvoto.Annotations.NotNull] global::Torvoto.Services.IStringParser stringParser)
	{
		try
		{
			ProjectPacking.ProjectPacker.UncompileProject(projectDirectory, decompilePassword, fileSystem, stringParser);
			return null;
		}
		catch (global::System.Exception ex)
		{
			// This uses the same filter as the async version, so every other exception type
			// propagates to the caller.
			if (ex is IOException || ex is System.InvalidOperationException)
			{
				return new FenviDor.Asynchronous.Error(stringParser.Parse("${res:Build_ZipFailed}"), ex);
			}
			else
			{
				throw;
			}
		}
	}

	[global::System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::Torvoto.Annotations.CanBeNull]
	public static global::FenviDor.Asynchronous.Error CreatePackage([global::Torvoto.Annotations.NotNull] global::Torvoto.DirectoryName projectDirectory, [global::Torvoto.Annotations.NotNull] global::Torvoto.Services.IStringParser stringParser)
	{
		// The check runs before the try because stringParser is needed to build the Error message,
		// which PackProject failures depend on.
		if (stringParser == null)
		{
			throw new System.ArgumentNullException("stringParser");
		}
		try
		{
			ProjectPacking.ProjectPacker.PackProject(projectDirectory);
		}
		catch (global::System.InvalidOperationException ex)
		{
			// Exception types other than InvalidOperationException from PackProject are not caught
			// here and propagate to the caller.
			return new FenviDor.Asynchronous.Error(stringParser.Parse("${res:Build_PackageFailed}"), ex);
		}
		return null;
	}

	[global::System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[global::Torvoto.Annotations.CanBeNull]
	public static global::FenviDor.Asynchronous.Error CompileTools(global::System.Object projectDirectory, [global::Torvoto.Annotations.NotNull] global::Torvoto.Services.IStringParser stringParser, global::System.Object outputPath, [global::Torvoto.Annotations.NotNull] global::FenviDor.Options.ICultureOptions cultureOptions)
	{
		string arguments = default;
		if (stringParser == null)
		{
			throw new System.ArgumentNullException("stringParser");
		}
		if (cultureOptions == null)
		{
			throw new System.ArgumentNullException("cultureOptions");
		}
		// projectDirectory is cast to string inside the try, so a non-string value raises
		// InvalidCastException, and the catch below returns it as an Error.
		try
		{
			// Worked examples with directory C:\P and code en: OEM name 105 gives "C:\P -c en -b
			// -o 105", OEM name Q gives "C:\P -c en -o Q", and a non-OEM build gives "C:\P -c en
			// -b".
			if (FenviDor.Services.Fs.ProductInformation.IsOem)
			{
				if (FenviDor.Services.Fs.ProductInformation.OemName == "105"
					|| FenviDor.Services.Fs.ProductInformation.OemName == "113"
					|| FenviDor.Services.Fs.ProductInformation.OemName == "305"
					|| FenviDor.Services.Fs.ProductInformation.OemName == "306")
				{
					arguments = (string)projectDirectory + " -c " + cultureOptions.CurrentLanguage.Code + " -b";
				}
				else
				{
					arguments = (string)projectDirectory + " -c " + cultureOptions.CurrentLanguage.Code;
				}
				// Every OEM build gets its OEM name appended, after the optional -b flag.
				arguments = arguments + " -o " + FenviDor.Services.Fs.ProductInformation.OemName;
				// The start and end entries use identical message text, so each process run is
				// bracketed by matching log lines that carry the full arguments.
				FenviDor.Utility.PerfLog.StartPerfLog("编译完成，OpenValneNix，参数为：" + arguments, 0);
				ProjectPacking.ProjectPacker.RunValneNixProcess(arguments);
				FenviDor.Utility.PerfLog.EndPerfLog("编译完成，OpenValneNix，参数为：" + arguments);
			}
			else
			{
				arguments = (string)projectDirectory + " -c " + cultureOptions.CurrentLanguage.Code + " -b";
				FenviDor.Utility.PerfLog.StartPerfLog("编译完成，OpenValneNix，参数为：" + arguments, 0);
				ProjectPacking.ProjectPacker.RunValneNixProcess(arguments);
				FenviDor.Utility.PerfLog.EndPerfLog("编译完成，OpenValneNix，参数为：" + arguments);
			}
		}
		catch (global::System.Exception ex)
		{
			// Every exception is caught here, including failures from the process run. The message
			// is formatted with outputPath, which this method uses nowhere else.
			return new FenviDor.Asynchronous.Error(stringParser.Format("${res:Build_OpenValneNixFailed}", outputPath), ex);
		}
		return null;
	}
}
}
