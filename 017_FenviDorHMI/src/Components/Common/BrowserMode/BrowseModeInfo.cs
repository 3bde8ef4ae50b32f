using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Common.BrowserMode
{
    /// <summary>
    /// How a table part browses its rows: scroll bar, sliding screen, and a page register and a hidden-column
    /// register while their options are on (turning an option off keeps its address to bring it back).
    /// </summary>
    public class BrowseModeInfo : DataModelBase<BrowseModeInfo, BrowseModeData>, IBrowseMode
    {
        public static readonly PropertyInfo<bool> UseScrollBarProperty = RegisterProperty<bool>(c => c.UseScrollBar);
        public static readonly PropertyInfo<int> ScrollBarWidthProperty = RegisterProperty<int>(c => c.ScrollBarWidth);
        public static readonly PropertyInfo<bool> UseSlidingScreenProperty = RegisterProperty<bool>(c => c.UseSlidingScreen);
        public static readonly PropertyInfo<bool> UsePageRegProperty = RegisterProperty<bool>(c => c.UsePageReg);
        public static readonly PropertyInfo<NewAddressInfo> PageAddressProperty = RegisterProperty<NewAddressInfo>(c => c.PageAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UseHiddenRegProperty = RegisterProperty<bool>(c => c.UseHiddenReg);
        public static readonly PropertyInfo<NewAddressInfo> HiddenAddressProperty = RegisterProperty<NewAddressInfo>(c => c.HiddenAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> ShowCheckBoxProperty = RegisterProperty<bool>(c => c.ShowCheckBox);
        public static readonly PropertyInfo<bool> IsIgnoreScrollBarHeightProperty = RegisterProperty<bool>(c => c.IsIgnoreScrollBarHeight);

        private readonly IDependencyResolver _resolver;
        private NewAddressInfo _prePageAddress;
        private NewAddressInfo _preHiddenAddress;

        /// <summary>
        /// Raised when a hidden-column register is put in, so open recipe screens size it to their items.
        /// </summary>
        public static event EventHandler<HiddenAddressLengthChangedArgs> HiddenAddressLengthChanged;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public bool UseScrollBar { get { return GetProperty(UseScrollBarProperty); } set { SetProperty(UseScrollBarProperty, value); } }
        public int ScrollBarWidth { get { return GetProperty(ScrollBarWidthProperty); } set { SetProperty(ScrollBarWidthProperty, value); } }
        public bool UseSlidingScreen { get { return GetProperty(UseSlidingScreenProperty); } set { SetProperty(UseSlidingScreenProperty, value); } }
        public bool UsePageReg { get { return GetProperty(UsePageRegProperty); } set { SetProperty(UsePageRegProperty, value); } }
        public NewAddressInfo PageAddress { get { return GetProperty(PageAddressProperty); } set { SetProperty(PageAddressProperty, value); } }
        public bool UseHiddenReg { get { return GetProperty(UseHiddenRegProperty); } set { SetProperty(UseHiddenRegProperty, value); } }
        public NewAddressInfo HiddenAddress { get { return GetProperty(HiddenAddressProperty); } set { SetProperty(HiddenAddressProperty, value); } }
        public bool ShowCheckBox { get { return GetProperty(ShowCheckBoxProperty); } set { SetProperty(ShowCheckBoxProperty, value); } }
        public bool IsIgnoreScrollBarHeight { get { return GetProperty(IsIgnoreScrollBarHeightProperty); } set { SetProperty(IsIgnoreScrollBarHeightProperty, value); } }

        INewAddress IBrowseMode.PageAddress { get { return PageAddress; } }
        INewAddress IBrowseMode.HiddenAddress { get { return HiddenAddress; } }

        public BrowseModeInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public BrowseModeInfo Load([NotNull] BrowseModeData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Loaded without the rules, which would put default addresses over the stored ones.
            using (BypassPropertyChecks)
            {
                UseScrollBar = data.UseScrollBar;
                ScrollBarWidth = data.ScrollBarWidth;
                UseSlidingScreen = data.UseSlidingScreen;
                UsePageReg = data.UsePageReg;
                UseHiddenReg = data.UseHiddenReg;
                ShowCheckBox = data.ShowCheckBox;
                IsIgnoreScrollBarHeight = data.IsIgnoreScrollBarHeight;
                if (data.UsePageReg && data.PageAddress != null)
                    PageAddress = LoadWord(data.PageAddress);
                if (data.UseHiddenReg && data.HiddenAddress != null)
                    HiddenAddress = LoadWord(data.HiddenAddress);
            }

            return this;
        }

        private NewAddressInfo LoadWord(AddressData data)
        {
            return _resolver.Resolve<NewAddressInfo>().Load(data, DeviceService, AddressLabelService, DataTypeCase.LocalWord, true, true);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new RegisterRule(UsePageRegProperty, PageAddressProperty));
            BusinessRules.AddRule(new RegisterRule(UseHiddenRegProperty, HiddenAddressProperty));
        }

        /// <summary>
        /// Shows the register's address while its option is on (the kept one, else a new word) and keeps and clears it otherwise.
        /// </summary>
        private class RegisterRule : PropertyRule
        {
            private readonly PropertyInfo<NewAddressInfo> _address;

            public RegisterRule(IPropertyInfo option, PropertyInfo<NewAddressInfo> address) : base(option)
            {
                _address = address;
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(address);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (BrowseModeInfo)context.Target;
                var isPage = _address == PageAddressProperty;
                var on = isPage ? target.UsePageReg : target.UseHiddenReg;
                var current = target.ReadProperty(_address);
                if (on && current == null)
                {
                    var kept = isPage ? target._prePageAddress : target._preHiddenAddress;
                    target.AddOutValueAndSyncData(context, _address, kept ??
                        target.LoadWord(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true)));
                    if (!isPage)
                        HiddenAddressLengthChanged?.Invoke(target, new HiddenAddressLengthChangedArgs());
                }
                else if (!on && current != null)
                {
                    if (isPage) target._prePageAddress = current; else target._preHiddenAddress = current;
                    target.AddOutValueAndSyncData(context, _address, null);
                }
            }
        }
    }
}
