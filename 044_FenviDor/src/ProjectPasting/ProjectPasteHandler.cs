/*
 * Adapts pasted graphics to the project they are pasted into. Paste reads the clipboard's project
 * addition and rejects data saved by a different software version. It stops early when there is no
 * project addition or when the source project file name equals the current one. Otherwise it reads
 * the other clipboard additions and runs seven paste operations in a fixed order over the same
 * graphics, each using the current project's services and descriptor providers.
 */
namespace ProjectPasting
{
    using System;
    using System.Collections.Generic;

    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.FsDataException;
    using FenviDor;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesign.GraphicsClipboard;
    using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
    using FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess;
    using FenviDor.GraphicsDesign.Services;
    using FenviDor.Hmi.Descriptor;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    using FenviDor.Services;

    using DataSampleResetting;

    internal class ProjectPasteHandler
    {
        public ProjectPasteHandler(
            [NotNull] IEnumerable<IGraphic> graphics, [NotNull] IGraphicsDesignContext designContext)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (designContext == null)
            {
                throw new ArgumentNullException("designContext");
            }

            this.graphics = graphics;
            this.designContext = designContext;
        }

        public void Paste()
        {
            var graphicsClipboard = this.designContext.Services.GraphicsClipboard;

            var projectAddition = graphicsClipboard.GetAdditionlData<IProjectAddition>();
            // A null project addition skips this check. With an addition present, any version
            // string that differs from the running product's full version aborts the paste before
            // any graphic is touched; the comparison is ordinal.
            if (projectAddition != null && projectAddition.SoftwareVersion != Fs.ProductInformation.FullVersion)
            {
                throw new FsProjectVersionMismatchException(Fs.StringParser.Parse("${res:MismatchProjectVersionMessage}"));
            }

            // The cast throws InvalidCastException if the current project context is not an
            // IHmiProject.
            var project = (IHmiProject)this.designContext.Services.ProjectContextProvider.ProjectContext;

            // Returning here leaves the graphics as they are: none of the paste operations below
            // runs.
            if (IsInOneProject(projectAddition, project))
            {
                return;
            }

            // These additions are passed to the operations below unchecked, whether or not the
            // clipboard supplied them.
            var deviceAddition = graphicsClipboard.GetAdditionlData<IDeviceAddition>();
            var textLibraryAddition = graphicsClipboard.GetAdditionlData<ITextLibraryAddition>();
            var languageConfigurationAddition = graphicsClipboard.GetAdditionlData<ILanguageConfigurationAddition>();
            var graphLibraryAddition = graphicsClipboard.GetAdditionlData<IGraphLibraryAddition>();

            // Each operation is constructed and run immediately, so they apply one after another
            // in this order. AddressPaster and DeviceAddressPaster share the device addition and
            // device service but use different address descriptor providers.
            new AddressPaster(
                this.graphics,
                deviceAddition,
                project.Services.DeviceService,
                project.Services.PropertiesDescriptorProviderFactory.AddressProvider).Run();

            new DeviceAddressPaster(
                this.graphics,
                deviceAddition,
                project.Services.DeviceService,
                project.Services.PropertiesDescriptorProviderFactory.NewAddressProvider).Run();

            new AudioLibraryPaster(
                this.graphics, project.Services.PropertiesDescriptorProviderFactory.AudioLibraryProvider).Run();

            new DataSampleResetter(
                this.graphics, project.Services.PropertiesDescriptorProviderFactory.DataSampleProvider).Run();

            new MacroPaster(
                this.graphics, project.Services.PropertiesDescriptorProviderFactory.MacroProvider).Run();

            new TextLibraryPaster(
                this.graphics,
                textLibraryAddition,
                project.Services.TextLibraryService,
                project.Services.PropertiesDescriptorProviderFactory.TextLibraryProvider,
                this.designContext.Services.GetService<ITextLibraryItemReplacementService>(),
                languageConfigurationAddition,
                project.Services.LanguageConfigurationService).Run();

            new GraphLibraryPaster(
                this.graphics,
                graphLibraryAddition,
                project.Services.ProjectGraphLibraryService,
                project.Services.PropertiesDescriptorProviderFactory.GraphLibraryProvider).Run();
        }

        /// <summary>
        /// Returns true when there is no project addition, which makes Paste skip every operation.
        /// Otherwise it compares the addition's file name with the current project's file name by
        /// ordinal string equality, so names that differ only in letter case count as different
        /// projects.
        /// </summary>
        private static bool IsInOneProject([CanBeNull] IProjectAddition projectAddition, [CanBeNull] IHmiProject project)
        {
            if (projectAddition == null)
            {
                Fs.LoggingService.Debug("projectAddition is null.");
                return true;
            }

            Fs.LoggingService.Debug("projectAddition.FileName:" + projectAddition.FileName);
            Fs.LoggingService.Debug("projectContext.Project.FileName:" + (string)project.ProjectInformation.FileName);
            return projectAddition.FileName == (string)project.ProjectInformation.FileName;
        }

        private readonly IEnumerable<IGraphic> graphics;

        private readonly IGraphicsDesignContext designContext;
    }
}
