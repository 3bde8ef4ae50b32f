/*
 * Builds the HMI project DTO and its file path, and declares interfaces for window tasks, context
 * handlers, named items and output filters. The factory fills each new DTO with the framework
 * version, HMI enabled, language id 1 and the product's full version. Its two overrides take the
 * same wVWwSa5GEI6g6m8Tbt context, and the product information given to the constructor is the
 * only state they share.
 */
using System;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Project;
using FenviDor.Workbench;
using KuvBtliwlPQcwnMtdh;
using tnylUrBE4GetSpKGGL;

namespace Fd2000.ProjectDto
{
	internal class ProjectDtoFactory : Vr34TIZn3WEVan7lbH<FsProjectDto>
	{
		public ProjectDtoFactory([NotNull] IProductInformation productInformation)
		{
			// Rejecting null here lets CreateDto read FullVersion without a check.
			if (productInformation == null)
			{
				throw new ArgumentNullException("productInformation");
			}
			this.productInformation = productInformation;
		}

		protected override FsProjectDto CreateDto(wVWwSa5GEI6g6m8Tbt o)
		{
			FsProjectDto fsProjectDto = new FsProjectDto();
			fsProjectDto.Version = FenviDor.Versioning.Version;
			fsProjectDto.EnableHMI = true;
			// The language id is fixed at 1, and CreateDto never reads its context.
			fsProjectDto.CurrentLanguageId = 1;
			fsProjectDto.SoftwareVersion = this.productInformation.FullVersion;
			return fsProjectDto;
		}

		protected override string GetProjectFilePath(wVWwSa5GEI6g6m8Tbt o)
		{
			// The path is made by HmiPathManager from the context's J75Wk1O9D5 value and the Name
			// of its ce1We1WEHY member.
			return HmiPathManager.GetProjectFileName(o.J75Wk1O9D5, o.ce1We1WEHY.Name);
		}

		private readonly IProductInformation productInformation;
	}
}

namespace WindowOperations
{
	internal interface IWindowTask
	{
		void Process([NotNull] Window window, [NotNull] wVWwSa5GEI6g6m8Tbt context, [NotNull] IProgressMonitor progressMonitor);
	}
}

namespace ContextOperations
{
	internal interface IContextHandler
	{
		void Process([NotNull] wVWwSa5GEI6g6m8Tbt context);
	}
}

namespace NamedItems
{
	internal interface INamedItem
	{
		string Name { get; }

		int GetOrder();

		int GetPriority();

		int GetIndex();
	}
}

namespace OutputFiltering
{
	internal interface IOutputFilter
	{
		/// <summary>
		/// The verdict is given per file name within one output category, which must not be null.
		/// </summary>
		bool IsFiltered(string fileName, [NotNull] IOutputCategory outputCategory);
	}
}
