/*
 * Pairs a word-sized address with a word condition for a logic-control condition. Load builds both
 * children from WordLogicConditionData using the device and address-label services, without
 * running rules. OnChildChanged then keeps the condition's DataType in step with the address's
 * DataType, using Word when the address has none.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Model;
using FenviDor.Models.HMI;
using WordConditionInfo = FenviDor.Hmi.Components.Common.Condition.WordConditionInfo;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public class WordLogicConditionInfo : DataModelBase<WordLogicConditionInfo,WordLogicConditionData>
    {
        private readonly IDependencyResolver _resolver;

        public WordLogicConditionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }


        #region Properties

        public static readonly PropertyInfo<NewAddressInfo> AddressProperty = RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);
        public NewAddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        public static readonly PropertyInfo<WordConditionInfo> WordConditionProperty = RegisterProperty<WordConditionInfo>(c => c.WordCondition, RelationshipTypes.Child);
        [NotNull]
        public WordConditionInfo WordCondition
        {
            get { return GetProperty(WordConditionProperty); }
            set { SetProperty(WordConditionProperty, value); }
        }

        #endregion

        public WordLogicConditionInfo Load([NotNull] WordLogicConditionData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException("data");
            using (BypassPropertyChecks)
            {
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address, deviceService, addressLabelService, DataTypeCase.Word, true, true);
                // The condition's data type comes from the raw data's address, Word when it is
                // null; data.Address is dereferenced here, so it must not be null.
                WordCondition = _resolver.Resolve<WordConditionInfo>().Load(data.WordCondition, data.Address.DataType ?? DataType.Word, deviceService, addressLabelService);
            }
            return this;
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Only property changes of the Address child are handled; child events without
            // PropertyChangedArgs are ignored.
            if (e.ChildObject == Address && e.PropertyChangedArgs != null)
            {
                // An empty property name means all properties changed, so it counts as a DataType
                // change too; e.g. the address DataType becoming null sets the condition to Word.
                if (e.PropertyChangedArgs.PropertyName == NewAddressInfo.DataTypeProperty.Name || e.PropertyChangedArgs.PropertyName == String.Empty)
                {
                    WordCondition.DataType = Address.DataType ?? DataType.Word; ;
                }
            }
        }
    }
}
