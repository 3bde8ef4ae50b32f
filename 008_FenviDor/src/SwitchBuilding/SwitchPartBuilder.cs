/*
 * Turns a switch model (passed as dest and cast to SwitchModel) into a SwitchBuildData record,
 * using a BuildContext (passed as source) for its services. CopyBuildingDataSwitch creates the
 * result, sets style flags and computes the position with size limits taken from the tag, then
 * sets the control code. For word indicators it then picks a writable address from the first
 * matching switch action. Finally it fills the indicator, control setting, operands, status byte,
 * display settings, texts and dynamic graph through resolvers that share the context's register
 * services. Any exception raised inside that sequence is rethrown as a BuildException carrying the
 * model's location frame.
 */
using System;
using System.Linq;
using System.Windows;
using Torvoto;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Build.Adapter;

namespace SwitchBuilding
{
    internal static class SwitchPartBuilder
    {
        /// <summary>
        /// Extension on object: dest must be a SwitchModel and source a BuildContext, or the casts
        /// inside the try fail. The vector offsets the computed position and defaults to the zero
        /// vector.
        /// </summary>
        public static SwitchBuildData CopyBuildingDataSwitch(this object dest, object source, Vector vector = new Vector())
        {
            // The null check sits before the try, so a null source surfaces as
            // ArgumentNullException rather than BuildException.
            if (source == null)
                throw new ArgumentNullException("buildContext");

            try
            {
                SwitchBuildData res = new SwitchBuildData();

                CopyPropertys(dest, res);
                var services = ((BuildContext)source).Services;

                // The indicator bounds are taken from this position, not from the offset
                // res.Position.
                GraphicPosition position = dest.ToGraphicsPosition(source);
                res.Position = PositionCalculator.Calculate(position, vector);

                //3.刷新控制符
                UpdateControlCode(dest, res, source);

                // The address stays null unless the indicator is used, has a usage, shows a Word
                // display type and has a register control type.
                IWritableAddress address = null;
                if (((SwitchModel)dest).NewIndicator.UseIndicator && ((SwitchModel)dest).NewIndicator.Usage != null && ((SwitchModel)dest).NewIndicator.Usage.DisplayType == IndicatorDisplayType.Word)
                {
                    RegisterControlType? rct = ((SwitchModel)dest).NewIndicator.Usage.RegisterControl?.ControlType;

                    if (rct != null)
                    {
                        switch (rct.Value)
                        {
                            // Bit and WordBit both take the first bit-function action; with no
                            // such action, the address stays null. The cast throws if Address is
                            // not an IWritableAddress, which ends in a BuildException.
                            case RegisterControlType.Bit:
                            case RegisterControlType.WordBit:
                                //位功能
                                if (((SwitchModel)dest).SwitchProperty.ActionList?.FirstOrDefault(p => p is SwitchBitFuncModel) is SwitchBitFuncModel bitFuncModel)
                                    address = (IWritableAddress)bitFuncModel.Address;
                                break;
                            // Word takes the first word-function action in the same way.
                            case RegisterControlType.Word:
                                //字功能
                                if (((SwitchModel)dest).SwitchProperty.ActionList?.FirstOrDefault(p => p is SwitchWordFuncModel) is SwitchWordFuncModel wordFuncModel)
                                    address = (IWritableAddress)wordFuncModel.Address;
                                break;
                        }
                    }

                }

                res.Indicator = IndicatorResolver.ResolveIndicator(((SwitchModel)dest).NewIndicator,
                    new TagPropertyInfoBuildAdapter(((SwitchModel)dest).NewTag), ((SwitchModel)dest).GraphProperty,
                    PositionCalculator.GetBounds(position), source, address);

                res.ControlSetting = ValueResolver.ResolveControlSetting(((SwitchModel)dest).ControlSettingsProperty, source);
                // Both operands come from ControlSettingsProperty and are written into slots 0 and
                // 1 of the collection GetOperands returns.
                res.GetOperands()[0] = ValueResolver.ResolveFirstOperand(((SwitchModel)dest).ControlSettingsProperty, source);
                res.GetOperands()[1] = ValueResolver.ResolveSecondOperand(((SwitchModel)dest).ControlSettingsProperty, source);

                // When the switch function is disabled, SwitchStatusByte keeps its default value.
                if (((SwitchModel)dest).SwitchProperty.SwitchFunctionIsEnabled)
                    res.SwitchStatusByte = ValueResolver.ResolveSwitchStatus(((SwitchModel)dest).ControlSettingsProperty, services.RegRW,
                        services.RegRWOffset, services.RegRead, services.RegRead32);

                //9.刷新動畫設定
                //9.1.顯示設定
                res.DisplaySettings = ConditionalResolver.TransferDisplaySettings(((SwitchModel)dest).DisplaySettings.Settings, services.RegRW,
                services.RegRWOffset, services.RegRead, services.RegRead32);

                res.SwitchTexts = TextResolver.ResolveTexts(((SwitchModel)dest).SwitchProperty, source);

                //8.刷新使用動態圖
                //8.1.動態圖設定
                if (((SwitchModel)dest).DynamicGraphInfo.UseDynamicGraph)
                {
                    // The same UseDynamicGraph flag also sets style bit 31 in CopyPropertys, so
                    // the flag and this data are set together.
                    res.DynamicGraph = DynamicGraphResolver.ResolveDynamicGraph(
                        ((SwitchModel)dest).DynamicGraphInfo, services.RegRW,
                services.RegRWOffset, services.RegRead, services.RegRead32);
                }

                return res;
            }
            catch (Exception)
            {
                // The original exception is not attached; the error is only placed at the model's
                // frame and tagged as belonging to the indicator.
                var buildException = new BuildException();
                buildException.SetLocationFrame(((SwitchModel)dest).GetLocationFrame());
                buildException.SetBelongTo(SwitchLocationTable.Indicator);
                throw buildException;
            }
        }
        /// <summary>
        /// 複製屬性。
        /// </summary>
        private static void CopyPropertys(object dest, object source)
        {
            // Here dest is the model and source is the build data being filled.
            var controlSettings = ((SwitchModel)dest).ControlSettingsProperty;

            // The dirty-mark and hide flags apply only to conditional enabling. The ORs keep any
            // bits already set: from 0 with both options on, StyleFlags becomes 256 | 512 = 768.
            if (controlSettings.EnableType == ControlSettingsEnableType.Conditional)
            {
                if (controlSettings.IsShowDirtyMark)
                    ((SwitchBuildData)source).StyleFlags = ((SwitchBuildData)source).StyleFlags | 256u;

                if (controlSettings.IsHideWhenNotMatch)
                    ((SwitchBuildData)source).StyleFlags = ((SwitchBuildData)source).StyleFlags | 512u;
            }

            // BitHelper is asked to set bit 31 when a dynamic graph is used.
            if (((SwitchModel)dest).DynamicGraphInfo.UseDynamicGraph)
                BitHelper.SetBitOn(ref ((SwitchBuildData)source).StyleFlags, 31);
        }
        /// <summary>
        /// 控制符
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="source"></param>
        /// <param name="buildContext"></param>
        private static void UpdateControlCode(object dest, object source, object buildContext)
        {
            // The keyboard check runs after the map key, so a usable key code replaces the map key
            // code when both are enabled. A KeyId of 0 counts as no key. Convert.ToUInt32 throws
            // if Mapkey cannot become a 32-bit unsigned value, and the caller turns that into a
            // BuildException.
            if (((SwitchModel)dest).SwitchProperty.MapkeyIsEnabled)
            {
                ((SwitchBuildData)source).SwitchControlCode = Convert.ToUInt32(((SwitchModel)dest).SwitchProperty.Mapkey);
            }

            //按鍵控制碼
            if (((SwitchModel)dest).ControlSettingsProperty.IsUseKeyboard && ((SwitchModel)dest).ControlSettingsProperty.KeyId != 0)
            {
                ((SwitchBuildData)source).SwitchControlCode = KeyResolver.GetKeyCode(((SwitchModel)dest).ControlSettingsProperty, buildContext);
            }
        }

        /// <summary>
        /// Display position to GraphicPosition.
        /// </summary>
        /// <param name="gps"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static GraphicPosition ToGraphicsPosition(this object gps, object source)
        {
            // The rectangle comes from the display settings' position, cast to
            // GraphicsPositionModel.
            var swModel = (GraphicsPositionModel)((SwitchModel)gps).DisplaySettings.Position;
            // The size limits depend on the tag and on the language and text library services.
            var lsco2 = ComponentSizeLimtFactory.CreateForTag(new TagPropertyInfoBuildAdapter(((SwitchModel)gps).NewTag), ((BuildContext)source).Services.LanguageConfigService, ((BuildContext)source).Services.TextLibraryService);


            GraphicPosition gp = new GraphicPosition();

            gp.X = swModel.X;
            gp.Y = swModel.Y;
            gp.Width = swModel.Width;
            gp.Height = swModel.Height;

            // The limits are copied alongside the rectangle; this method does not clamp Width or
            // Height to them.
            gp.MinWidth = lsco2.MinWidth;
            gp.MaxWidth = lsco2.MaxWidth;
            gp.MinHeight = lsco2.MinHeight;
            gp.MaxHeight = lsco2.MaxHeight;

            return gp;
        }



    }
}
