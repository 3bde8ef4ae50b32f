/*
 * Holds the data shared by a locus component: the address it reads from, a graphic size, and a
 * list of position items, all kept as CSLA child objects. CreateAsChild runs Child_Create, which
 * fills in an empty address, an empty item list and a 64 by 64 size. FetchAsChild instead copies a
 * DTO in through Child_Fetch. Save writes the current values back into a DTO supplied by the
 * caller. The undo and accept overrides walk the item list and bring each item's edit level down
 * to this object's before the base class handles its own level.
 */
namespace FenviDor.Components.Parts.LocusPart
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons.Windows;
    using Torvoto.Services;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;

    using Csla;
    using Csla.Core;
    using Csla.Properties;

    [Serializable]
    public class LocusCommonPropertyInfo : XmlModelBase<LocusCommonPropertyInfo>
    {
        /// <summary>
        /// ReadAddress is registered as a child, listed as an address reference in
        /// InitializeReferenceRelations, and always reported as effective by IsPropertyEffective.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);
        public AddressInfo ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            set { SetProperty(ReadAddressProperty, value); }
        }

        /// <summary>
        /// Width and height are plain integers registered as child-type properties; Child_Create
        /// sets both to 64, and Child_Fetch copies them from the DTO without any range check.
        /// </summary>
        public static readonly PropertyInfo<int> GraphicWidthProperty = RegisterProperty<int>(c => c.GraphicWidth, RelationshipTypes.Child);
        public int GraphicWidth
        {
            get { return GetProperty(GraphicWidthProperty); }
            set { SetProperty(GraphicWidthProperty, value); }
        }

        public static readonly PropertyInfo<int> GraphicHeightProperty = RegisterProperty<int>(c => c.GraphicHeight, RelationshipTypes.Child);
        public int GraphicHeight
        {
            get { return GetProperty(GraphicHeightProperty); }
            set { SetProperty(GraphicHeightProperty, value); }
        }

        public static readonly PropertyInfo<LocusPositionItemInfoCollection> LocusPositionItemInfosProperty = RegisterProperty<LocusPositionItemInfoCollection>(c => c.LocusPositionItemInfos, RelationshipTypes.Child);

        public LocusPositionItemInfoCollection LocusPositionItemInfos
        {
            get
            {
                return GetProperty(LocusPositionItemInfosProperty);
            }

            set
            {
                // LoadProperty is used rather than SetProperty, so replacing the collection
                // bypasses CSLA's change notification and dirty tracking.
                this.LoadProperty(LocusPositionItemInfosProperty, value);
            }
        }

        /// <summary>
        /// The constructor is private, so instances come only through the data portal factory
        /// methods.
        /// </summary>
        private LocusCommonPropertyInfo()
        {
        }

        public static LocusCommonPropertyInfo CreateAsChild()
        {
            return DataPortal.CreateChild<LocusCommonPropertyInfo>();
        }

        protected override void Child_Create()
        {
            // The defaults are assigned inside BypassPropertyChecks, and base.Child_Create runs
            // only after they are all in place.
            using (this.BypassPropertyChecks)
            {
                this.ReadAddress = AddressInfo.CreateAsChild();
                this.LocusPositionItemInfos = LocusPositionItemInfoCollection.CreateAsChild();
                this.GraphicHeight = 64;
                this.GraphicWidth = 64;
            }

            base.Child_Create();
        }

        /// <summary>
        /// For each item whose edit level is above this object's, CancelEdit is called once per
        /// extra level. For example, with this object at level 1 and an item at level 3, the loop
        /// runs twice and leaves the item at level 1. The finally block makes the base undo run
        /// even if an item throws.
        /// </summary>
        protected override void UndoingChanges()
        {
            try
            {
                var level = this.EditLevel;

                foreach (var item in this.LocusPositionItemInfos)
                {
                    var itemLevel = ((IUndoableObject)item).EditLevel;
                    if (itemLevel > level)
                    {
                        for (int i = level; i < itemLevel; i++)
                        {
                            item.CancelEdit();
                        }
                    }
                }
            }
            finally
            {
                base.UndoingChanges();
            }
        }

        /// <summary>
        /// Mirrors UndoingChanges but calls ApplyEdit: an item two levels above this object gets
        /// two ApplyEdit calls, and the base accept still runs if one of them throws.
        /// </summary>
        protected override void AcceptingChanges()
        {
            try
            {
                var level = this.EditLevel;

                foreach (var item in this.LocusPositionItemInfos)
                {
                    var itemLevel = ((IUndoableObject)item).EditLevel;
                    if (itemLevel > level)
                    {
                        for (int i = level; i < itemLevel; i++)
                        {
                            item.ApplyEdit();
                        }
                    }
                }
            }
            finally
            {
                base.AcceptingChanges();
            }
        }

        /// <summary>
        /// Keeps the base relations and adds one entry that marks ReadAddress as an address-type
        /// reference.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(ReadAddressProperty, FenviDor.Hmi.Reference.ReferenceTypes.Address));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ReadAddressProperty)
            {
                return true;
            }

            return base.IsPropertyEffective(property);
        }

        public static LocusCommonPropertyInfo FetchAsChild(LocusCommonPropertyInfoDto locusCommonPropertyInfoDto)
        {
            // The data portal passes the DTO on to Child_Fetch.
            return DataPortal.FetchChild<LocusCommonPropertyInfo>(locusCommonPropertyInfoDto);
        }

        /// <summary>
        /// Called by DataPortal.FetchChild. This does not run Child_Create, so a null ReadAddress
        /// in the DTO leaves that property unset; a null point list gets an empty collection.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(LocusCommonPropertyInfoDto locusCommonPropertyInfoDto)
        {
            if (locusCommonPropertyInfoDto == null)
            {
                throw new ArgumentNullException("locusCommonPropertyInfoDto");
            }
            using (this.BypassPropertyChecks)
            {
                if (locusCommonPropertyInfoDto.ReadAddress != null)
                {
                    this.ReadAddress = AddressInfo.FetchAsChild(locusCommonPropertyInfoDto.ReadAddress);
                }
                this.GraphicWidth = locusCommonPropertyInfoDto.GraphicWidth;
                this.GraphicHeight = locusCommonPropertyInfoDto.GraphicHeight;
                // A missing item list becomes an empty collection, so after a fetch
                // LocusPositionItemInfos is not null even when ReadAddress is.
                if (locusCommonPropertyInfoDto.LocusPositionItemInfos != null)
                {
                    this.LocusPositionItemInfos = LocusPositionItemInfoCollection.FetchAsChild(locusCommonPropertyInfoDto.LocusPositionItemInfos);
                }
                else
                {
                    this.LocusPositionItemInfos = LocusPositionItemInfoCollection.CreateAsChild();
                }
            }
        }

        /// <summary>
        /// Fills the given DTO in place: a nested DTO is created only when absent, otherwise the
        /// existing one is reused and overwritten by the child's own Save. A null ReadAddress
        /// leaves the DTO's address as it was.
        /// </summary>
        public void Save(LocusCommonPropertyInfoDto locusCommonPropertyInfoDto)
        {
            if (locusCommonPropertyInfoDto == null)
            {
                throw new ArgumentNullException("locusCommonPropertyInfoDto");
            }
            if (this.ReadAddress != null)
            {
                if (locusCommonPropertyInfoDto.ReadAddress == null)
                {
                    locusCommonPropertyInfoDto.ReadAddress = new AddressInfoDto();
                }
                this.ReadAddress.Save(locusCommonPropertyInfoDto.ReadAddress);
            }
            locusCommonPropertyInfoDto.GraphicWidth = this.GraphicWidth;
            locusCommonPropertyInfoDto.GraphicHeight = this.GraphicHeight;
            if (this.LocusPositionItemInfos != null)
            {
                if (locusCommonPropertyInfoDto.LocusPositionItemInfos == null)
                {
                    // The new list is sized to the current item count; for example, 5 items give a
                    // list with capacity 5.
                    locusCommonPropertyInfoDto.LocusPositionItemInfos = new List<LocusPositionItemInfoDto>(this.LocusPositionItemInfos.Count);
                }
                this.LocusPositionItemInfos.Save(locusCommonPropertyInfoDto.LocusPositionItemInfos);
            }
        }
    }
}
