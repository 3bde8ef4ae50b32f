/*
 * Converts one window description into an HMIWindowInfoDto and writes it to a file whose name
 * comes from the output directory, the window type and its unique id. GetWindow maps window
 * properties, GetWindowType picks the window kind, and GraphicsParts walks the window's items
 * recursively. Parts and draws are built by services looked up in the resolver by type key. The
 * componentId counter lives on the instance, so it is shared by every window saved through the
 * same transformer.
 */
using System;
using System.Collections.Generic;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Hmi.Window;
using FenviDor.Utility;
using PartGraphics;
using Draw = FenviDor.Hmi.Transform.Fd2000.Data.Draw;
using Part = FenviDor.Hmi.Transform.Fd2000.Data.Part;
using Window = FenviDor.Hmi.Transform.Fd2000.Data.Window;

namespace WindowTransform
{
    internal class WindowInfoTransformer : TransformerBase
    {
        private readonly IDependencyResolver resolver;

        /// <summary>
        /// Group counter that is never reset: the first group gets 1, and later groups keep
        /// counting up across all windows this instance saves.
        /// </summary>
        private int componentId;

        /// <exception cref="ArgumentNullException">参数<paramref name="resolver"/>的值为<c>null</c>。</exception>
        public WindowInfoTransformer([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            this.resolver = resolver;
        }

        /// <exception cref="ArgumentNullException">参数<paramref name="window"/>的值为<c>null</c>。</exception>
        /// <exception cref="ArgumentNullException">参数<paramref name="context"/>的值为<c>null</c>。</exception>
        /// <exception cref="ArgumentNullException">参数<paramref name="progressMonitor"/>的值为<c>null</c>。</exception>
        public void SaveWindow(Window window, ProcessingContext context, IProgressMonitor progressMonitor)
        {
            if (window == null) throw new ArgumentNullException("window");
            if (context == null) throw new ArgumentNullException("context");
            if (progressMonitor == null) throw new ArgumentNullException("progressMonitor");

            // The DTO is built first because the file name needs its Type and UniqueId.
            HMIWindowInfoDto windowInfo = GetWindow(window, context);

            DataContractSerializerHelper.SaveDto(windowInfo, (string)HmiPathManager.Windows.GetWindowFileName(new DirectoryName(context.OutputDirectory), windowInfo.Type.FromDto(), windowInfo.UniqueId));
        }

        private HMIWindowInfoDto GetWindow(Window window, ProcessingContext context)
        {
            // Scale is fixed at 1, so sizes pass through unchanged, except that the int casts
            // below drop any fractional part.
            var scale = 1D;
            var returnWindow = HMIWindowInfoDto.Default();
            // Both ids are reserved in the context under the window's project id, so other windows
            // can refer to this window by the same lookup.
            returnWindow.UniqueId =
                context.GetReservedUniqueId(
                    window.ProjectId);
            returnWindow.Id =
                context.GetReservedWindowId(
                    window.ProjectId);
            returnWindow.Name = window.Name;
            returnWindow.Width =
                (int)
                (window.Position.Width*scale);
            returnWindow.Height =
                (int)
                (window.Position.Height*scale);
            returnWindow.Type =
                GetWindowType(window, context);
            // Each background window is referred to by project id and translated through the same
            // reserved unique-id lookup.
            returnWindow.BottomCascadedWindow =
                context.GetReservedUniqueId(
                    window.BackgroundWindow1);
            returnWindow.MiddleCascadedWindow =
                context.GetReservedUniqueId(
                    window.BackgroundWindow2);
            returnWindow.TopCascadedWindow =
                context.GetReservedUniqueId(
                    window.BackgroundWindow3);
            returnWindow.SecurityLevel =
                LevelConverter.TransferSecurityLevel(
                    window.Security);
            returnWindow.SwitchSecurityLevel =
                window.AutoLowerSecurity;
            returnWindow.WindowBorder.BorderThickness =
                window.Border.Width;
            returnWindow.WindowBorder.BorderColor =
                ColorHelper.ToColorString(
                    window.Border.Color, context.OutputCategory);
            // The background colour is set only when a texture is used; otherwise it keeps
            // whatever HMIWindowInfoDto.Default() gave it.
            if (window.UseTexture)
            {
                returnWindow.WindowBackground.BackgroundColor =
                    ColorHelper.ToColorString(
                        window.PatternColor, context.OutputCategory);
            }
            // The source type is Color whether or not the colour above was set.
            returnWindow.WindowBackground.ImageSourceType =
                ImageSourceTypeDto.Color;
            returnWindow.WindowBackground.Opacity =
                LevelConverter.TransferTransparent(
                    window.Transparent);
            returnWindow.PopupPosition =
                HMIWindowPopupPositionDto
                    .CenterWindow;
            // Exact, case-sensitive match: "Yes", null or any other value gives false.
            returnWindow.IsMonopolistic =
                (window.Monopoly == "yes");
            returnWindow.UsePrinting = window.PrintPage;
            // GraphicsParts is a lazy iterator, so AddRange is what runs the builders. Any
            // InvalidOperationException for an unknown item surfaces here.
            returnWindow.Graphicses.AddRange(
                GraphicsParts(
                    window.Parts,
                    scale,
                    scale,
                    context));
            return returnWindow;
        }

        /// <summary>
        /// The checks run in order, so the keyboard flag and project ids 3 and 4 win over the
        /// common and confirm settings. If CommonWindow and ConfirmFrm hold the same id, the window
        /// becomes a CommonWindow.
        /// </summary>
        private static HMIWindowTypeDto GetWindowType(Window window, ProcessingContext context)
        {
            if (window.KeyboardPage)
                return HMIWindowTypeDto.KeyboardWindow;
            if (window.ProjectId == 3 || window.ProjectId == 4)
                return HMIWindowTypeDto.KeyboardWindow;
            if (window.ProjectId ==
                context.Hmi.Info.ExtInfo.CommonWindow)
                return HMIWindowTypeDto.CommonWindow;
            if (window.ProjectId ==
                context.Hmi.Info.ExtInfo.ConfirmFrm)
                return HMIWindowTypeDto.ConfirmWindow;
            return HMIWindowTypeDto.NormalWindow;
        }

        /// <exception cref="InvalidOperationException">未知的图形。</exception>
        private IEnumerable<GraphicsBaseDto>
            GraphicsParts(IEnumerable<Object> graphics,
                                 Double horizontalScale, Double verticalScale,
                                 ProcessingContext context)
        {
            // Items arrive as plain objects and are tested as Part, then Draw, then Group.
            foreach (var item in graphics)
            {
                var part = item as Part;
                if (part != null)
                {
                    // A part whose type has no registered builder is skipped silently and yields
                    // nothing.
                    if (
                        resolver.IsRegistered<IGraphicsBuilder>(
                            part.Type))
                    {
                        yield return
                            resolver.Resolve<IGraphicsBuilder>(part.Type)
                                    .BuildGraphics(part, context);
                    }
                    continue;
                }
                var draw = item as Draw;
                if (draw != null)
                {
                    // Likewise, a draw type without a registered transformer produces no graphic.
                    if (
                        resolver.IsRegistered<IDrawTransformer>(
                            draw.Type))
                    {
                        yield return
                            resolver.Resolve<IDrawTransformer>(
                                draw.Type)
                                    .Handle(draw,
                                            context);
                    }
                    continue;
                }
                var group = item as FenviDor.Hmi.Transform.Fd2000.Data.Group;
                if (group != null)
                {
                    // The counter is bumped before the children are walked, so a group gets a
                    // lower id than the groups nested inside it. For example, an outer group gets
                    // 1 and its inner group gets 2.
                    componentId = componentId + 1;
                    var groupGraphics = GroupGraphicsInfoDto.Default();
                    groupGraphics.ComponentId = componentId;
                    // Nested groups receive the same horizontal and vertical scales as their
                    // parent.
                    groupGraphics.GraphicsPosition =
                        LevelConverter.TransformStructureDto(
                            group.Position, horizontalScale, verticalScale);
                    groupGraphics.Graphicses.AddRange(
                        GraphicsParts(group.GParts, horizontalScale,
                                                verticalScale, context));
                    yield return groupGraphics;
                    continue;
                }

                // Any other item type stops the enumeration at that point, and items already
                // yielded stay in the caller's list.
                throw new InvalidOperationException("未知的图形：" + item);
            }
        }
    }
}
