/*
 * Turns a G-code editor model into the TCmpGcodeEdit record that the HMI runtime reads.
 * BuildGCodeEditor takes the model's keyboard, extended-property, display, editor and font
 * sections in turn and skips each block whose section is null. It fills flag bits, brushes, a
 * frame pen, window ids, download settings and compiled register variables. Addresses are compiled
 * through BuildVar, which hands six build-context services to RegisterCompiler.BuildAddressValue;
 * BuildInputFile and BuildDb2Csv build the open-file and save-as sub-records. Along the way the
 * build may add a GcodePath register to the target PLC's configuration. Any exception thrown
 * inside the build is rethrown as a LocationFrames that points at the component.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using AddressCompiler;
using IAddressInfo = AddressInfos.IAddressInfo;
using BuildContexts;
using ConditionControls;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Encoding.Conversion;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Font;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.GCodeEditor;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FontRecords;
using GraphicsLayout;
using KeyboardInterop;
using LocationState;
using PenStyleConversion;
using KeyMode = FenviDor.Hmi.Components.Parts.NumericCharPart.KeyMode;
using SettingPopKey = FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey;

namespace GCodeEditorBuild
{
    /// <summary>
    /// Has no fields of its own. The only shared state it changes is the static
    /// AddressHelper.IsBuildGode flag and the register list of the target PLC's configuration.
    /// </summary>
    internal static class GCodeEditorBuildHelper
    {
        #region GCodeEditor

        // WARNING: 此方法用于生成用于Hmi-运行时的配置，不推荐修改此方法 。
        [NotNull]
        public static TCmpGcodeEdit BuildGCodeEditor([NotNull] this GCodeEditorModel obj, [NotNull] IBuildContext buildContext, Vector offset)
        {
            // Only buildContext is checked here. Every service lookup below goes through it, so a
            // null context would fail at the first use.
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }

            try
            {
                // The service provider is fetched once and passed to every address compile in this
                // method.
                var services = buildContext.Services;
                var deviceService = (IReadonlyDeviceService)services.HmiProjectService();
                var localDevice = deviceService.GetLocalDevice();
                // The local device's colour depth is passed to every ColorHelper.ToColor call
                // below, so all colours match the panel's bit count.
                var defBitCounts = localDevice.ColorBits;
                // The new record starts empty. Each section below fills only its own fields, so a
                // section that is missing or disabled leaves its fields at their defaults.
                var cmd = new TCmpGcodeEdit();
                // Bits 24-31 of _flag hold the refresh value. The SetBitOn calls below use the low
                // bits (0 touch keyboard, 1 bit-controlled keyboard, 2 line numbers), so they don't
                // clash.
                BitHelper.SetBits(ref cmd._flag, 24, 8, obj.ExtendedPropertiesModel.RefreshRegValue);

                // Without keyboard data, no keyboard bits, trigger or pop-up context are set.
                if (null != obj.KeyBoardData)
                {
                    // Only the two listed key modes set a bit. Any other KeyMode leaves bits 0 and
                    // 1 clear and creates no trigger.
                    switch (obj.KeyBoardData.KeyBoard.KeyMode)
                    {
                        case KeyMode.TouchControl:
                            BitHelper.SetBitOn(ref cmd._flag, 0);
                            break;
                        case KeyMode.BitControl:
                            BitHelper.SetBitOn(ref cmd._flag, 1);
                            // The bit-controlled keyboard also carries a trigger compiled
                            // from BitControlAddress, with condition flag 16.
                            cmd._trig = new CondTrig
                            {
                                _flag = 16u,
                                _x = RegisterCompiler.BuildAddressValue(
                                    obj.KeyBoardData.KeyBoard.BitControlAddress,
                                    services.RegisterTableService(),
                                    services.HmiProjectService(),
                                    services.AddressLabelService(),
                                    services.DeviceTagLibraryService(),
                                    services.SessionCache(),
                                    false)
                            };
                            break;
                    }

                    // The pop-up keyboard context is built only when it is enabled. It uses the
                    // character keyboard id from the keyboard settings, and _key stays unset
                    // otherwise.
                    if (obj.KeyBoardData.KeyBoard.UsePopKeyBoard ==
                        SettingPopKey.Yes)
                    {
                        cmd._key = KeyboardStateMapper.BuildKeyboardContext(
                            obj.KeyBoardData.KeyBoard,
                            buildContext,
                            obj.KeyBoardData.KeyBoard.KeyBoardSetting.CharKeyBoardId);
                    }
                }

                // The line-number bit, brushes, frame pen and both file sub-records all come from
                // the extended properties. They are skipped together when that section is null.
                if (null != obj.ExtendedPropertiesModel)
                {
                    if (obj.ExtendedPropertiesModel.UseLineNumber)
                    {
                        BitHelper.SetBitOn(ref cmd._flag, 2);
                    }

                    // Background and pattern colour receive the same converted colour, so the
                    // brush with flag 1 paints one solid colour.
                    cmd._bkGrd = new TBrush
                    {
                        _flag = 1,
                        _bk = ColorHelper.ToColor(obj.ExtendedPropertiesModel.BackgroundColor, defBitCounts, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = ColorHelper.ToColor(obj.ExtendedPropertiesModel.BackgroundColor, defBitCounts, BuildService.Instance.UseBgrForCurrentModel())
                    };

                    // The brush for the row being edited is built the same way, from
                    // RowBackgroundColor.
                    cmd._editRow = new TBrush
                    {
                        _flag = 1,
                        _bk = ColorHelper.ToColor(obj.ExtendedPropertiesModel.RowBackgroundColor, defBitCounts, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = ColorHelper.ToColor(obj.ExtendedPropertiesModel.RowBackgroundColor, defBitCounts, BuildService.Instance.UseBgrForCurrentModel())
                    };

                    // The second argument is 1 when UseOuterFrame is set and 0 when it is not. The
                    // dash style and converted colour are passed either way.
                    cmd._frmPen = PenExtensions.CreatePenFromStyle(
                        obj.ExtendedPropertiesModel.OutlineBorderDashStyle,
                        (ushort)(obj.ExtendedPropertiesModel.UseOuterFrame ? 1 : 0),
                        ColorHelper.ToColor(obj.ExtendedPropertiesModel.OutlineBorderColor, defBitCounts, BuildService.Instance.UseBgrForCurrentModel()));

                    // BuildInputFile returns null when UseOpenFile is off, so _inFile is null in
                    // that case.
                    cmd._inFile = BuildInputFile(obj.ExtendedPropertiesModel, buildContext);
                    // BuildDb2Csv returns null when UseFileSaveAs is off. It can throw
                    // InvalidOperationException for an unknown save target or save method, and
                    // that exception is then rethrown as LocationFrames.
                    cmd._outFile = BuildDb2Csv(obj.ExtendedPropertiesModel, buildContext);
                }


                if (null != obj.DisplaySettings)
                {
                    // The stored position is shifted by the caller's offset vector, so the same
                    // model can be placed relative to a parent.
                    cmd._rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, offset);
                    // The display condition is compiled with the same five services BuildVar uses,
                    // plus the settings from DisplaySettings.
                    cmd._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(
                            obj.DisplaySettings.Settings,
                            services.RegisterTableService(),
                            services.HmiProjectService(),
                            services.AddressLabelService(),
                            services.DeviceTagLibraryService(),
                            services.SessionCache());
                }

                if (null != obj.CodeEditorNormalModel)
                {
                    // Window slots are fixed: index 0 is the open window, 1 the save window and 2
                    // the save-prompt window. Each is looked up by its build id.
                    if (obj.CodeEditorNormalModel.UseFileOperation)
                    {
                        var windowLookup = services.WindowManager();
                        cmd._sysWinNo[0] = windowLookup.GetWindowBuildId(obj.CodeEditorNormalModel.OpenWindowsID);
                        cmd._sysWinNo[1] = windowLookup.GetWindowBuildId(obj.CodeEditorNormalModel.SaveWindowsID);
                        cmd._sysWinNo[2] = windowLookup.GetWindowBuildId(obj.CodeEditorNormalModel.TipsSaveWindowsID);
                    }
                    // A download record is always created when the editor section exists. The PLC
                    // path is stored as an index into the string table returned by GetStringIndex.
                    cmd._download = new DownloadGcode
                    {
                        _plcDir = new AdvancedString
                        {
                            _strNo = services.ShutdownService().GetStringIndex(obj.CodeEditorNormalModel.TargetPlcPath)
                        }
                    };

                    // A path register replaces or supplements the fixed path. The allow-input bit,
                    // bit 0 of _plcDir._flag, is only set when a path register is used.
                    if (obj.CodeEditorNormalModel.UseAgePathRegister)
                    {
                        if (obj.CodeEditorNormalModel.UseAllowinput)
                        {
                            BitHelper.SetBitOn(ref cmd._download._plcDir._flag, 0);
                        }

                        // Only the read side of the string variable is filled from
                        // PathRegisterAddress.
                        cmd._download._plcDir._strVar = new TVarStr
                        {
                            _read = BuildVar(obj.CodeEditorNormalModel.PathRegisterAddress, buildContext),
                        };
                    }

                    // gcodePath stays 0 when no Ethernet master PLC config has the matching id. In
                    // that case _objReg is never assigned.
                    var deviceId = deviceService.GetPLCIdByDeviceId(obj.CodeEditorNormalModel.TargetPLCId);
                    int gcodePath = 0;

                    // 遍历当前HMI使用到的所有PLC配置，获取设备的使用到的Plc基本信息。
                    var currentProject = HmiServices.ProjectService.CurrentProject;
                    // The found flag lets the inner match break out of both loops. The first
                    // config whose ID matches is the one that wins.
                    foreach (var manufacturerPlcConfig in PLCConfigManager.EthernetMasterPLCConfigs)
                    {
                        var found = false;
                        foreach (var plcConfigOther in manufacturerPlcConfig.Value)
                        {
                            if (plcConfigOther.ID != deviceId)
                            {
                                continue;
                            }

                            // The PLC config's GcodePath becomes the register id used both for the
                            // added register and for the address built below.
                            gcodePath = plcConfigOther.GcodePath;
                            var registerInfo = new RegisterInfo();
                            // A synthetic "GcodePath" register is appended to the target device's
                            // configuration unless one with the same Id is already there, so
                            // repeated builds do not add it again. Its Id and RealId both come from
                            // the PLC config's GcodePath.
                            var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(obj.CodeEditorNormalModel.TargetPLCId);
                            // The register is only added when the device exists and its
                            // configuration is a PLCConfig. Otherwise the address below is still
                            // built against the register id.
                            if (device != null && device.GetConfiguration() is PLCConfig plcConfig)
                            {
                                registerInfo.Id = Convert.ToUInt32(gcodePath); // 自动生成的序号
                                registerInfo.Name = "GcodePath";
                                registerInfo.AddressWidth = AddressWidthType.Word;
                                registerInfo.MinAddress = 1;
                                registerInfo.MaxAddress = 65535; // 默认16bit寄存器的最大值。
                                registerInfo.MainAddressingMode = AddressingModeType.Word;
                                registerInfo.MainType = HexType.Dec;
                                registerInfo.SubType = HexType.Hex;
                                registerInfo.SubAddrLen = 8;
                                registerInfo.RealId = Convert.ToUInt32(gcodePath);
                                // The match needs both Id and Name. A register that has the same
                                // Id but a different name does not stop the GcodePath register
                                // from being added.
                                if (!System.Linq.Enumerable.Any(plcConfig.Registers, r => r.Id == registerInfo.Id && r.Name == registerInfo.Name))
                                    plcConfig.Registers.Add(registerInfo);
                            }

                            // 指定特定地址所在的寄存器. 需要指定AddressType为其他类型，保证不会重复读取。
                            var addressInfo = AddressInfoDto.GetWordAddress();
                            // The device id is set on the transfer object and again on the loaded
                            // model, so both carry the target PLC.
                            addressInfo.DeviceId = obj.CodeEditorNormalModel.TargetPLCId;
                            addressInfo.AddressType = AddressTypeDto.Bit;
                            addressInfo.MainAddress = 0;
                            addressInfo.RegisterId = Convert.ToUInt32(gcodePath);
                            // The model is loaded from the transfer object, and its device,
                            // register and address type are then set directly on the model.
                            var addressModel = AddressModel.Load(addressInfo);

                            // 设定为特定的类型。
                            addressModel.DeviceId = obj.CodeEditorNormalModel.TargetPLCId;
                            addressModel.RegisterId = Convert.ToUInt32(gcodePath);
                            addressModel.AddressType = AddressType.Bit;
                            // The address covers 256 words starting at main address 0 of the
                            // GcodePath register.
                            addressModel.SetWordCount(256);

                            // The static flag is raised only around this one compile and lowered
                            // right after it. The catch block also lowers it, so a failed compile
                            // does not leave it set for later builds.
                            AddressHelper.IsBuildGode = true;
                            cmd._download._objReg = BuildVar(addressModel, buildContext);
                            AddressHelper.IsBuildGode = false;
                            found = true;
                            break;
                        }

                        if (found)
                        {
                            break;
                        }
                    }

                    // The download trigger is compiled only when its register option is on, and it
                    // is otherwise left unset.
                    if (obj.CodeEditorNormalModel.UseFileDownloadRegister)
                    {
                        cmd._download._trig = BuildVar(obj.CodeEditorNormalModel.FileDownloadAddress, buildContext);
                    }

                    // With file operations enabled, four consecutive addresses starting at
                    // FileOperationAddress fill _operFile[0..3].
                    if (obj.CodeEditorNormalModel.UseFileOperation)
                    {
                        // The offsets double as the array index into _operFile.
                        var operationFile = new[] { 0, 1, 2, 3 };
                        // The address is saved once into a transfer object. Each loop pass loads a
                        // fresh model from it, so the offsets never build on each other.
                        var operationService = obj.CodeEditorNormalModel.FileOperationAddress.Save(AddressInfoDto.GetBitAddress());
                        // 从主寄存器地址开始复制4个寄存器。
                        var registerAddress = AddressHelper.GetRegister(
                            obj.CodeEditorNormalModel.FileOperationAddress,
                            deviceService);
                        // The largest sub address for this address type and register width is the
                        // point where a byte-referenced address moves on to the next main address.
                        var buildMaxSubAddress = AddressHelper.GetMaxSubAddress(
                            obj.CodeEditorNormalModel.FileOperationAddress.AddressType,
                            obj.CodeEditorNormalModel.FileOperationAddress.UseByteReference,
                            registerAddress.AddressWidth,
                            registerAddress.SubAddrLen);

                        // Each offset yields its own compiled variable.
                        foreach (var addressOffset in operationFile)
                        {
                            var opeAddress = AddressModel.Load(operationService);
                            // With byte reference, the offset moves the sub address. Without it,
                            // the offset moves the main address and the sub address is left as
                            // saved.
                            if (obj.CodeEditorNormalModel.FileOperationAddress.UseByteReference)
                            {
                                // Example: with SubAddress 14 and offset 3 the result is 17.
                                opeAddress.SubAddress = operationService.SubAddress + (uint)addressOffset;

                                // Example: if the maximum is 15, then 17 wraps to 17 - 15 - 1 = 1
                                // and the main address goes up by one. Only a single wrap into the
                                // next main address is applied.
                                if (opeAddress.SubAddress > buildMaxSubAddress)
                                {
                                    // The wrapped value goes through GetAddressHexValue for the
                                    // register's main type, and the resulting string is parsed
                                    // back into the uint.
                                    opeAddress.SubAddress = uint.Parse(
                                        AddressHelper.GetAddressHexValue(
                                            opeAddress.SubAddress - buildMaxSubAddress - 1,
                                            registerAddress.MainType));

                                    // The carry into the main address is passed through the same
                                    // conversion for the register's main type.
                                    opeAddress.MainAddress = uint.Parse(
                                        AddressHelper.GetAddressHexValue(
                                            opeAddress.MainAddress + 1,
                                            registerAddress.MainType));
                                }
                            }
                            else
                            {
                                // The main address plus the offset is passed through
                                // GetAddressHexValue and parsed back to give the register's main
                                // address.
                                opeAddress.MainAddress = uint.Parse(
                                        AddressHelper.GetAddressHexValue(
                                            operationService.MainAddress + (uint)addressOffset,
                                            registerAddress.MainType));
                            }
                            // 设置一个Guid，因为IAddress兼容的需要是
                            opeAddress.Id = Guid.NewGuid();
                            // Offset 0 goes to _operFile[0], and so on up to offset 3.
                            cmd._operFile[addressOffset] = BuildVar(opeAddress, buildContext);
                        }
                    }

                    // The file-name register is compiled only when enabled, and _filename stays
                    // unset otherwise.
                    if (obj.CodeEditorNormalModel.UseTextNameRegister)
                    {
                        cmd._filename = BuildVar(obj.CodeEditorNormalModel.TextNameAddress, buildContext);
                    }

                    // The row/column option fills _rank[0..2] from three consecutive addresses. It
                    // uses the same sub-address wrap rule as the file-operation block.
                    if (obj.CodeEditorNormalModel.UseRowColumnRegister)
                    {
                        var opeAddressModel = obj.CodeEditorNormalModel.RowColumnAddress.Save(AddressInfoDto.GetBitAddress());

                        // The list value is the address offset, while the loop index i picks the
                        // _rank slot. Since the values are 0, 1 and 2, the two coincide.
                        var order = new List<int> { 0, 1, 2 };

                        var registerAddress = AddressHelper.GetRegister(
                            obj.CodeEditorNormalModel.RowColumnAddress,
                            deviceService);
                        // This maximum is computed from RowColumnAddress's own type,
                        // byte-reference setting and register. It can therefore differ from the
                        // file-operation maximum.
                        var buildMaxSubAddress = AddressHelper.GetMaxSubAddress(
                            obj.CodeEditorNormalModel.RowColumnAddress.AddressType,
                            obj.CodeEditorNormalModel.RowColumnAddress.UseByteReference,
                            registerAddress.AddressWidth,
                            registerAddress.SubAddrLen);
                        // Each pass loads a fresh model from the saved transfer object, so offsets
                        // are always measured from the original address.
                        for (var i = 0; i < order.Count; i++)
                        {
                            // The value taken from order is added to the sub address or the main
                            // address, depending on UseByteReference.
                            var liftOffset = order[i];
                            // Loading from the saved object keeps each pass independent of the
                            // previous one.
                            var opeAddress = AddressModel.Load(opeAddressModel);
                            // With byte reference, the offset moves the sub address and may wrap
                            // it into the next main address.
                            if (obj.CodeEditorNormalModel.RowColumnAddress.UseByteReference)
                            {
                                // Example: with SubAddress 15 and offset 2 the result is 17, which
                                // wraps when the maximum is 15.
                                opeAddress.SubAddress = opeAddressModel.SubAddress + (uint)liftOffset;

                                // Only a sub address above the maximum is wrapped. Values equal to
                                // the maximum stay as they are.
                                if (opeAddress.SubAddress > buildMaxSubAddress)
                                {
                                    // Example: 17 with a maximum of 15 becomes 1, converted
                                    // through GetAddressHexValue for the main type.
                                    opeAddress.SubAddress = uint.Parse(
                                        AddressHelper.GetAddressHexValue(
                                            opeAddress.SubAddress - buildMaxSubAddress - 1,
                                            registerAddress.MainType));
                                    // The carry into the main address is passed through the same
                                    // conversion.
                                    opeAddress.MainAddress = uint.Parse(
                                        AddressHelper.GetAddressHexValue(
                                            opeAddress.MainAddress + 1,
                                            registerAddress.MainType));
                                }
                            }
                            else
                            {
                                // Without byte reference, only the main address moves by the
                                // offset.
                                opeAddress.MainAddress = uint.Parse(
                                        AddressHelper.GetAddressHexValue(
                                            opeAddressModel.MainAddress + (uint)liftOffset,
                                            registerAddress.MainType));
                            }

                            // 设置一个Guid，因为IAddress兼容的需要是
                            opeAddress.Id = Guid.NewGuid();
                            // The slot is chosen by the loop index, not by the offset value.
                            cmd._rank[i] = BuildVar(opeAddress, buildContext);
                        }
                    }
                }

                // The font is resolved from either a direct font or a named font style. Whenever
                // no font is found, it falls back to the default font data.
                if (null != obj.FontData)
                {
                    var fontData = obj.FontData;
                    INewFontInfo fontInfo;
                    // Without a font style, a null direct font is replaced by the default.
                    if (!fontData.FontWithStyle.UseFontStyle)
                    {
                        fontInfo = fontData.FontWithStyle.Font ?? new NewFontData(NewFontDto.Default());
                    }
                    else
                    {
                        // With a font style, the style is looked up by name in the current
                        // project. Both a missing project and an unknown style name lead to the
                        // default font.
                        var currentProject = HmiServices.ProjectService.CurrentProject;
                        fontInfo = currentProject == null
                            ? null
                            : currentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(fontData.FontWithStyle.FontStyleName);
                        if (fontInfo == null)
                        {
                            fontInfo = new NewFontData(NewFontDto.Default());
                        }
                    }

                    // The adapter lets the resolved font be passed to FontMapper, which builds the
                    // runtime TFont.
                    var newFontInfoData = new NewFontInfoToEditableFontInfoAdapter(fontInfo);
                    cmd._ft = FontMapper.BuildTFont(newFontInfoData, buildContext);
                }

                // Sections that were null or disabled leave their fields at the values they had
                // when the record was created.
                return cmd;
            }
            catch (Exception)
            {
                // The flag is lowered before rethrowing, so a failure during the GcodePath compile
                // does not leak the true state into later builds.
                AddressHelper.IsBuildGode = false;
                // The original exception is replaced by a LocationFrames that carries the
                // component's location frame and the normal-info tab. It points at where the
                // failing component is configured.
                throw new LocationFrames
                {
                    ComponentLocationFrame = obj.GetLocationFrame(),
                    TabItemLocationFrame = GCodeEditorLocationTable.NormalInfo
                };
            }
        }

        /// <summary>
        ///     配置信息--Path文件配置
        /// </summary>
        /// <param name="model"></param>
        /// <param name="buildContext"></param>
        /// <returns></returns>
        private static InputFile BuildInputFile(this object model, object buildContext)
        {
            // The parameters are typed object and cast here. A model that is not an
            // ExtendedPropertiesModel, or a context that is not an IBuildContext, throws
            // InvalidCastException.
            var properties = (ExtendedPropertiesModel)model;
            var context = (IBuildContext)buildContext;
            // When file opening is off, null is returned and the caller stores it in _inFile.
            if (!properties.UseOpenFile)
            {
                return null;
            }

            // Both the file-name and trigger addresses are always compiled when the feature is on.
            return new InputFile
            {
                _fileName = BuildVar(properties.PathAddress, context),
                _trig = BuildVar(properties.TriggerAddress, context),
            };
        }

        ///<summary> 
        /// <para> 配置信息--Path文件配置</para> 
        ///</summary> 
        /// <param name="model"></param> 
        /// <param name="buildContext"></param> 
        /// <returns></returns> 
        public static Db2Csv BuildDb2Csv(this object model, object buildContext)
        {
            // As in BuildInputFile, the arguments are cast from object and must be an
            // ExtendedPropertiesModel and an IBuildContext.
            var properties = (ExtendedPropertiesModel)model;
            var context = (IBuildContext)buildContext;
            // When save-as is off, null is returned and no other property is read.
            if (!properties.UseFileSaveAs)
            {
                return null;
            }

            // The flag starts at zero, so any field that is not set below keeps the value 0.
            var cmd = new Db2Csv();
            // The format field is written only for ExportLocation. For other location types it
            // stays 0, the same value Txt leaves.
            if (properties.LocationType == CSVExportLocationType.ExportLocation)
            {
                var saveTarget = properties.SaveTargetType;
                // By its arguments, the format goes into a four-bit field at bit 0: Txt 0, xlsx 1,
                // docx 2 and doc 3.
                switch (saveTarget)
                {
                    // Txt writes nothing and keeps the zero the flag started with.
                    case CSVSaveTargetType.Txt:
                        break;
                    // The xlsx format stores the value 1 in that field.
                    case CSVSaveTargetType.Excel_xlsx:
                        BitHelper.SetBits(ref cmd._flag, 0, 4, 1);
                        break;
                    // The docx format stores the value 2.
                    case CSVSaveTargetType.Word_docx:
                        BitHelper.SetBits(ref cmd._flag, 0, 4, 2);
                        break;
                    // The doc format stores the value 3.
                    case CSVSaveTargetType.Word_doc:
                        BitHelper.SetBits(ref cmd._flag, 0, 4, 3);
                        break;
                    default:
                        // Any other enum value stops the build with this exception.
                        throw new InvalidOperationException("未知的SaveTarget类型:" + saveTarget.ToString());
                }
            }

            // The save method is written for every location type, into a three-bit field at bit 8.
            var saveMethod = properties.SaveMethod;
            switch (saveMethod)
            {
                // A single file is stored as value 0.
                case HistoryDataSaveMethod.SingleFile:
                    BitHelper.SetBits(ref cmd._flag, 8, 3, 0);
                    break;
                // Renaming the history each time is stored as value 1.
                case HistoryDataSaveMethod.EveryTime_RenameHistory:
                    BitHelper.SetBits(ref cmd._flag, 8, 3, 1);
                    break;
                default:
                    // Any other save method stops the build here.
                    throw new InvalidOperationException("未知的SaveMethod类型:" + properties.SaveMethod.ToString());
            }

            // Progress sets bit 12 and compiles the percentage register.
            if (properties.UseProgress)
            {
                BitHelper.SetBits(ref cmd._flag, 12, 1, 1);
                cmd._percent = BuildVar(properties.ProgressAddress, context);
            }

            // A password sets both bit 13 and bit 14. Password must be non-null here, because its
            // Length and contents are read.
            if (properties.UsePassword)
            {
                BitHelper.SetBits(ref cmd._flag, 13, 1, 1);
                BitHelper.SetBits(ref cmd._flag, 14, 1, 1);
                // The length counts the trailing NUL added below. For example, "abc" gives
                // _pswdLen 4 and _pswdStr "abc\0".
                cmd._pswdLen = Convert.ToUInt32(properties.Password.Length + 1);
                cmd._pswdStr = properties.Password + "\0";
            }
            else
            {
                // Without a password, the length is 0 and the string is empty.
                cmd._pswdLen = 0;
                cmd._pswdStr = string.Empty;
            }

            // The save-as trigger is compiled whenever save-as is on.
            cmd._trig = BuildVar(properties.TriggerSaveAsAddress, context);
            // A target register is only used for RegisterLocation. For other location types
            // _target is null.
            cmd._target = properties.LocationType == CSVExportLocationType.RegisterLocation ? BuildVar(properties.PositionAddress, context) : null;
            // The subdirectory comes either from a register or from the fixed text after trimming.
            // In the fixed case SubDir must be non-null.
            cmd._subDir = properties.UseRegSubDir ? BuildVar(properties.SubDirAddress, context) : VarFactory.StringToVar(properties.SubDir.Trim(), false, false);
            // Without a custom file-name register, _csvName is null.
            cmd._csvName = properties.UseCustomFileName ? BuildVar(properties.CustomFileNameAddress, context) : null;
            return cmd;
        }

        /// <summary>
        /// This is a shorthand for the six-argument compile used across the file. The bit-control
        /// trigger calls RegisterCompiler directly because it passes an extra false argument.
        /// </summary>
        private static Var BuildVar(object address, IBuildContext buildContext)
        {
            // The services are read from the context on every call, so each address compile uses
            // the context's current providers.
            var services = buildContext.Services;
            return RegisterCompiler.BuildAddressValue(
                address,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());
        }
        #endregion

        /// <summary>
        /// Gives each address a running index starting after startIndex. For example, with
        /// startIndex 0 the first address gets 1 and the second gets 2.
        /// </summary>
        private class AddressIndexMap
        {
            /// <summary>
            /// This holds the last index handed out. It is raised before each use, so startIndex
            /// itself is never returned.
            /// </summary>
            private int index;
            /// <summary>
            /// The map is readonly, but its contents grow with each call to GetOrAddIndex.
            /// </summary>
            private readonly IDictionary<IAddressInfo, int> indexMap;

            /// <summary>
            /// This exposes the live dictionary, not a copy, so callers see every index added
            /// later.
            /// </summary>
            public IDictionary<IAddressInfo, int> IndexMap
            {
                get { return indexMap; }
            }

            /// <summary>
            /// The map starts empty.
            /// </summary>
            public AddressIndexMap(int startIndex)
            {
                // The counter starts at startIndex, and the first value handed out is one more
                // than it.
                index = startIndex;
                // The dictionary uses the default equality of IAddressInfo for its keys.
                indexMap = new Dictionary<IAddressInfo, int>();
            }

            /// <summary>
            /// Every call adds a new entry. Passing an address that is already a key makes
            /// Dictionary.Add throw ArgumentException, and index has already been incremented by
            /// then.
            /// </summary>
            public int GetOrAddIndex([NotNull] IAddressInfo addressModel)
            {
                if (addressModel == null)
                {
                    // A null address is rejected before the counter changes.
                    throw new ArgumentNullException(nameof(addressModel));
                }

                // The counter is raised first, so the returned value is the new index.
                index++;
                // The address is stored under the new index in the shared dictionary.
                IndexMap.Add(addressModel, index);
                // The returned value is the same index that was just stored in the map.
                return index;
            }
        }
    }
}
