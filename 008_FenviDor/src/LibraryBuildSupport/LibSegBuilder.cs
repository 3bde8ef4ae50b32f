/*
 * Assembles one LibSeg by running section builders in a fixed order: fonts, graphics, pictures,
 * macros, audio, registers, formulas, register addresses, text, and finally an optional MQTT step.
 * Every builder except the font builder comes from the dependency resolver, and most results are
 * stored in fields of the new LibSeg. The graph builder's used graph keys feed the picture
 * builder, and the formula builder's address dictionary is merged into the register section
 * afterwards. Most steps are wrapped in PerfLog start/end calls and send a localized building
 * message through the build context.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using App.GraphLibrary.UsedGraphs;
using App.IotMqtt.PublishJson;
using App.PictureLibrary;
using AddressInfos;
using AudioBuild;
using BuildContexts;
using BuildFonts;
using ElapsedTiming;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Common.Structs;
using FenviDor.HMIWizard;
using FenviDor.Project;
using FenviDor.Utility;
using FormulaBuildRecipes;
using GraphLibraryBuild;
using ICSharpCode.Core;
using MacroBuild;
using RegisterLibraryBuild;
using TxtLibBuild;

#endregion

namespace LibraryBuildSupport
{
    internal class LibSegBuilder
    {
        private readonly IDependencyResolver _dependencyResolver;

        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Both dependencies are required, and a null for either throws ArgumentNullException
        /// before any field is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LibSegBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            this._dependencyResolver = resolver;
            this._loggingService = loggingService;
        }

        /// <summary>
        /// Returns a new LibSeg on each call; isNeedRebuild and the progress monitor are passed
        /// only to the picture builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public LibSeg Build([NotNull] IBuildContext buildContext, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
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

            // Build lib
            IDictionary<IAddressInfo, int> dictionary;
            // Filled by the graph builder's out parameter and read by the picture builder, so the
            // graph step must run before the picture step.
            IEnumerable<UsedGraphKey> usedGraphKeys;
            // Read from the register table service before the register section is built, then
            // passed to the formula builder.
            int registerCount;

            PerfLog.StartPerfLog("FontBuilder_5_12_1", 2);
            buildContext.ReportMessage(
                    string.Format(
                        StringParser.Parse("${res:Build_BuildingMessage}"),
                        StringParser.Parse("${res:FontStyleLib_FontStyleLib}")));
            // Unlike the other steps, the font builder is created directly and writes into libSeg
            // itself rather than returning a section.
            new FontLibBuilder(buildContext.Services.DataLibraryService()).Build(libSeg, buildContext);
            PerfLog.EndPerfLog("FontBuilder_5_12_1");

            PerfLog.StartPerfLog("GraphicsLibraryBuilder_5_12_2", 2);
            buildContext.ReportMessage(
                   string.Format(
                       StringParser.Parse("${res:Build_BuildingMessage}"),
                       StringParser.Parse("${res:FenviDor.Project.GraphLibraryNodeName}")));
            libSeg._libImg = this._dependencyResolver.Resolve<GraphLibBuilder>().Build(buildContext, out usedGraphKeys);
            PerfLog.EndPerfLog("GraphicsLibraryBuilder_5_12_2");

            // The using block scopes the timer and its log message to the picture build alone.
            using (new ElapsedTimer(this._loggingService, "Build libPic finished."))
            {
                PerfLog.StartPerfLog("PictureBuilder_5_12_3", 2);
                libSeg._libPic = this._dependencyResolver.Resolve<PictureLibraryBuilder>().Build(buildContext, usedGraphKeys, progressMonitor, isNeedRebuild);
                PerfLog.EndPerfLog("PictureBuilder_5_12_3");
            }

            PerfLog.StartPerfLog("LibMacBuilder_5_12_4", 2);
            buildContext.ReportMessage(
                    string.Format(
                        StringParser.Parse("${res:Build_BuildingMessage}"),
                        StringParser.Parse("${res:XML.MainMenu.StudioMacro}")));
            libSeg._libMac = this._dependencyResolver.Resolve<MacroLibraryBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("LibMacBuilder_5_12_4");

            PerfLog.StartPerfLog("LibAudBuilder_5_12_6", 2);
            buildContext.ReportMessage(
                    string.Format(
                        StringParser.Parse("${res:Build_BuildingMessage}"),
                        StringParser.Parse("${res:FenviDor.Project.AudioLibNodeName}")));
            libSeg._libAud = this._dependencyResolver.Resolve<AudioLibraryBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("LibAudBuilder_5_12_6");

            PerfLog.StartPerfLog("LibRegBuilder_5_12_7", 2);
            buildContext.ReportMessage(
                    string.Format(
                        StringParser.Parse("${res:Build_BuildingMessage}"),
                        StringParser.Parse("${res:FenviDor.Project.LibraryNodeName}")));
            registerCount = buildContext.Services.RegisterTableService().Count();
            // Kept in a local because the same builder instance is called again after the formula
            // step to add addresses.
            RegPrmLibBuilder regPrmLibBuilder = this._dependencyResolver.Resolve<RegPrmLibBuilder>();
            libSeg._libReg = regPrmLibBuilder.Build(buildContext);
            PerfLog.EndPerfLog("LibRegBuilder_5_12_7");

            PerfLog.StartPerfLog("LibRcpBuilder_5_12_8", 2);
            buildContext.ReportMessage(
                    string.Format(
                        StringParser.Parse("${res:Build_BuildingMessage}"),
                        StringParser.Parse("${res:FormulaReference}")));
            libSeg._libRcp = this._dependencyResolver.Resolve<FormulaLibraryBuilder>().Build(buildContext, registerCount, out dictionary);
            PerfLog.EndPerfLog("LibRcpBuilder_5_12_8");

            // Must follow the formula build, because the dictionary comes from that step's out
            // parameter; its addresses are added to the already built register section using the
            // project, settings, label, tag and cache services.
            regPrmLibBuilder.AddAddresses(libSeg._libReg, dictionary, buildContext.Services.HmiProjectService(), buildContext.Services.ProjectSettingsService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());

            PerfLog.StartPerfLog("LibTxtBuilder_5_12_5", 2);
            buildContext.ReportMessage(
                    string.Format(
                        StringParser.Parse("${res:Build_BuildingMessage}"),
                        StringParser.Parse("${res:FenviDor.Project.TextLibNodeName}")));
            libSeg._libTxt = this._dependencyResolver.Resolve<TxtLibBuilder>().Build(buildContext);
            PerfLog.EndPerfLog("LibTxtBuilder_5_12_5");

            // Any exception from the project lookup or the MQTT build is caught and ignored, so
            // libSeg is returned either way.
            try
            {
                HMIProjectInfo hmiProjectInfo = FsProjectService.GetCurrentHMIInfo();
                // The MQTT accessors are built only when there is a current HMI project whose ID
                // appears in one of the two series lists; nothing from that step is stored in
                // libSeg.
                if (hmiProjectInfo != null && (Enumerable.Contains(PIDUtils.HMI63Series, hmiProjectInfo.ID) || Enumerable.Contains(PIDUtils.HMI73Series, hmiProjectInfo.ID)))
                {
                    this._dependencyResolver.Resolve<IotMqttAccessors>().Build(buildContext);
                }
            }
            catch (Exception)
            {
            }
  
            return libSeg;
        }
    }
}
