/*
 * Extends the read-only graph library for builds: it lists used graph keys, takes reported build
 * ids per key, looks graphs up by Guid or file name, and has a freeze step.
 */
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace Torvoto.GraphBuilds
{	
	internal interface IGraphBuildService: IReadonlyGraphLibraryService
	{
		bool NeedZip { get; }
		[NotNull]
		IEnumerable<GraphKey> GetUsedGraphs();
		/// <summary>
		/// The uint build id comes through the callback instead of a return value, and
		/// extendedColors may be left out.
		/// </summary>
		void SetBuildIdWhenReady(System.Guid graphId, Size scale, [NotNull] System.Action<uint> callback, [CanBeNull] IEnumerable<GraphStateModel> extendedColors = null);
		void Freeze();
		[NotNull]
		GraphModel GetGraph(System.Guid graphId);
		System.Guid GetGraphId(string fileName);
		void ReportBuildId([NotNull] GraphKey key, uint buildId);
	}
}
