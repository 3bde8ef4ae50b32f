using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Asynchronous;
using FenviDor.Build.Metadata;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Utility;
using DecompiledMetadata;
using PathUtilities;
using ProjectPackaging;

namespace ProjectDecompiling
{
	class DecompileService
	{
		private readonly IDependencyResolver _resolver;
		private readonly ILoggingService _loggingService;
		private readonly IStringParser _stringParser;
		private readonly IFileSystem _fileSystem;

		//Read AppConfig Setting value
		int tryAgainWaitTime = int.Parse(ConfigurationManager.AppSettings["TryAgainWaitTime"]);

		/// <summary>
		/// resolver, loggingService and stringParser are rejected when null; fileSystem is stored
		/// as given and passed on to ProjectPackager.
		/// </summary>
		public DecompileService ([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService,
			[NotNull] IStringParser stringParser, IFileSystem fileSystem)
		{
			if ( resolver == null )
				throw new ArgumentNullException("resolver");

			if ( loggingService == null )
				throw new ArgumentNullException("loggingService");

			if ( stringParser == null )
				throw new ArgumentNullException("stringParser");

			_resolver = resolver;
			_loggingService = loggingService;
			_stringParser = stringParser;
			_fileSystem = fileSystem;
		}
		
		/// <summary>
		/// Returns true when nothing changed, when the step is disabled, or when every packaging
		/// pass succeeds, and false after reporting through errorCallback. Metadata is saved only
		/// on the disabled and success paths, and failure paths return without saving it.
		/// </summary>
		public async Task<bool> DecompileAsync (
			 DirectoryName projectDirectory,
			 Action<Error> errorCallback, IProgressMonitor progressMonitor)
		{
			var mgr = _resolver.Resolve<DecompiledMetadataManager>();
			PerfLog.StartPerfLog("Decompile.Initialize Start");
			mgr.Initialize(projectDirectory);
			PerfLog.EndPerfLog("Decompile.Initialize Start");

			//if complied hmi exist,not need decompile
			if ( mgr.AnyFileChanged == false )
			{
				_loggingService.Info("Already decompiled.Skip it.");
				return true;
			}

			PerfLog.StartPerfLog("Decompile.Load Start");
			//load global config
			var globalConfigModel = GlobalConfigModel.Load(HmiPathManager.Configurations.GetGlobalConfigFileName(projectDirectory));
			PerfLog.EndPerfLog("Decompile.Load Start");
			//not need decompile,skip decompile
			if( globalConfigModel.DecompileIsEnabled == false  )
			{
				mgr.SaveMetadatas();
				return true;
			}

			// The task name is cleared after the sub-CPU pass, but it stays set if this first
			// packaging call returns an error.
			progressMonitor.TaskName = _stringParser.Parse("${res:Build_PackagingTaskName}");

			PerfLog.StartPerfLog("Decompile.ZipAsync Start");
			var error = await ProjectPackager.PackageProjectAsync (
				projectDirectory, globalConfigModel.DecompilePassword, _fileSystem, _stringParser);
			PerfLog.EndPerfLog("Decompile.ZipAsync Start");
			if ( error != null )
			{
				errorCallback.Invoke (error);
				return false;
			}

			PerfLog.StartPerfLog("Decompile.DecompileSubBin Start");
			// Every sub-CPU pass reuses the same password from the global config.
			bool result = await RecoverSubBinsAsync (projectDirectory, errorCallback, progressMonitor, globalConfigModel.DecompilePassword);
			PerfLog.EndPerfLog("Decompile.DecompileSubBin Start");
			progressMonitor.TaskName = null;
			if ( result == false )
				return false;

			mgr.SaveMetadatas();
			return true;
		}

		/// <summary>
		/// Touches no folders and returns true unless the current HMI has at least one sub-CPU and
		/// the build mode is Release.
		/// </summary>
		public async Task<bool> RecoverSubBinsAsync (DirectoryName projectDirectory, Action<Error> errorCallback,IProgressMonitor progressMonitor,string decompilePassword)
		{
			HMIConfig hMIConfig = null;
			DirectoryName binDirectory = null;
			string tempSubBinDirectory = null;
			// The sub-CPU folder that currently sits in Bin, if any.
			string occupyingSubCpuFolder = null;

			if ( FsProjectService.GetCurrentHMIInfo () != null )
			{
				hMIConfig = FsProjectService.GetCurrentHMIInfo ().HMIConfig;
			}

			if ( hMIConfig == null || hMIConfig.SubCPUs == null || hMIConfig.SubCPUs.Count <= 0 || FsProjectService.ProjectBuildModeId != (int) BuildMode.Release )
			{
				return true;
			}

			binDirectory = PathProvider.BinDirectory ( (string) projectDirectory );
			tempSubBinDirectory = Path.Combine ( (string) projectDirectory, "Bin_temp" );

			try
			{
				// temp bin clear
				if ( Directory.Exists ( tempSubBinDirectory ) )
				{
					// A leftover Bin_temp from an earlier run must go, because Directory.Move
					// fails when the destination already exists.
					Directory.Delete ( tempSubBinDirectory,true );
				}

				// bin -> temp bin move
				if ( !Directory.Exists ( ( string ) binDirectory ) )
				{
					// cannot find bin folder.skip copy
					errorCallback.Invoke(new Error(_stringParser.Format("${res:AutoRecover_SourceProjectDirectoryNotExists}", binDirectory),null));
					return false;
				}

				// A missing or non-numeric MoveRetryCount makes Int32.Parse throw, and the catch
				// below reports it.
				int retryCount = Int32.Parse ( ConfigurationManager.AppSettings.Get ( "MoveRetryCount" ) );

				// A failed move waits tryAgainWaitTime milliseconds before the next attempt. For
				// example, MoveRetryCount 3 and TryAgainWaitTime 500 spend at most about 1.5 s in
				// waits. If every attempt fails, the last exception is rethrown and reported below.
				for ( int i = 0 ; i < retryCount ; ++i)
				{
					try
					{
						Directory.Move ( (string) binDirectory,tempSubBinDirectory );
						break;
					}
					catch(Exception)
					{
						if ( i == retryCount - 1 ) throw;
						Thread.Sleep ( tryAgainWaitTime );
						continue;
					}
				}

				string subCpuFolder = null;

				for ( int subCpuIndex = 0 ; subCpuIndex < hMIConfig.SubCPUs.Count ; subCpuIndex++)
				{
					subCpuFolder = Path.Combine ( (string) projectDirectory, PathProvider.GetBinSubdirectory( subCpuIndex )) ;

					// sub cpu folder -> bin move
					for ( int i = 0 ; i < retryCount ; ++i)
					{
						try
						{
							Directory.Move ( subCpuFolder, (string) binDirectory );
							// The folder is recorded so the finally block can move it back out of
							// Bin if a later step throws.
							occupyingSubCpuFolder = subCpuFolder;
							break;
						}
						catch(Exception)
						{
							if ( i == retryCount - 1 ) throw;
							Thread.Sleep ( tryAgainWaitTime );
							continue;
						}
					}

					// Packaging runs while this sub-CPU folder sits in Bin, so it works on that
					// sub-CPU's output rather than the main Bin.
					var error = await ProjectPackager.PackageProjectAsync (
						projectDirectory,
						decompilePassword, _fileSystem, _stringParser );

					// bin -> sub cpu folder move
					for ( int i = 0 ; i < retryCount ; ++i)
					{
						try
						{
							// The move back happens before the packaging error is checked, so the
							// sub-CPU folder is in its own place again before the method returns
							// false.
							Directory.Move ( (string) binDirectory, subCpuFolder );
							occupyingSubCpuFolder = null;
							break;
						}
						catch(Exception)
						{
							if ( i == retryCount - 1 ) throw;
							Thread.Sleep ( tryAgainWaitTime );
							continue;
						}
					}

					if ( error != null )
					{
						errorCallback.Invoke( error );
						return false;
					}

					// The variable is cleared only after the move back to its own place has
					// succeeded.
					subCpuFolder = null;
				}
			}
			catch(Exception ex)
			{
				// Any exception lands here, including the rethrow from an exhausted move retry,
				// and it is both logged and passed to errorCallback.
				_loggingService.Error(ex.Message,ex);
				errorCallback.Invoke(new Error(ex.Message,ex));
				return false;
			}
			finally
			{
				// A sub-CPU folder still sitting in Bin goes back to its own place first.
				if ( occupyingSubCpuFolder != null && Directory.Exists ( (string) binDirectory ) && !Directory.Exists ( occupyingSubCpuFolder ) )
				{
					try
					{
						// A failure here is only logged, so the finally block still goes on to
						// restore Bin_temp.
						Directory.Move ( (string) binDirectory, occupyingSubCpuFolder );
					}
					catch(Exception ex)
					{
						_loggingService.Error(ex.Message,ex);
					}
				}
				// temp bin -> bin move
				if( Directory.Exists ( tempSubBinDirectory ) )
				{
					// Bin_temp is moved back only when Bin is absent; if Bin still holds a sub-CPU
					// folder, Bin_temp stays where it is.
					if ( !Directory.Exists ( (string) binDirectory ) )
					{
						Directory.Move ( tempSubBinDirectory, (string)binDirectory );
					}
				}
			}

			return true;
		}
	}
}
