/*
 * Turns a web camera model into a TCmpIpCamera struct during a build. BuildCameraStruct fills the
 * bounds and three image ids first. Then, for each enabled option in the camera's normal settings,
 * it fills the credential, IP, port, RTSP, status, control and screenshot fields, either as
 * constants or as Vars bound to register addresses. For register-driven values, ShiftAddress moves
 * one working AddressModel to successive offsets from a saved origin, and CopyAddress snapshots it
 * before CreateVar, because the working address keeps changing. Any failure is rethrown as a
 * located build error.
 */
#pragma warning disable 1591

namespace WebCameraBuild
{
    using System;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Media;
    using AppServices;
    using BuildContexts;
    using BuildErrors;
    using VarConversion;
    using Converters3;
    using Converters4;
    using DeviceHosting;
    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;
    using FenviDor.Models.HMI;
    using GraphicImages;
    using RectHelpers;
    using VariableFactories;

    /// <summary>
    /// Holds no state between calls, so each build works only on the model, context and services it
    /// is given.
    /// </summary>
    internal static class CameraStructBuilder
    {
        /// <summary>
        /// Returns a new struct on each call, and the offset is applied only to the display bounds.
        /// Besides filling the struct, the method sets bit counts on the model's ControlAddress,
        /// creates a Lib folder under the resolved project directory if needed, and sets
        /// BuildLog.LibDirectoryUsed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpIpCamera BuildCameraStruct(
            [NotNull] this WebCameraModel model, [NotNull] BuildContext context, Vector offset)
        {
            // Every step sits inside this one try, so a failure anywhere, such as a null UserName
            // reaching Trim, surfaces as the located exception below.
            try
            {
                var res = new TCmpIpCamera();

                res._flag = 5;
                BitHelper.SetBits(ref res._flag, 0, 3, 5);

                // Without display settings, _rt keeps its default value.
                if (model.DisplaySettings != null)
                {
                    res._rt = LayoutExtensions.GetBoundsWithOffset(model.DisplaySettings, offset);
                }

                var services = context.Services;

                // Three fixed images are registered with the session state, and their build ids
                // fill slots 0, 1 and 2 in that order; each image is PNG encoded by CreatePicture
                // first.
                res._gIds[0] = services.GetSessionState().GetBuildId(CreatePicture(AppServiceLocator.GetWebCameraImage()));
                res._gIds[1] = services.GetSessionState().GetBuildId(CreatePicture(AppServiceLocator.GetWebCameraSourceImage()));
                res._gIds[2] = services.GetSessionState().GetBuildId(CreatePicture(AppServiceLocator.GetWebCameraThirdImage()));

                var wcnm = model.WebCameraNormalModel;
                // Without normal settings, the struct is returned holding only the flag, the
                // bounds and the image ids, and the Lib folder step at the end is skipped as well.
                if (wcnm == null)
                {
                    return res;
                }

                // Fixed values are stored as constants. User and password go through the address
                // parser into _strNo, the IP text becomes a uint through GetIpValue, and the port
                // becomes an Int32. Bit 8 (256) is set on both constant value flags.
                if (wcnm.UseDefaultConfig)
                {
                    res._user = new AdvancedString();
                    res._pswd = new AdvancedString();
                    res._ip = new AdvancedVar();
                    res._port = new AdvancedVar();

                    res._user._strNo = services.GetAddressParser().Parse(wcnm.UserName.Trim());
                    res._pswd._strNo = services.GetAddressParser().Parse(wcnm.UserPwd.Trim());

                    res._ip._constValue = ValueConverter2.ToVarFromUInt32(UsefulExtension.GetIpValue(wcnm.Ip.ToString()));
                    res._ip._constValue._flag |= 256u;

                    res._port._constValue = ValueConverter2.ToVarFromInt32(Convert.ToInt32(wcnm.Port));
                    res._port._constValue._flag |= 256u;

                    // Only reachable when the default config is on. The four values are then also
                    // read from consecutive register areas starting at RegisterAddress: user at
                    // offset 0 for 20 words, password at 20 for 20 words, IP at 40 as four UInt16
                    // words, and port at 44 as one word, 45 units in all.
                    if (wcnm.UseRegisterSetParameter)
                    {
                        // origin keeps the unshifted start, so every ShiftAddress call measures
                        // its offset from it rather than from the previous shift.
                        var origin = new AddressInfoDto();
                        wcnm.RegisterAddress.Save(origin);
                        var address = AddressModel.Load(origin);
                        IRegister register = AddressHelper.GetRegister(wcnm.RegisterAddress, services.GetHmiProjectBuilder());
                        var maxSubAddress = GetMaxSubAddress(wcnm.RegisterAddress, register);
                        var byteReference = wcnm.RegisterAddress.UseByteReference;

                        // Without byte references and with a start main address of 100, the four
                        // shifts give 100, 120, 140 and 144, each passed through
                        // GetAddressHexValue for the register's main type.
                        ShiftAddress(address, origin, register, maxSubAddress, byteReference, 0);
                        address.DataType = DataType.String;
                        address.SetWordCount(20);
                        res._user._strVar = new TVarStr();
                        // CopyAddress takes a snapshot here, because the next ShiftAddress call
                        // and the data type change rewrite the working address in place; bit 0 of
                        // a field's flag is set once its Var exists.
                        res._user._strVar._read = CreateVar(CopyAddress(address), services);
                        BitHelper.SetBitOn(ref res._user._flag, 0);

                        ShiftAddress(address, origin, register, maxSubAddress, byteReference, 20);
                        address.DataType = DataType.String;
                        address.SetWordCount(20);
                        res._pswd._strVar = new TVarStr();
                        res._pswd._strVar._read = CreateVar(CopyAddress(address), services);
                        BitHelper.SetBitOn(ref res._pswd._flag, 0);

                        ShiftAddress(address, origin, register, maxSubAddress, byteReference, 40);
                        address.DataType = DataType.UInt16;
                        address.SetWordCount(4);
                        res._ip._var = CreateVar(CopyAddress(address), services);
                        BitHelper.SetBitOn(ref res._ip._flag, 0);

                        ShiftAddress(address, origin, register, maxSubAddress, byteReference, 44);
                        address.DataType = DataType.UInt16;
                        address.SetWordCount(1);
                        res._port._var = CreateVar(CopyAddress(address), services);
                        BitHelper.SetBitOn(ref res._port._flag, 0);
                    }
                }

                if (wcnm.UseRtspConfig)
                {
                    res._rtsp = new AdvancedString();
                    res._rtsp._strNo = services.GetAddressParser().Parse("rtsp://" + wcnm.RtspAddress.Trim());

                    // Bit 0 is cleared first and set again only after the 64-word string Var at
                    // the unshifted DynamicRtspAddress is built. The static text in _strNo is kept
                    // alongside it.
                    if (wcnm.UseDynamicRtspSet)
                    {
                        BitHelper.SetBitOff(ref res._rtsp._flag, 0);

                        var origin = new AddressInfoDto();
                        wcnm.DynamicRtspAddress.Save(origin);
                        var address = AddressModel.Load(origin);
                        IRegister register = AddressHelper.GetRegister(wcnm.DynamicRtspAddress, services.GetHmiProjectBuilder());
                        var maxSubAddress = GetMaxSubAddress(wcnm.DynamicRtspAddress, register);

                        ShiftAddress(address, origin, register, maxSubAddress, wcnm.DynamicRtspAddress.UseByteReference, 0);
                        address.DataType = DataType.String;
                        address.SetWordCount(64);
                        res._rtsp._strVar = new TVarStr();
                        res._rtsp._strVar._read = CreateVar(CopyAddress(address), services);
                        BitHelper.SetBitOn(ref res._rtsp._flag, 0);
                    }
                }

                // Status and the screenshot trigger use their model addresses directly, with no
                // copy or shift.
                if (wcnm.UseState)
                {
                    res._status = CreateVar(wcnm.StateAddress, services);
                }

                if (wcnm.UseControl)
                {
                    // These assignments change the model's ControlAddress itself, so the 12-bit
                    // widths stay on the model after the build.
                    wcnm.ControlAddress.BitCount = 12;
                    wcnm.ControlAddress.CombinedBitsCount = 12;
                    res._ctrl = CreateVar(wcnm.ControlAddress, services);
                    BitHelper.SetBits(ref res._ctrl._flag, 12, 4, 0);
                }

                if (wcnm.UseScreenshotFunction)
                {
                    res._trigScreenshot = CreateVar(wcnm.ScreenshotFunctionAddress, services);

                    // A save location is recorded only when the screenshot function is also on.
                    if (wcnm.SaveSetLocation)
                    {
                        res._screenshotFile = new OutputFile();
                        // Hmi maps to root 0, UDisk to 1 and SdCard to 2; any other target leaves
                        // _root unset, while subDir and fileName are cleared in every case.
                        switch (wcnm.SaveTarget)
                        {
                            case HistoryDataSaveTarget.Hmi:
                                res._screenshotFile._root = ValueConverter2.ToVarFromInt32(0);
                                break;
                            case HistoryDataSaveTarget.UDisk:
                                res._screenshotFile._root = ValueConverter2.ToVarFromInt32(1);
                                break;
                            case HistoryDataSaveTarget.SdCard:
                                res._screenshotFile._root = ValueConverter2.ToVarFromInt32(2);
                                break;
                        }

                        res._screenshotFile._subDir = null;
                        res._screenshotFile._fileName = null;
                    }
                }

                // The project directory passes through the PathName conversions and PathResolver
                // before Lib is appended to it.
                var libDirectory = Path.Combine((string)(PathName)PathResolver.Resolve((string)(PathName)context.ProjectDirectory), "Lib");
                if (!Directory.Exists(libDirectory))
                {
                    Directory.CreateDirectory(libDirectory);
                }

                BuildLog.LibDirectoryUsed = true;

                return res;
            }
            catch (Exception)
            {
                // The caught exception is not attached. The new error carries only the component's
                // location frame and the web camera normal settings tab.
                var error = new LocatedBuildException();
                error.SetComponentLocation(model.GetLocationFrame());
                error.SetTabLocation(WebCameraLocationTable.WebCameraNormalModel);
                throw error;
            }
        }

