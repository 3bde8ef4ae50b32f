using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Unity; using Unity.Lifetime;
using DdCuDYVREVdKD0dniQ9;
using gvbdKdxEHevCOOv4AY;
using PaQeNTgCwh74NeuLxE;
using fsD3L9LjjfwVv9xvNI;
using YvkIuO7jVLgTrD3rV8;
using hNHi6wSHbqrl1CDXZg;
using YQ7VSAZS1bC6GOqDKs;
using wLTLK1waMJgJnd4278;
using Q7yenrrWr18L5Nuqvo;
using Tvk6AP0XoKbIyZjZJg;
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
			container.RegisterType<IDeviceManager, ConnectionFactory>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDataChecker, DataSource>(new ContainerControlledLifetimeManager());
			container.RegisterType<ISourceService, HmiProjectTransformJob>(new ContainerControlledLifetimeManager());
			// There is no lifetime manager, so each resolve of ILayoutService creates a new
			// HmiWindowConverter.
			container.RegisterType<ILayoutService, HmiWindowConverter>();

			// The entries are registered by name because Unity builds the IConfigurationEntry[]
			// behind IEnumerable<IConfigurationEntry> only from named registrations.
			RegisterConfiguration(container);
			// The theme is registered under the name held in StartupHolder.Text, so it resolves
			// only with that same name.
			RegisterTheme(container);
		}

		/// <summary>
		///     注册各配置项的转换器。
		/// </summary>
		private static void RegisterConfiguration(object o)
		{
			((IUnityContainer)o).RegisterType<IConfigurationEntry, FsProjectDtoBuilder>("Project", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, ConnectionConfig>("Connection", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, HmiConfigTransformer>("GlobalConfiguration", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, HmiLanguageConfigConverter>("LanguageConfiguration", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, TextLibExporter>("TextLibrary", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IConfigurationEntry, ParallelWindowExporter>("WindowsTransformer", new ContainerControlledLifetimeManager());
			((IUnityContainer)o).RegisterType<IEnumerable<IConfigurationEntry>, IConfigurationEntry[]>(new ContainerControlledLifetimeManager());
		}

		/// <summary>
		///     注册主题服务。
		/// </summary>
		private static void RegisterTheme(object o)
		{
			((IUnityContainer)o).RegisterType<DrawHandler, ThemeService>((string)StartupHolder.Text, new ContainerControlledLifetimeManager());
		}
	}
}
