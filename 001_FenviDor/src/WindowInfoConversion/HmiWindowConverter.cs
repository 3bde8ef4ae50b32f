/*
 * Converts one source window into an HMI window description and saves it as a file. ExportWindow
 * checks its arguments, BuildWindowInfo fills the DTO from the window and the project context, and
 * ParseGraphics turns the window's parts into graphics DTOs by walking nested groups recursively.
 * Each part or draw goes to a converter that the dependency resolver returns for its type. The
 * componentId counter lives on the instance, so group ids keep climbing across every window that
 * one converter exports.
 */
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;
using FenviDor.Utility;
using System;
using System.Collections.Generic;
using Fd2000Conversion;
using PositionConversion;
using Window = FenviDor.Hmi.Transform.Fd2000.Data.Window;
using FenviDor.Hmi;

namespace WindowInfoConversion {
    internal class HmiWindowConverter : FSFCFjLWeNdjGDEFsE.IMessageFormatter {
        readonly Torvoto.Infrastructure.IDependencyResolver serviceLocator;
        /// <summary>
        /// Never reset, so a second exported window continues numbering from where the first
        /// stopped.
        /// </summary>
        int componentId;

        public HmiWindowConverter([Torvoto.Annotations.NotNull] Torvoto.Infrastructure.IDependencyResolver resolver) {
            serviceLocator = resolver ?? throw new ArgumentNullException("resolver");
        }

        public void ExportWindow(Window window, HmiProjectConverter context, IProgressMonitor progressMonitor) {
            if (window == null) {
                throw new ArgumentNullException("window");
            }
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            if (progressMonitor == null) {
                throw new ArgumentNullException("progressMonitor");
            }
            HMIWindowInfoDto windowInfo = BuildWindowInfo(window, context);
            // The output file name comes from the output directory, the window type and the unique
            // id. Two windows with the same id and type therefore map to the same file.
            DataContractSerializerHelper.SaveDto<HMIWindowInfoDto>(windowInfo, (string)HmiPathManager.Windows.GetWindowFileName(new Torvoto.DirectoryName(context.OutputDirectory), WindowTypeExtension.FromDto(windowInfo.Type), windowInfo.UniqueId));
        }

        private HMIWindowInfoDto BuildWindowInfo(Window window, HmiProjectConverter context) {
            // Both scales stay 1, so sizes pass through unchanged apart from the int cast, which
            // truncates: a width of 800.7 becomes 800.
            double horizontalScale = 1d;
            double verticalScale = 1d;
            HMIWindowInfoDto windowInfo = HMIWindowInfoDto.Default();
            windowInfo.UniqueId = context.GetWindowGuid(window.ProjectId);
            HMIWindowTypeDto windowType = ResolveWindowType(window, context);
            windowInfo.Id = context.GetWindowCommonId(window.ProjectId);
            windowInfo.Name = window.Name;
            windowInfo.Width = (int)(window.Position.Width * horizontalScale);
            windowInfo.Height = (int)(window.Position.Height * verticalScale);
            windowInfo.Type = windowType;
            // The three background window references go through the same GUID lookup as the
            // window's own ProjectId.
            windowInfo.BottomCascadedWindow = context.GetWindowGuid(window.BackgroundWindow1);
            windowInfo.MiddleCascadedWindow = context.GetWindowGuid(window.BackgroundWindow2);
            windowInfo.TopCascadedWindow = context.GetWindowGuid(window.BackgroundWindow3);
            windowInfo.SecurityLevel = PositionConverter.ResolveCode(window.Security);
            windowInfo.SwitchSecurityLevel = window.AutoLowerSecurity;
            windowInfo.WindowBorder.BorderThickness = window.Border.Width;
            windowInfo.WindowBorder.BorderColor = oe2w0Ic2v1yDrVcDpp3.UvMuEbcHecplUXTPrd6.FormatColorOrLog(window.Border.Color, context.OutputCategory);
            // Without a texture the background colour keeps whatever HMIWindowInfoDto.Default()
            // set.
            if (window.UseTexture) {
                windowInfo.WindowBackground.BackgroundColor = oe2w0Ic2v1yDrVcDpp3.UvMuEbcHecplUXTPrd6.FormatColorOrLog(window.PatternColor, context.OutputCategory);
            }
            windowInfo.WindowBackground.ImageSourceType = ImageSourceTypeDto.Color;
            windowInfo.WindowBackground.Opacity = PositionConverter.ResolveLevel(window.Transparent);
            windowInfo.PopupPosition = default(HMIWindowPopupPositionDto);
            // An exact, case-sensitive match: "Yes" or a null value gives false.
            windowInfo.IsMonopolistic = window.Monopoly == "yes";
            windowInfo.UsePrinting = window.PrintPage;
            // AddRange enumerates the lazy ParseGraphics sequence right here, so an unknown
            // graphic throws at this point.
            windowInfo.Graphicses.AddRange(ParseGraphics(window.Parts, horizontalScale, verticalScale, context));
            return windowInfo;
        }

