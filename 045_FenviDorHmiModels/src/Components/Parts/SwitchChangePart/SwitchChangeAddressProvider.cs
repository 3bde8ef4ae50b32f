/*
 * Collects and searches the addresses used by a switch-change part, passing each settings section
 * of the model to its own address provider, which is built fresh on every call. GetAddresses joins
 * the sections' writable addresses into one list. FindAddress first checks the unique-id filter,
 * then runs each provider's search with the parent location extended by that section's frame from
 * SwitchChangeLocationTable. ReplaceAddress uses SwitchChangeLocationManager to walk such a
 * location back to a single writable address, then lets the replace options act on it.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
    using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    class SwitchChangeAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// Rejects a null model at once, so the methods never need to test it. The model is kept by
        /// reference and its sections are read on every call, so later edits to the model show up
        /// in later results.
        /// </summary>
        public SwitchChangeAddressProvider([NotNull] ISwitchChangeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            _model = model;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            // The list is filled eagerly in a fixed section order: normal info, dynamic graph,
            // control settings, display conditions, communication settings. This method does not
            // check the switch type, unlike FindAddress.
            var list = new List<IWritableAddress>();
            //开关量属性
            list.AddRange(new NormalAddressPriovider(_model.SwitchChangeNormalInfo).GetAddresses());
            //动态图
            list.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            // 受控设置
            list.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).GetAddresses());
            // 执行条件
            list.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            // communication settings
            list.AddRange(new CommunicationSettingAddressProvider(_model.CommunicationSetting).GetAddresses());
           
            return list;
        }

        /// <summary>
        /// Returns a flat list of matches, each carrying a location under parentLocation, so
        /// ReplaceAddress can later resolve it through the same table frames.
        /// </summary>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            // A null or empty UniqueId means no filter. Any other id must equal the model's own
            // id. For example, searching with id A on a model whose id is B returns no results.
            var isIncludeInSearch = true;
            var result = new List<AddressSearchResult>();
            if (UniqueId.HasValue)
                if (!(UniqueId == Guid.Empty || UniqueId == null))
                    if (_model.UniqueId != UniqueId)
                        isIncludeInSearch = false;

            // An empty list, never null, so callers can always enumerate the result.
            if (isIncludeInSearch == false)
                return result;  //Empty list and return

            //推挽开关量属性
            result.AddRange(new NormalAddressPriovider(_model.SwitchChangeNormalInfo).FindAddresses(options,
                    parentLocation.AppendNew(SwitchChangeLocationTable.SwitchChangeNormalInfo)));
            // Word info addresses take part in search only for the Word switch type.
            if (_model.SwitchChangeNormalInfo.SwitchChangeType == Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Word)
            {
                //脉冲开关量
                result.AddRange(new SwitchChangeWordProvider(_model.SwitchChangeWordInfo).FindAddresses(options,
                    parentLocation.AppendNew(SwitchChangeLocationTable.SwitchChangeWordInfo)));
           }
            //动态图
            result.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options,
                    parentLocation.AppendNew(SwitchChangeLocationTable.DynamicGraphInfo)));
            //受控设置
            result.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).FindAddresses(options,
                    parentLocation.AppendNew(SwitchChangeLocationTable.ControlSettingsProperty)));
            //执行条件
            result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options,
                    parentLocation.AppendNew(SwitchChangeLocationTable.DisplaySettings)));
            //通信设定
            result.AddRange(new CommunicationSettingAddressProvider(_model.CommunicationSetting).FindAddresses(options,
                    parentLocation.AppendNew(SwitchChangeLocationTable.CommunicationSetting)));
            

            return result;
        }

        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager reads the frames of locatingContext to find the one writable
            // address that a search result pointed to. That address and null are then passed to
            // options.Replace, and whatever it returns is handed back.
            return options.Replace(new SwitchChangeLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        /// <summary>
        /// Lookup by unique id is not offered for this part: every call throws.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            throw new NotSupportedException();
        }

        #region Fields

        /// <summary>
        /// The part model whose sections are read by every method.
        /// </summary>
        private readonly ISwitchChangeModel _model;

        #endregion

    }
}
