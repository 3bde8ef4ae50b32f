/*
 * Builds a whole project by running a fixed sequence of builders and gathering their outputs into
 * one ProjectBuildResult. The order matters because some stages feed later ones: the graph stage
 * yields the build items the project stage consumes, and the formula stage yields address indexes
 * that are then merged into the device tags. A localized progress message goes through the
 * ServiceHost before most stages. The static helpers take plain objects, cast them to ServiceHost
 * or BuildServices, and read one member each.
 */
using System;
using System.Collections.Generic;
using CollectionContracts;
using DeviceBuilding;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FormulaBuilding;
using ICSharpCode.Core;

namespace ProjectBuild
{
	internal class BuildOrchestrator
	{
		/// <summary>
		/// Both dependencies are required, and a null argument throws ArgumentNullException naming
		/// that parameter.
		/// </summary>
		public BuildOrchestrator([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService)
		{
			if (resolver == null)
			{
				throw new ArgumentNullException("resolver");
			}
			if (loggingService == null)
			{
				throw new ArgumentNullException("loggingService");
			}
			_resolver = resolver;
			_loggingService = loggingService;
		}

		/// <summary>
		/// Stages run in sequence with no error handling here, so an exception from any builder
		/// ends the build. isNeedRebuild is passed only to the project builder.
		/// </summary>
		[NotNull]
		public ProjectBuildResult Build([NotNull] ServiceHost buildContext, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
		{
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			if (progressMonitor == null)
			{
				throw new ArgumentNullException("progressMonitor");
			}

			ProjectBuildResult result = new ProjectBuildResult();

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:FontStyleLib_FontStyleLib}")));
			// The picture library builder writes into result itself rather than returning a value.
			new PictureLibraryBuilder((DeviceBinBuilder)GetProjectContext(GetServices(buildContext))).Build(result, buildContext);

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:FenviDor.Project.GraphLibraryNodeName}")));
			IEnumerable<BuildItem> buildItems;
			// buildItems is filled here and passed to the project builder below, so the graph
			// stage has to run first.
			result.GraphLibrary = _resolver.Resolve<IGraphBuilder>().Build(buildContext, out buildItems);

			// The scope wraps only the project build and is disposed in the finally block even if
			// that builder throws.
			LogScope logScope = new LogScope(_loggingService, "Build libPic finished.");
			try
			{
				result.Project = _resolver.Resolve<IProjectBuilder>().Build(buildContext, buildItems, progressMonitor, isNeedRebuild);
			}
			finally
			{
				if (logScope != null)
				{
					DisposeObject(logScope);
				}
			}

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:XML.MainMenu.StudioMacro}")));
			result.Library = _resolver.Resolve<ILibraryBuilder>().Build(buildContext);

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:FenviDor.Project.TextLibNodeName}")));
			result.TextLibrary = _resolver.Resolve<ITextLibraryBuilder>().Build(buildContext);

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:FenviDor.Project.AudioLibNodeName}")));
			result.Resources = _resolver.Resolve<IResourceBuilder>().Build(buildContext);

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:FenviDor.Project.LibraryNodeName}")));
			// count is the number of items in the ProjectOptions collection. For example, three
			// items give 3, which is passed to the formula tag builder.
			int count = GetBuildOrder(GetProjectOptions(GetServices(buildContext)));

			DeviceTagBuilder deviceTagBuilder = _resolver.Resolve<DeviceTagBuilder>();
			result.DeviceTags = _resolver.Resolve<DeviceTagBuilder>().Build(buildContext);

			ReportProgress(buildContext, FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"), ParseResourceString("${res:FormulaReference}")));
			IDictionary<AddressModel, int> addressIndexes;
			// addressIndexes is produced here and consumed by AddTags below, so formula tags must
			// be built before device tags are completed.
			result.FormulaTags = _resolver.Resolve<FormulaTagBuilder>().Build(buildContext, count, out addressIndexes);

			// The cast requires the device tag builder to have returned a DeviceTagCollection, or
			// an InvalidCastException is thrown.
			deviceTagBuilder.AddTags((DeviceTagCollection)result.DeviceTags, addressIndexes, (IFormulaRepository)GetLibraryProvider(GetServices(buildContext)), (IProjectSdk)GetFormulaProvider(GetServices(buildContext)), (IReadonlyAddressLabelService)GetAddressLabelService(GetServices(buildContext)));

			return result;
		}

		/// <summary>
		/// Expands ${res:...} tokens through ICSharpCode.Core's StringParser.
		/// </summary>
		internal static object ParseResourceString(object text)
		{
			return StringParser.Parse((string)text);
		}

		/// <summary>
		/// The single argument fills the {0} placeholder of the localized format string.
		/// </summary>
		internal static object FormatMessage(object format, object argument)
		{
			return string.Format((string)format, argument);
		}

		internal static void ReportProgress(object buildContext, object message)
		{
			((ServiceHost)buildContext).ReportProgress((string)message);
		}

		/// <summary>
		/// Like the other accessors below, this casts its argument, so an object of the wrong type
		/// throws InvalidCastException.
		/// </summary>
		internal static object GetServices(object buildContext)
		{
			return ((ServiceHost)buildContext).Services;
		}

		internal static object GetProjectContext(object services)
		{
			return ((BuildServices)services).DeviceBinBuilder;
		}

		internal static void DisposeObject(object disposable)
		{
			((IDisposable)disposable).Dispose();
		}

		internal static object GetProjectOptions(object services)
		{
			return ((BuildServices)services).ProjectOptions;
		}

		internal static int GetBuildOrder(object collection)
		{
			// Calls Count() on the collection, so an empty collection gives 0.
			return ((IItemCollection)collection).Count();
		}

		internal static object GetLibraryProvider(object services)
		{
			return ((BuildServices)services).FormulaRepository;
		}

		internal static object GetFormulaProvider(object services)
		{
			return ((BuildServices)services).ProjectSdk;
		}

		internal static object GetAddressLabelService(object services)
		{
			return ((BuildServices)services).AddressLabelService;
		}

		private readonly IDependencyResolver _resolver;

		private readonly ILoggingService _loggingService;
	}
}
