/*
 * Turns a G-code editor design model into the runtime TCmpGcodeEdit record that the build writes
 * out, plus its input-file and CSV-export sub-records. BuildToGcodeEdit walks each optional
 * section of the model (keyboard, extended properties, display settings, editor options, font). It
 * packs switches into bit fields and turns every configured PLC or HMI address into a runtime Var
 * through RegisterAddressBuilder.BuildToBasePara, always passing the same set of services from the
 * build context. For the G-code path address it may add a "GcodePath" register to the target
 * device's PLC configuration, and it sets the static AddressHelper.IsBuildGode flag only around
 * that one conversion. Any exception during the build is replaced by a LocatedBuildException that
 * points at the editor's location and its normal-info tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using BuildContexts;
using BuildErrors;
using ConditionControlBuild;
using Contracts;
using VarConversion;
using Torvoto;
using Torvoto.Annotations;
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
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FontRecords;
using ItemSources;
using KeyboardControls;
using PenServices;
using RectHelpers;
using ServiceKind;
using VariableFactories;
using WindowLib;

// ReSharper disable once CheckNamespace
namespace GCodeEditorBuilding
{
    internal static class GCodeEditorBuildExtensions
    {

        /// <summary>
        /// Hands out sequential integer ids for address handles and keeps the handle-to-id map. Ids
        /// start just above the start value: with startId 10 the first Register returns 11 and the
        /// next returns 12.
        /// </summary>
        private class AddressRegistry 
        {

            /// <summary>
            /// Holds the most recently issued id. Register increments it before use, so the start
            /// value itself is never handed out.
            /// </summary>
            private int _lastId;

            /// <summary>
            /// Maps each registered handle to its id. Dictionary.Add throws ArgumentException if
            /// the same handle is registered twice.
            /// </summary>
            private readonly IDictionary<AddressHandle, int> _addresses;

            public IDictionary<AddressHandle, int> Addresses => _addresses;

            public AddressRegistry(int startId)
            {
                _lastId = startId;
                _addresses = new Dictionary<AddressHandle, int>();
            }

            /// <summary>
            /// Rejects null, advances the counter, records the handle under the new id and returns
            /// that id. If Add throws on a duplicate handle, the counter has already moved, so that
            /// id is skipped.
            /// </summary>
            public int Register([NotNull] AddressHandle addressModel)
            {
                if (addressModel == null)
                {
                    throw new ArgumentNullException("addressModel");
                }
                // The increment comes before Add so the stored id and the returned id are the same
                // value.
                _lastId++;
                Addresses.Add(addressModel, _lastId);
                return _lastId;
            }
        }

        [NotNull]
        public static TCmpGcodeEdit BuildToGcodeEdit(
            [NotNull] this GCodeEditorModel obj, 
            [NotNull] BuildContext buildContext, 
            Vector offset)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            try
            {
                // Reads the local device once. Its ColorBits value is passed to every color
                // conversion below, so all colors use the panel's color depth.
                var localDevice = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.GetHmiProjectBuilder()).GetLocalDevice();

                ((Condition2)buildContext.Services.GetTempStore()).GetNextId();
                var result = new TCmpGcodeEdit();
                // Writes the extended properties' RefreshRegValue into the flag field at offset
                // 24, width 8. The other flag bits set below (0, 1, 2) stay clear of that field.
                BitHelper.SetBits(ref result._flag, 24, 8, obj.ExtendedPropertiesModel.RefreshRegValue);
                if (obj.KeyBoardData != null)
                {
                    // Only the Password and Control key modes change the record. Any other mode
                    // leaves flag bits 0 and 1 clear and no trigger is created.
                    switch (obj.KeyBoardData.KeyBoard.KeyMode)
                    {
                        case NumericCharPart.KeyMode.Password:
                            BitHelper.SetBitOn(ref result._flag, 0);

                            break;
                        case NumericCharPart.KeyMode.Control:
                            // In Control mode, bit 1 marks control input. The condition trigger
                            // (_flag 16) reads BitControlAddress, converted with the final
                            // argument set to false, unlike the other conversions in this file.
                            BitHelper.SetBitOn(ref result._flag, 1);

                            result._trig = new CondTrig
                            {
                                _flag = 16,
                                _x = RegisterAddressBuilder.BuildToBasePara(
                                    obj.KeyBoardData.KeyBoard.BitControlAddress,
                                    buildContext.Services.GetTempStore(),
                                    buildContext.Services.GetHmiProjectBuilder(),
                                    buildContext.Services.GetAddressLabelService(),
                                    buildContext.Services.GetDeviceFactory(),
                                    buildContext.Services.GetTagLibraryUpdater(),
                                    false
                                )
                            };

                            break;
                    }

                    // A pop-up keyboard control is attached only for the character-keyboard
                    // setting. It uses the configured CharKeyBoardId, so other pop-key settings
                    // leave _key unset.
                    if (obj.KeyBoardData.KeyBoard.UsePopKeyBoard == NumericCharPart.SettingPopKey.CharKeyBoard)
                    {
                        result._key = (KeyBdCtr)KeyboardHelpers.CreateKeyboardControl(
                            obj.KeyBoardData.KeyBoard,
                            buildContext,
                            obj.KeyBoardData.KeyBoard.KeyBoardSetting.CharKeyBoardId
                        );
                    }
                }
                if (obj.ExtendedPropertiesModel != null)
                {
                    // Bit 2 turns on line numbering.
                    if (obj.ExtendedPropertiesModel.UseLineNumber)
                    {
                        BitHelper.SetBitOn(ref result._flag, 2);
                    }

                    // The background and edit-row brushes use _flag 1 and set both _bk and _pat to
                    // the same converted color. The conversion follows the device color depth and
                    // whether the current model uses BGR byte order.
                    result._bkGrd = new TBrush
                    {
                        _flag = 1u,
                        _bk = ColorHelper.ToColor(obj.ExtendedPropertiesModel.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = ColorHelper.ToColor(obj.ExtendedPropertiesModel.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                    };
                    result._editRow = new TBrush
                    {
                        _flag = 1u,
                        _bk = ColorHelper.ToColor(obj.ExtendedPropertiesModel.RowBackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = ColorHelper.ToColor(obj.ExtendedPropertiesModel.RowBackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                    };

                    // The frame pen takes its style from the dash style and its width from
                    // UseOuterFrame: 1 when the outer frame is on, 0 when it is off.
                    result._frmPen =
                        (TPen)GraphicPenExtensions.CreatePenFromDashStyle(
                            obj.ExtendedPropertiesModel.OutlineBorderDashStyle,
                            obj.ExtendedPropertiesModel.UseOuterFrame ? Convert.ToUInt16(1) : Convert.ToUInt16(0),
                            ColorHelper.ToColor(obj.ExtendedPropertiesModel.OutlineBorderColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));

                    // Both helpers return null when their feature is switched off (UseOpenFile,
                    // UseFileSaveAs), which leaves _inFile or _outFile empty.
                    result._inFile = obj.ExtendedPropertiesModel.BuildToInputFile(buildContext);
                    result._outFile = obj.ExtendedPropertiesModel.CreateCsvExport(buildContext);
                }
                if (obj.DisplaySettings != null)
                {
                    // The design position is shifted by the offset vector to give the runtime
                    // rectangle.
                    result._rt = (FenviDor.Build.Common.Structs.Rect)LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position, offset);
                    // The display condition controls visibility or enablement through the
                    // configured settings and uses the same services as the address conversions.
                    result._dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(
                        obj.DisplaySettings.Settings,
                        buildContext.Services.GetTempStore(),
                        buildContext.Services.GetHmiProjectBuilder(),
                        buildContext.Services.GetAddressLabelService(),
                        buildContext.Services.GetDeviceFactory(),
                        buildContext.Services.GetTagLibraryUpdater()
                    );
                }
                if (obj.CodeEditorNormalModel != null)
                {
                    // The three system window slots are fixed: index 0 is the open window, 1 the
                    // save window and 2 the save-tips window. Each design window id is mapped to
                    // its build id by the window registry.
                    if (obj.CodeEditorNormalModel.UseFileOperation)
                    {
                        result._sysWinNo[0] = ((WindowBuildRegistry)buildContext.Services.GetWindowManager())
                            .GetWindowBuildId(obj.CodeEditorNormalModel.OpenWindowsID);
                        result._sysWinNo[1] = ((WindowBuildRegistry)buildContext.Services.GetWindowManager())
                            .GetWindowBuildId(obj.CodeEditorNormalModel.SaveWindowsID);
                        result._sysWinNo[2] = ((WindowBuildRegistry)buildContext.Services.GetWindowManager())
                            .GetWindowBuildId(obj.CodeEditorNormalModel.TipsSaveWindowsID);
                    }

                    // The download block is always created when editor options exist. Its PLC
                    // directory string number comes from the configured target PLC path.
                    result._download = new DownloadGcode {_plcDir = new AdvancedString()};

                    result._download._plcDir._strNo =
                        ((AddressParser)buildContext.Services.GetPlcService())
                            .GetPlcPathAddress(obj.CodeEditorNormalModel.TargetPlcPath);

                    // When a path register is used, the directory is read from
                    // PathRegisterAddress, and bit 0 of the directory flag marks that input is
                    // allowed.
                    if (obj.CodeEditorNormalModel.UseAgePathRegister)
                    {
                        if (obj.CodeEditorNormalModel.UseAllowinput)
                        {
                            BitHelper.SetBitOn(ref result._download._plcDir._flag, 0);
                        }

                        result._download._plcDir._strVar = new TVarStr
                        {
                            _read = (Var)RegisterAddressBuilder.BuildToBasePara(
                                obj.CodeEditorNormalModel.PathRegisterAddress,
                                buildContext.Services.GetTempStore(),
                                buildContext.Services.GetHmiProjectBuilder(),
                                buildContext.Services.GetAddressLabelService(),
                                buildContext.Services.GetDeviceFactory(),
                                buildContext.Services.GetTagLibraryUpdater()
                            )
                        };
                    }

                    // Converts the target device id into its PLC configuration id. The loop below
                    // matches this id against the Ethernet master PLC configs to find the G-code
                    // path register number.
                    var plcConfigId = ((IReadonlyDeviceService)buildContext.Services.GetHmiProjectBuilder()).GetPLCIdByDeviceId(
                        obj.CodeEditorNormalModel.TargetPLCId);

                    // Stays 0 when no Ethernet config matches. In that case _download._objReg is
                    // never assigned.
                    var index = 0;
                    var project = (IHmiProject) HmiServices.ProjectService.CurrentProject;
                    // Searches every manufacturer's config collection. The inner loop stops at the
                    // first config whose ID matches, and flag then breaks the outer loop, so only
                    // the first match in enumeration order is used.
                    foreach (KeyValuePair<ManufacturerConfig, Collection<EthernetPLCConfig>> ethernetMasterPLCConfig
                        in PLCConfigManager.EthernetMasterPLCConfigs)
                    {
                        var flag = false;
                        using (var enumerator = ethernetMasterPLCConfig.Value.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                EthernetPLCConfig temp = enumerator.Current;
                                int num = temp.ID;

                                if (num != plcConfigId) 
                                    continue;

                                if (temp != null)
                                {
                                    // The matched config's GcodePath value becomes the register id
                                    // for the G-code path address.
                                    index = temp.GcodePath;

                                    // Describes the register that holds the G-code path: 32-bit
                                    // addressing, main addresses 1 to 65535, hexadecimal main
                                    // addressing, decimal main type, hex sub type and an 8-digit
                                    // sub address. It is filled in only when the device and its
                                    // PLC configuration are found.
                                    var register = new RegisterInfo();

                                    IDevice device = project.Services.DeviceService.GetDeviceByDeviceId(
                                        obj.CodeEditorNormalModel.TargetPLCId
                                    );
                                    if (device != null)
                                    {
                                        var configuration = device.GetConfiguration() as PLCConfig;
                                        if (configuration != null)
                                        {
                                            register.Id = Convert.ToUInt32(index);
                                            register.Name = "GcodePath";
                                            register.AddressWidth = AddressWidthType.Width32Bit;
                                            register.MinAddress = 1u;
                                            register.MaxAddress = 65535u;
                                            register.MainAddressingMode = AddressingModeType.HexadecimalAddress;
                                            register.MainType = HexType.Dec;
                                            register.SubType = HexType.Hex;
                                            register.SubAddrLen = 8u;
                                            register.RealId = Convert.ToUInt32(index);

                                            // The register is added to the device configuration
                                            // only if no register with the same Id and Name exists
                                            // yet. Building the editor again, or building several
                                            // editors for the same PLC, therefore adds it once.
                                            var registerExists = false;
                                            foreach (var existing in configuration.Registers)
                                            {
                                                if (existing.Id == register.Id && existing.Name == register.Name)
                                                {
                                                    registerExists = true;
                                                    break;
                                                }
                                            }
                                            if (!registerExists)
                                            {
                                                configuration.Registers.Add(register);
                                            }
                                        }
                                    }

                                    // Builds a word address on the target PLC at main address 0 of
                                    // that register and loads it into an AddressModel. Device,
                                    // register and type are then set on the model as well.
                                    var gcodePathAddressInfo = (AddressInfoDto) AddressInfoDto.GetWordAddress();
                                    gcodePathAddressInfo.DeviceId = obj.CodeEditorNormalModel.TargetPLCId;
                                    gcodePathAddressInfo.AddressType = AddressTypeDto.WordAddress;
                                    gcodePathAddressInfo.MainAddress = 0;
                                    gcodePathAddressInfo.RegisterId = Convert.ToUInt32(index);
                                    var addressModel = (AddressModel) AddressModel.Load(gcodePathAddressInfo);

                                    addressModel.DeviceId = obj.CodeEditorNormalModel.TargetPLCId;
                                    addressModel.RegisterId = Convert.ToUInt32(index);
                                    addressModel.AddressType = AddressType.Word;
                                    // Makes the address span 256 words, the block the path is
                                    // written into.
                                    addressModel.SetWordCount(256);

                                    // IsBuildGode is static state read during the conversion. It
                                    // is set only for this one call and cleared right after; the
                                    // catch block clears it too, so an exception here cannot leave
                                    // it set for later builds.
                                    AddressHelper.IsBuildGode = true;
                                    result._download._objReg = (Var)RegisterAddressBuilder.BuildToBasePara(
                                        addressModel,
                                        buildContext.Services.GetTempStore(),
                                        buildContext.Services.GetHmiProjectBuilder(),
                                        buildContext.Services.GetAddressLabelService(),
                                        buildContext.Services.GetDeviceFactory(),
                                        buildContext.Services.GetTagLibraryUpdater()
                                    );
                                    AddressHelper.IsBuildGode = false;
                                }

                                // Marks the search as finished once the ID matches, even when no
                                // download register was built.
                                flag = true;

                                break;
                            }
                        }

                        if (flag)
                        {
                            break;
                        }
                    }

                    // The download trigger is built only when the file-download register option is
                    // on.
                    if (obj.CodeEditorNormalModel.UseFileDownloadRegister)
                    {
                        result._download._trig = (Var)RegisterAddressBuilder.BuildToBasePara(
                            obj.CodeEditorNormalModel.FileDownloadAddress,
                            buildContext.Services.GetTempStore(),
                            buildContext.Services.GetHmiProjectBuilder(),
                            buildContext.Services.GetAddressLabelService(),
                            buildContext.Services.GetDeviceFactory(),
                            buildContext.Services.GetTagLibraryUpdater()
                        );
                    }

                    if (obj.CodeEditorNormalModel.UseFileOperation)
                    {
                        // Offsets 0 to 3 from FileOperationAddress give four consecutive
                        // addresses, stored in _operFile[0] to _operFile[3].
                        var rnt = new List<int>
                        {
                            0,
                            1,
                            2,
                            3
                        };

                        // Saving the model into a bit address DTO exposes the starting main and
                        // sub address. Every offset below is added to that start.
                        var saveRegisterAddressInfo = (AddressInfoDto) obj.CodeEditorNormalModel.FileOperationAddress
                            .Save((AddressInfoDto) AddressInfoDto.GetBitAddress());
                        uint startMainAddress = saveRegisterAddressInfo.MainAddress;
                        uint startSubAddress = saveRegisterAddressInfo.SubAddress;
                        IRegister saveRegister = (IRegister) AddressHelper.GetRegister(
                            obj.CodeEditorNormalModel.FileOperationAddress,
                            (IReadonlyDeviceService) buildContext.Services.GetHmiProjectBuilder());

                        // The largest sub address the register allows, from address type, byte
                        // reference, register width and sub address length. Sub addresses above it
                        // carry into the next main address.
                        uint maxSubAddress = AddressHelper.GetMaxSubAddress(obj.CodeEditorNormalModel.FileOperationAddress.AddressType,
                            obj.CodeEditorNormalModel.FileOperationAddress.UseByteReference,
                            saveRegister.AddressWidth, saveRegister.SubAddrLen);
                        for (var i = 0; i < rnt.Count; i++)
                        {
                            int num = rnt[i];
                            // A fresh model is loaded from the saved DTO for each offset, so each
                            // address is computed from the original start and the offsets do not
                            // add up.
                            var saveAddressInfo = (AddressModel) AddressModel.Load(saveRegisterAddressInfo);
                            if (obj.CodeEditorNormalModel.FileOperationAddress.UseByteReference)
                            {
                                saveAddressInfo.SubAddress = (startSubAddress + Convert.ToUInt32(num));
                                // Carries past the last sub address. For example, start sub 14,
                                // max 15 and offset 3 give 17, which becomes sub 17 - 15 - 1 = 1
                                // on main address + 1. Both values are formatted by
                                // GetAddressHexValue for the register's MainType and the digit
                                // string is parsed back as a uint.
                                if (saveAddressInfo.SubAddress > maxSubAddress)
                                {
                                    saveAddressInfo.SubAddress = uint.Parse(
                                        (string) AddressHelper.GetAddressHexValue(
                                            saveAddressInfo.SubAddress - maxSubAddress - 1,
                                            saveRegister.MainType
                                        )
                                    );
                                    saveAddressInfo.MainAddress = uint.Parse(
                                        (string) AddressHelper.GetAddressHexValue(
                                            saveAddressInfo.MainAddress + 1,
                                            saveRegister.MainType
                                        )
                                    );
                                }
                            }
                            else
                            {
                                // Without byte reference only the main address moves by the
                                // offset, formatted for the register's MainType. The sub address
                                // stays at the loaded start value.
                                saveAddressInfo.MainAddress = uint.Parse(
                                    (string) AddressHelper.GetAddressHexValue(
                                        startMainAddress + Convert.ToUInt32(num),
                                        saveRegister.MainType
                                    )
                                );
                            }

                            // Each derived address gets a new Guid, so the four built variables do
                            // not share the identity of the source address.
                            saveAddressInfo.Id = Guid.NewGuid();

                            result._operFile[i] = (Var)RegisterAddressBuilder.BuildToBasePara(
                                saveAddressInfo,
                                buildContext.Services.GetTempStore(),
                                buildContext.Services.GetHmiProjectBuilder(),
                                buildContext.Services.GetAddressLabelService(),
                                buildContext.Services.GetDeviceFactory(),
                                buildContext.Services.GetTagLibraryUpdater()
                            );
                        }
                    }

                    // The file-name variable is built only when the text-name register option is
                    // on.
                    if (obj.CodeEditorNormalModel.UseTextNameRegister)
                    {
                        result._filename = (Var)RegisterAddressBuilder.BuildToBasePara(
                            obj.CodeEditorNormalModel.TextNameAddress,
                            buildContext.Services.GetTempStore(),
                            buildContext.Services.GetHmiProjectBuilder(),
                            buildContext.Services.GetAddressLabelService(),
                            buildContext.Services.GetDeviceFactory(),
                            buildContext.Services.GetTagLibraryUpdater()
                        );
                    }

                    // Offsets 0 to 2 from RowColumnAddress give three consecutive addresses in
                    // _rank[0] to _rank[2]. They use the same carry rule as the file-operation
                    // addresses.
                    if (obj.CodeEditorNormalModel.UseRowColumnRegister)
                    {
                        var valueParaList = new List<int> {0, 1, 2};

                        var rowColumnAddressInfo = (AddressInfoDto) obj.CodeEditorNormalModel.RowColumnAddress
                            .Save((AddressInfoDto) AddressInfoDto.GetBitAddress());
                        uint startMainAddress = rowColumnAddressInfo.MainAddress;
                        uint startSubAddress = rowColumnAddressInfo.SubAddress;
                        IRegister saveRegister = (IRegister) AddressHelper.GetRegister(
                            obj.CodeEditorNormalModel.RowColumnAddress,
                            (IReadonlyDeviceService) buildContext.Services.GetHmiProjectBuilder());

                        uint maxSubAddress = AddressHelper.GetMaxSubAddress(obj.CodeEditorNormalModel.RowColumnAddress.AddressType,
                            obj.CodeEditorNormalModel.RowColumnAddress.UseByteReference,
                            saveRegister.AddressWidth, saveRegister.SubAddrLen);
                        for (var i = 0; i < valueParaList.Count; i++)
                        {
                            int num = valueParaList[i];
                            // Each offset starts from the saved start address, not from the
                            // previous iteration's result.
                            var saveAddressInfo = (AddressModel) AddressModel.Load(rowColumnAddressInfo);
                            if (obj.CodeEditorNormalModel.RowColumnAddress.UseByteReference)
                            {
                                saveAddressInfo.SubAddress = (startSubAddress + Convert.ToUInt32(num));
                                // With byte reference, a sub address past the register's maximum
                                // wraps to the overflow minus one on the next main address.
                                if (saveAddressInfo.SubAddress > maxSubAddress)
                                {
                                    saveAddressInfo.SubAddress = uint.Parse(
                                        (string) AddressHelper.GetAddressHexValue(
                                            saveAddressInfo.SubAddress - maxSubAddress - 1,
                                            saveRegister.MainType
                                        )
                                    );
                                    saveAddressInfo.MainAddress = uint.Parse(
                                        (string) AddressHelper.GetAddressHexValue(
                                            saveAddressInfo.MainAddress + 1,
                                            saveRegister.MainType
                                        )
                                    );
                                }
                            }
                            else
                            {
                                saveAddressInfo.MainAddress = uint.Parse(
                                    (string) AddressHelper.GetAddressHexValue(
                                        startMainAddress + Convert.ToUInt32(num),
                                        saveRegister.MainType
                                    )
                                );
                            }

                            // A new Guid keeps each of the three row/column addresses distinct.
                            saveAddressInfo.Id = Guid.NewGuid();

                            result._rank[i] = (Var)RegisterAddressBuilder.BuildToBasePara(
                                saveAddressInfo,
                                buildContext.Services.GetTempStore(),
                                buildContext.Services.GetHmiProjectBuilder(),
                                buildContext.Services.GetAddressLabelService(),
                                buildContext.Services.GetDeviceFactory(),
                                buildContext.Services.GetTagLibraryUpdater()
                            );
                        }
                    }
                }
                if (obj.FontData != null)
                {
                    object font;
                    // Without a font style, the model's own font is used, or the default font when
                    // none is set.
                    if (!obj.FontData.FontWithStyle.UseFontStyle)
                    {
                        font = (INewFontInfo)(obj.FontData.FontWithStyle.Font ?? new NewFontData(NewFontDto.Default()));
                    }
                    else
                    {
                        // With a font style, the font is looked up by style name in the current
                        // project's style library. It falls back to the default when there is no
                        // current project or no style of that name.
                        var currentProject = (IHmiProject) HmiServices.ProjectService.CurrentProject;
                        font = currentProject == null
                            ? null
                            : currentProject.Services.FontStyleLibraryService.GetNewFontByFontStyleName(
                                obj.FontData.FontWithStyle.FontStyleName);
                        if (font == null)
                        {
                            font = new NewFontData(NewFontDto.Default());
                        }
                    }
                    // The chosen font is wrapped in an editable-font adapter so the build font
                    // mapper can convert it.
                    var fontAdapter = new NewFontInfoToEditableFontInfoAdapter((INewFontInfo)font);
                    result._ft = (TFont)ReadonlyFontMapper.ToBuildFont(fontAdapter, buildContext);
                }

                return result;
            }
            catch (Exception)
            {
                // Clears the static G-code build flag in case the failure happened between setting
                // and clearing it around the G-code path conversion.
                AddressHelper.IsBuildGode = false;
                // Every failure is rethrown as a LocatedBuildException carrying the editor's
                // location frame and the normal-info tab, so the error can point to where it comes
                // from in the design.
                var exception = new LocatedBuildException();
                exception.SetLocationFrame(obj.GetLocationFrame());
                exception.SetTabItemLocationFrame(GCodeEditorLocationTable.NormalInfo);
                throw exception;
            }
        }
        
        /// <summary>
        /// Returns null when opening files is off. Otherwise it builds the file-name variable from
        /// PathAddress and the trigger from TriggerAddress.
        /// </summary>
        private static InputFile BuildToInputFile(this ExtendedPropertiesModel a, BuildContext b)
        {
            if (!a.UseOpenFile)
            {
                return null;
            }
            InputFile fileOpenPara = new InputFile
            {
                _fileName = (Var)RegisterAddressBuilder.BuildToBasePara(
                    a.PathAddress,
                    b.Services.GetTempStore(),
                    b.Services.GetHmiProjectBuilder(),
                    b.Services.GetAddressLabelService(),
                    b.Services.GetDeviceFactory(),
                    b.Services.GetTagLibraryUpdater()
                ),
                _trig = (Var)RegisterAddressBuilder.BuildToBasePara(
                    a.TriggerAddress,
                    b.Services.GetTempStore(),
                    b.Services.GetHmiProjectBuilder(),
                    b.Services.GetAddressLabelService(),
                    b.Services.GetDeviceFactory(),
                    b.Services.GetTagLibraryUpdater()
                )
            };
            return fileOpenPara;
        }

        /// <summary>
        /// Takes both arguments as object and casts them to ExtendedPropertiesModel and
        /// BuildContext, so any other type fails with InvalidCastException. Returns null when
        /// save-as is off.
        /// </summary>
        public static Db2Csv CreateCsvExport(this object a, object b)
        {
            var model = (ExtendedPropertiesModel)a;
            var buildContext = (BuildContext)b;
            if (!model.UseFileSaveAs)
            {
                return null;
            }
            Db2Csv db2CsvCfg = new Db2Csv();

            // The save target goes into the 4-bit field at bit 0 only for a specific location:
            // File 1, Clipboard 2, Printer 3. None, and every other location type, leave it 0.
            if (model.LocationType == CSVExportLocationType.SpecificLocation)
            {
                CSVSaveTargetType saveTargetType = model.SaveTargetType;
                switch (saveTargetType)
                {
                    case CSVSaveTargetType.None:

                        break;
                    case CSVSaveTargetType.File:
                        BitHelper.SetBits(ref db2CsvCfg._flag, 0, 4, 1);

                        break;
                    case CSVSaveTargetType.Clipboard:
                        BitHelper.SetBits(ref db2CsvCfg._flag, 0, 4, 2);

                        break;
                    case CSVSaveTargetType.Printer:
                        BitHelper.SetBits(ref db2CsvCfg._flag, 0, 4, 3);

                        break;

                    default:
                        // An unlisted target type throws, with the type's name appended to the
                        // message.
                        throw new InvalidOperationException("未知的SaveTarget类型:" + model.SaveTargetType.ToString());
                }
            }
            // The save method goes into the 3-bit field at bit 8: Override writes 0 and
            // CovertToOtherCSV writes 1. Any other method throws before the rest of the record is
            // built.
            HistoryDataSaveMethod saveMethod = model.SaveMethod;
            if (saveMethod != HistoryDataSaveMethod.Override)
            {
                if (saveMethod != HistoryDataSaveMethod.CovertToOtherCSV)
                {
                    throw new InvalidOperationException("未知的SaveMethod类型:" + model.SaveMethod.ToString());
                }
                BitHelper.SetBits(ref db2CsvCfg._flag, 8, 3, 1);
            }
            else
            {
                BitHelper.SetBits(ref db2CsvCfg._flag, 8, 3, 0);
            }
            // Bit 12 marks a progress register, and _percent is the variable that receives the
            // progress value.
            if (model.UseProgress)
            {
                BitHelper.SetBits(ref db2CsvCfg._flag, 12, 1, 1);
                db2CsvCfg._percent = (Var)RegisterAddressBuilder.BuildToBasePara(
                    model.ProgressAddress,
                    buildContext.Services.GetTempStore(),
                    buildContext.Services.GetHmiProjectBuilder(),
                    buildContext.Services.GetAddressLabelService(),
                    buildContext.Services.GetDeviceFactory(),
                    buildContext.Services.GetTagLibraryUpdater()
                );
            }
            // With a password, bits 13 and 14 are set and the string is stored NUL-terminated,
            // with its length counting the terminator. For example, "abc" gives _pswdLen 4 and
            // "abc\0". Without a password, the length is 0 and the string is empty.
            if (model.UsePassword)
            {
                BitHelper.SetBits(ref db2CsvCfg._flag, 13, 1, 1);
                BitHelper.SetBits(ref db2CsvCfg._flag, 14, 1, 1);
                db2CsvCfg._pswdLen = Convert.ToUInt32(model.Password.Length + 1);
                db2CsvCfg._pswdStr = model.Password + "\0";
            }
            else
            {
                db2CsvCfg._pswdLen = 0u;
                db2CsvCfg._pswdStr = string.Empty;
            }
            // The export trigger is built from TriggerAddress in every case.
            db2CsvCfg._trig = (Var)RegisterAddressBuilder.BuildToBasePara(
                model.TriggerAddress,
                buildContext.Services.GetTempStore(),
                buildContext.Services.GetHmiProjectBuilder(),
                buildContext.Services.GetAddressLabelService(),
                buildContext.Services.GetDeviceFactory(),
                buildContext.Services.GetTagLibraryUpdater()
            );

            // The target variable exists only when the location type is PLCLocation. For other
            // locations it stays null.
            db2CsvCfg._target =
                model.LocationType != CSVExportLocationType.PLCLocation
                    ? null
                    : (Var)RegisterAddressBuilder.BuildToBasePara(
                          model.PositionAddress,
                          buildContext.Services.GetTempStore(),
                          buildContext.Services.GetHmiProjectBuilder(),
                          buildContext.Services.GetAddressLabelService(),
                          buildContext.Services.GetDeviceFactory(),
                          buildContext.Services.GetTagLibraryUpdater()
                      );
            // The subdirectory comes from SubDirAddress when a register supplies it. Otherwise it
            // is a constant variable made from the trimmed SubDir text.
            db2CsvCfg._subDir =
                !model.UseRegSubDir
                    ? (Var)ValueConverter2.ToVarFromText(model.SubDir.Trim(), false, false)
                    : (Var)RegisterAddressBuilder.BuildToBasePara(
                          model.SubDirAddress,
                          buildContext.Services.GetTempStore(),
                          buildContext.Services.GetHmiProjectBuilder(),
                          buildContext.Services.GetAddressLabelService(),
                          buildContext.Services.GetDeviceFactory(),
                          buildContext.Services.GetTagLibraryUpdater()
                      );
            // A custom file-name variable is built only when UseCustomFileName is on. Otherwise
            // _csvName is null.
            db2CsvCfg._csvName =
                !model.UseCustomFileName
                    ? null
                    : (Var)RegisterAddressBuilder.BuildToBasePara(
                          model.CustomFileNameAddress,
                          buildContext.Services.GetTempStore(),
                          buildContext.Services.GetHmiProjectBuilder(),
                          buildContext.Services.GetAddressLabelService(),
                          buildContext.Services.GetDeviceFactory(),
                          buildContext.Services.GetTagLibraryUpdater()
                      );

            return db2CsvCfg;
        }
    }
}
