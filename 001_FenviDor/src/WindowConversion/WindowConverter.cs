/*
 * Converts an old-format HMI window into a window DTO and writes it to the project's window file.
 * SaveWindow checks its arguments, builds the DTO through TransformWindow, then saves it under a
 * path made from the project path, the window type and the new unique id. Graphics are converted
 * by walking the window's parts: draws and parts go to transforms looked up by type in the
 * resolver, and groups become group DTOs whose children go through the same walk. A counter field
 * numbers groups and keeps growing across every window this instance converts.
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

namespace WindowConversion
{
    internal class WindowConverter : TransformBase
    {
        public WindowConverter([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            this.resolver = resolver;
        }

        private readonly IDependencyResolver resolver;

        /// <summary>
        /// Incremented before each use, so the first group gets 1; nothing in this class resets it.
        /// </summary>
        private int groupComponentId;

        public void SaveWindow(Window window, HmiTransformContext context, IProgressMonitor progressMonitor)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            var windowInfo = TransformWindow(window, context);
            // The file name needs the converted Type and UniqueId, so the transform must finish
            // before the path can be built.
            var name = HmiPathManager.Windows.GetWindowFileName(new DirectoryName(context.ProjectPath), windowInfo.Type.FromDto(), windowInfo.UniqueId);
            DataContractSerializerHelper.SaveDto(windowInfo, (string)name);
        }

        private HMIWindowInfoDto TransformWindow(Window window, HmiTransformContext context)
        {
            // With scale at 1 the sizes pass through unchanged apart from the int cast, which
            // truncates (800.6 becomes 800).
            var scale = 1d;
            var ocate = HMIWindowInfoDto.Default();
            // UniqueId and Id are both looked up from the same old ProjectId through the context's
            // id mapping.
            ocate.UniqueId = context.GetNewGuidByOldId(window.ProjectId);
            ocate.Type = GetWindowType(window, context);
            ocate.Id = context.GetNewIdByOldId(window.ProjectId);
            ocate.Name = window.Name;
            ocate.Width = (int) (window.Position.Width*scale);
            ocate.Height = (int) (window.Position.Height*scale);
            ocate.BottomCascadedWindow = context.GetNewGuidByOldId(window.BackgroundWindow1);
            ocate.MiddleCascadedWindow = context.GetNewGuidByOldId(window.BackgroundWindow2);
            ocate.TopCascadedWindow = context.GetNewGuidByOldId(window.BackgroundWindow3);

            ocate.PopupPosition = HMIWindowPopupPositionDto.Center;

            ocate.SecurityLevel = window.Security.ConvertSecurityLevelToNew();
            ocate.SwitchSecurityLevel = window.AutoLowerSecurity;

            ocate.WindowBorder.BorderColor = ColorTransformer.Convert(window.Border.Color, context.OutputCategory);
            ocate.WindowBorder.BorderThickness = window.Border.Width;

            ocate.WindowBackground.ImageSourceType = ImageSourceTypeDto.Local;
            // When UseTexture is false the background colour stays as set by
            // HMIWindowInfoDto.Default.
            if (window.UseTexture)
            {
                ocate.WindowBackground.BackgroundColor = ColorTransformer.Convert(window.PatternColor, context.OutputCategory);
            }
            ocate.WindowBackground.Opacity = window.Transparent.ConvertOpacityToNew();

            //设置窗口屏蔽
            ocate.IsMonopolistic = window.Monopoly == "yes";

            ocate.UsePrinting = window.PrintPage;

            // The graphics iterator is lazy, so the per-type transforms run only as this loop
            // pulls each item.
            foreach (var g in TransformGraphicses(window.Parts, scale, scale, context))
            {
                ocate.Graphicses.Add(g);
            }

            return ocate;
        }

        private static HMIWindowTypeDto GetWindowType(Window window, HmiTransformContext context)
        {
            // Checks run in order and the first match wins, so a keyboard page whose id also
            // equals CommonWindow becomes a Dialog, not a Popup.
            if (window.KeyboardPage)
            {
                return HMIWindowTypeDto.Dialog;
            }
            else if (window.ProjectId == 3 || window.ProjectId == 4)
            {
                return HMIWindowTypeDto.Dialog;
            }
            else if (window.ProjectId == context.Hmi.Info.ExtInfo.CommonWindow) //公共弹窗窗口
            {
                return HMIWindowTypeDto.Popups;
            }
            else if (window.ProjectId == context.Hmi.Info.ExtInfo.ConfirmFrm) //系统操作公共窗口
            {
                return HMIWindowTypeDto.System;
            }
            else
                return HMIWindowTypeDto.Form;
        }

        private IEnumerable<GraphicsBaseDto> TransformGraphicses(IEnumerable<object> graphics, double horizontalScale, double verticalScale, HmiTransformContext context)
        {
            foreach (var o in graphics)
            {
                if (o is Draw)
                {
                    var draw = o as Draw;
                    // A draw whose type has no registered IDrawTransform yields nothing and is
                    // left out of the window.
                    if (resolver.IsRegistered<IDrawTransform>(draw.Type))
                    {
                        yield return resolver.Resolve<IDrawTransform>(draw.Type).Transform(draw, context);
                    }
                    continue;
                }
                else if (o is Part)
                {
                    var data = o as Part;
                    if (resolver.IsRegistered<IPartTransform>(data.Type))
                    {
                        yield return resolver.Resolve<IPartTransform>(data.Type).Transform(data, context);
                    }
                    continue;
                }
                else if (o is Group)
                {
                    var group = o as Group;

                    // Numbering happens before the children are walked, so groups are numbered in
                    // pre-order: an outer group gets 1 and a group nested in it gets 2.
                    this.groupComponentId++;
                    var info = GroupGraphicsInfoDto.Default();

                    info.ComponentId = this.groupComponentId;
                    info.GraphicsPosition = group.Position.ConvertLockStatus(horizontalScale, verticalScale);

                    // AddRange drains the recursive iterator, so every child is converted before
                    // the group itself is yielded.
                    info.Graphicses.AddRange(this.TransformGraphicses(@group.GParts, horizontalScale, verticalScale, context));

                    yield return info;

                    continue;
                }

                // Any other object type ends the whole conversion; the exception surfaces from the
                // foreach in TransformWindow.
                throw new InvalidOperationException("未知的图形：" + o);
            }
            yield break;
        }
    }
}
