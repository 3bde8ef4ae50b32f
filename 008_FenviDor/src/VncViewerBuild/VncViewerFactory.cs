/*
 * Turns a VNC client model into a TCmpVncViewer build record. BuildViewer takes its services from
 * the build context once, then fills each field of the record. The IP, port and password fields
 * are each either a constant from the model or an address compiled from it. The on-screen bounds
 * are shifted by the given offset.
 */
using System;
using System.Runtime.CompilerServices;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using DeviceHosting;
using DeviceTagAccess;
using Torvoto.Annotations;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
using GraphicsLayout;
using RegisterTables;
using VariableTags;
using System.Windows;

namespace VncViewerBuild
{
    /// <summary>
    /// Holds only the extension method that builds the viewer record.
    /// </summary>
    internal static class VncViewerFactory
    {
        /// <summary>
        /// 変換を実行する
        /// </summary>
        /// <param name="obj">変換するモデル</param>
        /// <param name="buildContext">コンテキスト</param>
        /// <param name="a">配置オフセット</param>
        /// <returns>ビルド結果を表現する構造体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpVncViewer BuildViewer([NotNull] this VNCClientModel obj, [NotNull] IBuildContext buildContext, Vector a)
        {
            buildContext.Services.HmiProjectService().GetLocalDevice();
            // These services are fetched once and passed to every address and condition build
            // below, so every field is resolved against the same register table, device model,
            // labels and tags.
            IRegisterTable registerTable = buildContext.Services.RegisterTableService();
            IDeviceModelService deviceModel = buildContext.Services.HmiProjectService();
            IReadonlyAddressLabelService addressLabelService = buildContext.Services.AddressLabelService();
            IDeviceTagService deviceTags = buildContext.Services.DeviceTagLibraryService();
            IVariableTagService variableTags = buildContext.Services.SessionCache();

            // The start address and the display condition are always compiled. IP, port and
            // password each depend on their own VariableType. Constant turns the literal into a
            // variable: the IP text goes through GetIpValue into a uint, and the port number is
            // used as it is. Any other type compiles the matching address setting. A constant
            // password that is null or empty leaves _pswd null, with no empty string variable.
            return new TCmpVncViewer
            {
                _rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, a),
                _ctrl = RegisterCompiler.BuildAddressValue(obj.NormalSettings.StartAddress, registerTable, deviceModel, addressLabelService, deviceTags, variableTags, false),
                _dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings, registerTable, deviceModel, addressLabelService, deviceTags, variableTags),
                _ip = obj.NormalSettings.IPAddressType == VariableType.Constant
                    ? VarFactory.UIntToVar(UsefulExtension.GetIpValue(obj.NormalSettings.IPAddressText.ToString()))
                    : RegisterCompiler.BuildAddressValue(obj.NormalSettings.IPAddress, registerTable, deviceModel, addressLabelService, deviceTags, variableTags, false),
                _port = obj.NormalSettings.PortType == VariableType.Constant
                    ? VarFactory.UIntToVar(obj.NormalSettings.PortNum)
                    : RegisterCompiler.BuildAddressValue(obj.NormalSettings.PortAddress, registerTable, deviceModel, addressLabelService, deviceTags, variableTags, false),
                _pswd = obj.NormalSettings.PasswordType == VariableType.Constant
                    ? (String.IsNullOrEmpty(obj.NormalSettings.PasswordText) ? null : VarFactory.StringToVar(obj.NormalSettings.PasswordText, false, false))
                    : RegisterCompiler.BuildAddressValue(obj.NormalSettings.PasswordAddress, registerTable, deviceModel, addressLabelService, deviceTags, variableTags, false)
            };
        }
    }
}
