/*
 * Registers this module's HMI assemblies with Caliburn.Micro's assembly source, then subscribes
 * handlers that give projects their services. When an HMI project loads, a locating service from
 * the resolver is attached to that project and added to its services. When a project is
 * referenced, formula, device, address label, macro, language, text library and MQTT services are
 * built from that project's libraries and added to its context. The handlers see only events
 * raised after Execute has subscribed them.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Mqtt;
using FenviDor.Hmi.Services;
using FenviDor.HMI.HMISetting;
using FenviDor.Macro;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services;


namespace FenviDor.Hmi
{
    /// <summary>
    /// Hmi模块的初始化任务。
    /// </summary>
    public class HmiInitializationTask : IInitializationTask
    {
        /// <summary>
        /// Kept for Execute to subscribe to its ProjectLoaded event.
        /// </summary>
        private readonly IHmiProjectService _hmiProjectService;
        /// <summary>
        /// Used only when a project loads, to get the locating service.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiInitializationTask"/> class.
        /// </summary>
        public HmiInitializationTask([NotNull] IHmiProjectService hmiProjectService, [NotNull] IDependencyResolver resolver)
        {
            // Both checks fail at construction, so the handlers never meet a null dependency.
            if (hmiProjectService == null)
            {
                throw new ArgumentNullException("hmiProjectService");
            }

            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            _hmiProjectService = hmiProjectService;
            _resolver = resolver;
        }

        /// <summary>
        /// 执行初始化任务。
        /// </summary>
        public void Execute()
        {
            // Caliburn.Micro searches the assemblies in this list when it locates views and view
            // models.
            AssemblySource.Instance.Add(typeof(HmiInitializationTask).Assembly);
            AssemblySource.Instance.Add(typeof(FenviDor.HMI.Controls.AddressLabelServiceImpl).Assembly);
            AssemblySource.Instance.Add(typeof(FenviDor.HMI.Formula.FormulaService).Assembly);
            AssemblySource.Instance.Add(typeof(FenviDor.HMI.SplashScreen.SplashScreenService).Assembly);
            // Each call to Execute adds one more subscription to each event, so its handler runs
            // once per call.
            _hmiProjectService.ProjectLoaded += _hmiProjectService_ProjectLoaded;
            FsProjectService.ProjectRefrencing += FsProjectService_ProjectRefrencing;
        }

        private void _hmiProjectService_ProjectLoaded(object sender, HmiProjectEventArgs e)
        {
            try
            {
            // Resolved on each load, not once at construction.
            var locatingService = _resolver.Resolve<LocatingService>();
            locatingService.Attach(e.Project);

            e.Project.Services.AddService(typeof(FenviDor.Locating.ILocatingService), locatingService);
            }
            catch (Exception)
            {
                 throw new System.Exception("ex");
            }
        }

        static void FsProjectService_ProjectRefrencing(object sender, FsProjectRefrenceEventArgs e)
        {
            // Built first because the device service below takes this same instance, which is also
            // the one registered as the formula service.
            var formulaService = new FenviDor.HMI.Formula.FormulaService(e.Project.FormulaLib, Torvoto.Infrastructure.IoC.Resolve<FenviDor.HMI.Formula.IFormulaViewService>(), e.Project.ProjectDirectory);
            e.ProjectContext.Services.AddService(typeof(FormulaLibrary.IFormulaService), formulaService);
            e.ProjectContext.Services.AddService(typeof(IDeviceService), new DeviceService(e.Project.HMIInfo, HmiServices.DeviceConfigurationService, formulaService, Fs.StringParser));
            // The address label service receives the shared event aggregator from Fs.
            e.ProjectContext.Services.AddService(typeof(IAddressLabelService), new FenviDor.HMI.Controls.AddressLabelServiceImpl(e.Project.AddressLabelLib, Fs.EventAggregator));
            e.ProjectContext.Services.AddService(typeof(IMacroService), new MacroServiceImpl(e.Project.MacroLib));
            e.ProjectContext.Services.AddService(typeof(FenviDor.Hmi.Configurations.Language.ILanguageConfigurationService), new FenviDor.HMI.LanguageConfigurationService(e.Project.HMIConfigInfo.LanguageConfigInfo));
            e.ProjectContext.Services.AddService(typeof(FenviDor.Hmi.TextLibrary.ITextLibraryService), new FenviDor.HMI.TextLibraryServiceImpl(e.Project.TextLib));
            e.ProjectContext.Services.AddService(typeof(IMqttService), new Mqtt.MqttService());
        }
    }
}
