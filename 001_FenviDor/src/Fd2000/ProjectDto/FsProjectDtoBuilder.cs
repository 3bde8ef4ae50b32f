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
        protected override FsProjectDto CreateDto(HmiProjectConverter context)
        {
            // Every converted project gets HMI enabled, language id 1 and the current studio version.
            // Its files carry no database (HMI\System\fs2.s3db) and no window rows: it is recorded as made by a
            // version before the database, so that the upgrader makes them when the project is opened, as for a
            // project of an older version (saving the project then stamps the product's version).
            FsProjectDto dto = new FsProjectDto();
            dto.Version = FenviDor.Versioning.Version;
            dto.EnableHMI = true;
            dto.CurrentLanguageId = 1;
            dto.SoftwareVersion = "2.0";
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
