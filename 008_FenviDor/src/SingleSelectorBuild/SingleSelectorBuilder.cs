/*
 * Turns a single-selector component model and a build context into a TCmpMenu structure. The
 * structure holds a button part (position, display, operation and condition controls), a packed
 * flag word, brushes and a pen, register variables for reading, writing, enable control and write
 * triggering, and menu parameters that depend on the data source type. CreateMenu is the entry
 * point; it reaches BuildButton, ComputeMenuFlags, BuildDspPrm, BuildGraphicPosition, BuildMenuPrm
 * and CreateTimeFormat through small internal wrappers that cast the untyped arguments to model,
 * setting and service types. BuildButton runs CollectOperationRecords before it builds the
 * operation parameters, because that step rewrites the record-operation setting and the operation
 * message on the component's control settings. Any failure inside CreateMenu is rethrown as a
 * LocationFrames that points at the component's normal-info tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Size = System.Windows.Size;
using DateSeparator = FenviDor.Hmi.Components.Parts.HelpToolsPart.DateSeparator;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using ComputeHelpers;
using ConditionControlHelpers;
using ConditionControls;
using ConfigRules;
using DataSamples;
using DataValueConversion;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Locating;
using FontRecords;
using FormulaCatalog;
using FormulaRegistries;
using GraphicsLayout;
using LocationState;
using PlaceholderBinding;
using SingleSelectorRendering;
using SwitchChangeBuilders;
using SwitchGraphShadow;


namespace SingleSelectorBuild
{
  /// <summary>
  /// Every member is static and takes its model as object, so each wrapper does a hard cast;
  /// passing a different model type throws InvalidCastException, and inside CreateMenu that becomes
  /// a location error.
  /// </summary>
  internal static class SingleSelectorBuilder
  {
    /// <summary>
    /// 计算菜单结构体
    /// </summary>
    /// <param name="a"><see cref="SingleSelectorModel"/></param>
    /// <param name="b"><see cref="IBuildContext"/></param>
    /// <param name="c">偏移量</param>
    /// <returns>菜单结构体</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TCmpMenu CreateMenu(this object a, object b, Vector c)
    {
      // The try covers every build step, so a failure in the button, flags, brushes, variables or
      // menu parameters is reported the same way by the catch below.
      try
      {
        var menu = new TCmpMenu();
        // The offset vector c is used only for the button rectangle; every other part is built
        // from the model and context alone.
        menu._button = (TCmpButton)ToButtonObject(a, b, c);
        menu._menuFlg = GetStateFlags(a);
        // The scroll bar width is copied from the normal info, cast from int to uint.
        menu._brwsWd = (uint)GetScrollBarWidth(GetNormalInfo(a));
        // The selection brush, background brush and frame pen are each chosen by
        // SelectorStyleBuilder from the setting info together with the state attribute type, which
        // is either a list with check box or a drop-down list.
        menu._selBrh = (TBrush)GetBrush(
          GetSettingInfo(a), GetStateAttribType(GetNormalInfo(a)), b);
        menu._bakBrh = (TBrush)GetBackBrush(
          GetSettingInfo(a), GetStateAttribType(GetNormalInfo(a)), b);
        menu._frmPen = (TPen)GetFramePen(
          GetSettingInfo(a), GetStateAttribType(GetNormalInfo(a)), b);
        // The data source type decides where the read and write variables come from. An
        // all-numbers bit address source uses the one authorized read/write address for both, a
        // recipe group name source gets neither, and every other source reads from the read
        // address.
        if (GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.AllNumbersBitAddress)
        {
          menu._read = (Var)CreateVar(GetAuthorizedReadWriteAddress(GetNormalInfo(a)),
            GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
            GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
            GetQuinaryRef(GetServices(b)));
          // A second CreateVar call on the same authorized address builds this value; it does not
          // share the _read value.
          menu._write = (Var)CreateVar(GetAuthorizedReadWriteAddress(GetNormalInfo(a)),
            GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
            GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
            GetQuinaryRef(GetServices(b)));
        }
        else if (GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.RecipeGroupName)
        {
          // A recipe group name source carries its register or formula position in the menu
          // parameters from BuildMenuPrm, so no read or write variable is attached here.
          menu._read = null;
          menu._write = null;
        }
        else
        {
          menu._read = (Var)CreateVar(GetReadAddress(GetNormalInfo(a)),
            GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
            GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
            GetQuinaryRef(GetServices(b)));
          // When the read and write addresses are not marked different, the write variable is
          // compiled from the read address, so writes target the address being read.
          menu._write = (Var)(IsReadWriteDifferent(GetNormalInfo(a))
            ? CreateVar(GetWriteAddress(GetNormalInfo(a)),
              GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
              GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
              GetQuinaryRef(GetServices(b)))
            : CreateVar(GetReadAddress(GetNormalInfo(a)),
              GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
              GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
              GetQuinaryRef(GetServices(b))));
        }
        // The enable-control variable is optional; it stays null unless the setting info turns on
        // its enable control address.
        menu._enbCtrl = (Var)(IsEnableControlUsed(GetSettingInfo(a))
          ? CreateVar(GetEnableControlAddress(GetSettingInfo(a)),
            GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
            GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
            GetQuinaryRef(GetServices(b)))
          : null);
        // BuildMenuPrm returns null for a recipe group name source whose project settings service
        // is not a FormulaCatalogService; the null check below depends on this.
        menu._prm = (MenuPrm)ToMenuPrmObject(a, b);
        // The trigger variable exists only when write control is enabled in the normal info.
        // ComputeMenuFlags sets bit 7 under the same condition, so the flag and the variable
        // agree.
        menu._trigRun = (Var)(IsWriteControlEnabled(GetNormalInfo(a))
          ? CreateVar(GetWriteControlAddress(GetNormalInfo(a)),
            GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
            GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
            GetQuinaryRef(GetServices(b)))
          : null);
        // Bit 6 stays clear only when BuildMenuPrm returned null. That happens only for a recipe
        // group name source without a formula catalog, a type for which ComputeMenuFlags never
        // sets bit 6.
        if (menu._prm != null)
        {
          Torvoto.BitHelper.SetBitOn(ref menu._menuFlg, 6);
        }
        return menu;
      }
      catch (Exception)
      {
        // The caught exception is not passed to the new error; only the component location frame
        // and the tab location are recorded.
        var error = new LocationFrames();
        SetLocationFrame(error, GetComponentLocation(a));
        // Every failure is attributed to the normal-info tab, whichever step threw.
        SetTabItemLocation(error, SingleSelectorLocationTable.NormalInfo);
        throw error;
      }
    }

    /// <summary>
    /// Builds the menu flag word, starting from zero. Single bits mark the scroll bar (4), touch
    /// gesture (5), four data source types (6) and write control (7), and coded values are passed
    /// to SetBits at positions 12, 16 and 24. An unsupported state attribute type or popup type
    /// throws InvalidOperationException, so no partial word is returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static uint ComputeMenuFlags(this object a)
    {
      uint flags;
      flags = 0;
      if (IsScrollBarUsed(GetNormalInfo(a)))
      {
        Torvoto.BitHelper.SetBitOn(ref flags, 4);
      }
      if (IsTouchGestureUsed(GetNormalInfo(a)))
      {
        Torvoto.BitHelper.SetBitOn(ref flags, 5);
      }
      // Bit 6 is set for exactly four source types: all-numbers bit address, project database,
      // sampling history and alert/event time. Variable address and recipe group name sources do
      // not set it here.
      if (GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.AllNumbersBitAddress ||
          GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.工程数据库 ||
          GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.SamplingHistory ||
          GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.AlertAndEventTime)
      {
        Torvoto.BitHelper.SetBitOn(ref flags, 6);
      }
      if (IsWriteControlEnabled(GetNormalInfo(a)))
      {
        Torvoto.BitHelper.SetBitOn(ref flags, 7);
      }
      // The list style code is written at bit 12 with width 3: 0 for a list with check box, 1 for
      // a drop-down list. Any other StateAttribType aborts the build and puts the value's name in
      // the message.
      switch (GetStateAttribType(GetNormalInfo(a)))
      {
        case StateAttribType.ListingAndCheckBox:
          Torvoto.BitHelper.SetBits(ref flags, 12, 3, 0);
          break;
        case StateAttribType.DropDownListing:
          Torvoto.BitHelper.SetBits(ref flags, 12, 3, 1);
          break;
        default:
          throw new InvalidOperationException((string)ConcatMessage("未知的操作类型StateAttribType:",
            GetStateAttribType(GetNormalInfo(a)).ToString()));
      }

      // The popup direction at bit 16 (width 2) is written only for drop-down lists: 0 for down, 1
      // for up. For a list with check box the popup type is never read and that field is left
      // untouched.
      if (GetStateAttribType(GetNormalInfo(a)) == StateAttribType.DropDownListing)
      {
        switch (GetPopupType(GetSettingInfo(a)))
        {
          case PopupType.Down:
            Torvoto.BitHelper.SetBits(ref flags, 16, 2, 0);
            break;
          case PopupType.Up:
            Torvoto.BitHelper.SetBits(ref flags, 16, 2, 1);
            break;
          default:
            throw new InvalidOperationException((string)ConcatMessage("未知的PopupType类型:",
              GetPopupType(GetSettingInfo(a)).ToString()));
        }
      }
      // Row line spacing from the setting info is written at bit 24 with width 8. Example: a
      // drop-down that pops up, with a scroll bar and spacing 3, ends with bit 4 set, 1 at 12, 1
      // at 16 and 3 at 24.
      Torvoto.BitHelper.SetBits(ref flags, 24, 8, GetRowLineSpace(GetSettingInfo(a)));
      return flags;
    }

    /// <summary>
    /// Builds the button part in this order: condition and visibility bits in _flag, then the
    /// rectangle, key id and display parameters, then the operation parameters with before/after
    /// notify groups, then three condition controls. The operation-record results are folded in
    /// last.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static TCmpButton BuildButton(
      this object a, object b, Vector c)
    {
      var button = new TCmpButton();
      // These flags are read only when enabling depends on a condition. Both calls write the same
      // field at bit 8, so when both options are on the later value 1 remains;
      // hide-when-not-matched alone gives 2, and neither gives 0.
      if (GetEnableType(GetControlSettings(a)) == ControlSettingsEnableType.Condition)
      {
        if (IsHiddenWhenNotMatch(GetControlSettings(a)))
        {
          Torvoto.BitHelper.SetBits(ref button._flag, 8, 3, 2);
        }
        if (IsDirtyMarkShown(GetControlSettings(a)))
        {
          Torvoto.BitHelper.SetBits(ref button._flag, 8, 3, 1);
        }
      }

      // Bit 15 marks condition-based visibility from the communication settings; the matching
      // condition control is built below as _commCtrl.
      if (GetVisibilityType(GetCommunicationSettings(a)) == VisibilityType.Condition)
      {
        Torvoto.BitHelper.SetBitOn(ref button._flag, 15);
      }

      // The position carries both the stored size and the min/max limits. ToRect applies the
      // offset c, and GetConstrainedSize supplies the size used to resolve the display graph id.
      var pos = (GraphicPosition)ToGraphicPositionObject(a, b);
      button._rt = PositionExtensions.ToRect(pos, c);
      button._keyId = ReadKeyIdValue(a, b);
      button._dspPrm = (DspPrm)ToDspPrmObject(a, b, PositionExtensions.GetConstrainedSize(pos));

      // These are the defaults kept when recording is disabled project-wide: no change tracking
      // and an empty reference table, so neither bit 9 nor bit 10 is set later.
      bool changed = false;
      TObjOffsTab datInf = new TObjOffsTab();
      // A project-wide setting in the configuration store's extended properties overrides the
      // component: recording is forced off on its control settings and no records are collected.
      if (IsOperationRecordDisabled(GetExtendedProperty(GetSourceObject(GetServices(b)))))
      {
        SetRecordOperation(GetControlSettings(a), false);
      }
      else
      {
        // This must run before BuildOperParam below. It rewrites IsRecordOperation and replaces
        // OperationMsg on the same control settings object that BuildOperParam reads.
        CollectOperationRecords(a, b, out changed, out datInf);
      }

      // The widget, address, action and info names are derived from the component id, the model's
      // address name and the data source type.
      button._operPrm = ControlSettingsBuilder.BuildOperParam(GetControlSettings(a), b,
        (string)GetWidgetName(GetComponentId(a)), (string)GetAddressName2(a),
        (string)GetActionName(GetDataSourceRootType(GetNormalInfo(a))),
        (string)GetInfoName(GetDataSourceRootType(GetNormalInfo(a))));
      ((object[])GetNotifyList(button))[0] = GetOperationValue(GetControlSettings(a), b);
      ((object[])GetNotifyList(button))[1] = GetOperationResult(GetControlSettings(a), b);
      // The enable, display and communication conditions are each compiled with the same five
      // services as the register variables.
      button._enbCtrl = (CondCtrl)CreateCondCtrl(
        GetControlSettings(a),
        GetPrimaryRef(GetServices(b)),
        GetSecondaryRef(GetServices(b)),
        GetTertiaryRef(GetServices(b)),
        GetQuaternaryRef(GetServices(b)),
        GetQuinaryRef(GetServices(b)));
      button._dspCtrl = (CondCtrl)CreateDisplayCondCtrl(
                       GetDisplayConditionSettings(GetDisplaySettings(a)),
                       GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
                       GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
                       GetQuinaryRef(GetServices(b)));
      button._commCtrl = (CondCtrl)CreateCommCondCtrl(
        GetCommunicationSettings(a),
        GetPrimaryRef(GetServices(b)),
        GetSecondaryRef(GetServices(b)),
        GetTertiaryRef(GetServices(b)),
        GetQuaternaryRef(GetServices(b)),
        GetQuinaryRef(GetServices(b)));

      // This must follow the assignment of _operPrm above, because that assignment replaces the
      // whole field. Bit 10 records that the first operation record tracks changes.
      if (changed)
      {
        Torvoto.BitHelper.SetBitOn(ref button._operPrm._flag, 10);
      }
      // Only a non-empty reference table is attached, and bit 9 marks that _datInf is present.
      if (GetCount(datInf.References) > 0)
      {
        button._operPrm._datInf = datInf;
        Torvoto.BitHelper.SetBitOn(ref button._operPrm._flag, 9);
      }

      return button;
    }

    /// <summary>
    /// The key id is 0 unless the keyboard is used and a nonzero KeyId is configured; in that case
    /// SwitchChangeExtensions.ConvertKeyToId maps the key setting to the id.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static uint ComputeKeyId(object a, object b)
    {
      if(IsKeyboardUsed(GetControlSettings(a)) && GetKeyId(GetControlSettings(a)) != 0)
      {
        return ComputeKeyValue(GetControlSettings(a), b);
      }
      return 0;
    }

    /// <summary>
    /// Display parameters hold error flags from the setting info, a graph id resolved for the
    /// constrained size c through the macro manager service, optional state items and an optional
    /// error variable.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static DspPrm BuildDspPrm(this object a, object b, Size c)
    {
      DspPrm dspPrm;

      dspPrm = new DspPrm();
      dspPrm._flag = GetFlagsValue(GetSettingInfo(a));
      dspPrm._gId = ComputeGraphSize(
        GetGraphProperty(a), c, GetParamSource(GetServices(b)));
      // State items are generated only for a variable-address data source. Their value type
      // follows the read address's data type, so a read address must exist in that case.
      if (GetDataSourceRootType(GetNormalInfo(a)) == DataSourceRootType.VariableAddress)
      {
        dspPrm._state = (StateItmOffsTab)CreateStateItem(GetSettingInfo(a),
          GetGraphProperty(a), GetDataType(GetReadAddress(GetNormalInfo(a))), b);
      }
      // The error variable is null unless error notice is enabled; when it is, the variable is
      // compiled from ErrorAddress.
      dspPrm._error = (Var)(IsErrorNoticeEnabled(GetSettingInfo(a))
        ? CreateVar(GetErrorAddress(GetSettingInfo(a)), 
          GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
          GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
          GetQuinaryRef(GetServices(b)))
        : null);

      return dspPrm;
    }

    /// <summary>
    /// 大小
    /// </summary>
    /// <param name="a"><see cref="SingleSelectorModel"/></param>
    /// <param name="b"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static GraphicPosition BuildGraphicPosition(this object a, 
      object b)
    {
      // X, Y, width and height come from the display settings. The min and max values come from a
      // size limit computed for the model with the language configuration and text library
      // services. All values are copied as they are, with no clamping here.
      var position = (GraphicsPositionModel)GetPosition(GetDisplaySettings(a));
      var sizeLimit = (IComponentSizeLimt) CreateSizeLimit(a, 
        GetPositionSource(GetServices(b)),
        GetLimitSource(GetServices(b)));
      var result = new GraphicPosition();
      SetX(result, GetX(position));
      SetY(result, GetY(position));
      SetWidth(result, GetWidth(position));
      SetHeight(result, GetHeight(position));
      SetMinWidth(result, GetMinWidth(sizeLimit));
      SetMaxWidth(result, GetMaxWidth(sizeLimit));
      SetMinHeight(result, GetMinHeight(sizeLimit));
      SetMaxHeight(result, GetMaxHeight(sizeLimit));
      return result;
    }

    /// <summary>
    /// 菜单参数
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static MenuPrm BuildMenuPrm(this object a, object b)
    {
      // The model is cast once here, so an argument that is not a SingleSelectorModel throws at
      // once.
      var info = (SingleSelectorModel) a;
      var menuPrm = new MenuPrm();
      // The field at offset 0 (width 4) encodes the source type: 1 for all-numbers bit address, 3
      // for project database, 2 for sampling history, 4 for recipe group name. Alert/event time
      // also writes 2, plus 1 at bit 4 and a time format. Other sources leave the field at 0.
      if (GetDataSourceRootType(GetNormalInfo(info)) == DataSourceRootType.AllNumbersBitAddress)
      {
        Torvoto.BitHelper.SetBits(ref menuPrm._flag, 0, 4, 1);
      }
      if (GetDataSourceRootType(GetNormalInfo(info)) == DataSourceRootType.工程数据库)
      {
        Torvoto.BitHelper.SetBits(ref menuPrm._flag, 0, 4, 3);
      }
      if (GetDataSourceRootType(GetNormalInfo(info)) == DataSourceRootType.SamplingHistory)
      {
        Torvoto.BitHelper.SetBits(ref menuPrm._flag, 0, 4, 2);
      }
      if (GetDataSourceRootType(GetNormalInfo(info)) == DataSourceRootType.RecipeGroupName)
      {
        Torvoto.BitHelper.SetBits(ref menuPrm._flag, 0, 4, 4);
      }
      if (GetDataSourceRootType(GetNormalInfo(info)) == DataSourceRootType.AlertAndEventTime)
      {
        Torvoto.BitHelper.SetBits(ref menuPrm._flag, 0, 4, 2);
        Torvoto.BitHelper.SetBits(ref menuPrm._flag, 4, 3, 1);
        menuPrm._time = (TimeFmt)ToTimeFormatObject(GetNormalInfo(info));
      }

      // _iData holds the sample's build id only for a sampling-history source with a sample
      // selected; every other case starts at 0, and the recipe branch below may overwrite it.
      menuPrm._iData = (ushort)(GetDataSourceRootType(GetNormalInfo(info)) == DataSourceRootType.SamplingHistory &&
                                ((SingleSelectorNormalModel)GetNormalInfo(info)).SampleId.HasValue
        ? GetBuildId2(GetBuildSource(GetServices(b)),
          ((SingleSelectorNormalModel)GetNormalInfo(info)).SampleId.Value)
        : 0);
      // _res starts at 0 and is replaced by the character word count only for a project-database
      // source.
      menuPrm._res = 0;
      menuPrm._ft = (TFont)CreateFontModel(GetFontModel(GetSettingInfo(info)), b);

      // Alignment is ORed into the text parameter flag: left adds nothing, center sets 256 (bit 8)
      // and right sets 512 (bit 9). Any other alignment throws ArgumentOutOfRangeException, which
      // CreateMenu turns into a location error.
      var textPrm = new TxtPrm();
      switch (GetFontAlignment(GetFontInfo(GetSettingInfo(info))))
      {
        case FontAlignment.Left:
          textPrm._flag |= 0;
          break;
        case FontAlignment.Center:
          textPrm._flag |= 256;
          break;
        case FontAlignment.Right:
          textPrm._flag |= 512;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      menuPrm._prm = textPrm;

      // From here on, the source type is read from the setting info's CurrentDataSourceRootType,
      // not from the normal info used above.
      if (GetCurrentDataSourceRootType(GetSettingInfo(info)) == DataSourceRootType.工程数据库)
      {
        if (IsUnicode(GetCharAddressInfo(GetSettingInfo(info))))
        {
          // Bits 8, 9 and 10 of the menu flag copy the character address options: Unicode,
          // high/low exchange and GB high/low exchange.
          Torvoto.BitHelper.SetBitOn(ref menuPrm._flag, 8);
        }
        if (IsHighLowSwapped(GetCharAddressInfo(GetSettingInfo(info))))
        {
          Torvoto.BitHelper.SetBitOn(ref menuPrm._flag, 9);
        }
        if (IsGbHighLowSwapped(GetCharAddressInfo(GetSettingInfo(info))))
        {
          Torvoto.BitHelper.SetBitOn(ref menuPrm._flag, 10);
        }
        // The word count is cast to ushort. After the character register is compiled, the field at
        // bit 12 (width 4) of its flag is set to 0.
        menuPrm._res = (ushort) GetWordCount(GetCharAddressInfo(GetSettingInfo(info)));
        menuPrm._reg = (Var)CreateVar(
          GetAddressInfo(GetCharAddressInfo(GetSettingInfo(info))),
          GetPrimaryRef(GetServices(b)),
          GetSecondaryRef(GetServices(b)),
          GetTertiaryRef(GetServices(b)),
          GetQuaternaryRef(GetServices(b)),
          GetQuinaryRef(GetServices(b)));
        Torvoto.BitHelper.SetBits(ref menuPrm._reg._flag, 12, 4, 0);
        // The count variable is compiled from the project data info with a fixed UInt16 data type,
        // and the refresh address becomes the update variable.
        menuPrm._num = (Var)CreateVarFromProject(GetProjectDataInfo(
          GetSettingInfo(info)), DataType.UInt16,
          GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
          GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
          GetQuinaryRef(GetServices(b)));
        menuPrm._update = (Var)CreateVar(GetRefreshAddress(GetSettingInfo(info)),
          GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
          GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
          GetQuinaryRef(GetServices(b)));
      }

      // Every source other than recipe group name is finished here.
      if (GetCurrentDataSourceRootType(GetSettingInfo(info)) != DataSourceRootType.RecipeGroupName)
      {
        return menuPrm;
      }

      // With an entered address the recipe is chosen through a register: _reg comes from
      // DataSourceAddress and _iData is reset to 0, so no fixed formula position is used.
      if (IsEnterAddressUsed(GetNormalInfo(info)))
      {
        menuPrm._reg = (Var)CreateVar(
          GetDataSourceAddress(GetNormalInfo(info)),
          GetPrimaryRef(GetServices(b)), GetSecondaryRef(GetServices(b)),
          GetTertiaryRef(GetServices(b)), GetQuaternaryRef(GetServices(b)),
          GetQuinaryRef(GetServices(b)));
        menuPrm._iData = 0;
        return menuPrm;
      }

      GetFormulaIdOf(GetOperationSource(GetServices(b)), GetRecipeId(GetNormalInfo(info)));
      // The formula list comes only from a FormulaCatalogService. If the project settings service
      // is another type, the whole menu parameter is null, and CreateMenu then leaves bit 6 clear.
      var formulaCatalog = GetOperationSource(GetServices(b)) as FormulaCatalogService;
      if (formulaCatalog == null)
      {
        return null;
      }

      // Formulas are ordered by Index so the stored position follows that order. A missing
      // dictionary or value collection leaves formulas null, and the parameters are returned
      // unchanged.
      List<FormulaModel> formulas = null;
      if (formulaCatalog.FormulasById != null && formulaCatalog.FormulasById.Values != null)
      {
        formulas = formulaCatalog.FormulasById.Values.OrderBy(formula => formula.Index).ToList();
      }
      if (formulas == null)
      {
        return menuPrm;
      }

      // _iData becomes the one-based position of the recipe in the Index-sorted list, or 0 when
      // the recipe id is absent, because FindIndex returns -1. Example: Index values 5, 1, 3 sort
      // to 1, 3, 5; if the recipe is the one with Index 5, FindIndex gives 2 and _iData becomes 3.
      menuPrm._reg = null;
      menuPrm._iData = ToUShort(
        formulas.FindIndex(formula => formula.Id == GetRecipeId(GetNormalInfo(info))) + 1);

      return menuPrm;
    }

    /// <summary>
    /// Looks up this component's operation records by its UniqueId string in the container's
    /// RecordComponents map and applies them. The first record decides whether recording is on and
    /// whether changes are tracked (out c). Each record adds a localized label to a fresh operation
    /// message and, when it yields items, an entry to the table f.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void CollectOperationRecords(
      this object a, object b, out bool c, out TObjOffsTab f)
    {
      // Both outputs are set first, so an early return or a caught exception still leaves false
      // and an empty table.
      c = false;
      f = new TObjOffsTab();
      // With no map, or no entry for this component, nothing is recorded and the control settings
      // are left as they are.
      if (((HmiServiceContainer)GetServices(b)).RecordComponents() == null ||
          !((HmiServiceContainer)GetServices(b)).RecordComponents().ContainsKey(GetUniqueId(a).ToString()))
      {
        return;
      }
      // Any exception below is logged through the context logger and swallowed, including a
      // non-numeric LanguageSN rejected by int.Parse. c, f and the control settings keep whatever
      // was written before the failure.
      try
      {
        var records = ((HmiServiceContainer)GetServices(b)).RecordComponents()[
          GetUniqueId(a).ToString()];
        if (records != null && GetRecordCount(records) > 0)
        {
          // Only the first record's Enable, IsRecordChanges, WindowId and ComponentId are used;
          // later records contribute just their description and language.
          var firstRecord = records[0];
          SetRecordOperation(
            GetControlSettings(a), IsRecordEnabled(firstRecord));
          if (IsRecordOperationOn(GetControlSettings(a)))
          {
            if (IsRecordChangeTracked(firstRecord))
            {
              c = true;
            }
            // The operation message is replaced by a new label-type title with an empty content
            // list, so a message configured on the component is discarded whenever recording is
            // on.
            var controlSettings = GetControlSettings(a);
            var operationMessage = new TitleSettingModel();
            SetTitleType(operationMessage, TitleSettingType.Label);
            operationMessage.TitleSettingContentInfos = new List<TitleSettingContentModel>();
            SetOperationMessage(controlSettings, operationMessage);
            var label = string.Empty;
            foreach (var record in records)
            {
              label = (string)GetDescription(record);
              // An absent or empty LanguageSN falls back to language 1; otherwise it is parsed as
              // an integer. Example: "2" gives 2, and "" gives 1.
              int languageSN = GetLanguageSN(record) == null ||
                               StringEquals(string.Empty, GetLanguageSN(record))
                ? 1
                : ParseInt(GetLanguageSN(record));
              EvtDatInf recordInfo;
              // Turns the record's description into a label for that language and an event data
              // entry; the change-tracking flag c is passed in.
              PlaceholderResolver.BuildOperationRecords(c, b,
                GetDescription(record),
                GetWindowId(firstRecord),
                GetRecordComponentId(firstRecord),
                languageSN,
                out recordInfo,
                out label);
              // A record whose event data has no items adds nothing to f, but it still adds a
              // label below.
              if (GetEvtItemCount(recordInfo._dats.References) > 0)
              {
                f.References.Add(recordInfo);
              }

              // Reads back the message set above, so labels build up in record order, one per
              // record, each with a default font.
              var contents = ((TitleSettingModel)GetOperationMessage(GetControlSettings(a))).TitleSettingContentInfos;
              var content = new TitleSettingContentModel();
              SetLanguageSN(
                content, GetLanguageSN(record) == null ||
                         StringEquals(string.Empty, GetLanguageSN(record))
                  ? 1
                  : ParseInt(GetLanguageSN(record)));
              SetLabelContent(content, label);
              SetFontInfo(content, CreateDefaultFont());
              contents.Add(content);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // The exception message and the exception are logged, and the button build continues with
        // the partial results.
        LogError(GetLogger(b), GetExceptionMessage(ex), ex);
      }
    }

    /// <summary>
    /// Packs a date format from a normal info model. The date order code goes into the low flag
    /// bits (1 for YYMMDD, 2 for MMDDYY, 3 for DDMMYY), bit 8 marks a four-digit year, and the
    /// separator is stored as a character code. An unknown order or separator throws
    /// InvalidOperationException with the value's name.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TimeFmt CreateTimeFormat(this object a)
    {
      var timeFormat = new TimeFmt();
      switch (GetDateFormat(a))
      {
        case DateFormat.YYMMDD:
          timeFormat._flag |= 1u;
          break;
        case DateFormat.MMDDYY:
          timeFormat._flag |= 2u;
          break;
        case DateFormat.DDMMYY:
          timeFormat._flag |= 3u;
          break;
        default:
          throw new InvalidOperationException((string)ConcatMessage("日期格式类型异常:", GetDateFormat(a).ToString()));
      }

      if (IsFourDigitYearDisplayed(a))
      {
        Torvoto.BitHelper.SetBit(ref timeFormat._flag, 8, 1u);
      }

      // The separator codes are ASCII: 47 is '/', 45 is '-' and 46 is '.'. Example: DDMMYY with a
      // four-digit year and a dot gives _flag 3 with bit 8 set (259) and _sepChar 46.
      switch (GetDateSeparator(a))
      {
        case DateSeparator.Slash:
          timeFormat._sepChar = 47;
          break;
        case DateSeparator.Line:
          timeFormat._sepChar = 45;
          break;
        case DateSeparator.Dot:
          timeFormat._sepChar = 46;
          break;
        default:
          throw new InvalidOperationException((string)ConcatMessage("分隔符类型异常:", GetDateSeparator(a).ToString()));
      }

      timeFormat._res = 0;
      return timeFormat;
    }

    /// <summary>
    /// The wrappers from here down take and return object and cast inside, so CreateMenu and the
    /// builders pass model parts and services around untyped.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToButtonObject(object a, object b, Vector c)
    {
      return BuildButton(a, b, c);
    }

    /// <summary>
    /// GetStateFlags forwards to ComputeMenuFlags; CreateMenu stores the result as the menu flag
    /// word.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint GetStateFlags(object a)
    {
      return ComputeMenuFlags(a);
    }

    /// <summary>
    /// The getters expect a specific part of the model. NormalInfo is read as a
    /// SingleSelectorNormalModel, SettingInfo as a SingleSelectorSettingModel and
    /// ControlSettingsProperty as a ControlSettingsPropertyModel, and callers pass those parts
    /// rather than the whole model.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNormalInfo(object a)
    {
      return ((SingleSelectorModel)a).NormalInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetScrollBarWidth(object a)
    {
      return ((SingleSelectorNormalModel)a).ScrollBarWidth;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSettingInfo(object a)
    {
      return ((SingleSelectorModel)a).SettingInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static StateAttribType GetStateAttribType(object a)
    {
      return ((SingleSelectorNormalModel)a).StateAttribType;
    }

    /// <summary>
    /// The three style getters differ only in which SelectorStyleBuilder factory they call; each
    /// takes the setting info, the state attribute type and the context.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBrush(object a, StateAttribType b, object c)
    {
      return SelectorStyleBuilder.CreateSelectedBrush(a, b, c);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBackBrush(
      object a, StateAttribType b, object c)
    {
      return SelectorStyleBuilder.CreateBackBrush(
        a, b, c);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetFramePen(
      object a, StateAttribType b, object c)
    {
      return SelectorStyleBuilder.CreateBorderPen(
        a, b, c);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static DataSourceRootType GetDataSourceRootType(object a)
    {
      return ((SingleSelectorNormalModel)a).DataSourceRootType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAuthorizedReadWriteAddress(object a)
    {
      return ((SingleSelectorNormalModel)a).AuthorizedReadWriteAddress;
    }

    /// <summary>
    /// Here b is an IBuildContext; the five reference helpers below cast its Services to
    /// HmiServiceContainer.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetServices(object a)
    {
      return ((IBuildContext)a).Services;
    }

    /// <summary>
    /// Every call in this class passes the five references in the same order: register table, HMI
    /// project, address label, device tag library, session cache.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPrimaryRef(object a)
    {
      return ((HmiServiceContainer)a).RegisterTableService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSecondaryRef(object a)
    {
      return ((HmiServiceContainer)a).HmiProjectService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTertiaryRef(object a)
    {
      return ((HmiServiceContainer)a).AddressLabelService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQuaternaryRef(object a)
    {
      return ((HmiServiceContainer)a).DeviceTagLibraryService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetQuinaryRef(object a)
    {
      return ((HmiServiceContainer)a).SessionCache();
    }

    /// <summary>
    /// Compiles any address model into a register variable through
    /// RegisterCompiler.BuildAddressValue with the five references.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateVar(
      object a, object b, object c, object f, object g, object i)
    {
      return RegisterCompiler.BuildAddressValue(
        a, b, c, f, g, i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetReadAddress(object a)
    {
      return ((SingleSelectorNormalModel)a).ReadAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsReadWriteDifferent(object a)
    {
      return ((SingleSelectorNormalModel)a).IsReadAndWriteAddressDifferent;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWriteAddress(object a)
    {
      return ((SingleSelectorNormalModel)a).WriteAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsEnableControlUsed(object a)
    {
      return ((SingleSelectorSettingModel)a).IsUseEnableControlAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetEnableControlAddress(object a)
    {
      return ((SingleSelectorSettingModel)a).EnableControlAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToMenuPrmObject(object a, object b)
    {
      return BuildMenuPrm(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsWriteControlEnabled(object a)
    {
      return ((SingleSelectorNormalModel)a).IsWriteControlEnable;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWriteControlAddress(object a)
    {
      return ((SingleSelectorNormalModel)a).WriteControlAddress;
    }

    /// <summary>
    /// The component's location frame is read only when CreateMenu builds its error.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetComponentLocation(object a)
    {
      return ((ComponentBaseModel)a).GetLocationFrame();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetLocationFrame(object a, object b)
    {
      ((LocationFrames)a).ComponentLocationFrame = (ComponentLocationFrame)b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetTabItemLocation(object a, object b)
    {
      ((LocationFrames)a).TabItemLocationFrame = (TabItemLocationFrame)b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsScrollBarUsed(object a)
    {
      return ((SingleSelectorNormalModel)a).IsUseScrollBar;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsTouchGestureUsed(object a)
    {
      return ((SingleSelectorNormalModel)a).IsUseTouchGesture;
    }

    /// <summary>
    /// Joins the message prefix and the name of the unexpected value for the
    /// InvalidOperationException texts.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatMessage(object a, object b)
    {
      return string.Concat((string)a, (string)b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static PopupType GetPopupType(object a)
    {
      return ((SingleSelectorSettingModel)a).PopupType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetRowLineSpace(object a)
    {
      return ((SingleSelectorSettingModel)a).RowLineSpace;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetControlSettings(object a)
    {
      return ((SingleSelectorModel)a).ControlSettingsProperty;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static ControlSettingsEnableType GetEnableType(object a)
    {
      return ((ControlSettingsPropertyModel)a).EnableType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsHiddenWhenNotMatch(object a)
    {
      return ((ControlSettingsPropertyModel)a).IsHideWhenNotMatch;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsDirtyMarkShown(object a)
    {
      return ((ControlSettingsPropertyModel)a).IsShowDirtyMark;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCommunicationSettings(object a)
    {
      return ((SingleSelectorModel)a).CommunicationSettings;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static VisibilityType GetVisibilityType(object a)
    {
      return ((CommunicationSettingModel)a).VisibilityType;
    }

    /// <summary>
    /// ToGraphicPositionObject, ReadKeyIdValue and ToDspPrmObject only forward to the private
    /// builders that BuildButton uses.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToGraphicPositionObject(object a, object b)
    {
      return BuildGraphicPosition(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ReadKeyIdValue(object a, object b)
    {
      return ComputeKeyId(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToDspPrmObject(
      object a, object b, Size c)
    {
      return BuildDspPrm(a, b, c);
    }

    /// <summary>
    /// The configuration store is cast to IConfigRules to read the extended property configuration
    /// that can disable operation recording for the whole project.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSourceObject(object a)
    {
      return ((HmiServiceContainer)a).ConfigurationStore();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetExtendedProperty(object a)
    {
      return ((IConfigRules)a).ExtendedPropertyConfig;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsOperationRecordDisabled(object a)
    {
      return ((ExtendedPropertyModel)a).IsOperationRecordDisable;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetRecordOperation(object a, bool b)
    {
      ((ControlSettingsPropertyModel)a).IsRecordOperation = b;
    }

    /// <summary>
    /// The component id selects the widget name for the operation parameters.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetComponentId(object a)
    {
      return ((ComponentBaseModel)a).ComponentId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWidgetName(int componentId)
    {
      return OperationRecordInfoUtil.GetSingleSelectorInfoWidgeName(componentId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAddressName2(object a)
    {
      return ((SingleSelectorModel)a).GetAddressName();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetActionName(DataSourceRootType dataSourceRootType)
    {
      return OperationRecordInfoUtil.GetSingleSelectorInfoActionName(dataSourceRootType);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetInfoName(DataSourceRootType dataSourceRootType)
    {
      return OperationRecordInfoUtil.GetSingleSelectorInfoInfoName(dataSourceRootType);
    }

    /// <summary>
    /// The notify field is used as an object array with at least two slots: BuildButton writes the
    /// before-operation group at 0 and the after-operation group at 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNotifyList(object a)
    {
      return ((TCmpButton)a)._notify;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetOperationValue(object a, object b)
    {
      return ControlSettingsBuilder.BuildBeforeOperGroup(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetOperationResult(object a, object b)
    {
      return ControlSettingsBuilder.BuildAfterOperGroup(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateCondCtrl(
      object a, object b, object c, object f, object g, object i)
    {
      return ControlSettingsBuilder.BuildCondCtrl(
        a, b, c, f, g, i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDisplaySettings(object a)
    {
      return ((SingleSelectorModel)a).DisplaySettings;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDisplayConditionSettings(object a)
    {
      return ((DisplaySettingsWithConditionModel)a).Settings;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateDisplayCondCtrl(
      object a, object b, object c, object f, object g, object i)
    {
      // The display condition settings are cast to DisplaySettingsWithoutPositionData, so
      // DisplaySettingsWithConditionModel.Settings must hold that type.
      return ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a, b, c, f, g, i);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateCommCondCtrl(
      object a, object b, object c, object f, object g, object i)
    {
      return ConditionControlHelper.CreateVisibilityCondition(
        (CommunicationSettingModel)a, b, c, f, g, i);
    }

    /// <summary>
    /// Counts the EvtDatInf entries in the reference table that CollectOperationRecords fills.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetCount(object a)
    {
      return ((ICollection<EvtDatInf>)a).Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsKeyboardUsed(object a)
    {
      return ((ControlSettingsPropertyModel)a).IsUseKeyboard;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetKeyId(object a)
    {
      return ((ControlSettingsPropertyModel)a).KeyId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ComputeKeyValue(object a, object b)
    {
      return SwitchChangeExtensions.ConvertKeyToId(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint GetFlagsValue(object a)
    {
      return SelectorStyleBuilder.ComputeErrorFlags(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetGraphProperty(object a)
    {
      return ((SingleSelectorModel)a).GraphProperty;
    }

    /// <summary>
    /// Returns the macro manager, which ComputeGraphSize casts to IUsedGraphService.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetParamSource(object a)
    {
      return ((HmiServiceContainer) a).MacroManager();
    }

    /// <summary>
    /// Resolves the graph build id for the graph property at the given size.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint ComputeGraphSize(object a, Size b, object c)
    {
      return GraphShadowExtensions.ResolveBuildId((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)a, b, (App.GraphLibrary.Contracts.IUsedGraphService)c);
    }

    /// <summary>
    /// The read address is cast to AddressModel, so it must be set when the source is a variable
    /// address.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static DataType GetDataType(object a)
    {
      return ((AddressModel)a).DataType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateStateItem(
      object a, object b, DataType c, object f)
    {
      return SelectorStyleBuilder.BuildStateItemOffsets(
        a, b, c, f);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsErrorNoticeEnabled(object a)
    {
      return ((SingleSelectorSettingModel)a).IsErrorNotice;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetErrorAddress(object a)
    {
      return ((SingleSelectorSettingModel)a).ErrorAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPosition(object a)
    {
      return ((DisplaySettingsWithConditionModel)a).Position;
    }

    /// <summary>
    /// GetPositionSource returns the language configuration service and GetLimitSource the text
    /// library service; both go to ComponentSizeLimtFactory as read-only services.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetPositionSource(object a)
    {
      return ((HmiServiceContainer)a).LanguageService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLimitSource(object a)
    {
      return ((HmiServiceContainer)a).TextLibraryService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateSizeLimit(
      object a, object b, object c)
    {
      return ComponentSizeLimtFactory.CreateForSingleSelector(
        (SingleSelectorModel) a,
        (IReadonlyLanguageConfigService) b,
        (IReadonlyTextLibraryService) c);
    }

    /// <summary>
    /// The Get* helpers read the stored position model and the Set* helpers write the build-side
    /// GraphicPosition.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetX(object a)
    {
      return ((GraphicsPositionBaseModel)a).X;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetX(object a, double b)
    {
      ((GraphicPosition)a).X = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetY(object a)
    {
      return ((GraphicsPositionBaseModel)a).Y;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetY(object a, double b)
    {
      ((GraphicPosition)a).Y = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetWidth(object a)
    {
      return ((GraphicsPositionBaseModel)a).Width;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetWidth(object a, double b)
    {
      ((GraphicPosition)a).Width = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetHeight(object a)
    {
      return ((GraphicsPositionBaseModel)a).Height;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetHeight(object a, double b)
    {
      ((GraphicPosition)a).Height = b;
    }

    /// <summary>
    /// The min/max getters read the IComponentSizeLimt computed for the model, not the stored
    /// position.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetMinWidth(object a)
    {
      return ((IComponentSizeLimt)a).MinWidth;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetMinWidth(object a, double b)
    {
      ((GraphicPosition)a).MinWidth = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetMaxWidth(object a)
    {
      return ((IComponentSizeLimt)a).MaxWidth;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetMaxWidth(object a, double b)
    {
      ((GraphicPosition)a).MaxWidth = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetMinHeight(object a)
    {
      return ((IComponentSizeLimt)a).MinHeight;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetMinHeight(object a, double b)
    {
      ((GraphicPosition)a).MinHeight = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static double GetMaxHeight(object a)
    {
      return ((IComponentSizeLimt)a).MaxHeight;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetMaxHeight(object a, double b)
    {
      ((GraphicPosition)a).MaxHeight = b;
    }

    /// <summary>
    /// Receives the normal info, not the whole model, because CreateTimeFormat's getters cast to
    /// SingleSelectorNormalModel.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToTimeFormatObject(object a)
    {
      return CreateTimeFormat(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBuildSource(object a)
    {
      return ((HmiServiceContainer)a).DataSampleService();
    }

    /// <summary>
    /// The data sample service maps a sample Guid to a numeric build id, which BuildMenuPrm stores
    /// as ushort.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint GetBuildId2(object a, Guid b)
    {
      return ((IDataSampleService)a).GetBuildId(b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetFontModel(object a)
    {
      return ((SingleSelectorSettingModel)a).FontModel;
    }

    /// <summary>
    /// Builds the TFont from the setting info's font model, with the context passed through.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateFontModel(object a, object b)
    {
      return FontMapper.BuildTFont(a, b);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetFontInfo(object a)
    {
      return ((SingleSelectorSettingModel)a).FontInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static FontAlignment GetFontAlignment(object a)
    {
      return ((IFontModel)a).Alignment;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static DataSourceRootType GetCurrentDataSourceRootType(object a)
    {
      return ((SingleSelectorSettingModel)a).CurrentDataSourceRootType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCharAddressInfo(object a)
    {
      return ((SingleSelectorSettingModel)a).CharAddressInfo;
    }

    /// <summary>
    /// These four character address getters feed the project-database branch of BuildMenuPrm.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsUnicode(object a)
    {
      return ((CharAddressModel)a).IsUnicode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsHighLowSwapped(object a)
    {
      return ((CharAddressModel)a).IsHighLowExchange;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsGbHighLowSwapped(object a)
    {
      return ((CharAddressModel)a).IsGbHighLowExchange;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetWordCount(object a)
    {
      return ((CharAddressModel)a).WordCount;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAddressInfo(object a)
    {
      return ((CharAddressModel)a).AddressInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetProjectDataInfo(object a)
    {
      return ((SingleSelectorSettingModel)a).ProjectDataInfo;
    }

    /// <summary>
    /// Unlike CreateVar, this takes an explicit data type; BuildMenuPrm fixes it to UInt16 for the
    /// count variable.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateVarFromProject(object a,
      DataType b, object c, object f, object g, object i, object o)
    {
      return DataValueConverter.ToVariable(
        a, b, c, f, g, i, o);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRefreshAddress(object a)
    {
      return ((SingleSelectorSettingModel)a).RefreshAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsEnterAddressUsed(object a)
    {
      return ((SingleSelectorNormalModel)a).IsEnterAddress;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDataSourceAddress(object a)
    {
      return ((SingleSelectorNormalModel)a).DataSourceAddress;
    }

    /// <summary>
    /// RecipeId is a Guid compared with FormulaModel.Id when the formula position is looked up.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Guid GetRecipeId(object a)
    {
      return ((SingleSelectorNormalModel)a).RecipeId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetOperationSource(object a)
    {
      return ((HmiServiceContainer)a).ProjectSettingsService();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static uint GetFormulaIdOf(object a, Guid b)
    {
      return ((IFormulaRegistry)a).GetFormulaId(b);
    }

    /// <summary>
    /// Convert.ToUInt16 throws OverflowException for negative values or values above 65535 instead
    /// of wrapping.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static ushort ToUShort(int a)
    {
      return System.Convert.ToUInt16(a);
    }

    /// <summary>
    /// The string form of UniqueId is the key into RecordComponents.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Guid GetUniqueId(object a)
    {
      return ((GraphicBaseModel)a).UniqueId;
    }

    /// <summary>
    /// The records value must be a List&lt;RecordComponentInfo&gt;; another collection type throws
    /// on the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetRecordCount(object a)
    {
      return ((List<RecordComponentInfo>)a).Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsRecordEnabled(object a)
    {
      return ((RecordComponentInfo)a).Enable;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsRecordOperationOn(object a)
    {
      return ((ControlSettingsPropertyModel)a).IsRecordOperation;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsRecordChangeTracked(object a)
    {
      return ((RecordComponentInfo)a).IsRecordChanges;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetTitleType(object a, TitleSettingType b)
    {
      ((TitleSettingModel)a).Type = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetOperationMessage(object a, object b)
    {
      ((ControlSettingsPropertyModel)a).OperationMsg = (TitleSettingModel)b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDescription(object a)
    {
      return ((RecordComponentInfo)a).Description;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLanguageSN(object a)
    {
      return ((RecordComponentInfo)a).LanguageSN;
    }

    /// <summary>
    /// Calls Equals on the first argument, which is string.Empty at every call site; a null
    /// LanguageSN is ruled out by the check before it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool StringEquals(object a, object b)
    {
      return ((string)a).Equals((string)b);
    }

    /// <summary>
    /// int.Parse throws FormatException for non-numeric text and OverflowException outside the int
    /// range; in CollectOperationRecords both are caught and logged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int ParseInt(object a)
    {
      return int.Parse((string)a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWindowId(object a)
    {
      return ((RecordComponentInfo)a).WindowId;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRecordComponentId(object a)
    {
      return ((RecordComponentInfo)a).ComponentId;
    }

    /// <summary>
    /// Counts the items in one event data entry; entries with zero items are left out of the
    /// reference table.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetEvtItemCount(object a)
    {
      return ((ICollection<EvtDatItm>)a).Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetOperationMessage(object a)
    {
      return ((ControlSettingsPropertyModel)a).OperationMsg;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetLanguageSN(object a, int b)
    {
      ((TitleSettingContentModel)a).LanguageSN = b;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetLabelContent(object a, object b)
    {
      ((TitleSettingContentModel)a).LabelContent = (string)b;
    }

    /// <summary>
    /// Each label content gets its own font from FontModel.Default.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateDefaultFont()
    {
      return FontModel.Default();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetFontInfo(object a, object b)
    {
      ((TitleSettingContentModel)a).FontInfo = (FontModel)b;
    }

    /// <summary>
    /// The logger comes from the build context itself, not from the service container.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetLogger(object a)
    {
      return ((IBuildContext)a).Logger();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetExceptionMessage(object a)
    {
      return ((Exception)a).Message;
    }

    /// <summary>
    /// Passes the message and the exception to ILoggingService.Error.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void LogError(object a, object b, object c)
    {
      ((ILoggingService)a).Error(b, (Exception)c);
    }

    /// <summary>
    /// The date getters read the normal info; within this class they are reached only for
    /// alert/event time sources.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static DateFormat GetDateFormat(object a)
    {
      return ((SingleSelectorNormalModel)a).DateFormat;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsFourDigitYearDisplayed(object a)
    {
      return ((SingleSelectorNormalModel)a).DisplayFourDigitYear;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static DateSeparator GetDateSeparator(
      object a)
    {
      return ((SingleSelectorNormalModel)a).DateSeparator;
    }
  }
}
