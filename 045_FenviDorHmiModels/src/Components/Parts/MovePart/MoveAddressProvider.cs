/*
 * Collects and searches the writable addresses of a move part by fanning out to three
 * sub-providers: the part's normal settings, its indicator and its display conditions.
 * GetAddresses and FindAddress build a fresh sub-provider over the matching slice of the wrapped
 * model on each call, so nothing is cached between calls. FindAddress gives each sub-search its
 * own location frame, so every result carries a path back to its slice. ReplaceAddress goes the
 * other way: it resolves a locating context to one address through MoveLocationManager and then
 * hands that address to the replace options.
 */
#region

using System;
using System.Collections.Generic;

using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.MovePart
{
    /// <summary>
    /// MoveAddressProvider
    /// </summary>
    public class MoveAddressProvider : IComponentAddressProvider
    {
        private readonly IMoveModel _model;

        /// <summary>
        /// 构造函数：后续的校验以model为准
        /// </summary>
        public MoveAddressProvider([Torvoto.Annotations.NotNull] IMoveModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        #region IComponentAddressProvider

        /// <summary>
        /// 获取地址
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var list = new List<IWritableAddress>();
            // Results are concatenated in a fixed order: normal settings first, then indicator,
            // then display conditions.
            list.AddRange(new MovePartNormalAddressProvider(_model.MovePartNormalInfo).GetAddresses());
            list.AddRange(new IndicatorAddressProvider(_model.NewIndicator).GetAddresses());
            list.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            return list;
        }

        /// <summary>
        /// 查找地址
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            bool flag = false;
            var list = new List<AddressSearchResult>();
            // A non-empty UniqueId ends the search here with an empty list, whether or not it
            // equals the model's id; only a null or Guid.Empty id reaches the three searches
            // below.
            if (UniqueId.HasValue)
            {
                if (UniqueId != Guid.Empty)
                {
                    var id = _model.UniqueId;
                    if (id != UniqueId)
                    {
                        return list;
                    }
                    flag = true;
                }
            }
            if (flag)
            {
                return list;
            }
            list.AddRange(new MovePartNormalAddressProvider(_model.MovePartNormalInfo).FindAddresses(options, parentLocation.AppendNew(MoveLocationTable.MovePartNormalInfo)));
            list.AddRange(new IndicatorAddressProvider(_model.NewIndicator).FindAddresses(options, parentLocation.AppendNew(MoveLocationTable.IndicatorProperty)));
            list.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(MoveLocationTable.DisplaySettings)));
            return list;
        }

        /// <summary>
        /// 替换地址
        /// </summary>
        /// <returns></returns>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The frames left in the locating context select which address is fetched, and
            // whatever options.Replace returns is this method's result.
            return options.Replace(new MoveLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
        #endregion
    }
}
