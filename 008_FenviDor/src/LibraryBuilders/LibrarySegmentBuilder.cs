/*
 * Fills a new LibSeg by running a fixed sequence of library builders against one BuildContext:
 * fonts, graphics, pictures, macros, audio, registry, recipes and text, each step wrapped in a
 * PerfLog start/end pair. The font builder is constructed directly from the context's HMI library
 * service, while the other builders come from the injected resolver. Results flow between steps:
 * graphics items feed the picture builder, a temp-store value feeds the recipe builder, and the
 * recipe offset map goes back to the same RegistryBuilder instance. A last step builds property
 * accessors only for certain HMI series.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Accessors;
using AudioBuild;
using BuildContexts;
using ElapsedTiming;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Common.Structs;
using FenviDor.Project;
using FenviDor.Utility;
using FontBuild;
using GraphLibraryBuild;
using ICSharpCode.Core;
using LibraryBuild;
using MacroBuild;
using aGI8JT4HxJddR21vB88;
using powMmT4KUcLPmcbcvnT;
using wUFWVo4jEUYlmklH0tM;

namespace LibraryBuilders
{
    /// <summary>
    /// 生成库段中的各个库
    /// </summary>
    internal class LibrarySegmentBuilder
    {
        private readonly IDependencyResolver _resolver;

        private readonly ILoggingService _loggingService;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LibrarySegmentBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            this._resolver = resolver;
            this._loggingService = loggingService;
        }

        /// <summary>
        /// Returns a new LibSeg on each call. The isNeedRebuild flag is passed only to the picture
        /// builder, and exceptions from every step except the final accessor build reach the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public LibSeg Build([NotNull] BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            LibSeg libSeg = new LibSeg();

            PerfLog.StartPerfLog("FontBuilder_5_12_1", 2);
            // Each step passes PG35tanVnQ the building-message resource, formatted with the
            // resource name of the library being built.
            buildContext.PG35tanVnQ(String.Format((string)StringParser.Parse("${res:Build_BuildingMessage}"), StringParser.Parse("${res:FontStyleLib_FontStyleLib}")));
            new FontLibBuilder(buildContext.Services.GetHmiLibraryService()).Build(libSeg, buildContext);
            PerfLog.EndPerfLog("FontBuilder_5_12_1");

            PerfLog.StartPerfLog("GraphicsLibraryBuilder_5_12_2", 2);
            buildContext.PG35tanVnQ(String.Format((string)StringParser.Parse("${res:Build_BuildingMessage}"), StringParser.Parse("${res:FenviDor.Project.GraphLibraryNodeName}")));
            // The picture builder below takes graphItems as input, so graphics must be built
            // before pictures.
            libSeg._libImg = this._resolver.Resolve<GraphLibraryBuilder>().Build(buildContext, out var graphItems);
            PerfLog.EndPerfLog("GraphicsLibraryBuilder_5_12_2");

            // The using block scopes the timer to the picture build alone.
            using (var perfLog = new ElapsedTimer(this._loggingService, "Build libPic finished."))
            {
                PerfLog.StartPerfLog("PictureBuilder_5_12_3", 2);
                libSeg._libPic = this._resolver.Resolve<PictureLibraryBuilder>()
                    .Build(buildContext, graphItems, progressMonitor, isNeedRebuild);
                PerfLog.EndPerfLog("PictureBuilder_5_12_3");
            }

            PerfLog.StartPerfLog("LibMacBuilder_5_12_4", 2);
            buildContext.PG35tanVnQ(
                string.Format(
                    (string)StringParser.Parse("${res:Build_BuildingMessage}"),
                    StringParser.Parse("${res:XML.MainMenu.StudioMacro}")));
            libSeg._libMac = this._resolver.Resolve<MacroBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("LibMacBuilder_5_12_4");

            PerfLog.StartPerfLog("LibAudBuilder_5_12_6", 2);
            buildContext.PG35tanVnQ(String.Format((string)StringParser.Parse("${res:Build_BuildingMessage}"), StringParser.Parse("${res:FenviDor.Project.AudioLibNodeName}")));
            libSeg._libAud = this._resolver.Resolve<AudioBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("LibAudBuilder_5_12_6");

            PerfLog.StartPerfLog("LibRegBuilder_5_12_7", 2);
            buildContext.PG35tanVnQ(String.Format((string)StringParser.Parse("${res:Build_BuildingMessage}"), StringParser.Parse("${res:FenviDor.Project.LibraryNodeName}")));
            // modReserver is read from the temp store before the registry is built and is then
            // passed to the recipe builder.
            int modReserver = buildContext.Services.GetTempStore().K70NaWnC0s();
            // The builder is kept in a local because the same instance is called again once the
            // recipe library exists.
            RegistryBuilder registryBuilder = this._resolver.Resolve<RegistryBuilder>();
            libSeg._libReg = registryBuilder.Build(buildContext);
            PerfLog.EndPerfLog("LibRegBuilder_5_12_7");

            PerfLog.StartPerfLog("LibRcpBuilder_5_12_8", 2);
            buildContext.PG35tanVnQ(String.Format((string)StringParser.Parse("${res:Build_BuildingMessage}"),
                                        StringParser.Parse("${res:FormulaReference}")));
            libSeg._libRcp = this._resolver.Resolve<RecipeLibraryBuilder>().Build(
                buildContext,
                modReserver,
                out var dataOffsetMap);
            PerfLog.EndPerfLog("LibRcpBuilder_5_12_8");

            // This call must come after the recipe step because it needs dataOffsetMap; it works
            // on the built registry and takes project, tag and address services from the context.
            registryBuilder.YX7ljZARCI(
                libSeg._libReg,
                dataOffsetMap,
                buildContext.Services.GetHmiProjectBuilder(),
                buildContext.Services.GetDeviceTagService(),
                buildContext.Services.GetAddressLabelService(),
                buildContext.Services.PPgnCCAGGI(),
                buildContext.Services.GetTagLibraryUpdater());

            PerfLog.StartPerfLog("LibTxtBuilder_5_12_5", 2);
            buildContext.PG35tanVnQ(String.Format((string)StringParser.Parse("${res:Build_BuildingMessage}"), StringParser.Parse("${res:FenviDor.Project.TextLibNodeName}")));
            libSeg._libTxt = this._resolver.Resolve<LibraryItemBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("LibTxtBuilder_5_12_5");

            // Any exception in this block, including one from reading the current HMI info, is
            // discarded, so the segment is still returned.
            try
            {
                var hmiProject = FsProjectService.GetCurrentHMIInfo();
                if (hmiProject != null)
                {
                    // Accessors are built only when a current HMI exists and its ID is in
                    // HMI63Series or HMI73Series.
                    if (PIDUtils.HMI63Series.Contains(hmiProject.ID) || PIDUtils.HMI73Series.Contains(hmiProject.ID))
                    {
                        this._resolver.Resolve<PropertyAccessors>().Build(buildContext);
                    }
                }
            }
            catch (Exception)
            {
            }
            return libSeg;
        }
    }
}
