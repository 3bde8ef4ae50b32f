/*
 * Holds the interaction settings of a control part and converts them to and from
 * ControlSettingsPropertyInfoDto. Load checks the DTO and runs LoadCore, which first upgrades an
 * older DTO in place according to its Version. LoadCore then copies the fields into the model and
 * passes nested visibility, title and address data to their own models. Save writes the fields
 * back, creates any missing nested DTO before saving a non-null sub-model into it, and stamps
 * Version 5, so a saved DTO skips every upgrade branch on its next load.
 */
namespace FenviDor.Hmi.Models.Components.Parts.ControlSetting
{
  using System;
  using Torvoto.Annotations;
  using FenviDor.Components;
  using FenviDor.Components.Graphicses;
  using FenviDor.Components.Parts;
  using FenviDor.Hmi.Address;
  using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
  using FenviDor.Hmi.Components.Parts;
  using FenviDor.Hmi.Components.Parts.ControlSetting;
  using FenviDor.Hmi.Models.Address;
  using FenviDor.Models.HMI;

  [Serializable]
  public class ControlSettingsPropertyModel : ModelBaseModel, IControlSettingsPropertyModel
  {
    public bool IsEnabled { get; set; }

    public bool PlaySound { get; set; }

    public Guid AudioToPlay { get; set; }

    /// <summary>
    /// Converted from its DTO form with FromDto on load and with ToDto on save.
    /// </summary>
    public ControlSettingsEnableType EnableType { get; set; }

    public bool IsShowDirtyMark { get; set; }

    public bool IsHideWhenNotMatch { get; set; }

    public bool IsDisableWhenNotMatch { get; set; }

    public bool IsLostFocusWhenNotMatch { get; set; }

    /// <summary>
    /// Null when the loaded DTO had no VisibilityInfo.
    /// </summary>
    public GraphicsVisibilityModel VisibilityInfo { get; set; }

    public bool IsAutoPopupPasswordWindow { get; set; }

    /// <summary>
    /// Like WaitingTime and MinInterval, an unsigned value copied unchanged in both directions; no
    /// range is checked here.
    /// </summary>
    public uint MinPressTime { get; set; }

    public bool IsConfirmBeforeOperation { get; set; }

    public uint WaitingTime { get; set; }

    public bool IsRecordOperation { get; set; }

    /// <summary>
    /// Null when the loaded DTO had no OperationMsg.
    /// </summary>
    public TitleSettingModel OperationMsg { get; set; }

    public uint MinInterval { get; set; }

    /// <summary>
    /// Macro references are Guids copied unchanged; the IsTriggerMacro flags are stored separately
    /// and are not tied to them here.
    /// </summary>
    public Guid TriggerMacroBefore { get; set; }

    public Guid TriggerMacroAfter { get; set; }

    public bool IsTriggerMacroBefore { get; set; }

    public bool IsTriggerMacroAfter { get; set; }

    /// <summary>
    /// The four notice flags are copied separately from the address models, so a flag can be set
    /// while its address is null.
    /// </summary>
    public bool IsNoticeBitAddressBefore { get; set; }

    public bool IsNoticeBitAddressAfter { get; set; }

    public bool IsNoticeWordAddressBefore { get; set; }

    public bool IsNoticeWordAddressAfter { get; set; }

    /// <summary>
    /// Each of the four address models stays null when the matching DTO address is absent, and Save
    /// then leaves that DTO address as it was.
    /// </summary>
    public AddressModel BeforeBitAddress { get; set; }

    public AddressModel BeforeWordAddress { get; set; }

    public AddressModel AfterBitAddress { get; set; }

    public AddressModel AfterWordAddress { get; set; }

    public bool IsSetOnBefore { get; set; }

    public bool IsSetOnAfter { get; set; }

    /// <summary>
    /// Copied unchanged in both directions, with no version handling.
    /// </summary>
    public double WriteValueBefore { get; set; }

