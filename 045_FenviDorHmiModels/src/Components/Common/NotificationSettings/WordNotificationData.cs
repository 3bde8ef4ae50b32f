/*
 * Stores a notification's target address together with the word value that goes with it,
 * converting to and from WordNotificationDto. It exposes the address through INotificationAddress
 * and registers it as a NewAddress reference relation.
 */
using System;
using System.Collections.Generic;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.NotificationSettings
{
    [Serializable]
    public class WordNotificationData : ReversableBusinessBase<WordNotificationData>, IWordNotificationData, INotificationAddress
    {
        public static readonly PropertyInfo<AddressData> AddressProperty = RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        [NotNull]
        public AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// Typed as object, so the value is stored and saved back as the DTO held it, with no
        /// conversion.
        /// </summary>
        public static readonly PropertyInfo<object> WordValueProperty = RegisterProperty<object>(c => c.WordValue);

        public object WordValue
        {
            get { return GetProperty(WordValueProperty); }
            set { SetProperty(WordValueProperty, value); }
        }

        /// <summary>
        /// The explicit implementation hands out the same AddressData under the interface's
        /// INewAddress type.
        /// </summary>
        INewAddress INotificationAddress.Address => Address;

        public WordNotificationData(WordNotificationDto dto)
        {
            using (BypassPropertyChecks)
            {
                // The address is rebuilt as a new AddressData from its DTO, while WordValue is
                // assigned directly.
                Address = new AddressData(dto.Address);
                WordValue = dto.WordValue;
            }
        }

        public WordNotificationDto SaveTo()
        {
            return new WordNotificationDto
            {
                Address = Address.SaveTo(),
                WordValue = WordValue
            };
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Adds the Address property as a NewAddress reference after the base relations.
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, Hmi.Reference.ReferenceTypes.NewAddress));
        }
    }
}
