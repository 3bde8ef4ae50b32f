/*
 * Copies the selected design items several times in a grid across the design surface, shifting
 * each copy's position and optionally its device addresses. DoMultiCopy runs the job under a wait
 * dialog. It measures the selection bounds, gets loop counts, directions and axis order from
 * GetCopyLayout, and builds clones in CreateCopies. CreateCopies places each clone with PlaceCopy
 * and rewrites its addresses with ApplyAddressShifts, which uses GetRegister and ShiftAddress. The
 * clones are pasted in one call. BuildAddressShifts produces per-graphic descriptor collections
 * that MultiCopyInfo.AddressShifts is read back from by position, so its order must match the
 * z-ordered selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.MultiCopy;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace MultiCopyPlugin
{
    /// <summary>
    /// 多重复制操作
    /// </summary>
    internal class MultiCopyOperation : DesignContextCommand
    {
        /// <summary>
        /// Read-only settings for this run: counts, spacing, direction, copy area and the
        /// per-graphic address shift descriptors.
        /// </summary>
        private readonly MultiCopyInfo multiCopyInfo;

        private MultiCopyOperation(ICollection<DesignItem> designItems, MultiCopyInfo info)
            : base(designItems)
        {
            multiCopyInfo = info;
        }

        protected override string DisplayName
        {
            get { return "多重复制"; }
        }

        public override void Execute()
        {
            // Without a design context there is no provider, root item or project to work with, so
            // nothing is attempted.
            if (((IContextOwner)this).GetContext() == null) return;
            ExecuteAction(DoMultiCopy);
        }

        private void DoMultiCopy()
        {
            var failed = false;
            // Progress is split between cloning and pasting: CreateCopies reports into a 0.8
            // subtask and the paste into a 0.2 subtask.
            IProgressMonitor monitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:MultiCloneWaitDialogTitle}"), false);

            try
            {
                var context = (DesignContext)((IContextOwner)this).GetContext();
                var provider = context.Services.GetGraphicsProvider();
                var xamlContext = context as XamlDesignContext;
                var container = provider.GetGraphic(context.RootItem) as IGraphicContainer;
                // Returning here is still inside the try, so the dialog is disposed, but failed
                // stays false and no error message is shown.
                if (xamlContext == null || container == null) return;

                // Copies are clamped into this rectangle by PlaceCopy: either the maximum screen
                // size or the current root item's own size.
                var area = multiCopyInfo.CopyAreaType == CopyAreaType.Workspace
                    ? new Rect(0, 0, HMIConstants.MaxScreenWidthInPixel, HMIConstants.MaxScreenHeightInPixel)
                    : new Rect(0, 0, DesignItemExtension.GetWidth(context.RootItem), DesignItemExtension.GetHeight(context.RootItem));

                var bounds = Rect.Empty;
                try
                {
                    // The union bounds of the whole selection give the step size, so every copy
                    // moves as one block rather than per item.
                    bounds = BoundsCalculator.GetBounds(GetDesignItems());
                }
                catch (Exception ex)
                {
                    failed = true;
                    Fs.LoggingService.Error(ex);
                }

                if (!failed)
                {
                    var width = bounds.Width;
                    var height = bounds.Height;

                    int outerCount = 0;
                    int innerCount = 0;
                    int outerDirection = 1;
                    int innerDirection = 1;
                    bool outerIsX = false;

                    // If CopyDirection matches no case, both counts stay 0 and CreateCopies
                    // produces nothing.
                    GetCopyLayout(ref outerCount, ref innerCount, ref outerDirection, ref innerDirection, ref outerIsX);

                    var projectProvider = (IProjectProvider)ServiceContainerExtension.GetProjectProvider(context.Services);
                    var copies = CreateCopies(outerCount, innerCount, outerDirection, innerDirection, outerIsX, width, height, area, provider,
                        (IHmiProject)projectProvider.Project, monitor.CreateSubTask(0.8));
                    try
                    {
                        // Only clipboard exceptions are caught and reported; an
                        // InvalidOperationException from CreateCopies leaves the method after the
                        // finally block disposes the monitor.
                        GraphicsClipboard.GraphicsPasteAction.Paste2(context, copies, true, monitor.CreateSubTask(0.2));
                    }
                    catch (GraphicsClipboardException ex)
                    {
                        failed = true;
                        Fs.LoggingService.Error(ex);
                    }
                }
            }
            finally
            {
                if (monitor != null) monitor.Dispose();
            }

            if (failed) Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
        }

        /// <summary>
        /// The first axis in each DirectionType name is the inner loop, which is filled first, and
        /// the second is the outer loop. For example, YPosXNeg steps down Y (+1) inside each column
        /// and moves columns leftwards (-1) along X, with outerIsX set. Cases that leave outerIsX
        /// unset keep the caller's false.
        /// </summary>
        private void GetCopyLayout(ref int outerCount, ref int innerCount, ref int outerDirection, ref int innerDirection, ref bool outerIsX)
        {
            switch (multiCopyInfo.CopyDirection)
            {
                case DirectionType.XPosYPos:
                    outerCount = multiCopyInfo.YCopyNum;
                    innerCount = multiCopyInfo.XCopyNum;
                    outerDirection = 1;
                    innerDirection = 1;
                    break;

                case DirectionType.XPosYNeg:
                    outerCount = multiCopyInfo.YCopyNum;
                    innerCount = multiCopyInfo.XCopyNum;
                    outerDirection = -1;
                    innerDirection = 1;
                    break;

                case DirectionType.XNegYPos:
                    outerCount = multiCopyInfo.YCopyNum;
                    innerCount = multiCopyInfo.XCopyNum;
                    outerDirection = 1;
                    innerDirection = -1;
                    break;

                case DirectionType.XNegYNeg:
                    outerCount = multiCopyInfo.YCopyNum;
                    innerCount = multiCopyInfo.XCopyNum;
                    outerDirection = -1;
                    innerDirection = -1;
                    break;

                case DirectionType.YPosXPos:
                    outerCount = multiCopyInfo.XCopyNum;
                    innerCount = multiCopyInfo.YCopyNum;
                    outerDirection = 1;
                    innerDirection = 1;
                    outerIsX = true;
                    break;

                case DirectionType.YPosXNeg:
                    outerCount = multiCopyInfo.XCopyNum;
                    innerCount = multiCopyInfo.YCopyNum;
                    outerDirection = -1;
                    innerDirection = 1;
                    outerIsX = true;
                    break;

                case DirectionType.YNegXPos:
                    outerCount = multiCopyInfo.XCopyNum;
                    innerCount = multiCopyInfo.YCopyNum;
                    outerDirection = 1;
                    innerDirection = -1;
                    outerIsX = true;
                    break;

                case DirectionType.YNegXNeg:
                    outerCount = multiCopyInfo.XCopyNum;
                    innerCount = multiCopyInfo.YCopyNum;
                    outerDirection = -1;
                    innerDirection = -1;
                    outerIsX = true;
                    break;
            }
        }

        private IEnumerable<IGraphic> CreateCopies(int outerCount, int innerCount, int outerDirection, int innerDirection, bool outerIsX,
            double width, double height,
            Rect area, IGraphicsProvider provider,
            IHmiProject project,
            IProgressMonitor monitor)
        {
            List<IGraphic> copies = new List<IGraphic>();

            // The count includes the (0,0) cell even though that cell is never generated.
            var total = outerCount * innerCount;
            double done = 0;
            for (int outer = 0; outer < outerCount; outer++)
            {
                for (int inner = 0; inner < innerCount; inner++)
                {
                    // Cell (0,0) is where the original items sit, so it is skipped. A 3×2 grid
                    // yields 5 copies.
                    if (outer + inner == 0) continue;

                    // Each cell takes fresh clones, so no copy shares graphic objects with
                    // another. Sorting by ZIndex fixes the index used to pick AddressShifts
                    // entries below.
                    IGraphic[] graphics = GetDesignItems().Select(provider.GetGraphic).OrderBy(c => c.ZIndex)
                        .Select(c => ((ICloneable)c).Clone()).OfType<IGraphic>()
                        .ToArray();
                    // Row-major serial number of the cell, used as the address-offset multiplier.
                    // With innerCount 3, outer 1 and inner 2 it gives 5, so an offset of 2 shifts
                    // that copy's address by 10.
                    int copyIndex = outer * innerCount + inner;
                    for (int index = 0; index < graphics.Length; index++)
                    {
                        var graphic = graphics[index];
                        if (!(graphic is IReferenceAware))
                            throw new InvalidOperationException("the graphic must Implement " + typeof(IReferenceAware));

                        var referenceAware = graphic as IReferenceAware;

                        // References are enabled against the project before address shifts are
                        // applied to the clone.
                        referenceAware.EnableReference(project);

                        // AddressShifts must hold at least one collection per selected graphic, in
                        // the same z-order.
                        ApplyAddressShifts(graphic, copyIndex, multiCopyInfo.AddressShifts[index]);

                        PlaceCopy(outer, inner, outerDirection, innerDirection, outerIsX, width, height, area, graphic);

                        copies.Add(graphic);
                    }

                    done = done + 1;
                    monitor.Progress = done / total;
                }
            }

            return copies;
        }

        private void PlaceCopy(int outerIndex, int innerIndex, int outerDirection, int innerDirection, bool outerIsX,
            double width, double height, Rect area, IGraphic graphic)
        {
            var position = (IEditableGraphicsPosition)graphic.Position;
            double x;
            double y;
            // The outer index steps along X when outerIsX is set, otherwise along Y. Each step is
            // the selection's size plus the interval. For example, width 100, XCopyInterval 10,
            // inner index 2 and direction -1 give x = X - 220.
            if (outerIsX)
            {
                x = position.X + outerDirection * outerIndex * (width + multiCopyInfo.XCopyInterval);
                y = position.Y + innerDirection * innerIndex * (height + multiCopyInfo.YCopyInterval);
            }
            else
            {
                x = position.X + innerDirection * innerIndex * (width + multiCopyInfo.XCopyInterval);
                y = position.Y + outerDirection * outerIndex * (height + multiCopyInfo.YCopyInterval);
            }

            var itemWidth = position.Width;
            var itemHeight = position.Height;

            // The right and bottom edges are checked before the left and top ones, so an item
            // larger than the area ends up aligned to its left or top edge. Copies pushed past an
            // edge pile up against it instead of being dropped.
            if (x + itemWidth > area.Right) x = area.Right - itemWidth;
            if (x < area.Left) x = area.Left;
            if (y + itemHeight > area.Bottom) y = area.Bottom - itemHeight;
            if (y < area.Top) y = area.Top;

            position.X = x;
            position.Y = y;
        }

        /// <summary>
        /// 将图元新的地址偏移注入到图组件
        /// </summary>
        /// <param name="component">图组件</param>
        /// <param name="copyIndex">图组件偏移序列</param>
        private static void ApplyAddressShifts(object component, int copyIndex,
            IEnumerable<AddressShiftDescriptor> shifts)
        {
            // A descriptor may address an old-style AddressInfo or a new-style AddressData. The
            // old one is used whenever it exists. Entries whose register cannot be resolved are
            // skipped, including those with neither address.
            foreach (AddressShiftDescriptor addrShiftDescriptor in shifts.Where(c => c.IsEnabled)
                .Where(c => c.Offset != 0)) //忽略没有启用和偏移为0的对象
            {
                AddressInfo addr = addrShiftDescriptor.AddressDescriptor?.GetAddress(component);
                AddressData newAddr = addrShiftDescriptor.NewAddressDescriptor?.GetAddress(component);

                bool isNewType = addr == null && newAddr != null;

                IRegister reg = GetRegister(isNewType, addr, newAddr);
                if (reg == null)
                    continue;

                if (addrShiftDescriptor.ShiftTarget == ShiftTarget.MainAddress)
                {
                    // The uint address plus int offset is computed as long, so a negative result
                    // is possible before clamping.
                    var mainAddress = isNewType ? newAddr.Raw.MainAddress + addrShiftDescriptor.Offset * copyIndex
                        : addr.MainAddress + addrShiftDescriptor.Offset * copyIndex;

                    //这里是实现的标记偏移地址上限功能
                    var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                    Guid deviceId = isNewType
                        ? newAddr.Raw.DeviceId.Value
                        : addr.DeviceId;
                    var hasShiftAddress = deviceService.HasShiftAddress(deviceId);
                    var baseAddress = deviceService.GetBaseAddressByDeviceId(deviceId);
                    var shift = reg.MinAddress - (uint)baseAddress;
                    var maxAddress = hasShiftAddress ? reg.MaxAddress - shift : reg.MaxAddress;
                    var minAddress = hasShiftAddress ? reg.MinAddress - shift : reg.MinAddress;

                    if (mainAddress > maxAddress) mainAddress = maxAddress;

                    if (mainAddress < minAddress) mainAddress = minAddress;

                    if (isNewType)
                    {
                        newAddr.Raw.MainAddress = (uint)mainAddress;
                    }
                    else
                    {
                        addr.MainAddress = (uint)mainAddress;
                    }
                }
                else
                {
                    uint mainAddr, subAddr;
                    if (isNewType)
                    {
                        // Other targets shift main and sub address together, using the
                        // descriptor's own limits rather than the register's.
                        ShiftAddress(addrShiftDescriptor.Offset * copyIndex, newAddr.Raw.MainAddress, newAddr.Raw.SubAddress,
                            reg.SubAddrLen,
                            (uint)addrShiftDescriptor.MainAddressMax, (uint)addrShiftDescriptor.MainAddressMin,
                            addrShiftDescriptor.SubAddressMax,
                            addrShiftDescriptor.SubAddressMin, out mainAddr, out subAddr);
                        newAddr.Raw.MainAddress = mainAddr;
                        newAddr.Raw.SubAddress = subAddr;
                    }
                    else
                    {
                        ShiftAddress(addrShiftDescriptor.Offset * copyIndex, addr.MainAddress, addr.SubAddress,
                            reg.SubAddrLen, (uint)addrShiftDescriptor.MainAddressMax,
                            (uint)addrShiftDescriptor.MainAddressMin, addrShiftDescriptor.SubAddressMax,
                            addrShiftDescriptor.SubAddressMin, out mainAddr, out subAddr);
                        addr.MainAddress = mainAddr;
                        addr.SubAddress = subAddr;
                    }
                }
            }
        }

        /// <summary>
        /// 获取寄存器
        /// </summary>
        private static IRegister GetRegister(bool isNewType, AddressInfo address, AddressData newAddress)
        {
            // New-style addresses resolve their register through the current project's device.
            // Without a project or device id the result is null.
            if (isNewType)
            {
                var raw = newAddress.Raw;
                var project = HmiServices.ProjectService.CurrentProject;
                if (project == null || raw?.DeviceId == null)
                    return null;
                var device = project.Services.DeviceService.GetDeviceByDeviceId(raw.DeviceId.Value);
                return AddressHelper.GetRegister(device, raw.RegisterId, raw.FormulaRegisterId, raw.UseWordRegisterAsBit);
            }

            // Old-style addresses prefer RegInfo and fall back to Register; a null address yields
            // null.
            var register = (IRegister)address?.RegInfo;
            if (register != null)
                return register;

            return address?.Register;
        }

        public static void ShiftAddress(int offset, uint sourceMainAddress, uint sourceSubAddress, uint subAddressLength,
            uint mainAddressMax, uint mainAddressMin, int subAddressMax, int subAddressMin, out uint mainAddress, out uint subAddress)
        {
            // Source values above the given maxima are rejected rather than clamped.
            if (sourceMainAddress > mainAddressMax)
                throw new ArgumentOutOfRangeException("sourceMainAddress");

            if (sourceSubAddress > subAddressMax)
                throw new ArgumentOutOfRangeException("sourceSubAddress");

            var borrow = 0;
            // The sub address is treated as the low digit in base subAddressMax + 1. A negative
            // sum borrows from the main address until it is non-negative. For example, base 16,
            // main 10, sub 2 and offset -5 give sub -3, then 13 with borrow 1, so main 9 and sub
            // 13.
            long sub = sourceSubAddress + offset;
            var sign = Math.Sign(offset);
            while (sub < 0)
            {
                sub = sub + subAddressMax + 1;
                borrow++;
            }

            // The expression is evaluated as (sign * sub) / base. For a positive offset this is
            // the carry: main 10, sub 14 and offset 5 give sub 19, main 11 and sub 3. For a
            // negative offset, sub is already below the base, so it adds 0.
            long main = sourceMainAddress + sign * sub / (subAddressMax + 1) - borrow;
            long newSub = sub % (subAddressMax + 1);

            // Overflowing the main range pins the result to the top, maximum main with maximum
            // sub. Underflowing pins it to the minimum pair.
            if (main > mainAddressMax)
            {
                main = mainAddressMax;
                newSub = subAddressMax;
            }
            else if (main < mainAddressMin)
            {
                main = mainAddressMin;
                newSub = subAddressMin;
            }

            mainAddress = (uint)main;
            subAddress = (uint)newSub;
        }

        public static void Perform(ICollection<DesignItem> designItems,
            object info)
        {
            // The cast throws if info is not a MultiCopyInfo.
            new MultiCopyOperation(designItems,
                (MultiCopyInfo)info).Execute();
        }

        /// <summary>
        /// 构造图元中的地址偏移描述
        /// </summary>
        public static AddressShiftDescriptorCollection[] BuildAddressShifts(IEnumerable<IGraphic> graphics)
        {
            // One collection is added per graphic, in input order, even when no extractor exists,
            // so indexes stay aligned with the graphics.
            var collections = new List<AddressShiftDescriptorCollection>();

            var items = graphics.ToArray();
            for (int index = 0; index < items.Length; index++)
            {
                collections.Add(AddressShiftDescriptorCollection.CreateAsChild());

                var source = ExtractorRegistry.GetExtractor(items[index].GetType());
                if (source != null)
                {
                    // Label addresses are excluded. Old-style addresses come before new-style ones
                    // within each graphic's collection.
                    collections[index].AddRange(source.GetAddresses(items[index]).Where(c => !c.Address.IsLabelAddress)
                        .Select(AddressShiftDescriptor.CreateAsChild));
                    collections[index].AddRange(source.GetNewAddresses(items[index]).Where(c => !c.Address.IsLabelAddress)
                        .Select(AddressShiftDescriptor.CreateAsChild));
                }
            }

            return collections.ToArray();
        }
    }
}
