/*
 * Rebuilds the project package only when files changed since the last recorded metadata, and
 * packages once more for each sub-CPU the HMI configuration lists. For each extra pass, Bin is
 * parked in Bin_temp, the sub-CPU's bin folder is moved into Bin, the packager runs, and the
 * folder is moved back. The finally block restores Bin from Bin_temp. Failures reach the caller
 * through onError with a false result, and metadata is saved only when every pass succeeds.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Utility;
using PackageMetadata;
using PathUtilities;
using ProjectPackaging;
using System;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PackageInitialization
{
	internal class PackageService
	{
		private readonly IDependencyResolver _resolver;

		private readonly ILoggingService _loggingService;

		private readonly IStringParser _stringParser;

		private int waitTime;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PackageService([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService, [NotNull] IStringParser stringParser)
		{
			// The wait is read before the null checks, so a missing or non-numeric
			// TryAgainWaitTime setting makes construction throw even with valid arguments.
			// Thread.Sleep uses it as milliseconds.
			waitTime = int.Parse(ConfigurationManager.AppSettings["TryAgainWaitTime"]);
			if (resolver == null)
			{
				throw new ArgumentNullException("resolver");
			}
			if (loggingService == null)
			{
				throw new ArgumentNullException("loggingService");
			}
			if (stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}
			_resolver = resolver;
			_loggingService = loggingService;
			_stringParser = stringParser;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CreatePackage(DirectoryName projectPath, Action<Error> onError)
		{
			PackageMetadataManager package = _resolver.Resolve<PackageMetadataManager>();
			PerfLog.StartPerfLog("Package.Initialize Start", 0);
			package.Initialize(projectPath);
			PerfLog.EndPerfLog("Package.Initialize Start");
			// With no changed files the method returns before packaging and without saving
			// metadata again.
			if (!package.AnyFileChanged)
			{
				_loggingService.Info("Already packaged.Skip it.");
				return true;
			}
			PerfLog.StartPerfLog("Package.Package Start", 0);
			Error error = ProjectPackager.CreatePackage(projectPath, _stringParser);
			PerfLog.EndPerfLog("Package.Package Start");
			if (error != null)
			{
				onError(error);
				return false;
			}
			PerfLog.StartPerfLog("Package.GetCurrentHMIInfo.GetFile Start", 0);
			HMIConfig hMIConfig = FsProjectService.GetCurrentHMIInfo()?.HMIConfig;
			// The sub-CPU passes run only when the configuration lists at least one sub-CPU and
			// ProjectBuildModeId is 0; otherwise the single package built above is final.
			if (hMIConfig != null && hMIConfig.SubCPUs != null && hMIConfig.SubCPUs.Count > 0 && FsProjectService.ProjectBuildModeId == 0)
			{
				DirectoryName directoryName = PathProvider.BinDirectory((string)projectPath);
				string path = Path.Combine((string)projectPath, "Bin_temp");
				// The sub-CPU folder that currently sits in Bin, if any.
				string occupyingSubCpuFolder = null;
				try
				{
					if (Directory.Exists(path))
					{
						// Directory.Move fails when the destination exists, so a leftover Bin_temp
						// must be removed before Bin can be moved onto it.
						Directory.Delete(path, recursive: true);
					}
					if (!Directory.Exists((string)directoryName))
					{
						// The finally block still runs after this return, but it finds no Bin_temp
						// and so moves nothing.
						onError(new Error(_stringParser.Format("${res:AutoRecover_SourceProjectDirectoryNotExists}", directoryName), null));
						return false;
					}
					int num = int.Parse(ConfigurationManager.AppSettings["MoveRetryCount"]);
					// Moves are retried up to MoveRetryCount times with waitTime between tries. If
					// every try fails, the last exception is rethrown and reported below.
					for (int i = 0; i < num; i++)
					{
						try
						{
							Directory.Move((string)directoryName, path);
						}
						catch (Exception)
						{
							if (i == num - 1) throw;
							Thread.Sleep(waitTime);
							continue;
						}
						break;
					}
					for (int j = 0; j < hMIConfig.SubCPUs.Count; j++)
					{
						string text = Path.Combine((string)projectPath, PathProvider.GetBinSubdirectory(j));
						for (int k = 0; k < num; k++)
						{
							try
							{
								// Bin is vacant after the earlier move, so the sub-CPU folder can
								// take its place. occupyingSubCpuFolder is set only once the move
								// succeeds.
								Directory.Move(text, (string)directoryName);
							}
							catch (Exception)
							{
								if (k == num - 1) throw;
								Thread.Sleep(waitTime);
								continue;
							}
							occupyingSubCpuFolder = text;
							break;
						}
						// The packager sees the sub-CPU content under Bin. Its error is held until
						// the folder is moved back, so Bin is vacated before anything is reported.
						error = ProjectPackager.CreatePackage(projectPath, _stringParser);
						for (int l = 0; l < num; l++)
						{
							try
							{
								Directory.Move((string)directoryName, text);
							}
							catch (Exception)
							{
								if (l == num - 1) throw;
								Thread.Sleep(waitTime);
								continue;
							}
							occupyingSubCpuFolder = null;
							break;
						}
						if (error != null)
						{
							onError(error);
							return false;
						}
					}
				}
				catch (Exception ex)
				{
					_loggingService.Error(ex.Message, ex);
					onError(new Error(ex.Message, ex));
					return false;
				}
				finally
				{
					// The finally block puts the original Bin back from Bin_temp on every exit
					// path. A sub-CPU folder still sitting in Bin goes back to its own place first.
					// It acts only when Bin is absent, so it never overwrites a folder that is
					// already there.
					int retryCount = int.Parse(ConfigurationManager.AppSettings["MoveRetryCount"]);
					if (occupyingSubCpuFolder != null && Directory.Exists((string)directoryName) && !Directory.Exists(occupyingSubCpuFolder))
					{
						try
						{
							Directory.Move((string)directoryName, occupyingSubCpuFolder);
						}
						catch (Exception ex)
						{
							_loggingService.Error(ex.Message, ex);
						}
					}
					if (Directory.Exists(path) && !Directory.Exists((string)directoryName))
					{
						// Failures here are caught and not rethrown, so restoring Bin never
						// replaces the try block's result or exception. After retryCount failed
						// tries, Bin_temp stays in place.
						for (int m = 0; m < retryCount; m++)
						{
							try
							{
								Directory.Move(path, (string)directoryName);
							}
							catch (Exception)
							{
								Thread.Sleep(waitTime);
								continue;
							}
							break;
						}
					}
				}
			}
			PerfLog.EndPerfLog("Package.GetCurrentHMIInfo.GetFile Start");
			package.SaveMetadatas();
			return true;
		}
	}
}
