using FenviDor.Locating;
using FenviDor.Workbench;
using Torvoto;

namespace BuildPipeline
{
	/// <summary>
	/// The members of IBuildContext that the build reads under other names than this class gives them.
	/// </summary>
	internal partial class ProjectBuildContext
	{
		public DirectoryName ProjectDirectory
		{
			get { return GetProjectDirectory(); }
		}

		public void LogMessage(string message)
		{
			ReportMessage(message);
		}

		/// <summary>
		/// The error goes to the build output, with its kind and where it is.
		/// </summary>
		public void ReportError(ErrorType errorType, string description, Location location)
		{
			ReportMessage(string.Format("{0}: {1} ({2})", errorType, description, location));
		}
	}
}
