/*
 * Turns a file browser part's model into the two build structures it produces: a file list
 * (TCmpFileLst) and the list control (TCmpList) nested inside it. BuildFileList calls
 * BuildComponentList first. It then sets the file filter and flag bits from NormalInfo and, when a
 * file operation address is set, turns that address into four consecutive operation variables.
 * Every model, context and service access goes through small NoInlining helpers that take object
 * parameters and cast them, so a value of the wrong type throws InvalidCastException. Each build
 * call reads the build context's service container again rather than caching it.
 */
using System;

namespace BrowserBuildSupport {
    /// <summary>
    /// Extension methods on FileBrowserModel. The class holds no fields, so all state passes
    /// through the model and the build context given to each call.
    /// </summary>
    internal static class FileBrowserBuilder {
        /// <summary>
        /// 構築するファイルリストを取得します
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="buildContext">構築コンテキスト</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::Torvoto.Annotations.NotNull]
        public static global::FenviDor.Build.Common.Structs.TCmpFileLst BuildFileList([global::Torvoto.Annotations.NotNull] this global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel obj, [global::Torvoto.Annotations.NotNull] global::BuildContexts.BuildContext buildContext, global::System.Windows.Vector offset) {
            // These null checks sit outside the try block, so a null argument reaches the caller
            // as ArgumentNullException rather than being wrapped as a located build error.
            if ((object)obj == null) {
                throw new global::System.ArgumentNullException("obj");
            }
            if (buildContext == null) {
                throw new global::System.ArgumentNullException("buildContext");
            }
            // Any exception thrown from here to the final return is replaced by a
            // LocatedBuildException that points at this component's NormalInfo tab.
            try {
                // _fileFlg starts at zero so that only the bits set below are present. The list
                // part comes from BuildComponentList with the same offset.
                FenviDor.Build.Common.Structs.TCmpFileLst result = new FenviDor.Build.Common.Structs.TCmpFileLst() {_lst = BuildComponentList(obj, buildContext, offset), _filter = FileBrowserBuild.FileBrowserExtensions.ToFileFilter((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)GetNormalInfo(obj)), _fileFlg = 0u};
                // The two flag choices exclude each other. If the selected-HMI-path flag is set,
                // bit 2 is set and the output address is ignored even when IsOutputAddress is also
                // true. Only the output-address case sets bit 0 and fills _fileName; otherwise
                // _fileName keeps its default.
                if (ReadSelectedHmiPathFlag(GetNormalInfo(obj))) {
                    Torvoto.BitHelper.SetBitOn(ref result._fileFlg, 2);
                } else if (ReadIsOutputAddress(GetNormalInfo(obj))) {
                    Torvoto.BitHelper.SetBitOn(ref result._fileFlg, 0);
                    // The output address is converted with the same five service objects that
                    // CreateVariable and CreateConditionControl receive, passed in the same order,
                    // with false as the last argument.
                    result._fileName = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(ReadOutputAddress(GetNormalInfo(obj)), GetRegisterSource(GetBuildServices(buildContext)), GetValueType(GetBuildServices(buildContext)), GetValueType2(GetBuildServices(buildContext)), GetDataFormat(GetBuildServices(buildContext)), GetDataWidth(GetBuildServices(buildContext)), false);
                }
                // Set inside the loop below. Because the steps list always has four entries, it is
                // true whenever the loop is reached.
                bool hasOperations = false;
                // Without the file-operation flag, or without an address, the result is returned
                // with no operation variables and bit 1 clear.
                if (!ReadIsFileOperationAddress(GetNormalInfo(obj))) {
                    return result;
                }
                if (GetFileOperationAddress(GetNormalInfo(obj)) == null) {
                    return result;
                }
                // Offsets 0 to 3 from the base file operation address. One variable is built per
                // offset, and each is stored in _ops at the same index as its offset.
                global::System.Collections.Generic.List<int> steps = new global::System.Collections.Generic.List<int>();
                steps.Add(0);
                steps.Add(1);
                steps.Add(2);
                steps.Add(3);
                // The address model is saved once into an AddressInfoDto with the bit-address
                // info. Each loop pass reloads a new model from this DTO, so changes made in one
                // step never carry into the next.
                FenviDor.Models.HMI.AddressInfoDto addressInfo = (FenviDor.Models.HMI.AddressInfoDto)SaveAddress(GetFileOperationAddress(GetNormalInfo(obj)), GetBitAddressInfo());
                uint mainAddress = ReadInfoMainAddress(addressInfo);
                uint subAddress = ReadInfoSubAddress(addressInfo);
                // The register lookup uses the object returned by the project-builder getter, cast
                // to IReadonlyDeviceService, as its device service.
                global::FenviDor.Hmi.Device.Configuration.IRegister register = (global::FenviDor.Hmi.Device.Configuration.IRegister)ResolveRegister(GetFileOperationAddress(GetNormalInfo(obj)), GetValueType(GetBuildServices(buildContext)));
                // The highest sub address the register allows. It depends on the address type, the
                // byte-reference setting, the register's address width and its sub-address length,
                // and is used below to detect carry into the next main address.
                uint maxSubAddress = ComputeMaxSubAddress(ReadAddressType(GetFileOperationAddress(GetNormalInfo(obj))), ReadUseByteReference(GetFileOperationAddress(GetNormalInfo(obj))), ReadAddressWidth(register), ReadSubAddressLength(register));
                for (int index = 0; index < GetListCount(steps); index++) {
                    int step = steps[index];
                    // A new model is loaded from the DTO on every pass, so the main and sub
                    // address written below are always computed from the base values plus this
                    // step alone.
                    global::FenviDor.Hmi.Models.Address.AddressModel address = (global::FenviDor.Hmi.Models.Address.AddressModel)LoadAddressModel(addressInfo);
                    // With byte reference on, steps move through the sub address and carry into
                    // the main address. Otherwise the main address advances by the step and the
                    // sub address stays as loaded.
                    if (ReadUseByteReference(GetFileOperationAddress(GetNormalInfo(obj)))) {
                        WriteModelSubAddress(address, subAddress + (uint)step);
                        // For example, with a base sub address of 14 and a maximum of 15, step 3
                        // gives 17. Since 17 exceeds 15, the sub address becomes 17 − 15 − 1 = 1
                        // and the main address increases by one. Only a single carry is applied.
                        if (ReadModelSubAddress(address) > maxSubAddress) {
                            // The value is passed through GetAddressHexValue with the register's
                            // main type, and the returned string is read by uint.Parse as a
                            // decimal number. A string uint.Parse cannot read throws, and the
                            // catch block turns that into a located build error.
                            WriteModelSubAddress(address, ParseUnsigned(FormatAddressHex(ReadModelSubAddress(address) - maxSubAddress - 1u, ReadMainType(register))));
                            WriteModelMainAddress(address, ParseUnsigned(FormatAddressHex(ReadModelMainAddress(address) + 1u, ReadMainType(register))));
                        }
                    } else {
                        // For example, a base main address of 100 gives 100, 101, 102 and 103
                        // across the four steps, each passed through the same format-and-parse
                        // round trip.
                        WriteModelMainAddress(address, ParseUnsigned(FormatAddressHex(mainAddress + (uint)step, ReadMainType(register))));
                    }
                    // Each of the four address models gets a new Guid, so no two operation
                    // variables share the id they were loaded with.
                    WriteModelId(address, CreateNewId());
                    result._ops[index] = (FenviDor.Build.Common.Structs.Var)CreateVariable(address, GetRegisterSource(GetBuildServices(buildContext)), GetValueType(GetBuildServices(buildContext)), GetValueType2(GetBuildServices(buildContext)), GetDataFormat(GetBuildServices(buildContext)), GetDataWidth(GetBuildServices(buildContext)));
                    hasOperations = true;
                }
                // Bit 1 marks that the operation variables in _ops were filled.
                if (hasOperations) {
                    Torvoto.BitHelper.SetBitOn(ref result._fileFlg, 1);
                }
                return result;
            } catch (global::System.Exception) {
                // The thrown error carries the component's location frame and the NormalInfo tab
                // location. No reference to the caught exception is passed to it.
                BuildErrors.LocatedBuildException error = new BuildErrors.LocatedBuildException();
                AddComponentFrame(error, GetComponentFrame(obj));
                AddTabLocation(error, global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserLocationTable.NormalInfo);
                throw error;
            }
        }
        
