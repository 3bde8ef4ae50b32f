using Torvoto.Infrastructure.EnterpriseLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Unity; using Unity.Lifetime;
using Screens;
using HmiConversion;
using HmiProjectMapping;
using DrawConversion;
using HmiTransform;
using HmiWindowTransform;
using HmiConfigTransform;
using Fd2000.ProjectDto;
using Fd2000.Startup;
using Hmi.TextLibExport;
using Hmi.WindowExport;
using LanguageConfig;

namespace FenviDor.Hmi.Transform
{
	/// <summary>
	///     Unity类型容器注册表。
	/// </summary>
	public static class UnityRegister
	{
		/// <summary>
		///     注册类型到类型容器。
		/// </summary>
		/// <param name="container">类型容器。</param>
		public static void Register([NotNull]IUnityContainer container)
		{
			// Checked here because the helpers below cast their argument to IUnityContainer
			// without a null check of their own.
			if (container == null) throw new ArgumentNullException("container");

			// These three are container-wide singletons, so every resolve of the interface returns
			// the same instance.
			container.RegisterType<IDeviceManager, ScreenFactory>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDataChecker, HmiFileImporter>(new ContainerControlledLifetimeManager());
			container.RegisterType<ISourceService, HmiProjectTransformJob>(new ContainerControlledLifetimeManager());
			// There is no lifetime manager, so each resolve of ILayoutService creates a new
			// HmiWindowConverter.
			container.RegisterType<ILayoutService, HmiWindowConverter>();

			// The entries are registered by name because the IConfigurationEntry[] behind
			// IEnumerable<IConfigurationEntry> is built from the named registrations only (ResolveAll;
			// Unity 5 cannot build the array as a type mapped to).
			RegisterConfiguration(container);
			// The text-drawing converter is registered under the draw type held in StartupHolder.Text,
			// so HmiWindowConverter finds it for drawings of that type only.
			RegisterTheme(container);
		}

		/// <summary>
		///     注册各配置项的转换器。
		/// </summary>
		private static void RegisterConfiguration(object o)
		{
			((IUnityContainer)o).RegisterType<IConfigurationEntry, FsProjectDtoBuilder>("Project", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, HmiProjectInfoMapper>("Connection", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, HmiConfigTransformer>("GlobalConfiguration", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, HmiLanguageConfigConverter>("LanguageConfiguration", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, TextLibExporter>("TextLibrary", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, ParallelWindowExporter>("WindowsTransformer", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterNamedSequence<IConfigurationEntry>();
		}

		/// <summary>
		///     注册文字图符的转换器。
		/// </summary>
		private static void RegisterTheme(object o)
		{
			((IUnityContainer)o).RegisterType<DrawHandler, DrawToStaticTextConverter>(StartupHolder.Text, new ContainerControlledLifetimeManager());
		}
	}
}
