/*
 * Converts a single-selector component's design-time model into the runtime menu structure and its
 * embedded button record. BuildMenu is the entry point. It first builds the button (layout
 * rectangle, key, display parameters, operation recording and condition controls), then packs the
 * list or drop-down options into a flag word. Next it resolves the read, write, enable and trigger
 * variables through GetVar and attaches menu parameters that describe the data source. Every
 * helper casts the untyped _this to the selector model and param to a BuildContext, whose
 * StudioServiceContainer supplies each address, id and font lookup. Building the button can also
 * rewrite the component's control settings, so the model is changed by the build.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BuildContexts;
using BuildErrors;
using BuildIdProviders;
using ConditionControlBuild;
using ConditionEvaluation;
using ControlSettingMapping;
using DataItemResolution;
using DataValueConversion;
using DeviceHosting;
using Torvoto;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.TextLibrary;
using FontRecords;
using FormulaResolution;
using ModelHosting;
using RecipeRuntime;
using RectHelpers;
using SingleSelectorRendering;
using SwitchChangeBuilders;
using SwitchShadowBuilding;
using VariableFactories;
#endregion
namespace SingleSelectorBuilding
{
    /// <summary>
    /// Extension-style helpers on object. Callers must pass a SingleSelectorModel as _this (a
    /// SingleSelectorNormalModel for BuildTimeFormat) and a BuildContext as param, or the casts
    /// throw.
    /// </summary>
    internal static class SingleSelectorBuilder
    {
        /// <summary>
        /// Assembles the complete menu record. The button is built first because it fills in the
        /// component's operation-record settings. Any exception raised anywhere inside is replaced
        /// by a located build error.
        /// </summary>
        public static TCmpMenu BuildMenu(
            this object _this,
            object param,
            Vector actualPosition)
        {
            try
            {
                var cmpMenu = new TCmpMenu();
                cmpMenu._button = BuildButton(_this, param, actualPosition);
                // The flag word is computed here and may gain bit 6 again further down once the
                // menu parameters exist.
                cmpMenu._menuFlg = GetMenuFlags(_this);

                var info = ((SingleSelectorModel)_this).NormalInfo;
                var tPrm = ((SingleSelectorModel)_this).SettingInfo;
                var services = (StudioServiceContainer)((BuildContext)param).Services;

                // The model's scroll bar width is cast straight to uint, so a negative value would
                // wrap instead of failing.
                cmpMenu._brwsWd = (uint)info.ScrollBarWidth;
                cmpMenu._selBrh = SingleSelectorRenderHelpers.GetSelectedBrush(tPrm, info.StateAttribType, param);
                cmpMenu._bakBrh = SingleSelectorRenderHelpers.GetBackColorBrush(tPrm, info.StateAttribType, param);
                cmpMenu._frmPen = SingleSelectorRenderHelpers.GetBorderPen(tPrm, info.StateAttribType, param);

                // The character-address source reads and writes through the same authorized
                // address. Each field is resolved by its own GetVar call.
                if (info.DataSourceRootType == DataSourceRootType.EnterCharAddress)
                {
                    cmpMenu._read = GetVar(info.AuthorizedReadWriteAddress, services);
                    cmpMenu._write = GetVar(info.AuthorizedReadWriteAddress, services);
                }
                else if (info.DataSourceRootType == DataSourceRootType.Formula)
                {
                    // A formula source has no read or write variable here; the formula is
                    // described instead by the menu parameters built below.
                    cmpMenu._read = null;
                    cmpMenu._write = null;
                }
                else
                {
                    cmpMenu._read = GetVar(info.ReadAddress, services);
                    // For every other source, the write variable comes from the read address
                    // unless the model marks the two addresses as different.
                    cmpMenu._write = info.IsReadAndWriteAddressDifferent
                        ? GetVar(info.WriteAddress, services)
                        : GetVar(info.ReadAddress, services);
                }

                // The enable and trigger variables stay null when their options are off, which the
                // runtime record takes as "not used".
                cmpMenu._enbCtrl = tPrm.IsUseEnableControlAddress
                    ? GetVar(tPrm.EnableControlAddress, services)
                    : null;

                cmpMenu._prm = GetMenuParams(_this, param);

                cmpMenu._trigRun = info.IsWriteControlEnable
                    ? GetVar(info.WriteControlAddress, services)
                    : null;

                // GetMenuParams returns null only when the device tag service is not a
                // DeviceTagService in the formula branch. Whenever parameters exist, bit 6 is set,
                // on top of any source-type rule in GetMenuFlags.
                if (cmpMenu._prm != null)
                {
                    BitHelper.SetBitOn(ref cmpMenu._menuFlg, 6);
                }

                return cmpMenu;
            }
            catch (Exception)
            {
                // The original exception is dropped. The new one carries the component's location
                // frame and points at the normal-info settings tab so the error can be traced to
                // the designer.
                var exception = new LocatedBuildException();
                exception.SetLocationFrame(((ComponentBaseModel)_this).GetLocationFrame());
                exception.SetTabLocationFrame(SingleSelectorLocationTable.NormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Packs the menu options into one 32-bit word. Bit 4 is scroll bar, bit 5 touch gesture,
        /// bit 6 for four data source types, and bit 7 write control. A 3-bit field at bit 12 holds
        /// list (0) or drop-down (1), a 2-bit field at bit 16 holds the popup direction, and bits
        /// 24 to 31 hold the row line space. Example: scroll bar, drop-down, Above and a row space
        /// of 4 give 0x10 + 0x1000 + 0x10000 + 0x04000000 = 0x04011010.
        /// </summary>
        private static uint GetMenuFlags(this object _this)
        {
            var info = ((SingleSelectorModel)_this).NormalInfo;
            var tPrm = ((SingleSelectorModel)_this).SettingInfo;
            uint menuFlag = 0;

            if (info.IsUseScrollBar)
            {
                BitHelper.SetBitOn(ref menuFlag, 4);
            }

            if (info.IsUseTouchGesture)
            {
                BitHelper.SetBitOn(ref menuFlag, 5);
            }

            // Text library and formula sources leave bit 6 clear at this step.
            if (info.DataSourceRootType == DataSourceRootType.EnterCharAddress ||
                info.DataSourceRootType == DataSourceRootType.AddressInfo ||
                info.DataSourceRootType == DataSourceRootType.SampleEvent ||
                info.DataSourceRootType == DataSourceRootType.TimeFormat)
            {
                BitHelper.SetBitOn(ref menuFlag, 6);
            }

            if (info.IsWriteControlEnable)
            {
                BitHelper.SetBitOn(ref menuFlag, 7);
            }

            // Only list and drop-down styles are supported; any other style stops the build with
            // an exception.
            switch (info.StateAttribType)
            {
                case StateAttribType.List:
                    BitHelper.SetBits(ref menuFlag, 12, 3, 0);
                    break;
                case StateAttribType.DropDown:
                    BitHelper.SetBits(ref menuFlag, 12, 3, 1);
                    break;
                default:
                    throw new InvalidOperationException("未知的操作类型StateAttribType:" + info.StateAttribType);
            }

            // The popup direction is written only for drop-downs, so list menus keep bits 16 to 17
            // at zero.
            if (info.StateAttribType == StateAttribType.DropDown)
            {
                switch (tPrm.PopupType)
                {
                    case PopupType.Below:
                        BitHelper.SetBits(ref menuFlag, 16, 2, 0);
                        break;
                    case PopupType.Above:
                        BitHelper.SetBits(ref menuFlag, 16, 2, 1);
                        break;
                    default:
                        throw new InvalidOperationException("未知的PopupType类型:" + tPrm.PopupType);
                }
            }

            BitHelper.SetBits(ref menuFlag, 24, 8, tPrm.RowLineSpace);
            return menuFlag;
        }

        /// <summary>
        /// Builds the clickable button part. It sets the visibility flags, the layout rectangle,
        /// the key code and the display parameters, then the operation parameters and the three
        /// condition controls. Recording flags are added last because they patch the already built
        /// operation parameters.
        /// </summary>
        private static TCmpButton BuildButton(
            this object _this,
            object param,
            Vector actualPosition)
        {
            var cmpButton = new TCmpButton();
            var component = (SingleSelectorModel)_this;
            var info = component.NormalInfo;
            var controlSettings = component.ControlSettingsProperty;
            var services = (StudioServiceContainer)((BuildContext)param).Services;

            // A 3-bit field at bit 8 selects how an unmet enable condition is shown. Hide writes 2
            // and dirty mark writes 1. The dirty-mark call runs second, so when both options are
            // on, its value is the one written last.
            if (controlSettings.EnableType == ControlSettingsEnableType.Conditional)
            {
                if (controlSettings.IsHideWhenNotMatch)
                {
                    BitHelper.SetBits(ref cmpButton._flag, 8, 3, 2);
                }

                if (controlSettings.IsShowDirtyMark)
                {
                    BitHelper.SetBits(ref cmpButton._flag, 8, 3, 1);
                }
            }

            // Bit 15 marks a component that communication settings hide.
            if (component.CommunicationSettings.VisibilityType == VisibilityType.Hide)
            {
                BitHelper.SetBitOn(ref cmpButton._flag, 15);
            }

            // The design position with its min and max limits gives both the arranged rectangle,
            // offset by actualPosition, and the size passed on for graphic id resolution.
            var objPosition = GetGraphicPosition(_this, param);
            cmpButton._rt = LayoutExtensions.GetArrangeRect(objPosition, actualPosition);
            cmpButton._keyId = GetKeyId(_this, param);
            cmpButton._dspPrm = GetDisplayParams(_this, param, LayoutExtensions.GetConstrainedSize(objPosition));

            bool isRecordOperation = false;
            TObjOffsTab dataTab = new TObjOffsTab();
            // This must run before BuildOperPrm. That call reads IsRecordOperation and the
            // operation message that LoadRecordOperation writes into controlSettings. A
            // project-wide disable switches recording off on the model itself.
            var extendedProperty = (ExtendedPropertyModel)((ModelHolder)services.GetProjectSettings()).Model;
            if (extendedProperty.IsOperationRecordDisable)
            {
                controlSettings.IsRecordOperation = false;
            }
            else
            {
                LoadRecordOperation(_this, param, out isRecordOperation, out dataTab);
            }

            cmpButton._operPrm = ControlSettingMapper.BuildOperPrm(
                controlSettings,
                param,
                OperationRecordInfoUtil.GetSingleSelectorInfoWidgeName(component.ComponentId),
                component.GetAddressName(),
                OperationRecordInfoUtil.GetSingleSelectorInfoActionName(info.DataSourceRootType),
                OperationRecordInfoUtil.GetSingleSelectorInfoInfoName(info.DataSourceRootType));

            // Notification slots 0 and 1 hold the operation object and its parameter.
            cmpButton._notify[0] = ControlSettingMapper.GetOperationObject(controlSettings, param);
            cmpButton._notify[1] = ControlSettingMapper.GetOperationParam(controlSettings, param);

            cmpButton._enbCtrl = ControlSettingMapper.BuildCondCtrl(
                controlSettings,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetDeviceService(),
                services.GetTagLibraryUpdater());

            cmpButton._dspCtrl = ConditionControlBuilder.BuildEffectiveCondition(
                component.DisplaySettings.Settings,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetDeviceService(),
                services.GetTagLibraryUpdater());

            cmpButton._commCtrl = ConditionEvaluator.BuildCommCtrl(
                component.CommunicationSettings,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetDeviceService(),
                services.GetTagLibraryUpdater());

            // Bit 10 of the operation flags marks that value changes are recorded.
            if (isRecordOperation)
            {
                BitHelper.SetBitOn(ref cmpButton._operPrm._flag, 10);
            }

            // The event data table is attached, with bit 9, only when at least one record entry
            // resolved data references.
            if (dataTab.References.Count > 0)
            {
                cmpButton._operPrm._datInf = dataTab;
                BitHelper.SetBitOn(ref cmpButton._operPrm._flag, 9);
            }

            return cmpButton;
        }

        /// <summary>
        /// Returns 0, meaning no key, when keyboard use is off or the key id is 0. Otherwise the
        /// key code comes from the switch factory.
        /// </summary>
        private static uint GetKeyId(object _this, object param)
        {
            var controlSettings = ((SingleSelectorModel)_this).ControlSettingsProperty;
            if (controlSettings.IsUseKeyboard && controlSettings.KeyId != 0)
            {
                return SwitchChangeFactory.GetKeyCode(controlSettings, param);
            }

            return 0;
        }

        /// <summary>
        /// Fills the display part. The illegal-input flags and the graphic build id are resolved
        /// for the constrained size. State items are produced only for a text library source and
        /// use the read address's data type. An error variable is added only when error notice is
        /// enabled.
        /// </summary>
        private static DspPrm GetDisplayParams(
            this object _this,
            object param,
            Size actualSize)
        {
            var component = (SingleSelectorModel)_this;
            var info = component.NormalInfo;
            var tPrm = component.SettingInfo;
            var services = (StudioServiceContainer)((BuildContext)param).Services;

            var dspPrm = new DspPrm();
            dspPrm._flag = SingleSelectorRenderHelpers.GetIllegalInputFlags(tPrm);
            // The graphic id depends on actualSize, so the same graph property may resolve to
            // different ids at different sizes.
            dspPrm._gId = SwitchShadowExtensions.ResolveBuildId(component.GraphProperty, actualSize, services.GetHmiSettingsService());

            if (info.DataSourceRootType == DataSourceRootType.TextLibrary)
            {
                dspPrm._state = SingleSelectorRenderHelpers.BuildStateItems(
                    tPrm,
                    component.GraphProperty,
                    info.ReadAddress.DataType,
                    param);
            }

            dspPrm._error = tPrm.IsErrorNotice
                ? GetVar(tPrm.ErrorAddress, services)
                : null;

            return dspPrm;
        }

        /// <summary>
        /// Copies the designer position and size into a GraphicPosition. The min and max bounds
        /// come from a size-limit factory that is given the language and text library services,
        /// since text content can affect the allowed size.
        /// </summary>
        private static GraphicPosition GetGraphicPosition(
            this object _this,
            object param)
        {
            var component = (SingleSelectorModel)_this;
            var services = (StudioServiceContainer)((BuildContext)param).Services;
            GraphicsPositionModel position = (GraphicsPositionModel)component.DisplaySettings.Position;
            var actualSizeLimt = ComponentSizeLimtFactory.CreateForSingleSelector(
                component,
                (IReadonlyLanguageConfigService)services.GetLanguageServiceInstance(),
                (IReadonlyTextLibraryService)services.GetTextLibService());
            var objPosition = new GraphicPosition();
            objPosition.X = position.X;
            objPosition.Y = position.Y;
            objPosition.Width = position.Width;
            objPosition.Height = position.Height;
            objPosition.MinWidth = actualSizeLimt.MinWidth;
            objPosition.MaxWidth = actualSizeLimt.MaxWidth;
            objPosition.MinHeight = actualSizeLimt.MinHeight;
            objPosition.MaxHeight = actualSizeLimt.MaxHeight;

            return objPosition;
        }

        /// <summary>
        /// Describes the data source to the runtime. The low 4 bits hold a source code: character
        /// address 1, sample event 2, address info 3, formula 4, and time format 2 with 1 in the
        /// 3-bit field at bit 4 plus a time format. Unlisted sources such as the text library leave
        /// the code at 0.
        /// </summary>
        private static MenuPrm GetMenuParams(
            this object _this,
            object param)
        {
            var component = (SingleSelectorModel)_this;
            var services = (StudioServiceContainer)((BuildContext)param).Services;
            var prm = new MenuPrm();

            switch (component.NormalInfo.DataSourceRootType)
            {
                case DataSourceRootType.EnterCharAddress:
                    BitHelper.SetBits(ref prm._flag, 0, 4, 1);
                    break;
                case DataSourceRootType.AddressInfo:
                    BitHelper.SetBits(ref prm._flag, 0, 4, 3);
                    break;
                case DataSourceRootType.SampleEvent:
                    BitHelper.SetBits(ref prm._flag, 0, 4, 2);
                    break;
                case DataSourceRootType.Formula:
                    BitHelper.SetBits(ref prm._flag, 0, 4, 4);
                    break;
                case DataSourceRootType.TimeFormat:
                    BitHelper.SetBits(ref prm._flag, 0, 4, 2);
                    BitHelper.SetBits(ref prm._flag, 4, 3, 1);
                    prm._time = BuildTimeFormat(component.NormalInfo);
                    break;
            }

            // A sample event with an assigned sample stores that sample's build id truncated to 16
            // bits. Otherwise the data index starts at 0, and the formula branch may replace it.
            if (component.NormalInfo.DataSourceRootType == DataSourceRootType.SampleEvent &&
                component.NormalInfo.SampleId.HasValue)
            {
                prm._iData = (ushort)((BuildIdProvider)services.GetDataSampleService())
                    .GetBuildId(component.NormalInfo.SampleId.Value);
            }
            else
            {
                prm._iData = 0;
            }

            // _res starts at 0 and is reused as the word count for address-info sources.
            prm._res = 0;
            prm._ft = ReadonlyFontMapper.ToBuildFont(component.SettingInfo.FontModel, param);

            var txtPrm = new TxtPrm();
            // Horizontal text alignment goes into bits 8 and 9: right is 0x0100, center is 0x0200
            // and left leaves them clear. Any other alignment throws.
            switch (component.SettingInfo.FontInfo.Alignment)
            {
                case FontAlignment.RightAligned:
                    txtPrm._flag |= 0x0100;
                    break;
                case FontAlignment.CenterAligned:
                    txtPrm._flag |= 0x0200;
                    break;
                case FontAlignment.LeftAligned:
                    txtPrm._flag |= 0x0000;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            prm._prm = txtPrm;

            // This branch is chosen by the setting info's current source type, not by the normal
            // info's type used above, so the two sources must agree for the flags and data to
            // match.
            if (component.SettingInfo.CurrentDataSourceRootType == DataSourceRootType.AddressInfo)
            {
                // Character encoding options set bits 8, 9 and 10 of the menu flags. The register
                // variable has its 4-bit field at bit 12 forced to 0.
                var charInfo = component.SettingInfo.CharAddressInfo;
                if (charInfo.IsUnicode)
                    BitHelper.SetBitOn(ref prm._flag, 8);

                if (charInfo.IsHighLowExchange)
                    BitHelper.SetBitOn(ref prm._flag, 9);

                if (charInfo.IsGbHighLowExchange)
                    BitHelper.SetBitOn(ref prm._flag, 10);

                prm._res = (ushort)charInfo.WordCount;
                prm._reg = GetVar(charInfo.AddressInfo, services);
                BitHelper.SetBits(ref prm._reg._flag, 12, 4, 0);
                // The item count is a variable built from the project data setting as a constant,
                // with the default data type.
                prm._num = DataValueConverter.ConvertConstantToVar(
                    component.SettingInfo.ProjectDataInfo,
                    default(DataType),
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetDeviceService(),
                    services.GetTagLibraryUpdater());
                // The refresh variable lets the runtime be told when to re-read the character
                // data.
                prm._update = GetVar(component.SettingInfo.RefreshAddress, services);
            }
            else if (component.SettingInfo.CurrentDataSourceRootType == DataSourceRootType.Formula)
            {
                // A formula chosen by address reads its index from a register, so the fixed index
                // is 0.
                if (component.NormalInfo.IsEnterAddress)
                {
                    prm._reg = GetVar(component.NormalInfo.DataSourceAddress, services);
                    prm._iData = 0;
                }
                else
                {
                    ((IFormulaResolver)services.GetDeviceTagService()).GetFormulaId(component.NormalInfo.RecipeId);

                    // Without a DeviceTagService the whole method returns null, and BuildMenu then
                    // leaves _prm unset.
                    var formula = services.GetDeviceTagService() as DeviceTagService;
                    if (formula == null)
                        return null;

                    // Formulas are ordered by their Index, and the stored value is the recipe's
                    // 1-based position in that order. Example: recipe third in the order gives 3.
                    // A recipe that is not found gives -1 + 1 = 0.
                    List<FormulaModel> formulaModels = formula.Projections?.Values
                        .OrderBy(x => x.Index)
                        .ToList();

                    // When there are no projections, the parameters are returned with the register
                    // and index left as set earlier.
                    if (formulaModels == null)
                        return prm;

                    prm._reg = null;
                    prm._iData = Convert.ToUInt16(
                        formulaModels.FindIndex(x => x.Id == component.NormalInfo.RecipeId) + 1);
                }
            }

            return prm;
        }

        /// <summary>
        /// Loads operation-record settings for this component from the service's record map, keyed
        /// by the component's UniqueId string. With no map or no entry, the outputs stay false and
        /// an empty table. The first entry decides the enable state, change recording, window and
        /// component ids. Every entry adds one language-specific message line.
        /// </summary>
        private static void LoadRecordOperation(
            this object _this,
            object param,
            out bool isRecordOperation,
            out TObjOffsTab dataTab)
        {
            isRecordOperation = false;
            dataTab = new TObjOffsTab();
            var services = (StudioServiceContainer)((BuildContext)param).Services;

            if (services.GetRecordComponents() == null)
                return;

            if (!services.GetRecordComponents().ContainsKey(((GraphicBaseModel)_this).UniqueId.ToString()))
                return;

            // Any failure inside, such as a LanguageSN that is not numeric, is logged and not
            // rethrown. The message lines added before the failure stay on the model.
            try
            {
                var recordComponents = services.GetRecordComponents();
                List<RecordComponentInfo> recordInfos = recordComponents[((GraphicBaseModel)_this).UniqueId.ToString()];
                if (recordInfos != null && recordInfos.Count > 0)
                {
                    var controlSettings = ((SingleSelectorModel)_this).ControlSettingsProperty;
                    RecordComponentInfo firstInfo = recordInfos[0];
                    // The component's recording switch is overwritten from the first entry,
                    // whatever the designer had set.
                    controlSettings.IsRecordOperation = firstInfo.Enable;
                    if (controlSettings.IsRecordOperation)
                    {
                        if (firstInfo.IsRecordChanges)
                        {
                            isRecordOperation = true;
                        }

                        // A fresh text message replaces any existing operation message, so lines
                        // from an earlier build are not kept.
                        var operationMsg = new TitleSettingModel();
                        operationMsg.Type = TitleSettingType.Text;
                        operationMsg.TitleSettingContentInfos = new List<TitleSettingContentModel>();
                        controlSettings.OperationMsg = operationMsg;

                        string labelContent = string.Empty;
                        EvtDatInf evtDatInf;
                        foreach (RecordComponentInfo recordInfo in recordInfos)
                        {
                            labelContent = recordInfo.Description;
                            // A null or empty language serial number falls back to 1.
                            int languageSn = recordInfo.LanguageSN == null || string.Empty.Equals(recordInfo.LanguageSN)
                                ? 1
                                : int.Parse(recordInfo.LanguageSN);

                            // The resolver returns the event data for this entry and the label
                            // text to show. The Description set into labelContent above is
                            // replaced by this output.
                            DataItemResolver.ResolveEventData(
                                isRecordOperation,
                                param,
                                recordInfo.Description,
                                firstInfo.WindowId,
                                firstInfo.ComponentId,
                                languageSn,
                                out evtDatInf,
                                out labelContent);

                            // Only entries whose event data has references go into the data table.
                            // An empty table later leaves bit 9 off.
                            if (evtDatInf._dats.References.Count > 0)
                            {
                                dataTab.References.Add(evtDatInf);
                            }

                            var content = new TitleSettingContentModel();
                            content.LanguageSN = languageSn;
                            content.LabelContent = labelContent;
                            content.FontInfo = FontModel.Default();
                            controlSettings.OperationMsg.TitleSettingContentInfos.Add(content);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ((ILoggingService)((BuildContext)param).GetLogger()).Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Encodes the date display of a time-format source. The low bits hold the order:
        /// year-month-day 1, month-day-year 2, day-month-year 3. Bit 8 marks a four-digit year, and
        /// the separator is stored as a character code. Example: year-month-day, four-digit year
        /// and a dash give flag 0x101 and separator 45. Unknown orders or separators throw.
        /// </summary>
        public static TimeFmt BuildTimeFormat(this object _this)
        {
            var info = (SingleSelectorNormalModel)_this;
            var timeFmt = new TimeFmt();

            switch (info.DateFormat)
            {
                case DateFormat.YearMonthDay:
                    timeFmt._flag |= 1u;
                    break;
                case DateFormat.MonthDayYear:
                    timeFmt._flag |= 2u;
                    break;
                case DateFormat.DayMonthYear:
                    timeFmt._flag |= 3u;
                    break;
                default:
                    throw new InvalidOperationException("日期格式类型异常:" + info.DateFormat);
            }

            if (info.DisplayFourDigitYear)
            {
                BitHelper.SetBit(ref timeFmt._flag, 8, 1u);
            }

            switch (info.DateSeparator)
            {
                case DateSeparator.Slash:
                    timeFmt._sepChar = 47; // '/'
                    break;
                case DateSeparator.Dash:
                    timeFmt._sepChar = 45; // '-'
                    break;
                case DateSeparator.Dot:
                    timeFmt._sepChar = 46; // '.'
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + info.DateSeparator);
            }

            timeFmt._res = 0;
            return timeFmt;
        }

        /// <summary>
        /// A single resolver for every address in this class. It turns an address object into a
        /// runtime variable using the shared temp store, project builder, label, device and tag
        /// library services.
        /// </summary>
        private static Var GetVar(object address, StudioServiceContainer services)
        {
            return RegisterAddressBuilder.CreateVar(
                address,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetDeviceService(),
                services.GetTagLibraryUpdater());
        }
    }
}
