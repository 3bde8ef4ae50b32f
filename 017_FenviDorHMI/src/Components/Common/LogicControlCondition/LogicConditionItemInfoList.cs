/*
 * Holds the ordered list of logic condition items built from a data list. Load resolves and loads
 * one item for each data entry, in order. The adds run inside SuppressSyncData, because these
 * items come from that same data list. Any later change to the collection, such as an add, remove
 * or replace, notifies the EffectiveConditionInfo two parents up, if the parent chain has those
 * types.
 */
using System;
using System.Collections.Specialized;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public class LogicConditionItemInfoList : DataModelListBase<LogicConditionItemInfoList, LogicConditionItemInfo, LogicConditionItemDataList>
    {
        private readonly IDependencyResolver _resolver;

        public LogicConditionItemInfoList([NotNull] IDependencyResolver resolver)
        {
            if(resolver == null) throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        /// <summary>
        /// Load appends to the list and does not clear it first, so it is meant to run on a freshly
        /// resolved list.
        /// </summary>
        public LogicConditionItemInfoList Load([NotNull] LogicConditionItemDataList dataList, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            if(dataList == null) throw new ArgumentNullException(nameof(dataList));

            Data = dataList;
            using(SuppressSyncData)
            {
                foreach(var itemData in dataList)
                {
                    Add(_resolver.Resolve<LogicConditionItemInfo>().Load(itemData, deviceService, addressLabelService));
                }
            }
            return this;
        }

        /// <summary>
        /// The null-conditional casts skip the notification when the list has no parent or the
        /// parents are of other types.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            ((Parent as LogicControlConditionInfo)?.Parent as EffectiveConditionInfo)?.NofityLogicControlConditionChanged();
        }
    }
}
