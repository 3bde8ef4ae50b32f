/*
 * Registers the HMI transformation services in a Unity container. Register rejects a null
 * container, maps four service types to concrete classes, then runs three private helpers in
 * order, each casting its object argument back to IUnityContainer. The configuration helper adds
 * six named ITransformationModel singletons. It then maps IEnumerable<ITransformationModel> to an
 * array, and Unity fills that array from the named registrations of the type, so the enumerable
 * gathers all six models.
 */
using ConfigTransform;
using DrawConversion;
using Torvoto.Annotations;
using HmiConversion;
using HmiLanguageConfigs;
using HmiProjectMapping;
using HmiProjectTransformation;
using Unity; using Unity.Lifetime; using Unity.Injection;
using ProjectMapping;
using Screens;
using System;
using System.Collections.Generic;
using TextLibraryExport;
using WindowExport;
using WindowInfoConversion;

namespace FenviDor.Hmi.Transform
{
    public static class UnityRegister
    {
        private static void RegisterPlaceholder(object container)
        {
        }

        /// <summary>
        /// Passing anything other than an IUnityContainer throws InvalidCastException at the first
        /// cast.
        /// </summary>
        private static void RegisterConfigurationTypes(object o)
        {
            ((IUnityContainer)o).RegisterType<ITransformationModel, FsProjectDtoMapper>("Project", new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ((IUnityContainer)o).RegisterType<ITransformationModel, HmiProjectInfoMapper>("Connection", new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ((IUnityContainer)o).RegisterType<ITransformationModel, GlobalConfigTransformer>("GlobalConfiguration", new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ((IUnityContainer)o).RegisterType<ITransformationModel, HmiLanguageConfigConverter>("LanguageConfiguration", new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ((IUnityContainer)o).RegisterType<ITransformationModel, TextLibConfigSaver>("TextLibrary", new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ((IUnityContainer)o).RegisterType<ITransformationModel, ParallelWindowProcessor>("WindowsTransformer", new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            ((IUnityContainer)o).RegisterType<IEnumerable<ITransformationModel>, ITransformationModel[]>(new ContainerControlledLifetimeManager(), new InjectionMember[0]);
        }

        public static void Register([NotNull] IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // ContainerControlledLifetimeManager makes each of these one shared instance for the
            // container's lifetime.
            container.RegisterType<DeviceManager, ScreenFactory>(new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            container.RegisterType<DataChecker, HmiFileImporter>(new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            container.RegisterType<IDeviceRepository, HmiProjectTransformer>(new ContainerControlledLifetimeManager(), new InjectionMember[0]);
            // With no lifetime manager, Unity uses its default transient lifetime, so each resolve
            // creates a new HmiWindowConverter.
            container.RegisterType<IMessageFormatter, HmiWindowConverter>(new InjectionMember[0]);
            // This call runs after the unnamed registrations above; the array mapping inside it
            // depends only on the named models it registers itself.
            RegisterConfigurationTypes(container);
            RegisterPlaceholder(container);
            RegisterNamedTypes(container);
        }

        /// <summary>
        /// The registration name comes from TextHolder.Text, read when this method runs.
        /// </summary>
        private static void RegisterNamedTypes(object o)
        {
            ((IUnityContainer)o).RegisterType<ConverterBase, DrawToStaticTextConverter>((string)TextHolder.Text, (LifetimeManager)new ContainerControlledLifetimeManager(), new InjectionMember[0]);
        }
    }
}
