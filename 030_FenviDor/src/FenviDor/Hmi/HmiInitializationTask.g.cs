using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.HMI;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Formula;
using FenviDor.HMI.HMISetting;
using FenviDor.HMI.Macro.Files;
using FenviDor.Hmi.Mqtt;
using FenviDor.Macro;
using FenviDor.Project;
using Type = System.Type;

namespace FenviDor.Hmi
{
	/// <summary>Initialization task for HMI.</summary>
	public class HmiInitializationTask : IInitializationTask
	{
		private readonly IHmiProjectService _hmiProjectService;
		private readonly IDependencyResolver _resolver;

		/// <summary>Creates new instance. </summary>
		/// <param name="hmiProjectService">Hmi project service. Can't be <c>null</c>.</param>
		/// <param name="resolver">Dependency resolver. Can't be <c>null</c>.</param>
		public HmiInitializationTask([NotNull] IHmiProjectService hmiProjectService, 
			[NotNull] IDependencyResolver resolver)
		{
			if (hmiProjectService == null)
				throw new ArgumentNullException("hmiProjectService");

			if (resolver == null)
				throw new ArgumentNullException("resolver");

			_hmiProjectService = hmiProjectService;
			_resolver = resolver;
		}


		/// <summary>Executes initialization task. </summary>
		public void Execute()
		{
			AssemblySource.Instance.Add(typeof(HmiInitializationTask).Assembly);
			AssemblySource.Instance.Add(typeof(HMISettingModule).Assembly);

			AssemblySource.Instance.Add(typeof(FenviDor.HMI.Formula.FormulaViewAndEditService).Assembly);
			AssemblySource.Instance.Add(typeof(MacroView).Assembly);

			_hmiProjectService.ProjectLoaded += HmiProjectServiceOnProjectLoaded;
			FsProjectService.ProjectRefrencing += ProjectServiceOnProjectRefrenceing;
		}

		private void HmiProjectServiceOnProjectLoaded(object sender, HmiProjectEventArgs args)
		{
			try
			{
				var locatingService = _resolver.Resolve<LocatingService>();
				locatingService.Attach(args.Project);

				((FsServiceContainer)args.Project.Services).AddService(typeof (IDeviceConfigurationService), locatingService);
			}
			catch (Exception)
			{
			    throw new Exception("ex");
			}
		}

        
		private static void ProjectServiceOnProjectRefrenceing(object sender, object args)
		{
		    var formulaService =
				new  FormulaService(((FsProjectRefrenceEventArgs) args).Project.FormulaLib,
		                                   Torvoto.Infrastructure.IoC.Resolve<IFormulaViewService>(), ((FsProjectRefrenceEventArgs) args).Project.ProjectDirectory);
			((FsServiceContainer) ((FsProjectRefrenceEventArgs) args).ProjectContext).AddService(typeof (IFormulaService),
			                                                                                     formulaService);
			((FsServiceContainer) ((FsProjectRefrenceEventArgs) args).ProjectContext).AddService(typeof(IDeviceConfigService),
																								 new DeviceService(((FsProjectRefrenceEventArgs)args).Project.HMIInfo, HmiServices.DeviceConfigurationService, formulaService, FenviDor.Services.Fs.StringParser));
			((FsServiceContainer) ((FsProjectRefrenceEventArgs) args).ProjectContext).AddService(typeof (IAddressLabelService),
			                                                                                     new AddressLabelServiceImpl(((FsProjectRefrenceEventArgs) args).Project.AddressLabelLib, FenviDor.Services.Fs.EventAggregator));
            ((FsServiceContainer)((FsProjectRefrenceEventArgs)args).ProjectContext).AddService(typeof(MacroService), new MacroServiceImpl(((FsProjectRefrenceEventArgs)args).Project.MacroLib));
			((FsServiceContainer) ((FsProjectRefrenceEventArgs) args).ProjectContext).AddService(typeof (ILanguageConfigurationService),
			                                                                                     new LanguageConfigurationService(((FsProjectRefrenceEventArgs) args).Project.HMIConfigInfo.
			                                                                                                                           LanguageConfigInfo));
			((FsServiceContainer) ((FsProjectRefrenceEventArgs) args).ProjectContext).AddService(typeof (ITextLibraryService),
			                                                                                     new TextLibraryServiceImpl(((FsProjectRefrenceEventArgs) args).Project.TextLib));
            ((FsServiceContainer)((FsProjectRefrenceEventArgs)args).ProjectContext).AddService(typeof(IMqttService), new FenviDor.Hmi.Mqtt.MqttService());
		}
	}
}
