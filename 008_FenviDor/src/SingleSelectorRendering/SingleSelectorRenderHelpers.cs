/*
 * Converts a single selector's setting model into build-time structures: fill brushes, a border
 * pen, a table of state items and a packed word of illegal-input flags. Each public method casts
 * its untyped first argument to SingleSelectorSettingModel, so any other type throws
 * InvalidCastException. The color methods get the device's color bit depth from the BuildContext
 * and the BGR choice from BuildService, and pass both to ColorHelper.ToColor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BuildContexts;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using ShapeStates;

namespace SingleSelectorRendering {
    internal static class SingleSelectorRenderHelpers {
        /// <summary>
        /// Background and pattern both get the same converted SelectedColor, which gives a solid
        /// fill.
        /// </summary>
        public static TBrush GetSelectedBrush(this object a, StateAttribType b, object c) {
            SingleSelectorSettingModel setting = (SingleSelectorSettingModel)a;
            ILocalDevice f = ResolveLocalDevice(c);
            return new TBrush(){
            _flag = 1u,
            _bk = ColorHelper.ToColor(setting.SelectedColor, f.ColorBits, UseBgrForCurrentModel())
            , _pat = ColorHelper.ToColor(setting.SelectedColor, f.ColorBits, UseBgrForCurrentModel())}
            ;
        }

        public static TBrush GetBackColorBrush(this object a, StateAttribType b, object c) {
            SingleSelectorSettingModel setting = (SingleSelectorSettingModel)a;
            ILocalDevice f = ResolveLocalDevice(c);
            return new TBrush(){
            _flag = 1u,
            _bk = ColorHelper.ToColor(setting.BackColor, f.ColorBits, UseBgrForCurrentModel())
            , _pat = ColorHelper.ToColor(setting.BackColor, f.ColorBits, UseBgrForCurrentModel())}
            ;
        }

        /// <summary>
        /// Only the pen's color comes from the setting. Its width is fixed at 1.
        /// </summary>
        public static TPen GetBorderPen(this object a, StateAttribType b, object c) {
            SingleSelectorSettingModel setting = (SingleSelectorSettingModel)a;
            ILocalDevice f = ResolveLocalDevice(c);
            return new TPen(){
            _c = ColorHelper.ToColor(setting.BorderColor, f.ColorBits, UseBgrForCurrentModel())
            , _flag = 1
            , _width = 1}
            ;
        }

        /// <summary>
        /// Adds one state item for each entry of SingleSelectorStateInfos, in list order. When
        /// UseGraph is set, the graph state whose Index equals the state's Id is attached, or null
        /// if none matches. Otherwise null is passed.
        /// </summary>
        public static StateItmOffsTab BuildStateItems(this object a, object b, DataType c, object f) {
            SingleSelectorSettingModel setting = (SingleSelectorSettingModel)a;
            StateItmOffsTab g = new StateItmOffsTab();
            foreach (SingleSelectorStateModel stateInfo in setting.SingleSelectorStateInfos) {
                GraphPropertyModel graphProperty = (GraphPropertyModel)b;
                GraphStateModel graphStateModel = null;
                if (graphProperty.UseGraph) {
                    graphStateModel = ((IEnumerable<GraphStateModel>)graphProperty.GraphStateInfos)
                        .FirstOrDefault(t => t.Index == stateInfo.Id);
                }
                // The state whose Id equals ItemCount goes through CreateStateItem without the
                // data type, and every other state goes through BuildStateItem. For example, with
                // ItemCount 3 and Ids 0 to 3, only Id 3 takes the first path.
                object item = stateInfo.Id == setting.ItemCount
                    ? ShapeStateMapper.CreateStateItem(stateInfo, a, graphStateModel, f)
                    : ShapeStateMapper.BuildStateItem(stateInfo, a, graphStateModel, c, f);
                ((ReferenceList<StateItm>)g).References.Add((StateItm)item);
            }
            return g;
        }

        /// <summary>
        /// Packs options into a uint. The SetBits call at position 0 always runs, the mode is
        /// written at position 8 (1 for KeepLastState, 2 for ShowBlank), and bit 11 is set when
        /// IsErrorNotice is true.
        /// </summary>
        public static uint GetIllegalInputFlags(this object a) {
            SingleSelectorSettingModel setting = (SingleSelectorSettingModel)a;
            uint b = 0u;
            Torvoto.BitHelper.SetBits(ref b, 0, 3, 3);
            FenviDor.Hmi.Components.Parts.SingleSelectorPart.SingleSelectorIllegalInputType c = setting.SingleSelectorIllegalInputType;
            switch (c) {
            case FenviDor.Hmi.Components.Parts.SingleSelectorPart.SingleSelectorIllegalInputType.KeepLastState:
                Torvoto.BitHelper.SetBits(ref b, 8, 3, 1);
                break;

            case FenviDor.Hmi.Components.Parts.SingleSelectorPart.SingleSelectorIllegalInputType.ShowBlank:
                Torvoto.BitHelper.SetBits(ref b, 8, 3, 2);
                break;

            // Any other enum value ends the build with an exception and no flag word is returned.
            default:
                throw new InvalidOperationException("未知的SingleSelectorIllegalInputType类型" + c.ToString());
            }
            if (setting.IsErrorNotice) {
                Torvoto.BitHelper.SetBitOn(ref b, 11);
            }
            return b;
        }

        /// <summary>
        /// The context must be a BuildContext whose Services is a StudioServiceContainer.
        /// </summary>
        private static ILocalDevice ResolveLocalDevice(object context) {
            StudioServiceContainer services = (StudioServiceContainer)((BuildContext)context).Services;
            IReadonlyDeviceService deviceService = (IReadonlyDeviceService)services.GetHmiProjectBuilder();
            return (ILocalDevice)deviceService.GetLocalDevice();
        }

        private static bool UseBgrForCurrentModel() {
            return BuildService.Instance.UseBgrForCurrentModel();
        }
    }
}
