/*
 * Routes address listing, address search, address replacement and location checks to per-section
 * providers and location managers, each built fresh over the matching part of the held HMI
 * configuration. Initialize must run first: every method except GetAddresses(DirectoryName),
 * GetAddresses(HMIConfigModel), Save(string) and GetConfigurationPropertyValue reads _configInfo,
 * which Initialize sets. The section is chosen by a tab-item location frame. CanLocate and
 * ReplaceAddress dequeue that frame from the given context, while ReplaceAddresses groups
 * locations by their second frame and builds contexts with the first two frames already consumed.
 * Replacements save the touched section right away; GetAddresses(DirectoryName) keeps a loaded
 * model that Save(string) later writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Models.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Configurations.OperationLog;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Hmi.Models.Configurations.PlanTask;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using Location = FenviDor.Locating.Location;
using DirectoryName = Torvoto.DirectoryName;

namespace FenviDor.HMI
{
    internal class HmiConfigurationService : Hmi.Configurations.IHmiConfigurationService
    {
        /// <summary>
        /// Set only by Initialize and read by locating, searching, replacing and reflection
        /// lookups. Until Initialize runs it is null, so the methods that dereference it without a
        /// check throw NullReferenceException.
        /// </summary>
        private HMIConfigInfo _configInfo;
        /// <summary>
        /// Holds the model loaded by the last GetAddresses(DirectoryName) call. It stays null until
        /// that call, and Save(string) does nothing while it is null.
        /// </summary>
        private HMIConfigModel _configModel;

        /// <summary>
        /// 定位。
        /// </summary>
        /// <param name="locatingContext">定位器上下文。</param>
        public Task Locate(Hmi.Locating.LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback, LocatingOption option)
        {
            // With YesOnly the method returns TaskExtensions.FromResult() and does no locating;
            // every other option delegates to HMIConfigService.Locate with the same context, token
            // and error callback.
            if (option == LocatingOption.YesOnly) return TaskExtensions.FromResult();
            return HMIConfigService.Locate(locatingContext, token, errorCallback);
        }

        public bool CanLocate(Hmi.Locating.LocatingContext locatingContext)
        {
            // Dequeue consumes the tab-item frame, so each location manager below receives the
            // context already positioned at the frames after the section.
            var frame = locatingContext.Dequeue<TabItemLocationFrame>();

            // Frames are compared against the entries of HmiConfigurationLocationTable one by one.
            // A new manager is created on every call, so nothing is cached between checks.
            if (frame == HmiConfigurationLocationTable.Global)
            {
                return new GlobalConfigLocationManager(_configInfo.GlobalConfigInfo).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.ExtendedProperty)
            {
                return new ExtendedPropertyLocationManager(_configInfo.ExtendedPropertyInfo).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.PlanTask)
            {
                return new PlanTaskConfigLocationManager(_configInfo.PlanTaskConfigInfo).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.DataSample)
            {
                return new DataSampleConfigLocationManager(_configInfo.DataSampleConfigInfo).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.PLCControl)
            {
                return new PLCControlConfigLocationManager(_configInfo.PLCControlConfigInfo).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.AlertAndEvent)
            {
                return new AlertAndEventConfigLocationManager(_configInfo.AlertAndEventConfigInfo).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.Email)
            {
                return new EmailConfigLocationManager(_configInfo.EmailConfig).IsLoactionValid(locatingContext);
            }
            if (frame == HmiConfigurationLocationTable.OperationLog)
            {
                // The operation-log branch wraps ExtendedPropertyInfo, so operation-log locations
                // are checked against the same data object as extended-property locations.
                return new OperaLocationManager(_configInfo.ExtendedPropertyInfo).IsLoactionValid(locatingContext);
            }

            // A frame matching none of the eight entries raises an exception instead of returning
            // false, so callers get an error rather than a quiet "cannot locate".
            throw new NotRecognizedLocationFrameException(frame);
        }

        /// <summary>
        /// Results are concatenated in a fixed order: global, extended property, plan task, data
        /// sample, PLC control, alert and event, email. No operation-log provider is queried, and
        /// duplicates across sections are kept.
        /// </summary>
        public IEnumerable<Hmi.Address.IWritableAddress> GetAddresses()
        {
            var addresses = new List<Hmi.Address.IWritableAddress>();
            addresses.AddRange(new GlobalConfigAddressProvider(_configInfo.GlobalConfigInfo).GetAddresses());
            addresses.AddRange(new ExtendedPropertyAddressProvider(_configInfo.ExtendedPropertyInfo).GetAddresses());
            addresses.AddRange(new PlanTaskConfigAddressProvider(_configInfo.PlanTaskConfigInfo).GetAddresses());
            addresses.AddRange(new DataSampleConfigAddressProvider(_configInfo.DataSampleConfigInfo).GetAddresses());
            addresses.AddRange(new PLCControlConfigAddressProvider(_configInfo.PLCControlConfigInfo).GetAddresses());
            addresses.AddRange(new AlertAndEventConfigAddressProvider(_configInfo.AlertAndEventConfigInfo).GetAddresses());
            addresses.AddRange(new EmailConfigAddressProvider(_configInfo.EmailConfig).GetAddresses());
            
            return addresses;
        }

        /// <summary>
        /// Same section order as the parameterless overload, but it reads a model loaded from
        /// projectDirectory instead of _configInfo.
        /// </summary>
        public IEnumerable<Hmi.Address.IWritableAddress> GetAddresses(DirectoryName projectDirectory)
        {
            var addresses = new List<Hmi.Address.IWritableAddress>();

            // The model is reloaded on every call and replaces _configModel, so a later
            // Save(string) writes this most recent model; _configInfo is left unchanged.
            var configModel = Hmi.Models.HMIConfigModel.Load(projectDirectory);
            _configModel = configModel;

            addresses.AddRange(new GlobalConfigAddressProvider(configModel.GlobalConfigInfo).GetAddresses());
            addresses.AddRange(new ExtendedPropertyAddressProvider(configModel.ExtendedPropertyInfo).GetAddresses());
            addresses.AddRange(new PlanTaskConfigAddressProvider(configModel.PlanTaskConfigInfo).GetAddresses());
            addresses.AddRange(new DataSampleConfigAddressProvider(configModel.DataSampleConfigInfo).GetAddresses());
            addresses.AddRange(new PLCControlConfigAddressProvider(configModel.PLCControlConfigInfo).GetAddresses());
            addresses.AddRange(new AlertAndEventConfigAddressProvider(configModel.AlertAndEventConfigInfo).GetAddresses());
            addresses.AddRange(new EmailConfigAddressProvider(configModel.EmailConfig).GetAddresses());

            return addresses;
        }

        /// <summary>
        /// Reads only the passed model and changes no field, so it can be used before Initialize; a
        /// null model throws NullReferenceException at the first provider.
        /// </summary>
        public IEnumerable<Hmi.Address.IWritableAddress> GetAddresses(HMIConfigModel configModel)
        {
            var addresses = new List<Hmi.Address.IWritableAddress>();
            addresses.AddRange(new GlobalConfigAddressProvider(configModel.GlobalConfigInfo).GetAddresses());
            addresses.AddRange(new ExtendedPropertyAddressProvider(configModel.ExtendedPropertyInfo).GetAddresses());
            addresses.AddRange(new PlanTaskConfigAddressProvider(configModel.PlanTaskConfigInfo).GetAddresses());
            addresses.AddRange(new DataSampleConfigAddressProvider(configModel.DataSampleConfigInfo).GetAddresses());
            addresses.AddRange(new PLCControlConfigAddressProvider(configModel.PLCControlConfigInfo).GetAddresses());
            addresses.AddRange(new AlertAndEventConfigAddressProvider(configModel.AlertAndEventConfigInfo).GetAddresses());
            addresses.AddRange(new EmailConfigAddressProvider(configModel.EmailConfig).GetAddresses());

            return addresses;
        }

        // 查询所有地址。

       public void FindAddress(AddressSearchOptions option, IProgressMonitor progressMonitor, Action<AddressSearchResult> callback, Location parentLocation)
        {
            // All providers finish searching before any callback runs, so callers see no results
            // until the whole search is done; progressMonitor is not consulted here.
            var addresses = new List<AddressSearchResult>();

            // Each provider receives parentLocation extended by its section's frame, so every
            // result carries the tab frame that CanLocate and ReplaceAddress later dequeue to pick
            // the section.
            addresses.AddRange(new GlobalConfigAddressProvider(_configInfo.GlobalConfigInfo).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.Global)));
            // This provider searches ExtendedPropertyInfo under the OperationLog frame.
            // ExtendedPropertyAddressProvider is not queried in this method, so matches in that
            // data come back under OperationLog.
            addresses.AddRange(new OperaLogConfigAddressProvider(_configInfo.ExtendedPropertyInfo).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.OperationLog)));
            addresses.AddRange(new PlanTaskConfigAddressProvider(_configInfo.PlanTaskConfigInfo).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.PlanTask)));
            addresses.AddRange(new DataSampleConfigAddressProvider(_configInfo.DataSampleConfigInfo).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.DataSample)));
            addresses.AddRange(new PLCControlConfigAddressProvider(_configInfo.PLCControlConfigInfo).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.PLCControl)));
            addresses.AddRange(new AlertAndEventConfigAddressProvider(_configInfo.AlertAndEventConfigInfo).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.AlertAndEvent)));
            addresses.AddRange(new EmailConfigAddressProvider(_configInfo.EmailConfig).FindAddresses(option, parentLocation.AppendNew(HmiConfigurationLocationTable.Email)));

            foreach (var address in addresses)
                callback(address);
        }

        public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The tab-item frame chooses both the provider and the section that gets saved; the
            // provider receives the context after this frame.
            var frame = locatingContext.Dequeue<TabItemLocationFrame>();

            if (frame == HmiConfigurationLocationTable.Global)
            {
                var replaced = new GlobalConfigAddressProvider(_configInfo.GlobalConfigInfo).ReplaceAddress(locatingContext, options);
                // Only this section is written, immediately after the single replacement, so one
                // call persists one change without touching other sections.
                _configInfo.GlobalConfigInfo.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.ExtendedProperty)
            {
                var replaced = new ExtendedPropertyAddressProvider(_configInfo.ExtendedPropertyInfo).ReplaceAddress(locatingContext, options);
                _configInfo.ExtendedPropertyInfo.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.PlanTask)
            {
                var replaced = new PlanTaskConfigAddressProvider(_configInfo.PlanTaskConfigInfo).ReplaceAddress(locatingContext, options);
                _configInfo.PlanTaskConfigInfo.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.DataSample)
            {
                var replaced = new DataSampleConfigAddressProvider(_configInfo.DataSampleConfigInfo).ReplaceAddress(locatingContext, options);
                _configInfo.DataSampleConfigInfo.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.PLCControl)
            {
                var replaced = new PLCControlConfigAddressProvider(_configInfo.PLCControlConfigInfo).ReplaceAddress(locatingContext, options);
                _configInfo.PLCControlConfigInfo.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.AlertAndEvent)
            {
                var replaced = new AlertAndEventConfigAddressProvider(_configInfo.AlertAndEventConfigInfo).ReplaceAddress(locatingContext, options);
                _configInfo.AlertAndEventConfigInfo.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.Email)
            {
                var replaced = new EmailConfigAddressProvider(_configInfo.EmailConfig).ReplaceAddress(locatingContext, options);
                _configInfo.EmailConfig.Save();
                return replaced;
            }
            if (frame == HmiConfigurationLocationTable.OperationLog)
            {
                // The operation-log provider edits ExtendedPropertyInfo, which is why that object
                // is the one saved below.
                var replaced = new OperaLogConfigAddressProvider(_configInfo.ExtendedPropertyInfo).ReplaceAddress(locatingContext, options);
                _configInfo.ExtendedPropertyInfo.Save();
                return replaced;
            }

            // An unrecognised frame throws here, whereas ReplaceAddresses skips groups whose key
            // matches no section.
            throw new NotRecognizedLocationFrameException(frame);
        }

        /// <summary>
        /// Grouping uses Frames[1] cast to TabItemLocationFrame, so any location with fewer than
        /// two frames, or whose second frame is another type, throws. Groups keep the order in
        /// which their keys first appear. For example, two Global locations followed by one Email
        /// location form two groups: the Global provider replaces both, GlobalConfigInfo is saved
        /// once, then the Email location is replaced and EmailConfig is saved. A key matching no
        /// branch is skipped silently.
        /// </summary>
        public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options, IHmiProject project, Action<LocationParameter, IAddress> replacedAction)
        {
            // 根据定位器进行检索。

            var group = from t in locations
                        group t by (TabItemLocationFrame)t.Location.Frames[1] into g
                        select g;

            foreach (var item in group)
            {
                if (item.Key == HmiConfigurationLocationTable.Global)
                {
                    // One provider per group is shared by every location in that group, and its
                    // results are reported through replacedAction one by one, in input order.
                    var provider = new GlobalConfigAddressProvider(_configInfo.GlobalConfigInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    // The section is saved once, after the whole group is done. If a replacement
                    // throws partway through, the earlier edits in this group remain in memory
                    // unsaved.
                    _configInfo.GlobalConfigInfo.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.ExtendedProperty)
                {
                    var provider = new ExtendedPropertyAddressProvider(_configInfo.ExtendedPropertyInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.ExtendedPropertyInfo.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.PlanTask)
                {
                    var provider = new PlanTaskConfigAddressProvider(_configInfo.PlanTaskConfigInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.PlanTaskConfigInfo.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.DataSample)
                {
                    var provider = new DataSampleConfigAddressProvider(_configInfo.DataSampleConfigInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.DataSampleConfigInfo.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.PLCControl)
                {
                    var provider = new PLCControlConfigAddressProvider(_configInfo.PLCControlConfigInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.PLCControlConfigInfo.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.AlertAndEvent)
                {
                    var provider = new AlertAndEventConfigAddressProvider(_configInfo.AlertAndEventConfigInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.AlertAndEventConfigInfo.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.Email)
                {
                    var provider = new EmailConfigAddressProvider(_configInfo.EmailConfig);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.EmailConfig.Save();
                }
                if (item.Key == HmiConfigurationLocationTable.OperationLog)
                {
                    // As in ReplaceAddress, operation-log locations are replaced through
                    // ExtendedPropertyInfo. When both the ExtendedProperty and OperationLog keys
                    // are present, that object is saved once per group.
                    var provider = new OperaLogConfigAddressProvider(_configInfo.ExtendedPropertyInfo);

                    foreach (var address in item)
                        replacedAction(address, provider.ReplaceAddress(GetLocatingContext(address.Location, project), options));

                    _configInfo.ExtendedPropertyInfo.Save();
                }
            }
        }

        public void Save()
        {
            // Delegates to the configuration object's own Save, which covers the whole
            // configuration rather than one section.
            _configInfo.Save();
        }

        public void Save(string projectDir)
        {
            // The null-conditional makes this a no-op until GetAddresses(DirectoryName) has loaded
            // a model; it never writes _configInfo.
            _configModel?.Save(projectDir);
        }

        private static Hmi.Locating.LocatingContext GetLocatingContext(Location location, IHmiProject project)
        {
            // The context is built from the full location. The two dequeues below drop the leading
            // frame and the tab-item frame, because the group key already chose the section and
            // the providers expect to start at the frames after it.
            var locatingContext = new Hmi.Locating.LocatingContext(location, project);

            locatingContext.Dequeue(); // frame 为 location；
            locatingContext.Dequeue(); // frames[1] 为 tabitem，故直接 Dequeue 掉;

            return locatingContext;
        }

        /// <summary>
        /// 初始化配置服务。
        /// </summary>
        /// <param name="configInfo">硬件配置主对象。</param>
        public void Initialize([NotNull]HMIConfigInfo configInfo)
        {
            // A null argument throws ArgumentNullException. Calling this again replaces the held
            // configuration, and later operations use the new one.
            _configInfo = configInfo ?? throw new ArgumentNullException("configInfo");
        }

        /// <summary>
        /// 获取用于通知的配置属性的值。
        /// </summary>
        /// <param name="configurationName">配置的名称，比如 ExtendedPropertyInfo 具有属性 BlackDisplay，
        /// 则此参数应传入 ExtendedPropertyInfo。此参数不能为空。</param>
        /// <param name="propertyNames">属性的名称，属性可以是两层，
        /// 此参数形如：{PlanConfigInfo.FileName, PlanConfigInfo.FilePath}。此参数不能为空。</param>
        /// <returns>属性的值。如果返回值为 null，则可能属性名字错误。</returns>
        public object GetConfigurationPropertyValue(string configurationName, params string[] propertyNames)
        {
            // Stays null on every failure path: missing configuration, empty or null arguments, an
            // unknown property name, a null link in the chain, or any exception swallowed below.
            object retValue = null;
            try
            {
                // When propertyNames is empty but not null, the loop below does not run and the
                // section object itself is returned.
                if (_configInfo != null && !string.IsNullOrEmpty(configurationName) && propertyNames != null)
                {
                    // GetProperty resolves one case-sensitive public property name on the runtime
                    // type. An unknown name yields null via the null-conditional instead of
                    // throwing.
                    var configInfo = _configInfo.GetType().GetProperty(configurationName)?.GetValue(_configInfo, null);
                    if (configInfo != null)
                    {
                        retValue = configInfo;
                        foreach (var property in propertyNames)
                        {
                            // Each name is resolved on the runtime type of the previous value. For
                            // example, ("PlanTaskConfigInfo", "A", "B") reads
                            // _configInfo.PlanTaskConfigInfo.A.B. A dotted string is looked up as
                            // one property name and is not split at the dot.
                            retValue = retValue.GetType().GetProperty(property)?.GetValue(retValue, null);
                            if (retValue == null)
                            {
                                // The walk stops at the first null link, so the remaining names
                                // are never looked up and the method returns null.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return retValue;
        }
    }
}
