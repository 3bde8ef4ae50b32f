/*
 * Converts one window model into an HMI window DTO and saves it as a file under the context's HMI
 * path. ExportWindow builds the DTO with GetDto, and the file name is derived from that DTO's type
 * and unique id. GetDto fills the window-level fields and hands the window's parts to GetDtos.
 * GetDtos turns each element into a graphics DTO through exporters looked up by type in the
 * resolver, and recurses into groups. The group id counter is shared state on the instance, so
 * group ids depend on the order in which elements are visited.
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
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Transform.Fd2000.Data;
using cCvkB7jK0w5dNMmxcX9;
using ebnlomyDrEcaWmT9pn;
using EHUKEs50g7Gppkd3v2;
using LN6DKfjc4AhkgPFnFxF;
using mFO5RKU5pOk9WfUGAw;
using SWb0jnTOBhAkvJrNDi;
using Window = FenviDor.Hmi.Transform.Fd2000.Data.Window;

namespace HmiWindowTransform
{
    internal class WindowInfoFd2000Writer : ExporterBase
    {
        /// <summary>
        /// Held as object and cast back to IDependencyResolver at each use; it maps part and draw
        /// type keys to their exporters.
        /// </summary>
        private readonly object _resolver;
        /// <summary>
        /// Incremented once per group and never reset, so ids keep rising across every window
        /// exported by the same writer instance.
        /// </summary>
        private int _groupComponentId;

        public WindowInfoFd2000Writer([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        public void ExportWindow(Window window, ProcessContext context, IProgressMonitor progressMonitor)
        {
            if (window == null)
                throw new ArgumentNullException("window");

            if (context == null)
                throw new ArgumentNullException("context");

            if (progressMonitor == null)
                throw new ArgumentNullException("progressMonitor");

            // The target file name depends on dto.Type and dto.UniqueId, so the DTO must be built
            // before saving. progressMonitor is only null-checked here.
            var dto = GetDto(window, context);
            FenviDor.Utility.DataContractSerializerHelper.SaveDto(
                dto, 
                (string)HmiPathManager.Windows.GetWindowFileName(new DirectoryName(context.HmiPath), WindowTypeExtension.FromDto(dto.Type), dto.UniqueId));
        }

        private HMIWindowInfoDto GetDto(Window o, ProcessContext t)
        {
            const double horizontalScale = 1d;
            var verticalScale = 1d;
            var result = HMIWindowInfoDto.Default();
            // The window's ProjectId is mapped through the context to both the component id and
            // the window id.
            result.UniqueId = t.GetComponentIdByWindowIndex(o.ProjectId);
            result.Type = GetType(o, t);
            result.Id = t.GetWindowIdByWindowIndex(o.ProjectId);
            result.Name = o.Name;
            // Both scales are 1, so the size passes through unchanged apart from the int cast.
            result.Width = (int)((o.Position.Width) * horizontalScale);
            result.Height = (int)(o.Position.Height * verticalScale);
            result.BottomCascadedWindow = t.GetComponentIdByWindowIndex(o.BackgroundWindow1);
            result.MiddleCascadedWindow = t.GetComponentIdByWindowIndex(o.BackgroundWindow2);
            result.TopCascadedWindow = t.GetComponentIdByWindowIndex(o.BackgroundWindow3);
            result.SecurityLevel = ValueConverter.ToSecurityLevel(o.Security);
            result.SwitchSecurityLevel = o.AutoLowerSecurity;
            result.WindowBorder.BorderThickness = o.Border.Width;
            result.WindowBorder.BorderColor = OutputMessageBuilder.ConvertColor(o.Border.Color, t.OutputCategory);
            // Only textured windows get a background colour here; the others keep the value from
            // HMIWindowInfoDto.Default().
            if (o.UseTexture)
                result.WindowBackground.BackgroundColor = OutputMessageBuilder.ConvertColor(o.PatternColor, t.OutputCategory);
            result.WindowBackground.ImageSourceType = ImageSourceTypeDto.Plan;
            result.WindowBackground.Opacity = ValueConverter.ToOpacity(o.Transparent);
            result.PopupPosition = HMIWindowPopupPositionDto.Center;
            // Ordinal comparison, so "Yes" or "YES" gives false.
            result.IsMonopolistic = o.Monopoly == "yes";
            result.UsePrinting = o.PrintPage;
            // AddRange enumerates the lazy sequence at once, so group ids are assigned during this
            // call.
            result.Graphicses.AddRange(GetDtos(o.Parts, horizontalScale, verticalScale, t));
            return result;
        }

        /// <summary>
        /// 获取窗口类型
        /// </summary>
        private static HMIWindowTypeDto GetType(Window o, ProcessContext t)
        {
            // The first check that matches wins. For example, a window with ProjectId 3 that also
            // equals CommonWindow is typed as VirtualKeyboard.
            if (o.KeyboardPage) return HMIWindowTypeDto.VirtualKeyboard;
            if (o.ProjectId == 3) return HMIWindowTypeDto.VirtualKeyboard;
            if (o.ProjectId == 4) return HMIWindowTypeDto.VirtualKeyboard;
            if (o.ProjectId == t.Hmi.Info.ExtInfo.CommonWindow) return HMIWindowTypeDto.IndirectWindow;
            if (o.ProjectId == t.Hmi.Info.ExtInfo.ConfirmFrm) return HMIWindowTypeDto.MessageWindow;
            return HMIWindowTypeDto.SimpleWindow;
        }

        /// <summary>
        /// 获取图形构件
        /// </summary>
        private IEnumerable<GraphicsBaseDto> GetDtos(
            IEnumerable<object> graphics, double horizontalScale, double verticalScale, ProcessContext context)
        {
            foreach (var each in graphics)
            {
                if (each is Part)
                {
                    var part = (Part)each;
                    // A part whose type has no registered exporter is dropped from the output
                    // without any error.
                    if (((IDependencyResolver)_resolver).IsRegistered<IGraphicsExporter>(part.Type))
                        yield return ((IDependencyResolver)_resolver).Resolve<IGraphicsExporter>(part.Type).Write(part, context);
                    continue;
                }

                if (each is Draw)
                {
                    var draw = (Draw)each;
                    if (((IDependencyResolver)_resolver).IsRegistered<IDrawExporter>(draw.Type))
                        yield return ((IDependencyResolver)_resolver).Resolve<IDrawExporter>(draw.Type).Write(draw, context);
                    continue;
                }

                // A null element also fails every is check and ends up at this throw.
                if (!(each is Group))
                    throw new InvalidOperationException(@"未知的图形：" + each);

                var group = (Group)each;
                // The id is taken before the group's children are enumerated, so ids follow
                // depth-first order. For example, an outer group gets 1, a nested group gets 2,
                // and the next sibling group gets 3.
                _groupComponentId++;
                var groupDto = GroupGraphicsInfoDto.Default();
                groupDto.ComponentId = _groupComponentId;
                groupDto.GraphicsPosition = ValueConverter.ToHmiGraphicsPosition(group.Position, horizontalScale, verticalScale);
                groupDto.Graphicses.AddRange(GetDtos(group.GParts, horizontalScale: horizontalScale, verticalScale: verticalScale, context: context));
                yield return groupDto;
            }
        }
    }
}
