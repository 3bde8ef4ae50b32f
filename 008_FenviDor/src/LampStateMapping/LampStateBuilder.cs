/*
 * Builds the runtime state of a lamp drawn on an unclosed graphic, or returns null when the model
 * is not used as a lamp. It resolves the control address through the services in the context, sets
 * flag bits for flicker and color change, and colors the line style only when color change is on.
 */
using System;
using Torvoto.Presentation;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;

namespace LampStateMapping
{
    internal static class LampStateBuilder
    {
        /// <summary>
        /// 非闭合图形使用一维闪烁灯, 效果与Lamp元器件一致
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static LampState BuildLampState(this object sender, object context)
        {
            LampState state = null;
            var lampModel = (LampForUnClosedGraphModel)sender;
            // Callers get null here, so they must handle a missing state.
            if (!lampModel.UseAsLamp)
            {
                return state;
            }
            var services = ((ServiceContext)context).Services;
            var deviceService = services.DeviceService;
            var device = deviceService.GetLocalDevice();
            state = new LampState();
            if (lampModel.IsFlicker)
            {
                // Bit 1 marks flicker and bit 2 marks color change, so both options give flags 3.
                state.StateFlags |= 1u;
            }
            if (lampModel.IsChangeColor)
            {
                state.StateFlags |= 2u;
            }
            state.Address = AddressResolver.GetRealAddress(lampModel.ControlAddress, services.RadixType, deviceService, services.DeviceType, services.ChannelId);
            // With flicker off the interval is always zero, whatever Frequency holds.
            state.FlickerInterval = lampModel.IsFlicker ? Convert.ToUInt32(lampModel.Frequency) : 0u;
            DefaultLineStyle style;
            if (!lampModel.IsChangeColor)
            {
                style = new DefaultLineStyle();
            }
            else
            {
                //提取Color属性中渐变色
                style = new DefaultLineStyle();
                // The color is encoded with the local device's color bits and reverse-color
                // setting.
                style.Color = ColorHelper.ToColor(lampModel.Color, device.ColorBits, device.ReverseColor);
            }
            state.LineStyle = style;
            state.FlickerState = new LampFlickerState();
            return state;
        }
    }
}
