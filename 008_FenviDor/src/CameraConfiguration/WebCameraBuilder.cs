/*
 * Converts a web camera model into a TCmpIpCamera build record. The record gets its bounds and
 * three image ids first. If the normal settings are present, it then gets default login, IP and
 * port constants, optional register-backed variables, an RTSP string and optional RTSP variable,
 * status and control variables, and a screenshot trigger with its save root. The register-backed
 * variables are all laid out from one base address: MoveAddress shifts a working AddressModel to
 * each field's offset, and CopyAddress gives each compiled variable its own model. Any failure is
 * rethrown as a LocationFrames that points at the component and its normal-settings tab.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using AddressCompiler;
using AddressMapping;
using App.Resources;
using BuildContexts;
using BuildServices;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
using FenviDor.Models.HMI;
using GraphicImages;
using GraphicsLayout;
using LocationState;
using PathUtilities;

namespace CameraConfiguration {
    /// <summary>
    /// 网络摄像头生成构件
    /// </summary>
    internal static class WebCameraBuilder {
        /// <summary>生成网络摄像头构件</summary>
        public static TCmpIpCamera BuildCameraConfig(this WebCameraModel obj, IBuildContext buildContext, Vector a) {
            // Every exception in the body is replaced by LocationFrames, and the original
            // exception is not attached to it.
            try {
                #region 初始化

                var raw = new TCmpIpCamera {
                    _flag = 5,
                };
                Torvoto.BitHelper.SetBits(ref raw._flag, 0, 3, 5);

                var services = buildContext.Services;
                var pictures = services.LogService();
                var strings = services.ShutdownService();
                var deviceService = (IReadonlyDeviceService)services.HmiProjectService();

                #endregion 初始化

                #region _rt
                // Without display settings, _rt keeps its default value.
                if (obj.DisplaySettings != null) {
                    raw._rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings, a);
                }
                #endregion

                #region 构件贴图
                // The slots are filled in a fixed order: 0 gets the offline image, 1 the online
                // image and 2 the mirror image.
                raw._gIds[0] = pictures.GetBuildId(CreatePicture(ImageResources.GetCameraOfflineImage()));
                raw._gIds[1] = pictures.GetBuildId(CreatePicture(ImageResources.GetCameraOnlineImage()));
                raw._gIds[2] = pictures.GetBuildId(CreatePicture(ImageResources.GetCpuDeviceMirrorImage()));
                #endregion

                // Without normal settings, the record carries only its flag, bounds and images,
                // and the Lib folder step below is skipped.
                var normal = obj.WebCameraNormalModel;
                if (normal == null) {
                    return raw;
                }

                #region _user、_pswd、_ip、_port
                // When UseDefaultConfig is false, _user, _pswd, _ip and _port are never assigned,
                // and the register option below is not consulted.
                if (normal.UseDefaultConfig) {
                    raw._user = new AdvancedString();
                    raw._pswd = new AdvancedString();
                    raw._ip = new AdvancedVar();
                    raw._port = new AdvancedVar();

                    #region 用户名默认
                    // Names are trimmed before being added to the string table, so surrounding
                    // whitespace is not stored.
                    raw._user._strNo = strings.GetStringIndex(normal.UserName.Trim());
                    #endregion

                    #region 密码默认
                    raw._pswd._strNo = strings.GetStringIndex(normal.UserPwd.Trim());
                    #endregion

                    // The IP text is turned into one unsigned integer. Bit 8 (value 256) is set on
                    // its constant flag, as it is for the port.
                    raw._ip._constValue = VarFactory.UIntToVar(UsefulExtension.GetIpValue(normal.Ip.ToString()));
                    raw._ip._constValue._flag |= 256u;

                    #region 端口默认
                    raw._port._constValue = VarFactory.IntToVar(Convert.ToInt32(normal.Port));
                    raw._port._constValue._flag |= 256u;
                    #endregion

                    // All four fields are read from one register block, measured from the same
                    // base. The user name takes words 0 to 19, the password 20 to 39, the IP 40 to
                    // 43 and the port word 44. Each offset equals the sum of the earlier word
                    // counts, so the blocks do not overlap.
                    if (normal.UseRegisterSetParameter) {
                        var registerAddr = normal.RegisterAddress;
                        var registerInfo = new AddressInfoDto();
                        registerAddr.Save(registerInfo);
                        var mainAddress = registerInfo.MainAddress;
                        var subAddress = registerInfo.SubAddress;
                        var address = AddressModel.Load(registerInfo);
                        var register = AddressHelper.GetRegister(registerAddr, deviceService);
                        // This is the highest sub address inside one main address. MoveAddress
                        // uses it to carry an overflowing byte offset into the main address.
                        var addrMax = AddressHelper.GetMaxSubAddress(registerAddr.AddressType, registerAddr.UseByteReference, register.AddressWidth, register.SubAddrLen); // 取得最大地址

                        // 用户名
                        MoveAddress(address, registerAddr.UseByteReference, mainAddress, subAddress, 0, addrMax, register);
                        address.DataType = DataType.String;
                        address.SetWordCount(20);
                        raw._user._strVar = new TVarStr();
                        // The working address is moved again for the next field, so the compiled
                        // variable is given a separate model built by CopyAddress.
                        raw._user._strVar._read = CompileVar(CopyAddress(address), services);
                        // Bit 0 is set only on fields that received a register variable.
                        Torvoto.BitHelper.SetBitOn(ref raw._user._flag, 0);

                        // 密码
                        MoveAddress(address, registerAddr.UseByteReference, mainAddress, subAddress, 20, addrMax, register);
                        address.DataType = DataType.String;
                        address.SetWordCount(20);
                        raw._pswd._strVar = new TVarStr();
                        raw._pswd._strVar._read = CompileVar(CopyAddress(address), services);
                        Torvoto.BitHelper.SetBitOn(ref raw._pswd._flag, 0);

                        // IP
                        MoveAddress(address, registerAddr.UseByteReference, mainAddress, subAddress, 40, addrMax, register);
                        address.DataType = DataType.UInt16;
                        address.SetWordCount(4);
                        raw._ip._var = CompileVar(CopyAddress(address), services);
                        Torvoto.BitHelper.SetBitOn(ref raw._ip._flag, 0);

                        // 端口
                        MoveAddress(address, registerAddr.UseByteReference, mainAddress, subAddress, 44, addrMax, register);
                        address.DataType = DataType.UInt16;
                        address.SetWordCount(1);
                        raw._port._var = CompileVar(CopyAddress(address), services);
                        Torvoto.BitHelper.SetBitOn(ref raw._port._flag, 0);
                    }
                }
                #endregion

                #region _rtsp
                if (normal.UseRtspConfig) {
                    raw._rtsp = new AdvancedString();
                    // The scheme prefix is always added. The static string is stored even when a
                    // dynamic address is also configured.
                    raw._rtsp._strNo = strings.GetStringIndex("rtsp://" + normal.RtspAddress.Trim());

                    if (normal.UseDynamicRtspSet) {
                        // Bit 0 is cleared first and set again only after the variable is
                        // compiled. If compilation throws, the catch block takes over.
                        Torvoto.BitHelper.SetBitOff(ref raw._rtsp._flag, 0);

                        var rtspAddr = normal.DynamicRtspAddress;
                        var rtspInfo = new AddressInfoDto();
                        rtspAddr.Save(rtspInfo);
                        var rtspMainAddress = rtspInfo.MainAddress;
                        var rtspSubAddress = rtspInfo.SubAddress;
                        var rtspAddress = AddressModel.Load(rtspInfo);
                        var rtspRegister = AddressHelper.GetRegister(rtspAddr, deviceService);
                        var rtspAddrMax = AddressHelper.GetMaxSubAddress(rtspAddr.AddressType, rtspAddr.UseByteReference, rtspRegister.AddressWidth, rtspRegister.SubAddrLen); // 取得最大地址

                        MoveAddress(rtspAddress, rtspAddr.UseByteReference, rtspMainAddress, rtspSubAddress, 0, rtspAddrMax, rtspRegister);
                        rtspAddress.DataType = DataType.String;
                        // The RTSP text gets a 64-word string, longer than the 20 words used for
                        // the user name and password.
                        rtspAddress.SetWordCount(64);
                        raw._rtsp._strVar = new TVarStr();
                        raw._rtsp._strVar._read = CompileVar(CopyAddress(rtspAddress), services);
                        Torvoto.BitHelper.SetBitOn(ref raw._rtsp._flag, 0);
                    }
                }
                #endregion

                #region _status
                if (normal.UseState) {
                    raw._status = CompileVar(normal.StateAddress, services);
                }
                #endregion

                #region _ctrl
                if (normal.UseControl) {
                    var controlAddress = normal.ControlAddress;
                    // Both bit counts are forced to 12 on the control address before it is
                    // compiled, whatever the user set.
                    controlAddress.BitCount = 12;
                    controlAddress.CombinedBitsCount = 12;
                    raw._ctrl = CompileVar(controlAddress, services);
                    // After compilation, a four-argument SetBits call is applied to the control
                    // variable's flag with 12, 4 and 0.
                    Torvoto.BitHelper.SetBits(ref raw._ctrl._flag, 12, 4, 0);
                }
                #endregion

                #region _screenshotFile
                if (normal.UseScreenshotFunction) {
                    raw._trigScreenshot = CompileVar(normal.ScreenshotFunctionAddress, services);

                    if (normal.SaveSetLocation) {
                        raw._screenshotFile = new OutputFile();
                        var _opentype = normal.SaveTarget;
                        // HMI maps to root 0, USB1 to 1 and SD to 2. Any other target leaves _root
                        // unassigned.
                        switch (_opentype) {
                            case HistoryDataSaveTarget.HMI: {
                                raw._screenshotFile._root = VarFactory.IntToVar(0);
                                break;
                            }
                            case HistoryDataSaveTarget.USB1: {
                                raw._screenshotFile._root = VarFactory.IntToVar(1);
                                break;
                            }
                            case HistoryDataSaveTarget.SD: {
                                raw._screenshotFile._root = VarFactory.IntToVar(2);
                                break;
                            }
                        }
                        // Only the root is configured; the subdirectory and file name are
                        // explicitly null.
                        raw._screenshotFile._subDir = null;
                        raw._screenshotFile._fileName = null;
                    }
                }
                #endregion

                //检测Lib文件夹是否存在，如果不存在，则创建
                var lib = Path.Combine((string)PathProvider.BinDirectory((string)buildContext.ProjectDirectory), "Lib");
                // The Lib folder is placed under the project's bin directory.
                if (!Directory.Exists(lib)) {
                    Directory.CreateDirectory(lib);
                }

                // This is a static switch, so it stays on for every later use of AddressMapper,
                // not just this camera.
                AddressMapper.TraceEnabled = true;
                return raw;
            }
            catch (Exception e) {
                // The location frame comes from the model, and the tab frame is always the
                // normal-model tab, whichever section failed.
                var exception = new LocationFrames();
                exception.ComponentLocationFrame = obj.GetLocationFrame();
                exception.TabItemLocationFrame = WebCameraLocationTable.WebCameraNormalModel;
                throw exception;
            }
        }

        /// <summary>
        /// The image object must be a Bitmap, or the cast throws. It is encoded as PNG, and its
        /// width, height and type are read back from those bytes. No colour is passed, and the
        /// final argument is true.
        /// </summary>
        private static PictureInfo CreatePicture(object image) {
            var data = ImageHelper.Bitmap2Byte((System.Drawing.Bitmap)image, ImageFormat.Png);
            var metadata = new PictureMetadata(data);
            return new PictureInfo(data, default(System.Windows.Media.Color?), metadata.RawWidth, metadata.RawHeight, metadata.ImageType, true);
        }

        /// <summary>
        /// The offset is always added to the base main and sub address passed in, not to the
        /// address's current values, so offsets are absolute rather than cumulative.
        /// </summary>
        private static void MoveAddress(AddressModel address, bool useByteReference, uint mainAddress, uint subAddress, int offset, uint addrMax, IRegister register) {
            if (useByteReference) {
                address.SubAddress = subAddress + (uint)offset;
                // Worked example: subAddress 10, offset 20, addrMax 15 gives 30. That is over 15,
                // so the sub address becomes 30 - 16 = 14 and the main address goes up by 1; with
                // offset 40 it is 50 - 3 * 16 = 2 and the main address goes up by 3.
                if (address.SubAddress > addrMax) {
                    // The quotient is the number of whole main addresses the sub address has
                    // overflowed by.
                    var carry = address.SubAddress / (addrMax + 1u);
                    address.SubAddress = UInt32.Parse(AddressHelper.GetAddressHexValue(address.SubAddress % (addrMax + 1u), register.MainType));
                    address.MainAddress = UInt32.Parse(AddressHelper.GetAddressHexValue(mainAddress + carry, register.MainType));
                }
            }
            else {
                // In word mode the offset is added to the main address alone, and the sub address
                // keeps the value loaded from the base.
                address.MainAddress = UInt32.Parse(AddressHelper.GetAddressHexValue(mainAddress + (uint)offset, register.MainType));
            }
            // Each move gives the address a new Id, so every field's compiled variable has a
            // distinct identity.
            address.Id = Guid.NewGuid();
        }

        /// <summary>
        /// The address is saved to a DTO and loaded back, producing a new AddressModel from that
        /// snapshot.
        /// </summary>
        private static AddressModel CopyAddress(AddressModel address) {
            var info = new AddressInfoDto();
            address.Save(info);
            return AddressModel.Load(info);
        }

        /// <summary>
        /// Compiles the address into a Var using the register table, project, address label, tag
        /// library and session cache services.
        /// </summary>
        private static Var CompileVar(AddressModel address, HmiServiceContainer services) {
            return RegisterCompiler.BuildAddressValue(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }
    }
}
