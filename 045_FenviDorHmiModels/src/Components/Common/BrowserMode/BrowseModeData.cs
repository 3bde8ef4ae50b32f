/*
 * Holds the browse-mode settings of a component as a CSLA business object: scroll bar use and
 * width, sliding screen, checkbox display, ignoring scroll bar height, and two optional register
 * addresses (page and hidden). It is built from a BrowseModeDto and written back with SaveTo. The
 * UsePageReg and UseHiddenReg flags control each address throughout. The constructor creates an
 * address child only when its flag is set, SaveTo writes it only then, and IsPropertyEffective
 * reports it as effective only then. Both addresses are registered as new-address references and
 * exposed to IBrowseMode callers as INewAddress.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    [Serializable]
    public class BrowseModeData : ReversableBusinessBase<BrowseModeData>, IBrowseMode
    {
        public static readonly PropertyInfo<Boolean> UseScrollBarProperty = RegisterProperty<Boolean>(c => c.UseScrollBar);

        public Boolean UseScrollBar
        {
            get { return GetProperty(UseScrollBarProperty); }
            set { SetProperty(UseScrollBarProperty, value); }
        }

        public static readonly PropertyInfo<Int32> ScrollBarWidthProperty = RegisterProperty<Int32>(c => c.ScrollBarWidth);

        public Int32 ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseSlidingScreenProperty = RegisterProperty<Boolean>(c => c.UseSlidingScreen);

        public Boolean UseSlidingScreen
        {
            get { return GetProperty(UseSlidingScreenProperty); }
            set { SetProperty(UseSlidingScreenProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UsePageRegProperty = RegisterProperty<Boolean>(c => c.UsePageReg);

        public Boolean UsePageReg
        {
            get { return GetProperty(UsePageRegProperty); }
            set { SetProperty(UsePageRegProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the address as a child object of this
        /// one. It stays null after loading unless UsePageReg was true in the DTO.
        /// </summary>
        public static readonly PropertyInfo<Models.Address.AddressData> PageAddressProperty = RegisterProperty<Models.Address.AddressData>(c => c.PageAddress, RelationshipTypes.Child);

        public Models.Address.AddressData PageAddress
        {
            get { return GetProperty(PageAddressProperty); }
            set { SetProperty(PageAddressProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> UseHiddenRegProperty = RegisterProperty<Boolean>(c => c.UseHiddenReg);

        public Boolean UseHiddenReg
        {
            get { return GetProperty(UseHiddenRegProperty); }
            set { SetProperty(UseHiddenRegProperty, value); }
        }

        /// <summary>
        /// Child address like PageAddress, but governed by UseHiddenReg. It stays null after
        /// loading when that flag was false.
        /// </summary>
        public static readonly PropertyInfo<Models.Address.AddressData> HiddenAddressProperty = RegisterProperty<Models.Address.AddressData>(c => c.HiddenAddress, RelationshipTypes.Child);

        public Models.Address.AddressData HiddenAddress
        {
            get { return GetProperty(HiddenAddressProperty); }
            set { SetProperty(HiddenAddressProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> ShowCheckBoxProperty = RegisterProperty<Boolean>(c => c.ShowCheckBox);

        public Boolean ShowCheckBox
        {
            get { return GetProperty(ShowCheckBoxProperty); }
            set { SetProperty(ShowCheckBoxProperty, value); }
        }

        public static readonly PropertyInfo<Boolean> IsIgnoreScrollBarHeightProperty = RegisterProperty<Boolean>(c => c.IsIgnoreScrollBarHeight);

        public Boolean IsIgnoreScrollBarHeight
        {
            get { return GetProperty(IsIgnoreScrollBarHeightProperty); }
            set { SetProperty(IsIgnoreScrollBarHeightProperty, value); }
        }

        #region IBrowseMode Members

        /// <summary>
        /// Returns the AddressData itself through its INewAddress interface, so callers see null
        /// whenever no page address was created.
        /// </summary>
        INewAddress IBrowseMode.PageAddress
        {
            get { return PageAddress; }
        }

        INewAddress IBrowseMode.HiddenAddress
        {
            get { return HiddenAddress; }
        }

        #endregion

        public BrowseModeData([NotNull] BrowseModeDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            // DTOs older than version 1 have IsIgnoreScrollBarHeight forced to false before it is
            // copied. For example, Version 0 with the flag true loads as false. This writes into
            // the caller's DTO object.
            if (dto.Version < 1)
            {
                dto.IsIgnoreScrollBarHeight = false;
            }

            // Inside BypassPropertyChecks the setters load values without running property checks,
            // so construction does not trip rules or authorization.
            using (BypassPropertyChecks)
            {
                UseScrollBar = dto.UseScrollBar;
                ScrollBarWidth = dto.ScrollBarWidth;
                UseSlidingScreen = dto.UseSlidingScreen;

                UsePageReg = dto.UsePageReg;
                // The page address DTO is read only when the flag is on. With UsePageReg false,
                // dto.PageAddress is ignored and PageAddress keeps its default.
                if (dto.UsePageReg)
                    PageAddress = new Models.Address.AddressData(dto.PageAddress);
                UseHiddenReg = dto.UseHiddenReg;
                if (dto.UseHiddenReg)
                    HiddenAddress = new Models.Address.AddressData(dto.HiddenAddress);
                IsIgnoreScrollBarHeight = dto.IsIgnoreScrollBarHeight;
                ShowCheckBox = dto.ShowCheckBox;
            }
        }

        /// <summary>
        /// Version is always written as 1, so reloading this DTO skips the version-0 reset in the
        /// constructor.
        /// </summary>
        public BrowseModeDto SaveTo()
        {
            var data = new BrowseModeDto
                           {
                               UseScrollBar = UseScrollBar,
                               UseSlidingScreen = UseSlidingScreen,
                               UsePageReg = UsePageReg,
                               UseHiddenReg = UseHiddenReg,
                               ShowCheckBox = ShowCheckBox,
                               ScrollBarWidth = ScrollBarWidth,
                               IsIgnoreScrollBarHeight = this.IsIgnoreScrollBarHeight,
                               Version = 1,
                           };
            // Address DTOs are filled only for enabled addresses. A disabled address leaves its
            // DTO field at the initializer's default.
            if (UsePageReg)
                data.PageAddress = PageAddress.SaveTo();
            if (UseHiddenReg)
                data.HiddenAddress = HiddenAddress.SaveTo();
            return data;
        }

        /// <summary>
        /// Adds both address properties as NewAddress references, on top of whatever the base class
        /// registers.
        /// </summary>
        protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(HiddenAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(PageAddressProperty, ReferenceTypes.NewAddress));
        }

        /// <summary>
        /// An address counts as effective only while its flag is on. For example, with UseHiddenReg
        /// false, HiddenAddress is not effective even if it holds an object. All other properties
        /// defer to the base rule.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == HiddenAddressProperty)
                return UseHiddenReg;
            if (property == PageAddressProperty)
                return UsePageReg;
            return base.IsPropertyEffective(property);
        }
    }
}
