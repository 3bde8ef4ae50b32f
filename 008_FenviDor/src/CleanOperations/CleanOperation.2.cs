/*
 * Clears a project's build directories after the user confirms, and reports progress to a build
 * message pane. Clean checks its argument, empties the message pane, makes a preparatory call with
 * it, asks a yes/no question, and then hands off to the static CleanBuildFolders. That method
 * passes the temp directory, every top-level "Subbin*" and "SubRuntime*" subdirectory, and finally
 * the output directory to ClearOrCreateDirectory, in that order. IsCleaning is true while Clean
 * runs and is reset to false on every exit path, including a rethrown exception.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build;
using FenviDor.Build.Operations;
using System;
using System.IO;
using TN8uwa9mqiL2a4BEU6;

namespace CleanOperations
{
	internal class CleanOperation : ICleanOperation
	{
		private readonly IBuildMessageService _buildMessageService;
		private readonly IMessageService _messageService;
		private readonly IStringParser _stringParser;
		private readonly IFileSystem _fileSystem;
		/// <summary>
		/// Backing field for IsCleaning; only Clean changes it, through the private setter.
		/// </summary>
		private bool _isCleaning;

		public bool IsCleaning
		{
			get
			{
				return _isCleaning;
			}
			private set
			{
				_isCleaning = value;
			}
		}

		public CleanOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser, [NotNull] IFileSystem fileSystem)
		{
			if ((object)buildMessageService == null)
			{
				throw new ArgumentNullException("buildMessageService");
			}
			if ((object)messageService == null)
			{
				throw new ArgumentNullException("messageService");
			}
			if ((object)stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}
			if ((object)fileSystem == null)
			{
				throw new ArgumentNullException("fileSystem");
			}
			_buildMessageService = buildMessageService;
			_messageService = messageService;
			_stringParser = stringParser;
			_fileSystem = fileSystem;
		}

		public void Clean(DirectoryName projectDirectory)
		{
			if ((object)projectDirectory == null)
			{
				throw new ArgumentNullException("projectDirectory");
			}
			// Set before any work starts, so each early return and the rethrow below must clear it
			// again.
			IsCleaning = true;
			_buildMessageService.Clear();
			try
			{
				// If this call throws any exception, a message is shown and the clean stops before
				// the user is asked anything.
				NXeeE9JxalxOhU96NN.VD5oROarwXZuSR0HBO.bNSko0k8wi(_buildMessageService);
			}
			catch (Exception)
			{
				_messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
				IsCleaning = false;
				return;
			}
			// Declining the question ends the clean with no directory touched.
			if (!_messageService.AskQuestion(_stringParser.Parse("${res:Build.ClearData}"), _stringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}")))
			{
				IsCleaning = false;
				return;
			}
			try
			{
				CleanBuildFolders(projectDirectory, _stringParser, _buildMessageService, _fileSystem);
			}
			catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException)
			{
				_messageService.ShowHandledException(ex, null);
				_buildMessageService.AppendLine(_stringParser.Parse("${res:Build_CleanFailedMessage}"));
				IsCleaning = false;
				return;
			}
			catch (Exception)
			{
				IsCleaning = false;
				throw;
			}
			_buildMessageService.AppendLine(_stringParser.Parse("${res:Build_CleanFinish}"));
			IsCleaning = false;
		}

		/// <summary>
		/// Being public and static, this can be called without an instance and without the
		/// confirmation prompt. Clean checks projectDirectory before calling it.
		/// </summary>
		public static void CleanBuildFolders([NotNull] DirectoryName projectDirectory, [NotNull] IStringParser stringParser, [NotNull] IBuildMessageService buildMessageService, [NotNull] IFileSystem fileSystem)
		{
			if ((object)stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}
			if ((object)buildMessageService == null)
			{
				throw new ArgumentNullException("buildMessageService");
			}
			if ((object)fileSystem == null)
			{
				throw new ArgumentNullException("fileSystem");
			}
			buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanBinFolder}"));
			fileSystem.ClearOrCreateDirectory(GetTempDirectory((string)projectDirectory), stringParser);
			// The pattern matches only direct children of the project directory, so a folder named
			// "Subbin2" matches but one nested deeper does not.
			DirectoryInfo[] directories = new DirectoryInfo((string)projectDirectory).GetDirectories("Subbin*");
			// When nothing matches, GetDirectories returns an empty array, and this check then
			// skips the loop.
			if (directories != null && directories.Length != 0)
			{
				DirectoryInfo[] array = directories;
				for (int num = 0; num < array.Length; num++)
				{
					DirectoryInfo directoryInfo = array[num];
					fileSystem.ClearOrCreateDirectory(new DirectoryName(directoryInfo.FullName), stringParser);
				}
			}
			DirectoryInfo[] directories2 = new DirectoryInfo((string)projectDirectory).GetDirectories("SubRuntime*");
			if (directories2 != null && directories2.Length != 0)
			{
				DirectoryInfo[] array2 = directories2;
				for (int num2 = 0; num2 < array2.Length; num2++)
				{
					DirectoryInfo directoryInfo2 = array2[num2];
					fileSystem.ClearOrCreateDirectory(new DirectoryName(directoryInfo2.FullName), stringParser);
				}
			}
			buildMessageService.AppendLine(stringParser.Parse("${res:Build_CleanTempFolder}"));
			// The output directory is cleared last, after the second progress line.
			fileSystem.ClearOrCreateDirectory(GetOutputDirectory((string)projectDirectory), stringParser);
		}

		private static DirectoryName GetTempDirectory(string projectPath)
		{
			return (DirectoryName)PathConverter.ylBGunKHtM(projectPath);
		}

		private static DirectoryName GetOutputDirectory(string projectPath)
		{
			return (DirectoryName)PathConverter.CybGXNAg3b(projectPath);
		}
	}
}
