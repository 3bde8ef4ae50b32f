#region NameSpaces and Assemblies


#endregion

namespace FenviDor.Utility
{
	/// <summary>
	/// 分为操作日志和性能日志
	/// </summary>
	public enum LogType
	{
		/// <summary>
		/// PerfAndUserOperationLog selects both the performance log and the user operation log.
		/// </summary>
		PerfLog, 
		UserOperationLog, 
		SQLTraceLog, 
		PerfAndUserOperationLog,
		Info,
		Error,
		Critical,
		Debug,
		// GraphLibViewModelNew logs a graph deletion under this kind; AddPerfLog writes none for it.
		ProjectUI
	}
}
