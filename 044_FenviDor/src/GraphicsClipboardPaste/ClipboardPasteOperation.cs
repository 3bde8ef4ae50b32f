/*
 * Carries out the follow-up work after graphics are pasted from the graphics clipboard. Paste
 * reads additional data stored with the clipboard and rejects content from a different software
 * version. Only when that content came from another project file does it run a fixed series of
 * operations over the same graphics. These are the device address reset, the new-address reset,
 * the audio, data sample and macro resets, the text library paste and the graph library import,
 * each fed by providers and services of the current project.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.GraphicsDesigner.Page.PageClipboardItems.Address;
using MacroPropertyReset;
using DeviceAddressBinding;
using TextLibraryPaste;
using GraphicLibraryImport;
using DataSampleReset;
using AudioPropertyReset;

namespace GraphicsClipboardPaste
{
    /// <summary>
    /// 图形剪贴板粘贴处理工具
    /// </summary>
    class ClipboardPasteOperation
    {
        private readonly IEnumerable<IGraphic> _graphics;
        /// <summary>
        /// Held as object although the constructor only accepts IGraphicsDesignContext, so every
        /// use casts it back.
        /// </summary>
        private readonly object _designContext;

        public ClipboardPasteOperation([NotNull] IEnumerable<IGraphic> graphics, [NotNull] IGraphicsDesignContext designContext)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (designContext == null)
            {
                throw new ArgumentNullException("designContext");
            }

            _graphics = graphics;
            _designContext = designContext;
        }

        /// <summary>
        /// 执行粘贴方法
        /// </summary>
        public void Paste()
        {
            IGraphicsClipboard graphicsClipboard = ((IGraphicsDesignContext)_designContext).Services.GraphicsClipboard;
            IProjectAddition projectAddition = graphicsClipboard.GetAdditionlData<IProjectAddition>();
            // With no project addition the version check is skipped. An addition whose
            // SoftwareVersion differs from the running product's FullVersion aborts the paste with
            // FsProjectVersionMismatchException before any graphic is changed.
            if (projectAddition != null
                && projectAddition.SoftwareVersion != FenviDor.Services.Fs.ProductInformation.FullVersion)
            {
                throw new FsProjectVersionMismatchException(FenviDor.Services.Fs.StringParser.Parse("${res:MismatchProjectVersionMessage}"));
            }
            IHmiProject project = ((IGraphicsDesignContext)_designContext).Services.ProjectContextProvider.ProjectContext;
            // Resetting happens only for cross-project pastes; a null addition or a matching file
            // name leaves the pasted graphics untouched.
            if (CheckDifferentProcessData(projectAddition, project))
            {
                IDeviceAddition deviceAddition = graphicsClipboard.GetAdditionlData<IDeviceAddition>();
                ITextLibraryAddition textLibraryAddition = graphicsClipboard.GetAdditionlData<ITextLibraryAddition>();
                ILanguageConfigurationAddition languageConfigurationAddition = graphicsClipboard.GetAdditionlData<ILanguageConfigurationAddition>();
                IGraphLibraryAddition graphLibraryAddition = graphicsClipboard.GetAdditionlData<IGraphLibraryAddition>();

                // Each operation is constructed and run at once, in the order written, all over
                // the same _graphics sequence. The two address resetters share the device addition
                // and the device service.
                new AddressInfoResetter(this._graphics, deviceAddition, project.Services.DeviceService,
                    project.Services.PropertiesDescriptorProviderFactory.AddressProvider).Run();

                new NewAddressResetter(this._graphics, deviceAddition, project.Services.DeviceService,
                    project.Services.PropertiesDescriptorProviderFactory.NewAddressProvider).Run();

                new AudioPropertiesResetter(this._graphics, project.Services.PropertiesDescriptorProviderFactory.AudioLibraryProvider).Run();

                new DataSampleResetOperation(this._graphics, project.Services.PropertiesDescriptorProviderFactory.DataSampleProvider).Run();

                new MacroPropertiesResetter(this._graphics, project.Services.PropertiesDescriptorProviderFactory.MacroProvider).Run();

                // The replacement service is looked up from the design context rather than the
                // project, with a null argument to GetService.
                new GraphicsPasteHandler(this._graphics, textLibraryAddition, project.Services.TextLibraryService,
                    project.Services.PropertiesDescriptorProviderFactory.TextLibraryProvider,
                    ((IGraphicsDesignContext)_designContext).Services.GetService<ITextLibraryItemReplacementService>(null),
                    languageConfigurationAddition, project.Services.LanguageConfigurationService).Run();

                new GraphicLibraryImporter(this._graphics, graphLibraryAddition, project.Services.ProjectGraphLibraryService,
                    project.Services.PropertiesDescriptorProviderFactory.GraphLibraryProvider).Run();
            }
        }

        /// <summary>
        /// Returns true when the clipboard content's file name differs from the current project's,
        /// logging both names, and returns false for a null addition. The comparison is ordinal and
        /// case-sensitive, so ProjA.hmi against proja.hmi counts as different and triggers the
        /// resets.
        /// </summary>
        private static bool CheckDifferentProcessData(IProjectAddition projectAddition, IHmiProject project)
        {
            if (projectAddition == null)
            {
                FenviDor.Services.Fs.LoggingService.Debug("projectAddition is null.");
                return false;
            }
            FenviDor.Services.Fs.LoggingService.Debug("projectAddition.FileName:" + projectAddition.FileName);
            FenviDor.Services.Fs.LoggingService.Debug("projectContext.Project.FileName:" + (string)project.ProjectInformation.FileName);
            return projectAddition.FileName != (string)project.ProjectInformation.FileName;
        }
    }
}
