/*
 * Models a word-based logic condition as two CSLA children: an address and a WordConditionData. A
 * new instance gets an Int16 word address from the device service and a condition built from the
 * short value 1. The DTO constructor rebuilds both children from their DTOs, and SaveTo writes
 * both back. The address is also registered as a new-address reference, so reference handling
 * includes it.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;
using Newtonsoft.Json;

#pragma warning disable 1591

namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
    [Serializable]
    public class WordLogicConditionData : ReversableBusinessBase<WordLogicConditionData>, IWordLogicConditionData
    {
        /// <summary>
        /// Child address that the word condition applies to. It is exposed as INewAddress through
        /// the interface.
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty = RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        public AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// Child condition, marked NotNull; both constructors assign it.
        /// </summary>
        public static readonly PropertyInfo<WordConditionData> WordConditionProperty = RegisterProperty<WordConditionData>(c => c.WordCondition, RelationshipTypes.Child);

        [NotNull]
        public WordConditionData WordCondition
        {
            get { return GetProperty(WordConditionProperty); }
            set { SetProperty(WordConditionProperty, value); }
        }

        #region IWordLogicConditionData Members

        INewAddress IWordLogicConditionData.Address
        {
            get { return Address; }
        }

        IWordCondition IWordLogicConditionData.WordCondition
        {
            get { return WordCondition; }
        }

        #endregion

        /// <summary>
        /// Builds defaults from the device service. Both children are set, so SaveTo can
        /// dereference them.
        /// </summary>
        public WordLogicConditionData([NotNull] IDeviceService deviceService)
        {
            using (BypassPropertyChecks)
            {
                Address = AddressData.CreateWord(deviceService, DataType.Int16, true);
                // Convert.ToInt16 passes the value 1 as a short rather than an int, matching the
                // Int16 address type.
                WordCondition = new WordConditionData(Convert.ToInt16(1));
            }
        }

        public WordLogicConditionData(WordLogicConditionDto dto)
        {
            using (BypassPropertyChecks)
            {
                // Both children are rebuilt from their DTOs; neither is optional in this class.
                Address = new AddressData(dto.Address);
                WordCondition = new WordConditionData(dto.WordCondition);
            }
        }

        /// <summary>
        /// Both children are always written, unlike the flag-dependent address saving in the
        /// browse-mode data.
        /// </summary>
        public WordLogicConditionDto SaveTo()
        {
            return new WordLogicConditionDto
                       {
                           Address = Address.SaveTo(),
                           WordCondition = WordCondition.SaveTo()
                       };
        }

        /// <summary>
        /// Registers the address, on top of the base registrations, as a NewAddress reference. No
        /// effectiveness override exists here, so it is not filtered by any flag in this class.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
