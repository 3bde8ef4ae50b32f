namespace ProjectRecovery
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	using Torvoto.Annotations;
	using Torvoto.Services;
	using FenviDor.Hmi;
	using FenviDor.Hmi.AutoRecover;
	using FenviDor.Hmi.Project;

	using ProjectPaths;
	using RecoveryInfo;

	using FileUtility = ICSharpCode.Core.FileUtility;

	/// <summary>
	/// The hmi project's auto recover service.
	/// </summary>
	internal class AutoRecoverManager
	{
		#region Fields

		private readonly IHmiProjectService projectService;
		private readonly IStringParser stringParser;
		private readonly IList<IRecover> recovers;

		private RecoverInformation config;
		private string projectDir;
		private bool isInitialized;
		private bool needRecover;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the hmi auto recover information. If no recover information was loaded by <see cref="Initialize"/>, returns null.
		/// </summary>
		[CanBeNull]
		public RecoverInformation Config
		{
			get { return config; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the AutoRecoverManager class.
		/// </summary>
		/// <exception cref="ArgumentNullException">recovers is null. Or projectService is null. Or stringParser is null.</exception>
		/// <param name="recovers">The import collection of <see cref="IRecover"/>.</param>
		/// <param name="projectService">The application service.</param>
		/// <param name="stringParser">The string parser.</param>
		public AutoRecoverManager([NotNull] IEnumerable<IRecover> recovers, [NotNull] IHmiProjectService projectService, [NotNull] IStringParser stringParser)
		{
			if (recovers == null)
			{
				throw new ArgumentNullException("recovers");
			}

			if (projectService == null)
			{
				throw new ArgumentNullException("projectService");
			}

			if(stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}

			this.projectService = projectService;
			this.stringParser = stringParser;
			// The list is copied once, so later changes to the caller's sequence do not affect
			// which recovers run or their order.
			this.recovers = recovers.ToList();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets a value indicating whether the hmi project needs to be recovered.
		/// </summary>
		public bool GetNeedRecover()
		{
			return needRecover;
		}

		private void SetNeedRecover(bool value)
		{
			needRecover = value;
		}

		/// <summary>
		/// Loads the hmi project auto recover information.
		/// </summary>
		/// <param name="path">The hmi project configs path.</param>
		/// <exception cref="LoadAutoRecoverConfigException">load config failed.</exception>
		public void Initialize(string path)
		{
			// Initialize runs only once per instance; a second call throws even if the first found
			// no recover file.
			if (isInitialized)
			{
				throw new InvalidOperationException("The HmiAutoRecover already initialized.");
			}

			projectDir = path;
			var projectRecoverDir = RecoveryPaths.GetProjectRecoveryPath(path);
			var recoverInfoFile = RecoveryPaths.GetRecoveryFilePath(path);
			// Without a recover file, config stays null and recovery is never needed, so every
			// public recover operation then throws.
			if (File.Exists(recoverInfoFile))
			{
				try
				{
					config = RecoverInformation.Load(recoverInfoFile);
				}
				catch (Exception ex)
				{
					throw new LoadAutoRecoverConfigException("Load recover config failed. The file is " + recoverInfoFile, ex);
				}

				SetNeedRecover(IsRecoverRequired(projectRecoverDir));
			}

			isInitialized = true;
		}

		private bool IsRecoverRequired(string projectRecoverDir)
		{
			// If the project file itself is gone there is nothing to recover into, so leftover
			// recovery data is deleted and recovery is skipped.
			if (!File.Exists(HmiPathManager.GetProjectFileName(config.ProjectLocation, config.ProjectName)))
			{
				CleanRecoverDirectory();
				return false;
			}

			// An opened project is live, so its recovery data is not offered for restore.
			if (projectService.IsProjectOpened(config.ProjectLocation, config.ProjectName))
			{
				return false;
			}

			// All() is true on an empty list, so this check keeps recovery off when no recover is
			// registered.
			if (this.recovers.Count <= 0)
			{
				return false;
			}

			// Recovery is needed only when every registered recover reports data in the recovery
			// directory.
			return this.recovers.All(recover => recover.NeedRecovering(projectRecoverDir));
		}

		/// <summary>
		/// Backup the hmi project that use by auto recover.
		/// </summary>
		/// <param name="projectBackupDir">The hmi project backup path.</param>
		/// <exception cref="ProjectRecoverException">copy project files failed. </exception>
		public void BackupProject(string projectBackupDir)
		{
			EnsureInRecover();
			BackupProjectFiles(config.ProjectLocation, projectBackupDir);
		}

		/// <summary>
		/// Recover project. If failed, report error.
		/// </summary>
		/// <exception cref="InvalidOperationException">InvalidOperation hmi project must be auto recovering.</exception>
		/// <exception cref="ProjectRecoverException">InvalidOperation Recover project exception.</exception>
		public void Recover()
		{
			EnsureInRecover();
			VerifySourceProject(config.ProjectLocation);
			// The recovery path here is derived from the project name, while Initialize derives it
			// from the configs path given to it.
			var recoverDir = RecoveryPaths.GetProjectRecoveryPath(config.ProjectName);
			VerifyBackupDirectory(recoverDir);
			// Restores straight into the project location, overwriting its files.
			Recover(recoverDir, config.ProjectLocation);
		}

		/// <summary>
		/// Copies the project to the given directory and recovers it there. If failed, report error.
		/// </summary>
		/// <param name="exportDir">The directory to export to.</param>
		/// <exception cref="InvalidOperationException">InvalidOperation hmi project must be auto recovering.</exception>
		/// <exception cref="ProjectRecoverException">InvalidOperation Recover project exception.</exception>
		public void ExportRecoverData(string exportDir)
		{
			EnsureInRecover();
			VerifySourceProject(config.ProjectLocation);
			var recoverDir = RecoveryPaths.GetProjectRecoveryPath(config.ProjectName);
			VerifyBackupDirectory(recoverDir);
			// The project is copied first, so recovered files are laid over a full copy and the
			// original project stays untouched.
			BackupProjectFiles(config.ProjectLocation, exportDir);
			Recover(recoverDir, exportDir);
		}

		/// <summary>
		/// Deletes the auto recover directory of the project.
		/// </summary>
		public void CleanRecoverDirectory()
		{
			// Uses the path given to Initialize; before Initialize it is null.
			var recoverDir = RecoveryPaths.GetAutoRecoverPath(projectDir);
			if (Directory.Exists(recoverDir))
			{
				Directory.Delete(recoverDir, true);
			}
		}

		/// <summary>
		/// Recovers run in registration order; the first failure stops the rest, and earlier ones
		/// are not rolled back.
		/// </summary>
		private void Recover(string backupDir, string target)
		{
			try
			{
				foreach (var recover in this.recovers)
				{
					recover.Recover(backupDir, target);
				}
			}
			catch (RecoverException ex)
			{
				// Wrapping lets callers handle all restore failures as ProjectRecoverException.
				throw new ProjectRecoverException(ex.Message, ex);
			}
		}

		private void VerifySourceProject(string backupDir)
		{
			if (Directory.Exists(backupDir) == false)
			{
				throw new ProjectRecoverException(
					stringParser.Format(
						@"${res:AutoRecover_SourceProjectDirectoryNotExists}",
						new
						object [] {
							(config.ProjectLocation)
						}));
			}
		}

		private void VerifyBackupDirectory(string projectBackupDir)
		{
			if (Directory.Exists(projectBackupDir) == false)
			{
				throw new ProjectRecoverException(stringParser.Parse(@"${res:AutoRecover_RecoverInfoMissing}"));
			}
		}

		private static void BackupProjectFiles(string source, string target)
		{
			try
			{
				// Only access and IO failures are wrapped; other exceptions from the copy pass
				// through unchanged.
				FileUtility.DeepCopy(source, target, true);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new ProjectRecoverException(ex.Message, ex);
			}
			catch (IOException ex)
			{
				throw new ProjectRecoverException(ex.Message, ex);
			}
		}

		private void EnsureInRecover()
		{
			// Guards every public recover operation so it runs only after Initialize found
			// recovery to be needed.
			if (GetNeedRecover() == false)
			{
				throw new InvalidOperationException("No need to do recover.");
			}
		}

		#endregion
	}
}
