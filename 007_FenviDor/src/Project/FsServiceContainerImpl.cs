/*
 * Maps service types, optionally paired with a string key, to instances for one project, and falls
 * back to the application IoC container for anything not registered. The constructor fills the map
 * with project-bound services, then hands the container to every IHmiProjectServiceRegister
 * resolved from IoC. Those registrars add their own services through AddService on a map that is
 * already populated. Lookups, additions and replacements all go through the nested key type, whose
 * equality is the service type plus the key string. Dispose disposes each stored instance that
 * implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.HMI;
using FenviDor.Hmi.Configurations;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.GraphLibrary;
using FenviDor.Hmi.Services;
using FenviDor.Services;
using Infrastructure = Torvoto.Infrastructure;

namespace FenviDor.Project
{
    internal class FsServiceContainerImpl : FsServiceContainer
    {
        #region Class: KeyPair

        /// <summary>
        /// Dictionary key that pairs a service type with an optional name. A null key and a
        /// non-null key are separate entries for the same type.
        /// </summary>
        private class KeyPair : IEquatable<KeyPair>
        {
            [Torvoto.Annotations.NotNull]
            public Type Type { get; private set; }

            [Torvoto.Annotations.CanBeNull]
            public string Key { get; private set; }

            public KeyPair([Torvoto.Annotations.NotNull] Type type, [Torvoto.Annotations.CanBeNull] string key = null)
            {
                if (type == null) {
                    throw new ArgumentNullException("type");
                }

                Key = key;
                Type = type;
            }

            #region Implementation of IEquatable<KeyPair>

            public bool Equals(KeyPair other)
            {
                if (other == null) {
                    return false;
                }

                if (ReferenceEquals(this, other)) {
                    return true;
                }

                return Type == other.Type && string.Equals(Key, other.Key);
            }

            #endregion

            public override bool Equals(object obj)
            {
                if (obj == null) {
                    return false;
                }

                if (ReferenceEquals(this, obj)) {
                    return true;
                }

                // Requires an exact type match, so an instance of a derived type never equals a
                // KeyPair; otherwise it defers to the typed Equals.
                if (obj.GetType() != typeof(KeyPair)) {
                    return false;
                }

                return Equals((KeyPair)obj);
            }

            public override int GetHashCode()
            {
                // Mixes the type hash with the key hash. A null key contributes 0, so (T, null)
                // hashes to T's hash times 397. Equal pairs always hash equally because both parts
                // come from the same fields that Equals compares.
                return (Type.GetHashCode() * 397) ^ (Key != null ? Key.GetHashCode() : 0);
            }

            public static bool operator ==(KeyPair left, KeyPair right)
            {
                // Resolves to the static object.Equals: true for two nulls, false for one null,
                // and otherwise the virtual Equals(object).
                return Equals(left, right);
            }

            public static bool operator !=(KeyPair left, KeyPair right)
            {
                return !Equals(left, right);
            }
        }

        #endregion

        private readonly FsProject _project;
        private readonly Hmi.Project.IHmiProject _hmiProject;
        /// <summary>
        /// Assigned in InitServices before the registrars run, because they call AddService on this
        /// container during construction.
        /// </summary>
        private Dictionary<KeyPair, object> _services;

        public FsServiceContainerImpl([Torvoto.Annotations.NotNull] FsProject project, [Torvoto.Annotations.NotNull] Hmi.Project.IHmiProject hmiProject)
        {
            if (project == null) {
                throw new ArgumentNullException("project");
            }

            if (hmiProject == null) {
                throw new ArgumentNullException("hmiProject");
            }

            _project = project;
            _hmiProject = hmiProject;
            InitServices();
        }

        private void InitServices()
        {
            _services = new Dictionary<KeyPair, object> {
                {new KeyPair(typeof(IGlobalConfigurationService)), _project.HMIConfigInfo.GlobalConfigInfo},
                {new KeyPair(typeof(IExtendedPropertyInfoService)), new ExtendedPropertyInfoService(_project)}
            };

            var projectGraphLibraryService = new ProjectGraphLibraryService(_project.GraphLib, Infrastructure.IoC.Resolve<IGraphLibraryViewService>(), Infrastructure.IoC.Resolve<IGraphLibraryLanguageService>());
            _services.Add(new KeyPair(typeof(IProjectGraphLibraryService)), projectGraphLibraryService);

            var defaultGraphSettings = new FenviDor.Components.Parts.DefaultGraphSettings(_project.ProjectDirectory);
            _services.Add(new KeyPair(typeof(FenviDor.Components.Parts.IDefaultGraphSettings)), defaultGraphSettings);
            // Reuses the defaultGraphSettings and projectGraphLibraryService instances created
            // above, so the factory and the registered services share the same objects.
            _services.Add(new KeyPair(typeof(FenviDor.Components.Parts.IGraphInitializerFactory)), new FenviDor.Components.Parts.GraphInitializerFactory(defaultGraphSettings, projectGraphLibraryService));
            _services.Add(new KeyPair(typeof(FenviDor.Components.Parts.IDefaultKeyboardSettings)), new FenviDor.Components.Parts.DefaultKeyboardSettings(_project.ProjectDirectory));

            // 加载其他插件的服务
            foreach (var hmiProjectServiceRegister in Infrastructure.IoC.ResolveAll<IHmiProjectServiceRegister>()) {
                // Runs after the built-in entries exist. A registrar that adds a type and key
                // already present makes Dictionary.Add throw, and that exception escapes the
                // constructor.
                hmiProjectServiceRegister.Register(this, _project, _hmiProject);
            }
        }

        public override object GetService(Type serviceType, string key)
        {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }

            var keyPair = new KeyPair(serviceType, key);
            try {
                // A registered instance wins. Otherwise the key is ignored and IoC resolves by
                // type alone. Any exception from either path, including IoC failing to resolve,
                // yields null instead of propagating.
                return _services.ContainsKey(keyPair) ? _services[keyPair] : Torvoto.Infrastructure.IoC.Resolve<object>(serviceType);
            } catch {
                return null;
            }
        }

        public override void AddService(Type serviceType, object serviceInstance)
        {
            AddService(null, serviceType, serviceInstance);
        }

        public override void AddService(string key, Type serviceType, object serviceInstance)
        {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }

            if (serviceInstance == null) {
                throw new ArgumentNullException("serviceInstance");
            }

            // Dictionary.Add throws ArgumentException if the same type and key pair is already
            // registered; ReplaceService swaps a keyless entry instead.
            _services.Add(new KeyPair(serviceType, key), serviceInstance);
        }

        public override void ReplaceService([Torvoto.Annotations.NotNull] Type serviceType, [Torvoto.Annotations.NotNull] object serviceInstance)
        {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }

            if (serviceInstance == null) {
                throw new ArgumentNullException("serviceInstance");
            }

            // Only the keyless entry for the type is considered. If none is registered, the call
            // does nothing and the instance is not added.
            var keyPair = new KeyPair(serviceType);
            if (_services.ContainsKey(keyPair)) {
                _services[keyPair] = serviceInstance;
            }
        }

        public override void Dispose()
        {
            // Disposes built-in and plugin-added instances alike; the entries stay in the map
            // afterwards.
            foreach (var disposable in _services.Select(service => service.Value).OfType<IDisposable>()) {
                disposable.Dispose();
            }
        }
    }
}
