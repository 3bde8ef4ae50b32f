/*
 * Collects the addresses a table component uses from its three parts: control settings, normal
 * settings and display settings. Listing, searching and replacing each go through the per-part
 * providers, and control-setting addresses count only while NormalInfo.CanSelected is set. Search
 * paths are built with TableLocationTable frames, which TableLocationManager reads back when
 * ReplaceAddress resolves a location.
 */
#region

using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table
{
    /// <summary>
    ///     表格
    /// </summary>
    public class TableAddressProvider : IComponentAddressProvider
    {
        private readonly ITableModel _model;//欲获得其中地址的模块

        public TableAddressProvider([NotNull] ITableModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }
        /// <summary>
        /// 表格引用的地址
        /// </summary>
       /// <returns></returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var all = new List<IWritableAddress>();
            // Control settings are skipped when the normal settings disallow selection. The normal
            // provider applies the same flag to its own address, so display settings are the only
            // part listed regardless of the flag.
            if (_model.NormalInfo.CanSelected)
            {
				all.AddRange(new ControlSettingAddressProvider(_model.ControlSettingInfo).GetAddresses());
            }
			all.AddRange(new TableNormalAddressProvider(_model.NormalInfo).GetAddresses());           
			all.AddRange(new DisplaySettingAddressProvider(_model.DisplaySettingInfo).GetAddresses());          
            return all;
        }
        /// <summary>
        /// 寻找地址
        /// </summary>
        /// <param name="options"></param>
        /// <param name="parentLocation"></param>
        /// <param name="UniqueId"></param>
        /// <returns></returns>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            var find = false;
            var all = new List<AddressSearchResult>();

            // An id that is null or Guid.Empty runs the full search. A non-empty id ends the call
            // with an empty list in both cases: when it differs from _model.UniqueId, and when it
            // matches, because a match sets find and find returns at once.
            if (UniqueId != null)
            {
                if (UniqueId != Guid.Empty)
                {
                    if (UniqueId != _model.UniqueId)
                    {
                        return all;
                    }
                    find = true;
                }
            }

            if (find)
            {
                return all;
            }
            // Each part's results get their own frame appended to parentLocation, so
            // TableLocationManager can tell the parts apart later.
            if (_model.NormalInfo.CanSelected)
            {
                all.AddRange(new ControlSettingAddressProvider(_model.ControlSettingInfo).FindAddresses(options, parentLocation.AppendNew(TableLocationTable.ControlSettingInfo)));
            }

            all.AddRange(new TableNormalAddressProvider(_model.NormalInfo).
                FindAddresses(options, parentLocation.AppendNew(TableLocationTable.NormalInfo)));
            all.AddRange(new DisplaySettingAddressProvider(_model.DisplaySettingInfo).
                FindAddresses(options, parentLocation.AppendNew(TableLocationTable.DisplaySettingInfo)));
            return all;
        }
        /// <summary>
        /// 替换地址
        /// </summary>
        /// <param name="locatingContext"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // TableLocationManager walks the context from the tab frame down to the address;
            // options then produce the replacement.
            return options.Replace(new TableLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
