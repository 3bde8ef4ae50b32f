using System;
using System.Collections.Generic;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Xunit;

namespace FenviDor.Tests.Registry
{
    /// <summary>
    /// The HMI registry's start-up task (HmiInitializationTask) gives each loaded project its locating service, under
    /// the interface the project's services are asked for it by (FsServiceContainer.LocatingService: undo steps,
    /// search, error list and operation record locate through it).
    /// </summary>
    [Collection("IDE host")]
    public class LocatingServiceRegistrationTests
    {
        /// <summary>A project's services as the project keeps them: by type.</summary>
        sealed class ProjectServices : FsServiceContainer
        {
            readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

            public override object GetService(Type serviceType, string key)
            {
                object service;
                return _services.TryGetValue(serviceType, out service) ? service : null;
            }

            public override void AddService(Type serviceType, object serviceInstance)
            {
                _services.Add(serviceType, serviceInstance);
            }

            public override void AddService(string key, Type serviceType, object serviceInstance)
            {
                AddService(serviceType, serviceInstance);
            }
        }

        [Fact]
        public void ALoadedProjectsServicesGiveItsLocatingService()
        {
            DependencyResolverStartup.Start();
            EventHandler<HmiProjectEventArgs> projectLoaded = null;
            var projectService = Fake.Of<IHmiProjectService>((name, args) =>
            {
                if (name == "add_ProjectLoaded")
                    projectLoaded = (EventHandler<HmiProjectEventArgs>)args[0];
                return null;
            });
            var services = new ProjectServices();
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            new HmiInitializationTask(projectService, IoC.Resolver).Execute();

            projectLoaded(projectService, new HmiProjectEventArgs(project));

            Assert.IsType<LocatingService>(services.LocatingService);
        }
    }
}
