/*
 * Turns a file browser model into its compiled form: a list record holding geometry, fonts, title
 * table, time format and grid colors, plus file flags, an optional output file name and four
 * compiled operation addresses. BuildFileCompileData calls BuildCompileList for the list part,
 * then adds the file-specific data. Any failure there, including in BuildCompileList, is rethrown
 * as a LocationFrames pointing at the component and its NormalInfo tab.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Models.HMI;
using GraphicsLayout;
using LocationState;

namespace FileBrowserBuild {
    internal static class FileBrowserBuildHelper {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpFileLst BuildFileCompileData([NotNull] this FileBrowserModel obj, [NotNull] IBuildContext buildContext, System.Windows.Vector a) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            try {
                // _fileFlg starts at zero. Later steps set bit 2 for a selected HMI path, bit 0
                // for an output address, and bit 1 once operation addresses are compiled.
                TCmpFileLst tCmpFileLst = new TCmpFileLst() {_lst = BuildCompileList(obj, buildContext, a), _filter = FileBrowserBuilder.BuildFileFilter(obj.NormalInfo), _fileFlg = 0};
                // The HMI-path case takes precedence, so an output address is compiled into
                // _fileName only when no HMI path is selected.
                if (obj.NormalInfo.IsSelectedHMIPath) {
                    Torvoto.BitHelper.SetBitOn(ref tCmpFileLst._fileFlg, 2);
                } else if (obj.NormalInfo.IsOutputAddress) {
                    Torvoto.BitHelper.SetBitOn(ref tCmpFileLst._fileFlg, 0);
                    tCmpFileLst._fileName = RegisterCompiler.tLFZMMXjVV(obj.NormalInfo.OutputAddress, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache(), false);
                }
                bool b = false;
                // Without a file operation address, the record is returned with only the flags and
                // name set above.
                if (!obj.NormalInfo.IsFileOperationAddress || obj.NormalInfo.FileOperationAddress == null) {
                    return tCmpFileLst;
                }
                List<int> f = new List<int>();
                f.Add(0);
                f.Add(1);
                f.Add(2);
                f.Add(3);
                // The address is saved once as a base. Each iteration below reloads a fresh model
                // from it, so each offset applies to the base and offsets do not accumulate.
                AddressInfoDto g = obj.NormalInfo.FileOperationAddress.Save(AddressInfoDto.GetBitAddress());
                uint i = g.MainAddress;
                uint o = g.SubAddress;
                IRegister p = AddressHelper.GetRegister(obj.NormalInfo.FileOperationAddress, buildContext.Services.HmiProjectService());
                // t is the highest sub address the register allows, used to detect overflow into
                // the next main address.
                uint t = AddressHelper.GetMaxSubAddress(obj.NormalInfo.FileOperationAddress.AddressType, obj.NormalInfo.FileOperationAddress.UseByteReference, p.AddressWidth, p.SubAddrLen);
                for (int w = 0; w < f.Count; w++) {
                    int x = f[w];
                    AddressModel y = AddressModel.Load(g);
                    // With byte referencing the sub address advances. For example, if o equals t -
                    // 1 and x is 2, the sum t + 1 exceeds t, so the sub address becomes 0 and the
                    // main address moves up by one. Otherwise the main address itself advances by
                    // x.
                    if (obj.NormalInfo.FileOperationAddress.UseByteReference) {
                        y.SubAddress = o + (uint)x;
                        if (y.SubAddress > t) {
                            y.SubAddress = uint.Parse(AddressHelper.GetAddressHexValue(y.SubAddress - t - 1, p.MainType));
                            y.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(y.MainAddress + 1, p.MainType));
                        }
                    } else {
                        y.MainAddress = uint.Parse(AddressHelper.GetAddressHexValue(i + (uint)x, p.MainType));
                    }
                    // A new Guid gives each derived address its own identity, separate from the
                    // saved base.
                    y.Id = Guid.NewGuid();
                    tCmpFileLst._ops[w] = RegisterCompiler.BuildAddressValue(y, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                    b = true;
                }
                if (b) {
                    Torvoto.BitHelper.SetBitOn(ref tCmpFileLst._fileFlg, 1);
                }
                return tCmpFileLst;
            } catch (Exception) {
                LocationFrames locationFrames = new LocationFrames();
                locationFrames.ComponentLocationFrame = obj.GetLocationFrame();
                locationFrames.TabItemLocationFrame = FileBrowserLocationTable.NormalInfo;
                throw locationFrames;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpList BuildCompileList([NotNull] this FileBrowserModel obj, [NotNull] IBuildContext buildContext, System.Windows.Vector a) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            if (buildContext == null) {
                throw new ArgumentNullException("buildContext");
            }
            ILocalDevice localDevice = buildContext.Services.HmiProjectService().GetLocalDevice();
            TCmpList tCmpList = new TCmpList();
            // Sets bit value 16 in the list flags without clearing other bits.
            tCmpList._flag |= 16u;
            tCmpList._rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, a);
            // The bounds shrink by 20 on the right and bottom, matching the 20 assigned to
            // _brwsWd.
            tCmpList._rt._x2 -= 20;
            tCmpList._rt._y2 -= 20;
            tCmpList._brwsWd = 20;
            tCmpList._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
            FileBrowserBuilder.BuildFontLists(obj.NormalInfo, tCmpList, buildContext);
            tCmpList._title = FileBrowserBuilder.CreateListItemOffsetTable(obj.NormalInfo, buildContext);
            tCmpList._time = FileBrowserBuilder.BuildTimeFormat(obj.NormalInfo);
            // The grid brush uses white for both background and pattern, converted to the local
            // device's color depth and channel order.
            tCmpList._tab = new ListTableInf() {_gridBrh = {_flag = 1, _bk = ColorHelper.ToColor("White", localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _pat = ColorHelper.ToColor("White", localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())}};
            return tCmpList;
        }
    }
}
