/*
 * Holds the editable query settings of a GUI component as a CSLA business object and converts them
 * to and from GuiQueryDto. UseQuery switches the feature on, and the query type decides which
 * optional addresses apply: JobDisplay adds a control address, Keyword a keyword search address,
 * and MultiSearchCondition a search extension and a parameter address. Trigger and search
 * addresses apply to every type. The DTO constructor and SaveTo branch the same way, so only the
 * addresses of the active type are loaded or written. Every address property is registered as a
 * reference relation so reference tracking can find it.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.GuiQuery;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.GuiQuery
{
    [Serializable]
    public class GuiQueryData : ReversableBusinessBase<GuiQueryData>, IGuiQuery
    {
        public static readonly Csla.PropertyInfo<bool> UseQueryProperty = RegisterProperty<bool>(c => c.UseQuery);
        public static readonly Csla.PropertyInfo<SearchType> QureyTypeProperty = RegisterProperty<SearchType>(c => c.QureyType);
        /// <summary>
        /// The addresses are registered as child relationships, so CSLA handles each AddressData as
        /// a child object of this one, for example when it works out dirty and valid state.
        /// </summary>
        public static readonly Csla.PropertyInfo<AddressData> ControlAddressProperty = RegisterProperty<AddressData>(c => c.ControlAddress, RelationshipTypes.Child);
        public static readonly Csla.PropertyInfo<AddressData> TriggerAddressProperty = RegisterProperty<AddressData>(c => c.TriggerAddress, RelationshipTypes.Child);
        public static readonly Csla.PropertyInfo<AddressData> SearchAddressProperty = RegisterProperty<AddressData>(c => c.SearchAddress, RelationshipTypes.Child);
        public static readonly Csla.PropertyInfo<AddressData> KeywordSearchAddressProperty = RegisterProperty<AddressData>(c => c.KeywordSearchAddress, RelationshipTypes.Child);
        public static readonly Csla.PropertyInfo<AddressData> SearchExtensionAddressProperty = RegisterProperty<AddressData>(c => c.SearchExtensionAddress, RelationshipTypes.Child);
        public static readonly Csla.PropertyInfo<AddressData> ParameterAddressProperty = RegisterProperty<AddressData>(c => c.ParameterAddress, RelationshipTypes.Child);

        public bool UseQuery
        {
            get { return GetProperty(UseQueryProperty); }
            set { SetProperty(UseQueryProperty, value); }
        }

        public SearchType QureyType
        {
            get { return GetProperty(QureyTypeProperty); }
            set { SetProperty(QureyTypeProperty, value); }
        }

        public AddressData ControlAddress
        {
            get { return this.GetProperty(ControlAddressProperty); }
            set { this.SetProperty(ControlAddressProperty, value); }
        }

        public AddressData TriggerAddress
        {
            get { return this.GetProperty(TriggerAddressProperty); }
            set { this.SetProperty(TriggerAddressProperty, value); }
        }

        public AddressData SearchAddress
        {
            get { return this.GetProperty(SearchAddressProperty); }
            set { this.SetProperty(SearchAddressProperty, value); }
        }

        public AddressData KeywordSearchAddress
        {
            get { return this.GetProperty(KeywordSearchAddressProperty); }
            set { this.SetProperty(KeywordSearchAddressProperty, value); }
        }

        public AddressData SearchExtensionAddress
        {
            get { return this.GetProperty(SearchExtensionAddressProperty); }
            set { this.SetProperty(SearchExtensionAddressProperty, value); }
        }

        public AddressData ParameterAddress
        {
            get { return this.GetProperty(ParameterAddressProperty); }
            set { this.SetProperty(ParameterAddressProperty, value); }
        }

        /// <summary>
        /// These explicit implementations give IGuiQuery consumers, such as
        /// GuiQueryLocationManager, the same AddressData instances typed as get-only INewAddress.
        /// </summary>
        INewAddress IGuiQuery.ControlAddress
        {
            get { return ControlAddress; }
        }

        INewAddress IGuiQuery.TriggerAddress
        {
            get { return TriggerAddress; }
        }

        INewAddress IGuiQuery.SearchAddress
        {
            get { return SearchAddress; }
        }


        INewAddress IGuiQuery.KeywordSearchAddress
        {
            get { return KeywordSearchAddress; }
        }

        INewAddress IGuiQuery.SearchExtensionAddress
        {
            get { return SearchExtensionAddress; }
        }

        INewAddress IGuiQuery.ParameterAddress
        {
            get { return ParameterAddress; }
        }

        /// <summary>
        /// Every property keeps its type's default here: UseQuery is false and the addresses stay
        /// unset until they are assigned.
        /// </summary>
        public GuiQueryData()
        {
        }

        /// <summary>
        /// Rebuilds the object from a saved DTO. Addresses that do not belong to the stored query
        /// type are not read and keep their defaults. For example, a Keyword DTO fills
        /// KeywordSearchAddress, TriggerAddress and SearchAddress, but not ControlAddress.
        /// </summary>
        public GuiQueryData([NotNull] GuiQueryDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            // BypassPropertyChecks lets the setters store the loaded values without CSLA's
            // authorization, rule and change-notification handling.
            using (BypassPropertyChecks)
            {
                UseQuery = dto.UseQuery;
                // The property takes the converted query type, but the branches below compare the
                // DTO's own enum value.
                QureyType = dto.QueryType.FromDto();
                if (dto.UseQuery)
                {
                    if (dto.QueryType == SearchTypeDto.JobDisplay)
                    {
                        ControlAddress = new AddressData(dto.ControlAddress);
                    }
                    else if (dto.QueryType == SearchTypeDto.Keyword)
                    {
                        KeywordSearchAddress = new AddressData(dto.KeywordSearchAddress);
                    }
                    else if(dto.QueryType==SearchTypeDto.MultiSearchCondition)
                    {
                        SearchExtensionAddress = new AddressData(dto.SearchExtensionAddress);
                        ParameterAddress = new AddressData(dto.ParameterAddress);
                    }

                    TriggerAddress = new AddressData(dto.TriggerAddress);
                    SearchAddress = new AddressData(dto.SearchAddress);
                }
            }
        }

        /// <summary>
        /// Mirrors the DTO constructor: only the active type's addresses are written. When UseQuery
        /// is false, the DTO carries only the flag and the query type.
        /// </summary>
        public GuiQueryDto SaveTo()
        {
            var dto = new GuiQueryDto { UseQuery = UseQuery, QueryType = QureyType.ToDto() };
            if (UseQuery)
            {
                if (QureyType == SearchType.JobDisplay)
                {
                    dto.ControlAddress = ControlAddress.SaveTo();
                }
                else if (QureyType == SearchType.Keyword)
                {
                    dto.KeywordSearchAddress = KeywordSearchAddress.SaveTo();
                }
                else if (QureyType == SearchType.MultiSearchCondition)
                {
                    dto.SearchExtensionAddress = SearchExtensionAddress.SaveTo();
                    dto.ParameterAddress = ParameterAddress.SaveTo();
                }

                dto.TriggerAddress = TriggerAddress.SaveTo();
                dto.SearchAddress = SearchAddress.SaveTo();
                // Version 1 is set only for an enabled query; a disabled one leaves Version at
                // whatever GuiQueryDto starts with.
                dto.Version = 1;
            }
            return dto;
        }

        /// <summary>
        /// All six address properties are registered whatever UseQuery and the query type are, so
        /// the reference list does not change with the settings.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<FenviDor.Reference.ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(SearchAddressProperty, ReferenceTypes.NewAddress));            
            referenceRelations.Add(new ReferenceRelationInfo(KeywordSearchAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(SearchExtensionAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(ParameterAddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
