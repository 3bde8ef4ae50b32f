/*
 * Root of the logic condition model. It holds the list of condition items and the device and
 * address label services that the items need. Load stores the record and the services, then builds
 * the item list from the record's items. Each item in turn builds its bit or word child. The
 * services stay available on this object, so the editing screen can create new items with the same
 * services.
 */
using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Model;

#pragma warning disable 108

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    /// <summary>
    /// Logic Control Condition Info
    /// </summary>
    public class LogicControlConditionInfo : DataModelBase<LogicControlConditionInfo, LogicControlConditionData>
    {
        #region Public Properties

        [NotNull]
        public LogicConditionItemInfoList LogicConditionItems
        {
            get { return GetProperty(LogicConditionItemsProperty); }
            set { SetProperty(LogicConditionItemsProperty, value); }
        }
        

        /// <summary>
        /// Set by Load; the view model reads these to build new items. They are null until Load
        /// runs.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        #endregion

        #region Constructors

        public LogicControlConditionInfo([NotNull] IDependencyResolver resolver)
        {
            if(resolver == null) throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Only data is null-checked; null services would reach the item and address loads
        /// unchanged.
        /// </summary>
        public LogicControlConditionInfo Load([NotNull] LogicControlConditionData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            if(data == null) throw new ArgumentNullException(nameof(data));

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            using(BypassPropertyChecks)
            {
                // The list is resolved fresh on each Load, so loading again replaces the whole
                // list object.
                LogicConditionItems = _resolver.Resolve<LogicConditionItemInfoList>().Load(data.LogicConditionItems, deviceService, addressLabelService);
            }

            return this;
        }

        #endregion

        #region Property

        /// <summary>
        /// LazyLoad registration lets the list field stay unset until Load assigns it.
        /// </summary>
        public static readonly PropertyInfo<LogicConditionItemInfoList> LogicConditionItemsProperty = RegisterProperty<LogicConditionItemInfoList>(c => c.LogicConditionItems, RelationshipTypes.LazyLoad);
        
        #endregion

        private readonly IDependencyResolver _resolver;
    }
}
