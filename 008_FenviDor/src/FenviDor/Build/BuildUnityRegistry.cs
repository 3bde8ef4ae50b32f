#pragma warning disable 1591
using Torvoto.Annotations;
using FenviDor.Build.Operations;
using FenviDor.Workbench;
using Unity; using Unity.Lifetime;
using AppServiceBuild;
using BuildMenu;
using GuiLifecycle;
using DecompileOperations;
// ReSharper disable once CheckNamespace
namespace FenviDor.Build
{
	/// <summary>
	/// 向容器注册生成模块所需的类型。
	/// </summary>
	public static class BuildUnityRegistry
	{
		/// <summary>
		/// 以单例方式注册生成模块的初始化任务、服务与反编译操作。
		/// </summary>
		public static void Register([NotNull] IUnityContainer container)
		{
			// The names let these coexist with other registrations of the same interface, and
			// Unity's ResolveAll returns only named registrations.
			container.RegisterType<IInitializationTask, BuildMenuInitializer>("BuildInitializationTask", new ContainerControlledLifetimeManager());
			container.RegisterType<IWorkbenchInitializedTask, WorkbenchLifecycleTask>("BuildWorkbenchInitializedTask", new ContainerControlledLifetimeManager());
			container.RegisterType<GuiProcessHost>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDecompileOperation, ProductDecompileOperation>(new ContainerControlledLifetimeManager());
		}
	}
}
#pragma warning restore 1591
