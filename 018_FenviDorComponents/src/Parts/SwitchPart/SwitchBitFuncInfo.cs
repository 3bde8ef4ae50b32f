/*
 * Models one bit-function action of a switch part: on a key action it acts on a bit address as on,
 * off, switch, reset or a pulse. It keeps a summary in Content and ShortContent, rebuilt from the
 * address and function type by SetContent. SetContent runs on creation, fetch, deserialization,
 * FuncType changes and child changes, so the summary follows the address. Data reaches the object
 * as a DTO through FetchAsChild and Child_Fetch, and Save writes it back. GetClone refreshes the
 * copied address's register and word-count lists.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Reference;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using IWritableAddress = FenviDor.Hmi.Address.IWritableAddress;
using AddressTypeEnum = FenviDor.Hmi.Address.AddressType;

namespace FenviDor.Components.Parts.SwitchPart
{
 [Serializable]
 public class SwitchBitFuncInfo : SwitchActionListItemBase<SwitchBitFuncInfo>, ISwitchBitFuncModel
 {
  #region Properties

  public static readonly PropertyInfo<SwitchActionType> ActionProperty = RegisterProperty<SwitchActionType>(c => c.Action);

  public override SwitchActionType Action
  {
   get { return GetProperty(ActionProperty); }
   set { SetProperty(ActionProperty, value); }
  }

  public static readonly PropertyInfo<string> ContentProperty = RegisterProperty<string>(c => c.Content);

  /// <summary>
  /// Always reports Bit; the setter discards any value, so the type cannot change.
  /// </summary>
  public override SwitchFunctionType Function
  {
   get { return SwitchFunctionType.Bit; }
   set { }
  }

  public override string Content
  {
   get { return GetProperty(ContentProperty); }
   set { SetProperty(ContentProperty, value); }
  }

  public static readonly PropertyInfo<SwitchBitFuncType> FuncTypeProperty = RegisterProperty<SwitchBitFuncType>(c => c.FuncType);

  /// <summary>
  /// Setting this rebuilds Content and ShortContent at once.
  /// </summary>
  public SwitchBitFuncType FuncType
  {
   get { return GetProperty(FuncTypeProperty); }
   set
   {
    SetProperty(FuncTypeProperty, value);
    SetContent();
   }
  }

  public static readonly PropertyInfo<double> PulseWidthProperty = RegisterProperty<double>(c => c.PulseWidth);

  public double PulseWidth
  {
   get { return GetProperty(PulseWidthProperty); }
   set { SetProperty(PulseWidthProperty, value); }
  }

  /// <summary>
  /// A child relationship, so edits inside the AddressInfo raise OnChildChanged here.
  /// </summary>
  public static readonly PropertyInfo<AddressInfo> AddressProperty = RegisterProperty<AddressInfo>(c => c.Address, RelationshipTypes.Child);

  public AddressInfo Address
  {
   get { return GetProperty(AddressProperty); }
   private set { SetProperty(AddressProperty, value); }
  }

  public static readonly PropertyInfo<string> ShortContentProperty = RegisterProperty<string>(c => c.ShortContent);

  public override string ShortContent
  {
   get { return GetProperty(ShortContentProperty); }
   set { SetProperty(ShortContentProperty, value); }
  }

  #endregion

  #region Implementation of ISwitchBitFuncModel

  /// <summary>
  /// Public hook that lets callers rebuild the summary text on demand.
  /// </summary>
  public override void UpdateContent()
  {
   SetContent();
  }

  IWritableAddress ISwitchBitFuncModel.Address
  {
   get { return Address; }
  }

  #region BusinessBase

  /// <summary>
  /// Grants read and write access to every property; no per-property authorization applies.
  /// </summary>
  public override bool CanReadProperty(IPropertyInfo property)
  {
   return true;
  }

  public override bool CanWriteProperty(IPropertyInfo property)
  {
   return true;
  }

  /// <summary>
  /// Any change in a child, such as the address, rebuilds the summary so it matches the new
  /// register or device.
  /// </summary>
  protected override void OnChildChanged(ChildChangedEventArgs e)
  {
   base.OnChildChanged(e);

   SetContent();
  }

  #endregion

  /// <summary>
  /// Does nothing while Address is null, keeping the last Content and ShortContent. A FuncType
  /// outside the six cases leaves the function text empty.
  /// </summary>
  private void SetContent()
  {
   if (Address != null)
   {
    var funcTypeStr = string.Empty;
    switch (FuncType)
    {
     case SwitchBitFuncType.On:
      funcTypeStr = Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.On}");
      break;
     case SwitchBitFuncType.Off:
      funcTypeStr = Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.Off}");
      break;
     case SwitchBitFuncType.Switch:
      funcTypeStr = Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.Switch}");
      break;
     case SwitchBitFuncType.Reset:
      funcTypeStr = Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.Reset}");
      break;
     case SwitchBitFuncType.OnPulse:
      funcTypeStr = Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.OnPulse}");
      break;
     case SwitchBitFuncType.OffPulse:
      funcTypeStr = Services.Fs.StringParser.Parse("${res:FenviDor.Components.Parts.SwitchBitFuncType.OffPulse}");
      break;
    }
    // Picks one of three formats when the address has a reference with a non-empty abbreviation
    // and a device. For example, device Dev, register M, address 10, abbreviation A and offset 2
    // give "Dev:M(10+A+2)". Otherwise it falls back to DeviceAndAbbreviation.
    string addressStr;
    if (Address.AddressReference != null && Address.AddressReference.Abbreviation != string.Empty && Address.DeviceInfo != null)
    {
     if (Address.IsLabelAddress && Address.AddressLabelInfo != null)
      addressStr = string.Format("{0}:{1}[{2}({3}+{4})]", Address.DeviceInfo.Name, Address.AddressLabelInfo.Name, Address.AddressLabelInfo.AddressInfo.RegName, Address.AddressLabelInfo.AddressInfo.RegAddr, Address.AddressReference.Abbreviation);
     else if (Address.UseAddressReference && Address.UseOffset)
      addressStr = string.Format("{0}:{1}({2}+{3}+{4})", Address.DeviceInfo.Name, Address.RegName, Address.RegAddr, Address.AddressReference.Abbreviation, Address.Offset);
     else
      addressStr = string.Format("{0}:{1}({2}+{3})", Address.DeviceInfo.Name, Address.RegName, Address.RegAddr, Address.AddressReference.Abbreviation);
    }
    else
     addressStr = Address.DeviceAndAbbreviation;

    // Content joins the address text and the function text with a space; ShortContent holds only
    // the address abbreviation.
    Content = string.Format("{0} {1}", addressStr, funcTypeStr);
    ShortContent = string.Format("{0}", Address.Abbreviation);
   }
  }

  #endregion

  #region Factory Methods

  private SwitchBitFuncInfo()
  {
   /* Require use of factory methods */
  }

  public static SwitchBitFuncInfo CreateAsChild()
  {
   return DataPortal.CreateChild<SwitchBitFuncInfo>();
  }

  /// <summary>
  /// Defaults are a 0.2 pulse width and a direct address on the current HMI project's device.
  /// BypassPropertyChecks keeps these assignments from running rules or change notification.
  /// </summary>
  protected override void Child_Create()
  {
   using (BypassPropertyChecks)
   {
    PulseWidth = 0.2;
    Address = AddressInfo.CreateAsChild();
    Address.AddressType = AddressTypeEnum.Direct;
    Address.DeviceId = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DeviceId;
    SetContent();
   }

   base.Child_Create();
  }

  /// <summary>
  /// Runs after the fetched values are loaded, so the stored Content is rebuilt from the loaded
  /// address.
  /// </summary>
  protected override void OnFetched()
  {
   base.OnFetched();
   using (BypassPropertyChecks)
    SetContent();
  }

  /// <summary>
  /// Rebuilds the summary after deserialization.
  /// </summary>
  protected override void OnDeserialized(StreamingContext context)
  {
   base.OnDeserialized(context);
   using (BypassPropertyChecks)
    SetContent();
  }

  /// <summary>
  /// Adds Address to the base relations as an address reference.
  /// </summary>
  protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
  {
   base.InitializeReferenceRelations(referenceRelations);

   referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.Address));
  }

  #endregion

  #region Cloneable

  /// <summary>
  /// After the base clone, the address's register list is refreshed. Direct addresses pass the
  /// inverse of UseByteReference, tag addresses pass false, and other types skip this step. Word
  /// counts are refreshed for every non-null address.
  /// </summary>
  protected override object GetClone()
  {
   var clone = base.GetClone() as SwitchBitFuncInfo;
   if (clone == null)
    return null;
   if (clone.Address == null)
    return clone;

   switch (clone.Address.AddressType)
   {
    case AddressTypeEnum.Direct:
     AddressInfo.RefreshRegisters(clone.Address.DeviceInfo, clone.Address.SpecifiedRegisterId, clone.Address.RegisterCollection, !clone.Address.UseByteReference);
     break;
    case AddressTypeEnum.Tag:
     AddressInfo.RefreshRegisters(clone.Address.DeviceInfo, clone.Address.SpecifiedRegisterId, clone.Address.RegisterCollection, false);
     break;
   }
   AddressInfo.RefreshWordCounts(clone.Address.WordCountCollection, clone.Address.DataType, clone.Address.RegInfo.AddressWidth);

   return clone;
  }

  #endregion

  #region Core Serialization Methods

  public static SwitchBitFuncInfo FetchAsChild(SwitchBitFuncInfoDto switchBitFuncInfoDto)
  {
   return DataPortal.FetchChild<SwitchBitFuncInfo>(switchBitFuncInfoDto);
  }

  [Obfuscation]
  [UsedImplicitly]
  private void Child_Fetch(SwitchBitFuncInfoDto switchBitFuncInfoDto)
  {
   if (switchBitFuncInfoDto == null)
    throw new ArgumentNullException("switchBitFuncInfoDto");

   using (BypassPropertyChecks)
   {
    Action = switchBitFuncInfoDto.Action.FromDto();
    Content = switchBitFuncInfoDto.Content;
    FuncType = switchBitFuncInfoDto.FuncType.FromDto();
    PulseWidth = switchBitFuncInfoDto.PulseWidth;
    if (switchBitFuncInfoDto.Address != null)
     Address = AddressInfo.FetchAsChild(switchBitFuncInfoDto.Address);
    ShortContent = switchBitFuncInfoDto.ShortContent;
   }

   base.Child_Fetch(switchBitFuncInfoDto);

   OnFetched();

   BusinessRules.CheckRules(AddressProperty);
  }

  /// <summary>
  /// Throws on a null DTO. An address DTO is created only when the object has an address and the
  /// DTO lacks one. If Address is null, the DTO's existing Address is left untouched.
  /// </summary>
  public void Save(SwitchBitFuncInfoDto switchBitFuncInfoDto)
  {
   if (switchBitFuncInfoDto == null)
    throw new ArgumentNullException("switchBitFuncInfoDto");

   switchBitFuncInfoDto.Action = Action.ToDto();
   switchBitFuncInfoDto.Content = Content;
   switchBitFuncInfoDto.FuncType = FuncType.ToDto();
   switchBitFuncInfoDto.PulseWidth = PulseWidth;
   if (Address != null)
   {
    if (switchBitFuncInfoDto.Address == null)
     switchBitFuncInfoDto.Address = new AddressInfoDto();
    Address.Save(switchBitFuncInfoDto.Address);
   }
   switchBitFuncInfoDto.ShortContent = ShortContent;

   base.Save(switchBitFuncInfoDto);
  }

  #endregion
 }
}
