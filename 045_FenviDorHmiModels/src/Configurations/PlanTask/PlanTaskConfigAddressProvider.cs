/*
 * Supplies the addresses of a plan task configuration by delegating to a
 * PlanTaskDetailsAddressProvider for each plan task. Search results are placed under the parent
 * location plus the task's index frame. PlanTaskConfigLocationManager reads that same path back,
 * which lets ReplaceAddressCore resolve a found location to its address before replacing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

using Location = FenviDor.Locating.Location;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    /// <summary>
    /// 表示关于<see cref="IPlanTaskConfigModel"/>的地址提供程序。
    /// </summary>
    public class PlanTaskConfigAddressProvider : AddressProvider
    {
        /// <summary>
        /// Configuration whose plan tasks are listed; never null after construction.
        /// </summary>
        private readonly IPlanTaskConfigModel _model;

        /// <summary>
        /// 使用指定的<see cref="IPlanTaskConfigModel"/>初始化<see cref="PlanTaskConfigAddressProvider"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPlanTaskConfigModel"/>。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>为<c>null</c>。</exception>
        public PlanTaskConfigAddressProvider([NotNull] IPlanTaskConfigModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Addresses are gathered eagerly into one list, task by task in PlanTaskInfos order.
            List<IWritableAddress> writableAddressList = new List<IWritableAddress>();
            foreach (IPlanTaskModel planTaskModel in _model.PlanTaskInfos)
            {
                writableAddressList.AddRange(new PlanTaskDetailsAddressProvider(planTaskModel).GetAddresses());
            }
            return writableAddressList;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> addressSearchResultList = new List<AddressSearchResult>();
            // The loop index becomes the index frame, so task 0 is found under the parent plus
            // index 0.
            List<IPlanTaskModel> list = _model.PlanTaskInfos.ToList();
            for (int index = 0; index < list.Count; ++index)
            {
                IPlanTaskModel planTaskModel = list[index];
                addressSearchResultList.AddRange(new PlanTaskDetailsAddressProvider(planTaskModel).FindAddresses(parentLocation.AppendNew(PlanTaskConfigLocationTable.GetIndexLocationFrame(index)), filter));
            }
            return addressSearchResultList;
        }

        /// <summary>
        /// Resolves the located address through PlanTaskConfigLocationManager and lets the options
        /// produce the replacement.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new PlanTaskConfigLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
