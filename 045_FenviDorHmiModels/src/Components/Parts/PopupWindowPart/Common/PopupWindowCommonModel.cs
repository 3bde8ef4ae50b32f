/*
 * Holds the common settings of a popup window component and copies them to and from a
 * PopupWindowCommonInfoDto. The window id, trigger bit, variable window id, position and size are
 * AddressModel parts, and the title is a TitleSettingModel part. The remaining values are flags, a
 * window type and a Guid. Load and Save walk the fields in the same order; each optional part is
 * read only when the DTO has it and written only when the model has it. The explicit interface
 * members hand the address parts out as IWritableAddress.
 */
using System;

using Csla;

using Torvoto.Annotations;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common
{
  [Serializable]
  public class PopupWindowCommonModel : ModelBaseModel, IPopupWindowCommonModel
  {
    #region Model Properties

    public PopupWindowType WindowType { get; set; }

    public AddressModel PopupWindowID { get; set; }

    public AddressModel TriggerBit { get; set; }

    public bool IsPopupOn { get; set; }

    /// <summary>
    /// A Guid copied unchanged by Load and Save.
    /// </summary>
    public Guid PopupWindowNumber { get; set; }

    /// <summary>
    /// This flag and VariableWindowID are stored independently, and the address is kept and saved
    /// even while the flag is false. The same holds for the title, position and size flags and
    /// their parts.
    /// </summary>
    public bool IsUseVariableWindowID { get; set; }

    public AddressModel VariableWindowID { get; set; }

    public bool IsWithWindowControlBar { get; set; }

    public bool IsCloseButton { get; set; }

    public bool IsShowTitle { get; set; }

    public TitleSettingModel Title { get; set; }

    public bool IsCanChangePosition { get; set; }

    public AddressModel PositionAddress { get; set; }

    public bool IsCanChangeSize { get; set; }

    public AddressModel SizeAddress { get; set; }

    #endregion

    #region Interface impl.

    // ReSharper disable once ReturnTypeCanBeNotNullable
    IWritableAddress IPopupWindowCommonModel.PopupWindowID
    {
      // Each explicit member returns the public property itself, so a part that was absent on load
      // comes back as null.
      get { return PopupWindowID; }
    }

    // ReSharper disable once ReturnTypeCanBeNotNullable
    IWritableAddress IPopupWindowCommonModel.TriggerBit
    {
      get { return TriggerBit; }
    }

    IWritableAddress IPopupWindowCommonModel.VariableWindowID
    {
      get { return VariableWindowID; }
    }

    IWritableAddress IPopupWindowCommonModel.PositionAddress
    {
      get { return PositionAddress; }
    }

    IWritableAddress IPopupWindowCommonModel.SizeAddress
    {
      get { return SizeAddress; }
    }

    ITitleSettingModel IPopupWindowCommonModel.Title
    {
      get { return Title; }
    }

    #endregion

    #region Save and Load

    [NotNull]
    public static PopupWindowCommonModel Load([NotNull] PopupWindowCommonInfoDto popupWindowCommonInfoDto)
    {
      if (popupWindowCommonInfoDto == null)
        throw new ArgumentNullException("popupWindowCommonInfoDto");

      var model = new PopupWindowCommonModel();
      model.LoadCore(popupWindowCommonInfoDto);
      return model;
    }

    /// <summary>
    /// Load has already rejected a null DTO, so this private method reads it without a check.
    /// </summary>
    private void LoadCore(PopupWindowCommonInfoDto popupWindowCommonInfoDto)
    {
      // The window type is mapped from the DTO enum with FromDto, and Save maps it back with
      // ToDto.
      WindowType = popupWindowCommonInfoDto.WindowType.FromDto();

      // An absent address leaves the property null rather than creating an empty AddressModel.
      if (popupWindowCommonInfoDto.PopupWindowID != null)
        PopupWindowID = AddressModel.Load(popupWindowCommonInfoDto.PopupWindowID);
      if (popupWindowCommonInfoDto.TriggerBit != null)
        TriggerBit = AddressModel.Load(popupWindowCommonInfoDto.TriggerBit);

      IsPopupOn = popupWindowCommonInfoDto.IsPopupOn;

      PopupWindowNumber = popupWindowCommonInfoDto.PopupWindowNumber;

      IsUseVariableWindowID = popupWindowCommonInfoDto.IsUseVariableWindowID;
      if (popupWindowCommonInfoDto.VariableWindowID != null)
        VariableWindowID = AddressModel.Load(popupWindowCommonInfoDto.VariableWindowID);

      IsWithWindowControlBar = popupWindowCommonInfoDto.IsWithWindowControlBar;
      IsCloseButton = popupWindowCommonInfoDto.IsCloseButton;
      IsShowTitle = popupWindowCommonInfoDto.IsShowTitle;
      if (popupWindowCommonInfoDto.Title != null)
        Title = TitleSettingModel.Load(popupWindowCommonInfoDto.Title);

      IsCanChangePosition = popupWindowCommonInfoDto.IsCanChangePosition;
      if (popupWindowCommonInfoDto.PositionAddress != null)
        PositionAddress = AddressModel.Load(popupWindowCommonInfoDto.PositionAddress);

      IsCanChangeSize = popupWindowCommonInfoDto.IsCanChangeSize;
      if (popupWindowCommonInfoDto.SizeAddress != null)
        SizeAddress = AddressModel.Load(popupWindowCommonInfoDto.SizeAddress);
    }


    public void Save([NotNull] PopupWindowCommonInfoDto popupWindowCommonInfoDto)
    {
      if (popupWindowCommonInfoDto == null)
        throw new ArgumentNullException("popupWindowCommonInfoDto");

      popupWindowCommonInfoDto.WindowType = WindowType.ToDto();

      // Here and for the parts below, an existing child DTO is updated in place, and a new
      // AddressInfoDto is created only when one is missing. A null model part leaves the DTO's
      // value untouched rather than clearing it.
      if (PopupWindowID != null)
      {
        if (popupWindowCommonInfoDto.PopupWindowID == null)
          popupWindowCommonInfoDto.PopupWindowID = new AddressInfoDto();
        PopupWindowID.Save(popupWindowCommonInfoDto.PopupWindowID);
      }
      if (TriggerBit != null)
      {
        if (popupWindowCommonInfoDto.TriggerBit == null)
          popupWindowCommonInfoDto.TriggerBit = new AddressInfoDto();
        TriggerBit.Save(popupWindowCommonInfoDto.TriggerBit);
      }

      popupWindowCommonInfoDto.IsPopupOn = IsPopupOn;

      popupWindowCommonInfoDto.PopupWindowNumber = PopupWindowNumber;

      popupWindowCommonInfoDto.IsUseVariableWindowID = IsUseVariableWindowID;

      if (VariableWindowID != null)
      {
        if (popupWindowCommonInfoDto.VariableWindowID == null)
          popupWindowCommonInfoDto.VariableWindowID = new AddressInfoDto();
        VariableWindowID.Save(popupWindowCommonInfoDto.VariableWindowID);
      }

      popupWindowCommonInfoDto.IsWithWindowControlBar = IsWithWindowControlBar;
      popupWindowCommonInfoDto.IsCloseButton = IsCloseButton;
      popupWindowCommonInfoDto.IsShowTitle = IsShowTitle;
      // The title uses TitleSettingInfoDto rather than AddressInfoDto but otherwise follows the
      // same pattern.
      if (Title != null)
      {
        if (popupWindowCommonInfoDto.Title == null)
          popupWindowCommonInfoDto.Title = new TitleSettingInfoDto();
        Title.Save(popupWindowCommonInfoDto.Title);
      }

      popupWindowCommonInfoDto.IsCanChangePosition = IsCanChangePosition;
      if (PositionAddress != null)
      {
        if (popupWindowCommonInfoDto.PositionAddress == null)
          popupWindowCommonInfoDto.PositionAddress = new AddressInfoDto();
        PositionAddress.Save(popupWindowCommonInfoDto.PositionAddress);
      }

      popupWindowCommonInfoDto.IsCanChangeSize = IsCanChangeSize;
      // SizeAddress is saved last, matching its place at the end of LoadCore.
      if (SizeAddress != null)
      {
        if (popupWindowCommonInfoDto.SizeAddress == null)
          popupWindowCommonInfoDto.SizeAddress = new AddressInfoDto();
        SizeAddress.Save(popupWindowCommonInfoDto.SizeAddress);
      }
    }

    #endregion
  } //class
}