        /// <summary>
        /// The checks run in order and the first match wins. The KeyboardPage flag and ProjectIds 3
        /// or 4 beat the common and confirm window ids, so window 3 is Keyboard even if it is also
        /// the configured common window.
        /// </summary>
        private static HMIWindowTypeDto ResolveWindowType(Window window, HmiProjectConverter context) {
            if (window.KeyboardPage) {
                return HMIWindowTypeDto.Keyboard;
            }
            if (window.ProjectId == 3 || window.ProjectId == 4) {
                return HMIWindowTypeDto.Keyboard;
            }
            if (window.ProjectId == context.SourceHmi.Info.ExtInfo.CommonWindow) {
                return HMIWindowTypeDto.Common;
            }
            if (window.ProjectId == context.SourceHmi.Info.ExtInfo.ConfirmFrm) {
                return HMIWindowTypeDto.Confirm;
            }
            return HMIWindowTypeDto.Normal;
        }

        /// <summary>
        /// A lazy iterator. Parts and draws whose Type has no registered converter are skipped
        /// silently, while any other object type stops enumeration with an exception.
        /// </summary>
        private IEnumerable<GraphicsBaseDto> ParseGraphics(IEnumerable<object> graphics, double horizontalScale, double verticalScale, HmiProjectConverter context) {
            foreach (object graphic in graphics) {
                if (graphic is FenviDor.Hmi.Transform.Fd2000.Data.Part) {
                    FenviDor.Hmi.Transform.Fd2000.Data.Part part = graphic as FenviDor.Hmi.Transform.Fd2000.Data.Part;
                    if (serviceLocator.IsRegistered<CdRg4KOvErrJ1QJXhc.PartConverter>(part.Type)) {
                        yield return serviceLocator.Resolve<CdRg4KOvErrJ1QJXhc.PartConverter>(part.Type).fR0HIdkfRW(part, context);
                    }
                } else if (graphic is FenviDor.Hmi.Transform.Fd2000.Data.Draw) {
                    FenviDor.Hmi.Transform.Fd2000.Data.Draw draw = graphic as FenviDor.Hmi.Transform.Fd2000.Data.Draw;
                    if (serviceLocator.IsRegistered<cGcmreFeA1soRtJm3o.ConverterBase>(draw.Type)) {
                        yield return serviceLocator.Resolve<cGcmreFeA1soRtJm3o.ConverterBase>(draw.Type).fR0HIdkfRW(draw, context);
                    }
                } else if (graphic is FenviDor.Hmi.Transform.Fd2000.Data.Group) {
                    FenviDor.Hmi.Transform.Fd2000.Data.Group group = graphic as FenviDor.Hmi.Transform.Fd2000.Data.Group;
                    // Ids are handed out depth-first in pre-order. An outer group gets 1 before
                    // its own children are parsed, so a group nested inside it gets 2 and the next
                    // sibling group gets 3.
                    componentId++;
                    GroupGraphicsInfoDto groupInfo = GroupGraphicsInfoDto.Default();
                    groupInfo.ComponentId = componentId;
                    groupInfo.GraphicsPosition = PositionConverter.ToScaledLockedGraphicsPosition(group.Position, horizontalScale, verticalScale);
                    // This recursion uses the same scales and context, and it is enumerated before
                    // the group is yielded, so nested ids are taken first.
                    groupInfo.Graphicses.AddRange(ParseGraphics(group.GParts, horizontalScale, verticalScale, context));
                    yield return groupInfo;
                } else {
                    // This branch also catches a null element, because null matches none of the
                    // type checks. The message then ends with an empty value instead of a type
                    // name.
                    throw new InvalidOperationException("未知的图形：" + (graphic == null ? null : graphic.ToString()));
                }
            }
        }
    }
}
