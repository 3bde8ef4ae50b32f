/*
 * Builds the project-file DTO that the converter base works with. CreateDto fills a new
 * FsProjectDto with the current format version, HMI enabled, language id 1 and the product's full
 * version. GetFileName derives the target path from the context's project directory and project
 * name. The constructor rejects null product information, because CreateDto reads its version on
 * every call.
 */
using System;
using Torvoto.Annotations;
using FenviDor;
using FenviDor.Hmi;
using FenviDor.Project;

namespace Fd2000.ProjectDto
{
    internal class FdeProjectFileTransformer : ProjectDtoConverterBase<FsProjectDto>
    {
        private readonly IProductInformation _productInformation;

        public FdeProjectFileTransformer([NotNull] IProductInformation productInformation)
        {
            if (productInformation == null)
                throw new ArgumentNullException("productInformation");

            _productInformation = productInformation;
        }

        #region ProjectDtoConverterBase<FsProjectDto> Members

        protected override FsProjectDto CreateDto(TransformContext context)
        {
            FsProjectDto tempTransformationSource = new FsProjectDto();
            // The format version comes from Versioning, while SoftwareVersion below comes from the
            // injected product information, so the two values can differ.
            tempTransformationSource.Version = Versioning.Version;

            // Set default values
            tempTransformationSource.EnableHMI = true;
            tempTransformationSource.CurrentLanguageId = 1;
            tempTransformationSource.SoftwareVersion = _productInformation.FullVersion;

            return tempTransformationSource;
        }

        protected override string GetFileName(TransformContext context)
        {
            return HmiPathManager.GetProjectFileName(context.ProjectDirectory, context.EvProject.Name);
        }

        #endregion
    }
}
