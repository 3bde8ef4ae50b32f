/*
 * Holds the state for building one project: the build message sink and logger given at
 * construction, and the project file, its directory and the service container set by
 * AttachProject. Until AttachProject runs, the file, directory and Services keep their default
 * values. CurrentWindow, CurrentItemKind and CurrentSubCPUIndex are plain slots that callers set
 * and read.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build;
using FenviDor.Hmi;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Workbench;
using BuildContexts;
using BuildServices;

namespace BuildPipeline
{
	internal partial class ProjectBuildContext : IBuildContext
	{
		private readonly IBuildMessageService _buildMessageService;

		private FileName _projectFile;

		private DirectoryName _projectDirectory;

		private readonly ILoggingService _loggingService;

		public HmiServiceContainer Services
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			// Only AttachProject assigns the container, so it stays unset on a context that no
			// project has been attached to.
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FileName GetProjectFile()
		{
			return _projectFile;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetProjectFile(FileName projectFile)
		{
			_projectFile = projectFile;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DirectoryName GetProjectDirectory()
		{
			return _projectDirectory;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetProjectDirectory(DirectoryName projectDirectory)
		{
			_projectDirectory = projectDirectory;
		}

		public Guid CurrentWindow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public BuildItemType CurrentItemKind
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int? CurrentSubCPUIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ILoggingService Logger()
		{
			return _loggingService;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReportMessage(string message)
		{
			// Each message goes to the build message service as its own line, not to the logger.
			_buildMessageService.AppendLine(message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProjectBuildContext([NotNull] IBuildMessageService buildMessageService, [NotNull] ILoggingService loggingService)
		{
			// Both services are checked here so that ReportMessage and Logger never work with a
			// null service later.
			if (buildMessageService == null)
			{
				throw new ArgumentNullException("buildMessageService");
			}
			if (loggingService == null)
			{
				throw new ArgumentNullException("loggingService");
			}
			_buildMessageService = buildMessageService;
			_loggingService = loggingService;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AttachProject([NotNull] FileName projectFileName)
		{
			if (projectFileName == null)
			{
				throw new ArgumentNullException("projectFileName");
			}
			// The directory is derived from the stored file, so it is always that file's parent.
			// Calling this again replaces the file, the directory and Services together.
			SetProjectFile(projectFileName);
			SetProjectDirectory(projectFileName.GetParentDirectory());
			Services = HmiServiceContainer.Instance();
		}
	}
}
