using System;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Project;
using Hmi.DtoExport;
using Fd2000Conversion;

namespace Fd2000.ProjectDto
{
    internal class FsProjectDtoBuilder : DtoExporter<FsProjectDto>
    {
        private readonly IProductInformation productInformation;

        public FsProjectDtoBuilder([NotNull] IProductInformation productInformation)
        {
            if (productInformation == null) throw new ArgumentNullException("productInformation");
            this.productInformation = productInformation;
        }

        protected override FsProjectDto CreateDto(HmiProjectConverter context)
        {
            // Every converted project gets HMI enabled, language id 1, and the current studio and
            // product versions.
            FsProjectDto dto = new FsProjectDto();
            dto.Version = FenviDor.Versioning.Version;
            dto.EnableHMI = true;
            dto.CurrentLanguageId = 1;
            dto.SoftwareVersion = productInformation.FullVersion;
            return dto;
        }

        protected override string GetFileName(HmiProjectConverter context)
        {
            EvProject project = context.SourceProject;
            // The name depends only on the target directory and project name, so converting the
            // same project into the same folder yields the same file name.
            return HmiPathManager.GetProjectFileName(context.OutputDirectory, project.Name);
        }
    }
}