        /// <summary>
        /// 構築するControlListを取得します
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="buildContext">構築コンテキスト</param>
        /// <param name="offset">オフセット</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::Torvoto.Annotations.NotNull]
        public static global::FenviDor.Build.Common.Structs.TCmpList BuildComponentList([global::Torvoto.Annotations.NotNull] this global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel obj, [global::Torvoto.Annotations.NotNull] global::BuildContexts.BuildContext buildContext, global::System.Windows.Vector offset) {
            // BuildComponentList is public and is also called on its own, so it repeats the null
            // checks that BuildFileList performs.
            if ((object)obj == null) {
                throw new global::System.ArgumentNullException("obj");
            }
            if (buildContext == null) {
                throw new global::System.ArgumentNullException("buildContext");
            }
            // The local device is looked up through the project-builder service, cast to
            // IReadonlyDeviceService. Only its ColorBits value is used, for the grid colors below.
            global::FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice)ResolveLocalDevice(GetValueType(GetBuildServices(buildContext)));
            FenviDor.Build.Common.Structs.TCmpList list = new FenviDor.Build.Common.Structs.TCmpList();
            // Sets the bit with value 16 and leaves any other bits of _flag as they are.
            list._flag |= 16u;
            // The part's position from its display settings is moved by the offset vector before
            // it is stored as the list rectangle.
            list._rt = (FenviDor.Build.Common.Structs.Rect)OffsetPosition(ReadPosition(ReadDisplaySettings(obj)), offset);
            // The right and bottom edges are pulled in by 20 units each. The value 20 is also
            // stored in _brwsWd below. For example, an offset rectangle running from 0,0 to
            // 300,200 is stored as 0,0 to 280,180.
            list._rt._x2 -= 20;
            list._rt._y2 -= 20;
            list._brwsWd = 20u;
            // The display condition is built from the display settings' condition settings, using
            // the same five service objects as the variables in BuildFileList.
            list._dspCtrl = (FenviDor.Build.Common.Structs.CondCtrl)CreateConditionControl(ReadConditionSettings(ReadDisplaySettings(obj)), GetRegisterSource(GetBuildServices(buildContext)), GetValueType(GetBuildServices(buildContext)), GetValueType2(GetBuildServices(buildContext)), GetDataFormat(GetBuildServices(buildContext)), GetDataWidth(GetBuildServices(buildContext)));
            // Font entries are added directly onto the list being built, using the NormalInfo
            // model and the build context.
            FileBrowserBuild.FileBrowserExtensions.AddFontEntries((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)GetNormalInfo(obj), list, buildContext);
            // The title is the list-item offset table built from NormalInfo.
            list._title = FileBrowserBuild.FileBrowserExtensions.CreateListItemOffsetTable((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)GetNormalInfo(obj), buildContext);
            list._time = FileBrowserBuild.FileBrowserExtensions.ToTimeFormat((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)GetNormalInfo(obj));
            // The grid brush uses flag 1, and both its background and its pattern are "White".
            // Each is converted with the local device's color bit depth and with BGR order
            // whenever the shared BuildService reports it for the current model.
            list._tab = new FenviDor.Build.Common.Structs.ListTableInf(){_gridBrh = { _flag = 1u, _bk = ParseColorValue("White", ReadColorBits(localDevice), IsBuildServiceActive(GetBuildServiceInstance())), _pat = ParseColorValue("White", ReadColorBits(localDevice), IsBuildServiceActive(GetBuildServiceInstance())) }};
            return list;
        }

        /// <summary>
        /// Returns the NormalInfo sub-model. Callers cast it to FileBrowserNormalModel or pass it
        /// to the Read helpers that do.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalInfo(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel)model).NormalInfo;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadSelectedHmiPathFlag(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)model).IsSelectedHMIPath;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsOutputAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)model).IsOutputAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadOutputAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)model).OutputAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildServices(object context) {
            return ((BuildContexts.BuildContext)context).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRegisterSource(object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetTempStore();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetValueType(object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetHmiProjectBuilder();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetValueType2(object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetAddressLabelService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataFormat(object services) {
            return ((DeviceHosting.StudioServiceContainer)services).PPgnCCAGGI();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataWidth(object services) {
            return ((DeviceHosting.StudioServiceContainer)services).GetTagLibraryUpdater();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsFileOperationAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)model).IsFileOperationAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileOperationAddress(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel)model).FileOperationAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBitAddressInfo() {
            return FenviDor.Models.HMI.AddressInfoDto.GetBitAddress();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SaveAddress(object address, object info) {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).Save((FenviDor.Models.HMI.AddressInfoDto)info);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadInfoMainAddress(object info) {
            return ((FenviDor.Models.HMI.AddressInfoDto)info).MainAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadInfoSubAddress(object info) {
            return ((FenviDor.Models.HMI.AddressInfoDto)info).SubAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveRegister(object address, object deviceService) {
            return FenviDor.Hmi.Address.AddressHelper.GetRegister((FenviDor.Hmi.Address.IAddress)address, (FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Address.AddressType ReadAddressType(object address) {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).AddressType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadUseByteReference(object address) {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).UseByteReference;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.AddressWidthType ReadAddressWidth(object register) {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).AddressWidth;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadSubAddressLength(object register) {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).SubAddrLen;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ComputeMaxSubAddress(FenviDor.Hmi.Address.AddressType addressType, bool useByteReference, FenviDor.Hmi.Device.Configuration.AddressWidthType addressWidth, uint subAddressLength) {
            return FenviDor.Hmi.Address.AddressHelper.GetMaxSubAddress(addressType, useByteReference, addressWidth, subAddressLength);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadAddressModel(object info) {
            // Creates a new AddressModel from the DTO. Called once per step so that every step
            // starts from the same base address.
            return FenviDor.Hmi.Models.Address.AddressModel.Load((FenviDor.Models.HMI.AddressInfoDto)info);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteModelSubAddress(object address, uint value) {
            ((FenviDor.Hmi.Models.Address.AddressModel)address).SubAddress = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadModelSubAddress(object address) {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).SubAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.HexType ReadMainType(object register) {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).MainType;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatAddressHex(uint value, FenviDor.Hmi.Device.Configuration.HexType hexType) {
            return FenviDor.Hmi.Address.AddressHelper.GetAddressHexValue(value, hexType);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ParseUnsigned(object text) {
            // uint.Parse uses the current culture and throws FormatException on text that is not a
            // plain unsigned number, and OverflowException on values above uint.MaxValue.
            return uint.Parse((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ReadModelMainAddress(object address) {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).MainAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteModelMainAddress(object address, uint value) {
            ((FenviDor.Hmi.Models.Address.AddressModel)address).MainAddress = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Guid CreateNewId() {
            return System.Guid.NewGuid();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteModelId(object address, System.Guid id) {
            ((FenviDor.Hmi.Models.Address.AddressModel)address).Id = id;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVariable(object address, object registerSource, object valueType, object valueType2, object dataFormat, object dataWidth) {
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(address, registerSource, valueType, valueType2, dataFormat, dataWidth);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetListCount(object list) {
            // The argument must be a List<int>. BuildFileList always passes its four-entry steps
            // list.
            return ((System.Collections.Generic.List<int>)list).Count;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetComponentFrame(object component) {
            // Supplies the location frame that a LocatedBuildException attaches to point at this
            // component.
            return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)component).GetLocationFrame();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddComponentFrame(object error, object frame) {
            ((BuildErrors.LocatedBuildException)error).GcO7JdahHD((FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTabLocation(object error, object frame) {
            ((BuildErrors.LocatedBuildException)error).F147ycQrkZ((FenviDor.Locating.TabItemLocationFrame)frame);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveLocalDevice(object deviceService) {
            // Gets the local device from the device service. Only its ColorBits value is used
            // afterwards.
            return ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadDisplaySettings(object model) {
            return ((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel)model).DisplaySettings;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadPosition(object settings) {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)settings).Position;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object OffsetPosition(object position, System.Windows.Vector offset) {
            // Returns the position's bounds moved by the offset. BuildComponentList casts the
            // result to Rect.
            return RectHelpers.LayoutExtensions.GetBoundsWithOffset(position, offset);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadConditionSettings(object settings) {
            return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)settings).Settings;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateConditionControl(object settings, object registerSource, object valueType, object valueType2, object dataFormat, object dataWidth) {
            // Builds the display condition control from the condition settings and the five
            // service objects.
            return ConditionControlBuild.ConditionControlBuilder.BuildEffectiveCondition(settings, registerSource, valueType, valueType2, dataFormat, dataWidth);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadColorBits(object device) {
            return ((FenviDor.Hmi.Device.ILocalDevice)device).ColorBits;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBuildServiceInstance() {
            return FenviDor.Build.BuildService.Instance;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBuildServiceActive(object service) {
            // Reports whether colors for the current model use BGR order. ParseColorValue receives
            // this result.
            return ((FenviDor.Build.BuildService)service).UseBgrForCurrentModel();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ParseColorValue(object colorName, int colorBits, bool useBgr) {
            // Converts a color name into a packed uint for the given color bit depth and channel
            // order. Both grid colors use this method.
            return Torvoto.Presentation.ColorHelper.ToColor((string)colorName, colorBits, useBgr);
        }
    }
}
