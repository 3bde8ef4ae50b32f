/*
 * Keeps a data-configuration screen in step with edits to its CSLA model and fills the lookup
 * tables its pickers bind to. Model_PropertyChanged and Model_ChildChanged both refresh the three
 * button-enable flags. Model_ChildChanged also refreshes the combination-type descriptions for the
 * selected publish and subscribe items. When the variable or cache variable type changes, it gives
 * the active publish or subscribe data a local Word address if it has none. BasicDataInit builds
 * the function, push-cycle, time-unit and attribute dictionaries and then loads combination types
 * through GetCombinationTypes.
 */
using Csla.Xaml;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using FenviDor.Models.HMI;
using System.Collections.Generic;
using FenviDor.Components.Parts.IOT.MQTT.Common;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    public partial class DataConfigureViewModel : FenviDor.View.ScreenBase<DataConfigureInfo>, Torvoto.Services.IHandle<FenviDor.Components.Parts.IOT.MQTT.DataConfig.IotPublishMessage>
    {
        /// <summary>
        /// Handles a change inside any child object of the model, so it can run for an edit deep in
        /// the publish or subscribe data. Work is chosen by the changed property's name:
        /// "Function", "VariableType" and "CacheVariableType" have branches, and any other name
        /// only refreshes the flags and descriptions.
        /// </summary>
        private void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // A child edit can change whether OK, Delete and Update are allowed, so the bound
            // buttons are told to re-read these flags on every child change.
            NotifyOfPropertyChange(() => IsOkEnabled);
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
            // Looks up the publish item's combination type by BinationTypeId and shows its Name.
            // If no type matches, or the list is empty, the previous description is kept rather
            // than cleared.
            if (CombinationTypes.Any() && SelectItemPublishItem != null)
            {
                var @type = CombinationTypes.FirstOrDefault(x => x.Id == SelectItemPublishItem.BinationTypeId);
                if (@type != null)
                {
                    BinationTypePublishDescribe = @type.Name;
                }
            }

            // Same lookup for the selected subscribe item, writing to a separate description so
            // the publish and subscribe texts never overwrite each other.
            if (CombinationTypes.Any() && SelectItemSubscribeItem != null)
            {
                var @type = CombinationTypes.FirstOrDefault(x => x.Id == SelectItemSubscribeItem.BinationTypeId);
                if (@type != null)
                {
                    BinationTypeSubscribeDescribe = @type.Name;
                }
            }

            //当功能类型发生变化时，触发PublishInfoDataNotify方法，更新
            //发布或订阅的VM
            if (e.PropertyChangedArgs.PropertyName == "Function")
            {
                // Only Publishmonitorin selects the publish data; every other function value,
                // WriteMonitorin included, goes to the subscribe data.
                if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
                {
                    Model.ConfigPublishInfoData.PublishInfoDataNotify();
                }
                else
                {
                    Model.ConfigSubscribeData.PublishInfoDataNotify();
                }
            }

            // A variable type change affects only the data of the current function; the other
            // side's address is left untouched.
            if (e.PropertyChangedArgs.PropertyName == "VariableType")
            {
                if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
                {
                    Model.ConfigPublishInfoData.PublishInfoDataNotify();

                    // An address counts as unset when it is null or has an empty DeviceId, so an
                    // address already bound to a device is kept as it is.
                    if (Model.ConfigPublishInfoData.VariableTypeAddress == null ||
                           Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        // A fresh child address is created as a Word address, replacing any
                        // existing one whose DeviceId was empty.
                        Model.ConfigPublishInfoData.VariableTypeAddress = AddressInfo.CreateAsChild();
                        Model.ConfigPublishInfoData.VariableTypeAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                        // These flags hide the address editor's label, data type, speed, system
                        // register, reference, station reference and word count inputs, so only
                        // the remaining fields can be edited for this address.
                        Model.ConfigPublishInfoData.VariableTypeAddress.AddressLabelIsVisible = false;
                        Model.ConfigPublishInfoData.VariableTypeAddress.DataTypeIsVisible = false;
                        Model.ConfigPublishInfoData.VariableTypeAddress.SpeedIsVisible = false;
                        Model.ConfigPublishInfoData.VariableTypeAddress.SysRegIsVisible = false;
                        Model.ConfigPublishInfoData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                        Model.ConfigPublishInfoData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                        Model.ConfigPublishInfoData.VariableTypeAddress.WordCountIsVisible = false;

                        // LocalDeviceInfo is taken from one GetLocalDeviceInfo call and DeviceId
                        // from a second call to the same manager.
                        var addressDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                        Model.ConfigPublishInfoData.VariableTypeAddress.LocalDeviceInfo = addressDeviceInfo;
                        var localDevice = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

                        // DeviceId passes through Guid.Empty before taking the local device id, so
                        // the final assignment differs from the interim value whenever the local
                        // id is not empty.
                        Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId = Guid.Empty;
                        Model.ConfigPublishInfoData.VariableTypeAddress.DeviceId = localDevice.DeviceId;

                        // The abbreviations are rebuilt only after AddressType and DeviceId are
                        // set, so they reflect the final Word type and local device.
                        Model.ConfigPublishInfoData.VariableTypeAddress.UpdateAbbreviation();
                        Model.ConfigPublishInfoData.VariableTypeAddress.UpdateDeviceAbbreviation();

                       
                        // The length ends at 2 in every case; the interim 0 makes the last
                        // assignment a change even when the value was already 2.
                        Model.ConfigPublishInfoData.MaxStringLength = 0;
                        Model.ConfigPublishInfoData.MaxStringLength = 2;
                        
                    }
                }
                else
                {
                    // Unlike the publish side, this branch does not call PublishInfoDataNotify
                    // before resetting the address.
                    if (Model.ConfigSubscribeData.VariableTypeAddress == null ||
                           Model.ConfigSubscribeData.VariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        Model.ConfigSubscribeData.VariableTypeAddress = AddressInfo.CreateAsChild();
                        Model.ConfigSubscribeData.VariableTypeAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                        Model.ConfigSubscribeData.VariableTypeAddress.AddressLabelIsVisible = false;
                        Model.ConfigSubscribeData.VariableTypeAddress.DataTypeIsVisible = false;
                        Model.ConfigSubscribeData.VariableTypeAddress.SpeedIsVisible = false;
                        Model.ConfigSubscribeData.VariableTypeAddress.SysRegIsVisible = false;
                        Model.ConfigSubscribeData.VariableTypeAddress.UseAddressReferenceIsVisible = false;
                        Model.ConfigSubscribeData.VariableTypeAddress.UseStationReferenceIsVisible = false;
                        Model.ConfigSubscribeData.VariableTypeAddress.WordCountIsVisible = false;

                        var addressDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                        Model.ConfigSubscribeData.VariableTypeAddress.LocalDeviceInfo = addressDeviceInfo;
                        var localDevice = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

                        Model.ConfigSubscribeData.VariableTypeAddress.DeviceId = Guid.Empty;
                        Model.ConfigSubscribeData.VariableTypeAddress.DeviceId = localDevice.DeviceId;

                        Model.ConfigSubscribeData.VariableTypeAddress.UpdateAbbreviation();
                        Model.ConfigSubscribeData.VariableTypeAddress.UpdateDeviceAbbreviation();

                       
                        // The subscribe length likewise ends at 2, going through 0 first.
                        Model.ConfigSubscribeData.MaxStringLength = 0;
                        Model.ConfigSubscribeData.MaxStringLength = 2;
                    }
                }

            }

            // Mirrors the VariableType branch, but works on the cache address and
            // CacheMaxStringLength and calls PublishInfoDataNotify on neither side.
            if (e.PropertyChangedArgs.PropertyName == "CacheVariableType")
            {
                if (Model.DataConfigureNormalInfo.Function == FunctionType.Publishmonitorin)
                {

                    // Only a missing cache address or one with an empty DeviceId is replaced; a
                    // cache address already tied to a device survives.
                    if (Model.ConfigPublishInfoData.CacheVariableTypeAddress == null ||
                           Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.SpeedIsVisible = false;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.SysRegIsVisible = false;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.WordCountIsVisible = false;

                        var addressDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.LocalDeviceInfo = addressDeviceInfo;
                        var localDevice = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId = Guid.Empty;
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.DeviceId = localDevice.DeviceId;

                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.UpdateAbbreviation();
                        Model.ConfigPublishInfoData.CacheVariableTypeAddress.UpdateDeviceAbbreviation();

                        
                        // The cache length ends at 2 after passing through 0, the same as the main
                        // length.
                        Model.ConfigPublishInfoData.CacheMaxStringLength = 0;
                        Model.ConfigPublishInfoData.CacheMaxStringLength = 2;
                        
                    }
                }
                else
                {
                    // The subscribe cache address gets the same local Word setup as the publish
                    // one.
                    if (Model.ConfigSubscribeData.CacheVariableTypeAddress == null ||
                           Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId == Guid.Empty)
                    {
                        Model.ConfigSubscribeData.CacheVariableTypeAddress = AddressInfo.CreateAsChild();
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressType = FenviDor.Hmi.Address.AddressType.Word;

                        Model.ConfigSubscribeData.CacheVariableTypeAddress.AddressLabelIsVisible = false;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.DataTypeIsVisible = false;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.SpeedIsVisible = false;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.SysRegIsVisible = false;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.UseAddressReferenceIsVisible = false;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.UseStationReferenceIsVisible = false;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.WordCountIsVisible = false;

                        var addressDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.LocalDeviceInfo = addressDeviceInfo;
                        var localDevice = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

                        Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId = Guid.Empty;
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.DeviceId = localDevice.DeviceId;

                        Model.ConfigSubscribeData.CacheVariableTypeAddress.UpdateAbbreviation();
                        Model.ConfigSubscribeData.CacheVariableTypeAddress.UpdateDeviceAbbreviation();

                        
                        Model.ConfigSubscribeData.CacheMaxStringLength = 0;
                        Model.ConfigSubscribeData.CacheMaxStringLength = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Raised for the model's own property changes, while child edits arrive through
        /// Model_ChildChanged; both refresh the same three flags.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
            NotifyOfPropertyChange(() => IsDelEnabled);
            NotifyOfPropertyChange(() => IsUpdateEnabled);
        }

        /// <summary>
        /// 基础信息初始化
        /// </summary>
        private void BasicDataInit()
        {
            // Each dictionary is replaced with a new instance, so calling this again rebuilds the
            // tables instead of adding duplicate keys to old ones.
            FunctionTypes = new Dictionary<FunctionType, string>();

            // Display texts come from resource keys through StringParser.Parse, so the shown names
            // follow the loaded resources.
            FunctionTypes.Add(FunctionType.Publishmonitorin, ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.data.configuration.Publish monitoring point data}"));

            FunctionTypes.Add(FunctionType.WriteMonitorin, ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.data.configuration.Write.monitoring.point.data}"));

            PushCycleTypes = new Dictionary<PushCycleType, string>();
            
            // All three push-cycle kinds are offered, each paired with its resource text.
            PushCycleTypes.Add(PushCycleType.PeriodicPush, ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.Periodic.push}"));

            PushCycleTypes.Add(PushCycleType.ChangePush, ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.Change.Push}"));

            PushCycleTypes.Add(PushCycleType.VariableChangePush, ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.Variable.Change.Push}"));
           

            // Time units use fixed texts, with no resource lookup.
            TimiUnitTypes = new Dictionary<TimiUnitType, string>();
            TimiUnitTypes.Add(TimiUnitType.s, "s");
            TimiUnitTypes.Add(TimiUnitType.ms, "ms");

            // Unlike the other tables, this one is keyed by display text and maps to the enum
            // member's name. A member with a Description maps that text to its name, and a member
            // without one maps its own name to itself.
            AttributeDataTypes = new Dictionary<string, string>();
            foreach (var value in Enum.GetValues(typeof(AttributeDataType)))
            {
                // Reflection reads the enum field of the same name so its DescriptionAttribute can
                // be found.
                var field = value.GetType().GetField((value.ToString()));
                var attrIetm = (DescriptionAttribute)field.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();

                // Dictionary.Add throws if two members give the same key, so each description, or
                // fallback name, must be distinct across AttributeDataType.
                var des = attrIetm != null ? attrIetm.Description : value.ToString();
                AttributeDataTypes.Add(des,((AttributeDataType)value).ToString());
            }
            // Combination types are loaded after the dictionaries are built, and
            // Model_ChildChanged reads them to resolve the description texts.
            GetCombinationTypes();
        }
    }
}
