/*
 * Converts one source window into an HMI window DTO and saves it to a file named from the output
 * directory, window type and unique id. Export checks its arguments, then Transform copies size,
 * cascaded background windows, security, border, background and popup settings, then walks the
 * window's parts. Parts and draws go to a handler resolved by their type key, and items whose type
 * has no registration are dropped. Groups become group DTOs whose children are converted
 * recursively, numbered by a counter kept on the converter instance.
 */
using Caliburn.Micro;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Hmi.Transform;
using Fd2000Conversion;
using FenviDor.Hmi.Window;
using FenviDor.Utility;
using FenviDor.Workbench;
using PositionConversion;
using System;
using System.Collections.Generic;

namespace HmiWindowTransform
{
    internal class HmiWindowConverter : ILayoutService
    {
        readonly IDependencyResolver _resolver;
        /// <summary>
        /// Last group id handed out; it is never reset, so the first group gets 1 and every later
        /// group, in any window or nesting depth, gets the next number.
        /// </summary>
        int _lastComponentId;

        public HmiWindowConverter([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        public void Export(Window window, HmiProjectConverter context, IProgressMonitor progressMonitor)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));
            if (context == null)
                throw new ArgumentNullException(nameof(context));
            if (progressMonitor == null)
                throw new ArgumentNullException(nameof(progressMonitor));
            var windows = Transform(window, context);
            // The file name is taken from the converted DTO, so Transform must set Type and
            // UniqueId before this save.
            DataContractSerializerHelper.SaveDto(windows,
                (string)HmiPathManager.Windows.GetWindowFileName(new DirectoryName(context.OutputDirectory),
                    windows.Type.FromDto(), windows.UniqueId));
        }

        HMIWindowInfoDto Transform(Window window, HmiProjectConverter context)
        {
            const double hScale = 1.0;
            const double vScale = 1.0;
            var result = HMIWindowInfoDto.Default();
            result.UniqueId = context.GetWindowGuid(window.ProjectId);
            result.Id = context.GetWindowCommonId(window.ProjectId);
            result.Type = GetWindowType(window, context);
            result.Name = window.Name;
            // The int cast truncates toward zero: with scale 1.0 a width of 640.7 becomes 640.
            result.Width = (int)(window.Position.Width * hScale);
            result.Height = (int)(window.Position.Height * vScale);
            // Background window ids are mapped to GUIDs through the context, the same way as the
            // window's own id.
            result.BottomCascadedWindow = context.GetWindowGuid(window.BackgroundWindow1);
            result.MiddleCascadedWindow = context.GetWindowGuid(window.BackgroundWindow2);
            result.TopCascadedWindow = context.GetWindowGuid(window.BackgroundWindow3);
            result.SecurityLevel = PositionConverter.ResolveCode(window.Security);
            result.SwitchSecurityLevel = window.AutoLowerSecurity;
            result.WindowBorder.BorderThickness = window.Border.Width;
            result.WindowBorder.BorderColor = OutputCategoryFactory.GetColor(window.Border.Color, context.OutputCategory);
            // Without a texture, the background color and image source keep the values from
            // HMIWindowInfoDto.Default().
            if (window.UseTexture)
            {
                result.WindowBackground.BackgroundColor = OutputCategoryFactory.GetColor(window.PatternColor, context.OutputCategory);
                result.WindowBackground.ImageSourceType = ImageSourceTypeDto.Texture;
            }
            result.WindowBackground.Opacity = PositionConverter.ResolveLevel(window.Transparent);
            // The popup position is always set to custom, whatever the source window holds.
            result.PopupPosition = HMIWindowPopupPositionDto.Custom;
            // Only the exact, case-sensitive value "yes" gives true; "Yes" or null gives false.
            result.IsMonopolistic = string.Equals(window.Monopoly, "yes");
            result.UsePrinting = window.PrintPage;
            // The nested Transform is a lazy iterator; AddRange drains it here, so handler calls
            // and group numbering happen during this line.
            result.Graphicses.AddRange(
                Transform(window.Parts, hScale, vScale, context));
            return result;
        }

        /// <summary>
        /// 根据窗口属性确定Hmi2对应的窗口类型
        /// </summary>
        /// <param name="window">窗口转换参数</param>
        /// <param name="context">转换上下文</param>
        /// <returns>Hmi2对应的窗口类型</returns>
        static HMIWindowTypeDto GetWindowType(Window window, HmiProjectConverter context)
        {
            // Order matters: keyboard pages and ids 3 and 4 become keyboard windows even if they also match
            // the common or confirm window id.
            if (window.KeyboardPage)
                return HMIWindowTypeDto.Keyboard;
            if (window.ProjectId == 3)
                return HMIWindowTypeDto.Keyboard;
            if (window.ProjectId == 4)
                return HMIWindowTypeDto.Keyboard;
            if (window.ProjectId == context.SourceHmi.Info.ExtInfo.CommonWindow)
                return HMIWindowTypeDto.Public; //公共窗口
            if (window.ProjectId == context.SourceHmi.Info.ExtInfo.ConfirmFrm)
                return HMIWindowTypeDto.System; //确认键和确认画面
            return HMIWindowTypeDto.Basic; //一般监控窗口
        }

        IEnumerable<GraphicsBaseDto> Transform(
            IEnumerable<object> graphics,
            double horizontalScale,
            double verticalScale,
            HmiProjectConverter context)
        {
            foreach (var graphic in graphics)
            {
                switch (graphic)
                {
                    case Part part:
                        {
                            // An unregistered part type yields nothing, so the part is skipped
                            // instead of failing.
                            if (_resolver.IsRegistered<PartGraphicsBase>(part.Type))
                            {
                                yield return _resolver
                                    .Resolve<PartGraphicsBase>(part.Type)
                                    .Transform(part, context);
                            }
                            break;
                        }
                    case Draw draw:
                        {
                            if (_resolver.IsRegistered<DrawHandler>(draw.Type))
                            {
                                yield return _resolver
                                    .Resolve<DrawHandler>(draw.Type)
                                    .Transform(draw, context);
                            }
                            break;
                        }
                    case Group group:
                        {
                            var temp = GroupGraphicsInfoDto.Default();
                            // The group takes its id before its children are converted, so a group
                            // holding one nested group gets 1 and the child gets 2.
                            _lastComponentId++;
                            temp.ComponentId = _lastComponentId;

                            // The same scale factors are passed down, so nested groups are scaled
                            // like their parent.
                            temp.GraphicsPosition =
                                PositionConverter.ToScaledLockedGraphicsPosition(group.Position, horizontalScale, verticalScale);

                            {
                                temp.Graphicses.AddRange(
                                    Transform(group.GParts, horizontalScale, verticalScale, context));
                            }
                            yield return temp;
                            break;
                        }
                    // Any item that is not a Part, Draw or Group, null included, since type
                    // patterns never match null, aborts the whole conversion; being lazy, the
                    // exception surfaces inside the caller's AddRange.
                    default:
                        throw new InvalidOperationException("未知的图形：" + graphic);
                }
            }
        }
    }
}