    public double WriteValueAfter { get; set; }

    public bool IsUseKeyboard { get; set; }

    /// <summary>
    /// Set to 0 for DTOs below Version 1, along with IsUseKeyboard and IsFocuseLoop set to false.
    /// </summary>
    public int KeyId { get; set; }

    public bool IsFocuseLoop { get; set; }

    /// <summary>
    /// Defaults to 1 for DTOs below Version 1.
    /// </summary>
    public int LoopValue { get; set; }

    /// <summary>
    /// Loaded as false for DTOs below Version 3, whatever the DTO holds.
    /// </summary>
    public bool IsLostFocusForever { get; set; }

    /// <summary>
    /// For DTOs below Version 4 these are derived from IsSetOnBefore and IsSetOnAfter rather than
    /// read as stored.
    /// </summary>
    public BitNotifyActionType BitNotifyActionBefore { get; set; }

    public BitNotifyActionType BitNotifyActionAfter { get; set; }

    /// <summary>
    /// Both pulse widths default to 0.2 for DTOs below Version 5.
    /// </summary>
    public double PulseWidthBefore { get; set; }

    public double PulseWidthAfter { get; set; }

    /// <summary>
    /// Throws ArgumentNullException on a null DTO and otherwise never returns null.
    /// </summary>
    [NotNull]
    public static ControlSettingsPropertyModel Load(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
    {
      if (controlSettingsPropertyInfoDto == null)
      {
        throw new ArgumentNullException("controlSettingsPropertyInfoDto");
      }

      var model = new ControlSettingsPropertyModel();
      model.LoadCore(controlSettingsPropertyInfoDto);
      return model;
    }

    private void LoadCore(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
    {
      // The upgrade steps overwrite fields of the caller's own DTO, so the DTO passed to Load is
      // changed as a side effect. They must run before the copies below, which read the patched
      // values.
      if (controlSettingsPropertyInfoDto.Version < 1)
      {
        controlSettingsPropertyInfoDto.IsUseKeyboard = false;
        controlSettingsPropertyInfoDto.KeyId = 0;
        controlSettingsPropertyInfoDto.IsFocuseLoop = false;
        controlSettingsPropertyInfoDto.LoopValue = 1;
      }

      // Before version 4 the notify action came only from the IsSetOn flags: a set flag maps to
      // On and a clear one to Off.
      if (controlSettingsPropertyInfoDto.Version < 4)
      {
        controlSettingsPropertyInfoDto.BitNotifyActionBefore =
          controlSettingsPropertyInfoDto.IsSetOnBefore ? BitNotifyActionTypeDto.On : BitNotifyActionTypeDto.Off;
        controlSettingsPropertyInfoDto.BitNotifyActionAfter =
          controlSettingsPropertyInfoDto.IsSetOnAfter ? BitNotifyActionTypeDto.On : BitNotifyActionTypeDto.Off;
      }

      // Example: a Version 3 DTO with IsSetOnBefore true and IsSetOnAfter false skips the Version
      // 1 block but enters the Version 4 block and this one. It loads BitNotifyActionBefore as On,
      // BitNotifyActionAfter as Off and both pulse widths as 0.2, whatever those fields held.
      if (controlSettingsPropertyInfoDto.Version < 5)
      {
        controlSettingsPropertyInfoDto.PulseWidthBefore = 0.2;
        controlSettingsPropertyInfoDto.PulseWidthAfter = 0.2;
      }

      IsEnabled = controlSettingsPropertyInfoDto.IsEnabled;

      PlaySound = controlSettingsPropertyInfoDto.PlaySound;

      AudioToPlay = controlSettingsPropertyInfoDto.AudioToPlay;

      EnableType = controlSettingsPropertyInfoDto.EnableType.FromDto();

      IsShowDirtyMark = controlSettingsPropertyInfoDto.IsShowDirtyMark;

      IsHideWhenNotMatch = controlSettingsPropertyInfoDto.IsHideWhenNotMatch;

      // Read from the DTO only from Version 2 onward, and older DTOs load it as false. Unlike the
      // blocks above, this does not write back into the DTO.
      IsDisableWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 2 ? controlSettingsPropertyInfoDto.IsDisableWhenNotMatch : false;

      // Both lost-focus flags need Version 3. For example, a Version 2 DTO loads
      // IsLostFocusForever and IsLostFocusWhenNotMatch as false but keeps its
      // IsDisableWhenNotMatch.
      IsLostFocusForever = controlSettingsPropertyInfoDto.Version >= 3 ? controlSettingsPropertyInfoDto.IsLostFocusForever : false;
      IsLostFocusWhenNotMatch = controlSettingsPropertyInfoDto.Version >= 3 ? controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch : false;

      // Nested sections absent from the DTO leave the matching model property null; present ones
      // are loaded through their own models.
      if (controlSettingsPropertyInfoDto.VisibilityInfo != null)
      {
        VisibilityInfo = GraphicsVisibilityModel.Load(controlSettingsPropertyInfoDto.VisibilityInfo);
      }

      IsAutoPopupPasswordWindow = controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow;

      MinPressTime = controlSettingsPropertyInfoDto.MinPressTime;

      IsConfirmBeforeOperation = controlSettingsPropertyInfoDto.IsConfirmBeforeOperation;

      WaitingTime = controlSettingsPropertyInfoDto.WaitingTime;

      IsRecordOperation = controlSettingsPropertyInfoDto.IsRecordOperation;

      if (controlSettingsPropertyInfoDto.OperationMsg != null)
      {
        OperationMsg = TitleSettingModel.Load(controlSettingsPropertyInfoDto.OperationMsg);
      }

      MinInterval = controlSettingsPropertyInfoDto.MinInterval;

      TriggerMacroBefore = controlSettingsPropertyInfoDto.TriggerMacroBefore;

      TriggerMacroAfter = controlSettingsPropertyInfoDto.TriggerMacroAfter;

      IsTriggerMacroBefore = controlSettingsPropertyInfoDto.IsTriggerMacroBefore;

      IsTriggerMacroAfter = controlSettingsPropertyInfoDto.IsTriggerMacroAfter;

      IsNoticeBitAddressBefore = controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore;

      IsNoticeBitAddressAfter = controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter;

      IsNoticeWordAddressBefore = controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore;

      IsNoticeWordAddressAfter = controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter;

      if (controlSettingsPropertyInfoDto.BeforeBitAddress != null)
      {
        BeforeBitAddress = AddressModel.Load(controlSettingsPropertyInfoDto.BeforeBitAddress);
      }

      if (controlSettingsPropertyInfoDto.BeforeWordAddress != null)
      {
        BeforeWordAddress = AddressModel.Load(controlSettingsPropertyInfoDto.BeforeWordAddress);
      }

      if (controlSettingsPropertyInfoDto.AfterBitAddress != null)
      {
        AfterBitAddress = AddressModel.Load(controlSettingsPropertyInfoDto.AfterBitAddress);
      }

      if (controlSettingsPropertyInfoDto.AfterWordAddress != null)
      {
        AfterWordAddress = AddressModel.Load(controlSettingsPropertyInfoDto.AfterWordAddress);
      }

      // For an older DTO these read the values set by the Version 4 upgrade.
      BitNotifyActionBefore = controlSettingsPropertyInfoDto.BitNotifyActionBefore.FromDto();
      BitNotifyActionAfter = controlSettingsPropertyInfoDto.BitNotifyActionAfter.FromDto();

      WriteValueBefore = controlSettingsPropertyInfoDto.WriteValueBefore;

      WriteValueAfter = controlSettingsPropertyInfoDto.WriteValueAfter;

      IsUseKeyboard = controlSettingsPropertyInfoDto.IsUseKeyboard;

      KeyId = controlSettingsPropertyInfoDto.KeyId;

      IsFocuseLoop = controlSettingsPropertyInfoDto.IsFocuseLoop;

      LoopValue = controlSettingsPropertyInfoDto.LoopValue;
      PulseWidthBefore = controlSettingsPropertyInfoDto.PulseWidthBefore;
      PulseWidthAfter = controlSettingsPropertyInfoDto.PulseWidthAfter;
    }

    /// <summary>
    /// Writes into the given DTO instead of creating one, so any DTO member that Save does not
    /// assign keeps its previous value. Throws on a null DTO.
    /// </summary>
    public void Save(ControlSettingsPropertyInfoDto controlSettingsPropertyInfoDto)
    {
      if (controlSettingsPropertyInfoDto == null)
      {
        throw new ArgumentNullException("controlSettingsPropertyInfoDto");
      }

      controlSettingsPropertyInfoDto.IsEnabled = IsEnabled;

      controlSettingsPropertyInfoDto.PlaySound = PlaySound;

      controlSettingsPropertyInfoDto.AudioToPlay = AudioToPlay;

      controlSettingsPropertyInfoDto.EnableType = EnableType.ToDto();

      controlSettingsPropertyInfoDto.IsShowDirtyMark = IsShowDirtyMark;

      controlSettingsPropertyInfoDto.IsHideWhenNotMatch = IsHideWhenNotMatch;

      controlSettingsPropertyInfoDto.IsDisableWhenNotMatch = IsDisableWhenNotMatch;

      controlSettingsPropertyInfoDto.IsLostFocusForever = IsLostFocusForever;
      controlSettingsPropertyInfoDto.IsLostFocusWhenNotMatch = IsLostFocusWhenNotMatch;

      // A null VisibilityInfo leaves the DTO's VisibilityInfo as it was, without clearing it. A
      // missing DTO part is created first so that the nested Save has a target. OperationMsg and
      // the four addresses below follow the same rule.
      if (VisibilityInfo != null)
      {
        if (controlSettingsPropertyInfoDto.VisibilityInfo == null)
        {
          controlSettingsPropertyInfoDto.VisibilityInfo = new GraphicsVisibilityInfoDto();
        }

        VisibilityInfo.Save(controlSettingsPropertyInfoDto.VisibilityInfo);
      }

      controlSettingsPropertyInfoDto.IsAutoPopupPasswordWindow = IsAutoPopupPasswordWindow;

      controlSettingsPropertyInfoDto.MinPressTime = MinPressTime;

      controlSettingsPropertyInfoDto.IsConfirmBeforeOperation = IsConfirmBeforeOperation;

      controlSettingsPropertyInfoDto.WaitingTime = WaitingTime;

      controlSettingsPropertyInfoDto.IsRecordOperation = IsRecordOperation;

      if (OperationMsg != null)
      {
        if (controlSettingsPropertyInfoDto.OperationMsg == null)
        {
          controlSettingsPropertyInfoDto.OperationMsg = new TitleSettingInfoDto();
        }

        OperationMsg.Save(controlSettingsPropertyInfoDto.OperationMsg);
      }

      controlSettingsPropertyInfoDto.MinInterval = MinInterval;

      controlSettingsPropertyInfoDto.TriggerMacroBefore = TriggerMacroBefore;

      controlSettingsPropertyInfoDto.TriggerMacroAfter = TriggerMacroAfter;

      controlSettingsPropertyInfoDto.IsTriggerMacroBefore = IsTriggerMacroBefore;

      controlSettingsPropertyInfoDto.IsTriggerMacroAfter = IsTriggerMacroAfter;

      controlSettingsPropertyInfoDto.IsNoticeBitAddressBefore = IsNoticeBitAddressBefore;

      controlSettingsPropertyInfoDto.IsNoticeBitAddressAfter = IsNoticeBitAddressAfter;

      controlSettingsPropertyInfoDto.IsNoticeWordAddressBefore = IsNoticeWordAddressBefore;

      controlSettingsPropertyInfoDto.IsNoticeWordAddressAfter = IsNoticeWordAddressAfter;

      if (BeforeBitAddress != null)
      {
        if (controlSettingsPropertyInfoDto.BeforeBitAddress == null)
        {
          controlSettingsPropertyInfoDto.BeforeBitAddress = new AddressInfoDto();
        }

        BeforeBitAddress.Save(controlSettingsPropertyInfoDto.BeforeBitAddress);
      }

      if (BeforeWordAddress != null)
      {
        if (controlSettingsPropertyInfoDto.BeforeWordAddress == null)
        {
          controlSettingsPropertyInfoDto.BeforeWordAddress = new AddressInfoDto();
        }

        BeforeWordAddress.Save(controlSettingsPropertyInfoDto.BeforeWordAddress);
      }

      if (AfterBitAddress != null)
      {
        if (controlSettingsPropertyInfoDto.AfterBitAddress == null)
        {
          controlSettingsPropertyInfoDto.AfterBitAddress = new AddressInfoDto();
        }

        AfterBitAddress.Save(controlSettingsPropertyInfoDto.AfterBitAddress);
      }

      if (AfterWordAddress != null)
      {
        if (controlSettingsPropertyInfoDto.AfterWordAddress == null)
        {
          controlSettingsPropertyInfoDto.AfterWordAddress = new AddressInfoDto();
        }

        AfterWordAddress.Save(controlSettingsPropertyInfoDto.AfterWordAddress);
      }

      // Converted back with ToDto. Save does not write IsSetOnBefore or IsSetOnAfter, so a DTO
      // saved here carries its notify action only in these fields.
      controlSettingsPropertyInfoDto.BitNotifyActionBefore = BitNotifyActionBefore.ToDto();
      controlSettingsPropertyInfoDto.BitNotifyActionAfter = BitNotifyActionAfter.ToDto();
      controlSettingsPropertyInfoDto.WriteValueBefore = WriteValueBefore;

      controlSettingsPropertyInfoDto.WriteValueAfter = WriteValueAfter;

      controlSettingsPropertyInfoDto.IsUseKeyboard = IsUseKeyboard;

      controlSettingsPropertyInfoDto.KeyId = KeyId;

      controlSettingsPropertyInfoDto.IsFocuseLoop = IsFocuseLoop;

      controlSettingsPropertyInfoDto.LoopValue = LoopValue;

      controlSettingsPropertyInfoDto.PulseWidthBefore = PulseWidthBefore;

      controlSettingsPropertyInfoDto.PulseWidthAfter = PulseWidthAfter;

      // Stamped last so the DTO records the newest layout; loading it again runs none of the
      // upgrade branches in LoadCore.
      controlSettingsPropertyInfoDto.Version = 5;
    }

      /// <summary>
      /// These explicit implementations return the concrete nested models as their interface types,
      /// including null when a part was never loaded or set.
      /// </summary>
      IGraphicsVisibilityModel IControlSettingsPropertyModel.VisibilityInfo
      {
          get { return VisibilityInfo; }
      }

      ITitleSettingModel IControlSettingsPropertyModel.OperationMsg
      {
          get { return OperationMsg; }
      }

      IWritableAddress IControlSettingsPropertyModel.BeforeBitAddress
      {
          get { return BeforeBitAddress; }
      }

      IWritableAddress IControlSettingsPropertyModel.BeforeWordAddress
      {
          get { return BeforeWordAddress; }
      }

      IWritableAddress IControlSettingsPropertyModel.AfterBitAddress
      {
          get { return AfterBitAddress; }
      }

      IWritableAddress IControlSettingsPropertyModel.AfterWordAddress
      {
          get { return AfterWordAddress; }
      }
  }
}
