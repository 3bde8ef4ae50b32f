/*
 * A CSLA business object holds the main address, sub address and by-offset choice for an address
 * replace. It is built only through Create and the data portal, with a device service. Business
 * rules check the two addresses against inherited device and address-type properties. ToOptions
 * then copies the state into an AddressReplaceOptions.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Models.HMI.Address;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
  [Serializable]
  public class AddressReplaceModel : AddressModelBase<AddressReplaceModel>
  {
    [NotNull]
    public static AddressReplaceModel Create([NotNull]IReadonlyDeviceService deviceService)
    {
      // Checking for null here raises ArgumentNullException before any data portal work begins.
      if (deviceService == null) throw new ArgumentNullException("deviceService");
      // The device service is passed to the data portal as the create criteria.
      return DataPortal.Create<AddressReplaceModel>(deviceService);
    }

    /// <summary>
    /// Being private, this constructor leaves Create and the data portal as the way to get an
    /// instance.
    /// </summary>
    private AddressReplaceModel()
    {
    }

    #region properties

    public static readonly PropertyInfo<uint> MainAddressProperty = RegisterProperty<uint>(c => c.MainAddress);
    public uint MainAddress
    {
      get { return GetProperty(MainAddressProperty); }
      set { SetProperty(MainAddressProperty, value); }
    }

    public static readonly PropertyInfo<uint> SubAddressProperty = RegisterProperty<uint>(c => c.SubAddress);
    public uint SubAddress
    {
      get { return GetProperty(SubAddressProperty); }
      set { SetProperty(SubAddressProperty, value); }
    }

    public static readonly PropertyInfo<bool> ByOffsetProperty = RegisterProperty<bool>(c => c.ByOffset);
    public bool ByOffset
    {
      get { return GetProperty(ByOffsetProperty); }
      set { SetProperty(ByOffsetProperty, value); }
    }

    #endregion

    #region business code

    protected override void AddBusinessRules()
    {
      // The two null arguments fill MainAddressRule's remaining parameters.
      BusinessRules.AddRule(new MainAddressRule(MainAddressProperty, DeviceIdProperty, null, null));
      BusinessRules.AddRule(new SubAddressRule(SubAddressProperty, AddressTypeProperty, UseWordRegisterAsBitProperty));

      // dependent props
      BusinessRules.AddRule(new Dependency(AddressTypeProperty, SubAddressProperty));
      BusinessRules.AddRule(new Dependency(UseWordRegisterAsBitProperty, SubAddressProperty));

      base.AddBusinessRules();
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      switch (propertyName)
      {
        // A change to "Register" sends both address properties through CheckRuleAndNotify before
        // the base handler runs.
        case "Register":
          CheckRuleAndNotify(MainAddressProperty);
          CheckRuleAndNotify(SubAddressProperty);
          break;
      }

      base.OnPropertyChanged(propertyName);
    }

    #endregion

    #region save & load

    [NotNull]
    public AddressReplaceOptions ToOptions()
    {
      var options = new AddressReplaceOptions();
      // The base fields are written first, and then this object's own values and TagName are
      // added.
      base.SaveToOptions(options);
      options.MainAddress = MainAddress;
      options.SubAddress = SubAddress;
      options.ByOffset = ByOffset;
      options.TagName = TagName;
      return options;
    }

    #endregion
  }
}
