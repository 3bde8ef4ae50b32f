/*
 * Turns a single-selector setting model into build-time render data: solid brushes and a border
 * pen whose colors are converted for the local device's color depth and byte order, a table of
 * per-state entries, and a packed error-flag word. Every method takes the model as an untyped
 * object and casts it to SingleSelectorSettingModel. The color methods also cast the tag to
 * IBuildContext to reach the local device. State entries are built by SingleSelectorStateBuilder.
 */
using System;
using System.Linq;
using Torvoto;
using FenviDor.Build;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Build.Common;
using Torvoto.Presentation;
using BuildContexts;
using BuildServices;
using SingleSelectorTextBuilder;

namespace SingleSelectorRendering
{
    internal static class SelectorStyleBuilder
    {
        public static TBrush CreateSelectedBrush(this object v, StateAttribType type, object tag)
        {
            var device = ((IBuildContext)tag).Services.HmiProjectService().GetLocalDevice();
            // Background and pattern both get the selected color, so the brush fills as one solid
            // color.
            return new TBrush()
            {
                _flag = 1,
                _bk = ((SingleSelectorSettingModel)v).SelectedColor.ToColor(device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ((SingleSelectorSettingModel)v).SelectedColor.ToColor(device.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };
        }

        public static TBrush CreateBackBrush(this object v, StateAttribType type, object tag)
        {
            var device = ((IBuildContext)tag).Services.HmiProjectService().GetLocalDevice();
            // Same layout as the selected brush, but built from BackColor.
            return new TBrush()
            {
                _flag = 1,
                _bk = ((SingleSelectorSettingModel)v).BackColor.ToColor(device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                _pat = ((SingleSelectorSettingModel)v).BackColor.ToColor(device.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
            };
        }

        public static TPen CreateBorderPen(this object v, StateAttribType type, object tag)
        {
            var device = ((IBuildContext)tag).Services.HmiProjectService().GetLocalDevice();
            // The border is always a one-pixel pen in BorderColor.
            return new TPen() { _c = ((SingleSelectorSettingModel)v).BorderColor.ToColor(device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()), _flag = 1, _width = 1 };
        }

        public static StateItmOffsTab BuildStateItemOffsets(this object v, object form, DataType type, object tag)
        {
            StateItmOffsTab sts = new StateItmOffsTab();
            // Entries are added in the model's state order, so References follows
            // SingleSelectorStateInfos.
            foreach (var item in (((SingleSelectorSettingModel)v).SingleSelectorStateInfos))
            {
                var cur = item;
                GraphStateModel graphState = null;
                // Without UseGraph, or when no graph state has a matching Index, graphState stays
                // null for that entry.
                if (((GraphPropertyModel)form).UseGraph)
                    graphState = ((GraphPropertyModel)form).GraphStateInfos.FirstOrDefault(t => t.Index == cur.Id);

                // The state whose Id equals ItemCount gets the shadowed builder; with ItemCount 3,
                // the state with Id 3 is shadowed and the others are built normally.
                sts.References.Add(cur.Id == ((SingleSelectorSettingModel)v).ItemCount ? SingleSelectorStateBuilder.BuildShadowedStateItem(cur, v, graphState, tag) : SingleSelectorStateBuilder.BuildStateItem(cur, v, graphState, type, tag));
            }
            return sts;
        }

        public static uint ComputeErrorFlags(this object v)
        {
            uint ts = 0;
            // Bits 0 to 2 always hold 3, giving a base value of 0x3 before the mode bits.
            BitHelper.SetBits(ref ts, 0, 3, 3);

            switch (((SingleSelectorSettingModel)v).SingleSelectorIllegalInputType)
            {
                // ShowErrorState writes 1 into bits 8 to 10, KeepCurrentState writes 2; with the base bits,
                // ShowErrorState alone gives 0x103.
                case SingleSelectorIllegalInputType.ShowErrorState:
                    BitHelper.SetBits(ref ts, 8, 3, 1);
                    break;
                case SingleSelectorIllegalInputType.KeepCurrentState:
                    BitHelper.SetBits(ref ts, 8, 3, 2);
                    break;
                default:
                    // Any illegal-input type other than these two stops the build
                    // here instead of writing an unset mode.
                    throw new InvalidOperationException("未知的SingleSelectorIllegalInputType类型" + ((SingleSelectorSettingModel)v).SingleSelectorIllegalInputType);
            }

            // The notice flag adds bit 11 (0x800); ShowErrorState with notice gives 0x903,
            // KeepCurrentState with notice gives 0xA03.
            if(((SingleSelectorSettingModel)v).IsErrorNotice)
                BitHelper.SetBitOn(ref ts, 11);
            return ts;
        }
    }
}
