/*
 * Builds the project descriptor DTO for a converted HMI project and names the file it is saved to,
 * for the DtoFileSaver base. The DTO gets the framework version, HMI enabled, language id 1 and
 * the product's full version. The file name comes from the converter's output directory and source
 * project name.
 */
using System;
using DtoMapping;
using Fd2000Conversion;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Hmi;
using FenviDor.Project;

namespace ProjectMapping
{
    internal class FsProjectDtoMapper : DtoFileSaver<FsProjectDto>
    {
        private readonly IProductInformation productInformation;

        public FsProjectDtoMapper([NotNull] IProductInformation productInformation)
        {
            if (productInformation == null) throw new ArgumentNullException("productInformation");
            this.productInformation = productInformation;
        }

        protected override FsProjectDto BuildDto(HmiProjectConverter o)
        {
            // Only fixed values and version information are set, and nothing from the converter o
            // is copied into the DTO.
            var dto = new FsProjectDto();
            dto.Version = FenviDor.Versioning.Version;
            dto.EnableHMI = true;
            dto.CurrentLanguageId = 1;
            dto.SoftwareVersion = productInformation.FullVersion;
            return dto;
        }


        protected override string GetFileName(HmiProjectConverter o)
        {
            return HmiPathManager.GetProjectFileName(o.OutputDirectory,
                o.SourceProject.Name);
        }
    }
}