        /// <summary>
        /// Encodes the bitmap as PNG bytes and reads width, height and image type back from those
        /// bytes. It wraps them in a PictureInfo with no colour and a final argument of true.
        /// </summary>
        private static PictureInfo CreatePicture(System.Drawing.Bitmap bitmap)
        {
            var bytes = ImageHelper.Bitmap2Byte(bitmap, ImageFormat.Png);
            var metadata = new PictureMetadata(bytes);
            return new PictureInfo(bytes, (Color?)null, metadata.RawWidth, metadata.RawHeight, metadata.ImageType, true);
        }

        /// <summary>
        /// The limit depends on the address type, on byte referencing, and on the register's
        /// address width and sub-address length.
        /// </summary>
        private static uint GetMaxSubAddress(AddressModel address, IRegister register)
        {
            return AddressHelper.GetMaxSubAddress(address.AddressType, address.UseByteReference, register.AddressWidth, register.SubAddrLen);
        }

        /// <summary>
        /// Moves a working address to origin plus offset. With byte references the sub address
        /// advances, and past maxSubAddress it carries into the next main address. For example,
        /// with a max of 15, a start of 10 and an offset of 20, 30 becomes sub 14 and the main
        /// address goes up by one; an offset of 40 gives 50, sub 2 and three main addresses up.
        /// Otherwise the main address advances by whole words.
        /// </summary>
        private static void ShiftAddress(AddressModel address, AddressInfoDto origin, IRegister register, uint maxSubAddress, bool byteReference, int offset)
        {
            // Byte mode moves the sub address. The main address is rewritten only when a carry
            // happens; otherwise it keeps whatever value the working address already holds.
            if (byteReference)
            {
                address.SubAddress = origin.SubAddress + (uint)offset;
                if (address.SubAddress > maxSubAddress)
                {
                    // Both the carry and the remainder use maxSubAddress + 1 as the base, so a max
                    // of 15 divides by 16.
                    var carry = address.SubAddress / (maxSubAddress + 1u);
                    address.SubAddress = uint.Parse(AddressHelper.GetAddressHexValue(address.SubAddress % (maxSubAddress + 1u), register.MainType));
                    address.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(origin.MainAddress + carry, register.MainType));
                }
            }
            else
            {
                // Word mode adds the offset to the origin's main address and leaves the sub
                // address as it is.
                address.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(origin.MainAddress + (uint)offset, register.MainType));
            }

            // Each shift assigns a fresh Id, so every address copied after a shift has its own Id.
            address.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Gets a separate AddressModel by a round trip through an AddressInfoDto, the same Save
        /// and Load pair that builds the working address from origin.
        /// </summary>
        private static AddressModel CopyAddress(AddressModel address)
        {
            var dto = new AddressInfoDto();
            address.Save(dto);
            return AddressModel.Load(dto);
        }

        /// <summary>
        /// Hands the address to RegisterAddressBuilder together with five services taken from the
        /// container.
        /// </summary>
        private static Var CreateVar(AddressModel address, StudioServiceContainer services)
        {
            return RegisterAddressBuilder.Create(
                address,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetStatusProvider(),
                services.GetTagLibraryUpdater());
        }
    }
}
