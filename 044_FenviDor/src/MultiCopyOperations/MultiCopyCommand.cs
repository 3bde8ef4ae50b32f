/*
 * Repeats a selection of designer graphics across a grid. Each cell except the first gets clones,
 * moved by the selection's size plus a spacing, kept inside a copy area, and with device addresses
 * shifted in proportion to the cell's index. RunMultiCopy builds the command from a MultiCopyInfo,
 * and Execute hands CopyItems to the base transform. CopyItems measures the selection, turns the
 * copy direction into outer and inner loop settings with GetCopyParameters, builds clones in
 * CreateCopies and pastes them into the context. Each clone passes through ShiftAddresses, which
 * either bounds a new main address by its register or uses ComputeShiftedAddress to carry
 * sub-address overflow into the main address.
 */
namespace MultiCopyOperations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesign.GraphicsClipboard;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.MultiCopy;
    using FenviDor.GraphicsDesigner.Operations.AddressExtractors;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;
    using FenviDor.Services;
    using FenviDor.Workbench;
    using GraphicsPasting;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer.Xaml;

    internal class 
        MultiCopyCommand : DesignContextCommand
    {
        /// <summary>
        /// Settings for one run: copy counts and intervals per axis, direction, copy area type and
        /// per-graphic address shift lists. Set once in the constructor and read by every later
        /// step.
        /// </summary>
        private readonly MultiCopyInfo multiCopyInfo;

        /// <summary>
        /// Without a design context nothing happens; otherwise CopyItems runs through the base
        /// class's DoTransform.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Execute()
        {
            if (base.Context == null)
            {
                return;
            }
            base.DoTransform(new Action(this.CopyItems));
        }

        protected override string Title
        {
            get
            {
                return "多重复制";
            }
        }

        /// <summary>
        /// Private, so within this class instances come only from RunMultiCopy; the selected items
        /// go to the base constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private 
            MultiCopyCommand(ICollection<DesignItem> designItems, MultiCopyInfo multiCopyInfo) : base(designItems)
        {
            this.multiCopyInfo = multiCopyInfo;
        }

        /// <summary>
        /// A failure to measure the selection or to paste is logged and sets flag, and the error
        /// message appears only after the wait dialog is disposed. The early return for a missing
        /// XAML context or root container shows no message. Other exceptions, such as the
        /// InvalidOperationException from CreateCopies, leave through the finally block without the
        /// message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyItems()
        {
            bool flag = false;
            // The wait dialog is the parent monitor; cloning and pasting later take sub-tasks of
            // 0.8 and 0.2 of it.
            IProgressMonitor monitor = (IProgressMonitor) Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:MultiCloneWaitDialogTitle}"), false);
            try
            {
                DesignContext context = (DesignContext) base.Context;
                IGraphicsProvider graphicsProvider = (IGraphicsProvider) context.Services.GetGraphicsProvider();
                XamlDesignContext context2 = context as XamlDesignContext;
                IGraphicContainer gc = graphicsProvider.GetGraphic(context.RootItem) as IGraphicContainer;
                // Both the XAML design context and a root graphic container are required; the
                // finally block still disposes the dialog on this return.
                if ((context2 == null) || (gc == null))
                {
                    return;
                }
                // Workspace mode bounds copies by the maximum HMI screen size, otherwise by the
                // root item's own width and height; both areas start at 0,0.
                Rect copyArea = (this.multiCopyInfo.CopyAreaType == CopyAreaType.Workspace) ? new Rect(0.0, 0.0, (double) HMIConstants.MaxScreenWidthInPixel, (double) HMIConstants.MaxScreenHeightInPixel) : new Rect(0.0, 0.0, DesignItemExtension.GetWidth(context.RootItem), DesignItemExtension.GetHeight(context.RootItem));
                Rect boundRect = System.Windows.Rect.Empty;
                try
                {
                    // The bounding box of the whole selection is the step for each grid cell, so
                    // the selected graphics move as one block.
                    boundRect = GeometryHelpers.BoundsAccessor.GetBounds(this.GetDesignItems());
                }
                catch (Exception exception)
                {
                    flag = true;
                    Fs.LoggingService.Error(exception);
                }
                if (!flag)
                {
                    double width = boundRect.Width;
                    double height = boundRect.Height;
                    int outerCount;
                    int innerCount;
                    int outerDirection;
                    int innerDirection;
                    bool outerIsX;
                    // Turns the chosen direction into which axis is the outer loop, the loop
                    // counts and the sign of each step.
                    this.GetCopyParameters(out outerCount, out innerCount, out outerDirection, out innerDirection, out outerIsX);
                    IHmiProject project = (IHmiProject) ServiceContainerExtension.GetProjectLocator(context.Services).HmiProject;
                    IEnumerable<IGraphic> enumerable = this.CreateCopies(outerCount, innerCount, outerDirection, innerDirection, outerIsX, width, height, copyArea, graphicsProvider, project, (IProgressMonitor) monitor.CreateSubTask(0.8));
                    try
                    {
                        // All clones are pasted in one call using the remaining 20% of progress; a
                        // clipboard failure is logged and reported after the dialog closes.
                        GraphicsPasteCommand.Paste2(base.Context, enumerable, true, (IProgressMonitor) monitor.CreateSubTask(0.2));
                    }
                    catch (GraphicsClipboardException exception2)
                    {
                        flag = true;
                        Fs.LoggingService.Error(exception2);
                    }
                }
            }
            finally
            {
                if (monitor != null)
                {
                    ((IDisposable) monitor).Dispose();
                }
            }
            if (flag)
            {
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
            }
        }

        /// <summary>
        /// The first axis in the direction name is the inner, fastest-varying loop and the second
        /// is the outer loop; the sign after each axis is its step direction. For YNegXPos, the
        /// outer loop is X stepping +1 over XCopyNum, and the inner loop is Y stepping -1 over
        /// YCopyNum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCopyParameters(out int outerCount, out int innerCount, out int outerDirection, out int innerDirection, out bool outerIsX)
        {
            switch (this.multiCopyInfo.CopyDirection)
            {
                case DirectionType.YNegXNeg:
                    outerCount = this.multiCopyInfo.XCopyNum;
                    innerCount = this.multiCopyInfo.YCopyNum;
                    outerDirection = -1;
                    innerDirection = -1;
                    outerIsX = true;
                    return;

                case DirectionType.YPosXNeg:
                    outerCount = this.multiCopyInfo.XCopyNum;
                    innerCount = this.multiCopyInfo.YCopyNum;
                    outerDirection = -1;
                    innerDirection = 1;
                    outerIsX = true;
                    return;

                case DirectionType.YNegXPos:
                    outerCount = this.multiCopyInfo.XCopyNum;
                    innerCount = this.multiCopyInfo.YCopyNum;
                    outerDirection = 1;
                    innerDirection = -1;
                    outerIsX = true;
                    return;

                case DirectionType.XPosYPos:
                    outerCount = this.multiCopyInfo.YCopyNum;
                    innerCount = this.multiCopyInfo.XCopyNum;
                    outerDirection = 1;
                    innerDirection = 1;
                    outerIsX = false;
                    return;

                case DirectionType.XNegYPos:
                    outerCount = this.multiCopyInfo.YCopyNum;
                    innerCount = this.multiCopyInfo.XCopyNum;
                    outerDirection = 1;
                    innerDirection = -1;
                    outerIsX = false;
                    return;

                case DirectionType.XPosYNeg:
                    outerCount = this.multiCopyInfo.YCopyNum;
                    innerCount = this.multiCopyInfo.XCopyNum;
                    outerDirection = -1;
                    innerDirection = 1;
                    outerIsX = false;
                    return;

                case DirectionType.XNegYNeg:
                    outerCount = this.multiCopyInfo.YCopyNum;
                    innerCount = this.multiCopyInfo.XCopyNum;
                    outerDirection = -1;
                    innerDirection = -1;
                    outerIsX = false;
                    return;

                case DirectionType.YPosXPos:
                    outerCount = this.multiCopyInfo.XCopyNum;
                    innerCount = this.multiCopyInfo.YCopyNum;
                    outerDirection = 1;
                    innerDirection = 1;
                    outerIsX = true;
                    return;
            }
            // Any other direction value yields zero counts, so CreateCopies makes no clones.
            outerCount = 0;
            innerCount = 0;
            outerDirection = 1;
            innerDirection = 1;
            outerIsX = false;
        }

        /// <summary>
        /// Walks the grid row by row, producing one clone of every selected graphic per cell. Each
        /// clone is referenced, address-shifted and placed before being collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<IGraphic> CreateCopies(int outerCount, int innerCount, int outerDirection, int innerDirection, bool outerIsX, double boundRectWidth, double boundRectHeight, Rect copyArea, IGraphicsProvider graphicsProvider, IHmiProject project, IProgressMonitor monitor)
        {
            List<IGraphic> list = new List<IGraphic>();
            // Total cell count, used only as the denominator of the progress fraction.
            int num = outerCount * innerCount;
            double num2 = 0.0;
            for (int i = 0; i < outerCount; i++)
            {
                for (int j = 0; j < innerCount; j++)
                {
                    // Cell (0,0) is where the originals already sit, so it is skipped.
                    if ((i + j) == 0)
                    {
                        continue;
                    }
                    // The selection is re-read and cloned afresh for every cell and sorted by
                    // ZIndex. The k-th clone therefore always matches the same source graphic and
                    // AddressShifts[k], so that list must follow the same z-order.
                    IGraphic[] copies = this.GetDesignItems().Select<DesignItem, IGraphic>(graphicsProvider.GetGraphic).OrderBy<IGraphic, int>(g => g.ZIndex).Select<IGraphic, object>(g => ((ICloneable) g).Clone()).OfType<IGraphic>().ToArray<IGraphic>();
                    // Row-major cell index used as the address shift multiplier: with innerCount
                    // 3, cell i=1, j=2 gives 5, so an Offset of 2 moves an address by 10.
                    int num4 = (i * innerCount) + j;
                    for (int k = 0; k < copies.Length; k++)
                    {
                        IGraphic graphic = copies[k];
                        IReferenceAware aware = graphic as IReferenceAware;
                        if (!(graphic is IReferenceAware))
                        {
                            // A clone that cannot take project references aborts the whole copy
                            // with this exception, which CopyItems does not catch.
                            throw new InvalidOperationException($"the graphic must Implement {typeof(IReferenceAware)}");
                        }
                        // References are enabled against the project before the clone's addresses
                        // are shifted.
                        aware.EnableReference(project);
                        ShiftAddresses(graphic, num4, this.multiCopyInfo.AddressShifts[k]);
                        this.PlaceCopy(i, j, outerDirection, innerDirection, outerIsX, boundRectWidth, boundRectHeight, copyArea, graphic);
                        list.Add(graphic);
                    }
                    num2 += 1.0;
                    // Progress advances once per produced cell.
                    monitor.Progress = num2 / ((double) num);
                }
            }
            return list;
        }

        /// <summary>
        /// Clones start at their source's position, so the offset along each axis is index ×
        /// direction × (selection size + interval). Example: X 300, selection width 100,
        /// XCopyInterval 10, index 2, direction -1 gives 300 - 220 = 80.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlaceCopy(int outerIndex, int innerIndex, int outerDirection, int innerDirection, bool outerIsX, double boundRectWidth, double boundRectHeight, Rect copyArea, IGraphic item)
        {
            IEditableGraphicsPosition position = (IEditableGraphicsPosition) item.Position;
            double x;
            double y;
            if (outerIsX)
            {
                x = position.X + ((outerDirection * outerIndex) * (boundRectWidth + this.multiCopyInfo.XCopyInterval));
                y = position.Y + ((innerDirection * innerIndex) * (boundRectHeight + this.multiCopyInfo.YCopyInterval));
            }
            else
            {
                x = position.X + ((innerDirection * innerIndex) * (boundRectWidth + this.multiCopyInfo.XCopyInterval));
                y = position.Y + ((outerDirection * outerIndex) * (boundRectHeight + this.multiCopyInfo.YCopyInterval));
            }
            double width = position.Width;
            double height = position.Height;
            // Right is checked before left, so an item wider than the copy area ends at its left
            // edge; bottom and top work the same way. Example: right edge 800, x 750, width 100
            // moves x to 700.
            if ((x + width) > copyArea.Right)
            {
                x = copyArea.Right - width;
            }
            if (x < copyArea.Left)
            {
                x = copyArea.Left;
            }
            if ((y + height) > copyArea.Bottom)
            {
                y = copyArea.Bottom - height;
            }
            if (y < copyArea.Top)
            {
                y = copyArea.Top;
            }
            position.X = x;
            position.Y = y;
        }

        /// <summary>
        /// hassCopyRow is the cell index from CreateCopies. Each enabled descriptor with a non-zero
        /// Offset moves its address by Offset × hassCopyRow. Without a current project's device
        /// service, nothing is shifted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShiftAddresses(object item, int hassCopyRow, IEnumerable<AddressShiftDescriptor> addressShifts)
        {
            IDeviceService deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            if (deviceService == null)
            {
                return;
            }
            foreach (AddressShiftDescriptor descriptor in addressShifts.Where<AddressShiftDescriptor>(x => x.IsEnabled && (x.Offset != 0)))
            {
                AddressInfo oldAddress = descriptor.AddressDescriptor?.GetAddress(item);
                AddressData addressData = descriptor.NewAddressDescriptor?.GetAddress(item);
                // The new-style address is used only when the old-style one is absent; when both
                // exist, the old one is changed.
                bool useNewAddress = (oldAddress == null) && (addressData != null);
                FenviDor.Hmi.Device.Configuration.IRegister info = ResolveRegister(useNewAddress, oldAddress, addressData);
                if (info == null)
                {
                    // Addresses whose register cannot be resolved are left unchanged.
                    continue;
                }
                if (descriptor.ShiftTarget == AddressShiftTarget.MainAddress)
                {
                    // The sum is held as a long, so a negative result can be clamped before the
                    // uint cast.
                    long num = useNewAddress ? ((addressData.Raw?.MainAddress ?? 0u) + (descriptor.Offset * hassCopyRow)) : ((oldAddress?.MainAddress ?? 0u) + (descriptor.Offset * hassCopyRow));
                    Guid deviceId = useNewAddress ? (addressData.Raw?.DeviceId ?? Guid.Empty) : (oldAddress?.DeviceId ?? Guid.Empty);
                    bool flag = deviceService.HasShiftAddress(deviceId);
                    int baseAddress = deviceService.GetBaseAddressByDeviceId(deviceId);
                    // For a device with shift addresses, the register range is moved so its
                    // minimum becomes the device base address. MinAddress 100, MaxAddress 199 and
                    // base 0 give num5 100 and a range of 0 to 99; otherwise the register's own
                    // range applies.
                    uint num5 = info.MinAddress - (uint) baseAddress;
                    uint num6 = flag ? (info.MaxAddress - num5) : info.MaxAddress;
                    uint num7 = flag ? (info.MinAddress - num5) : info.MinAddress;
                    if (num > num6)
                    {
                        num = num6;
                    }
                    if (num < num7)
                    {
                        num = num7;
                    }
                    if (useNewAddress)
                    {
                        if (addressData.Raw != null)
                        {
                            addressData.Raw.MainAddress = (uint) num;
                        }
                    }
                    else if (oldAddress != null)
                    {
                        oldAddress.MainAddress = (uint) num;
                    }
                }
                else
                {
                    // Other targets move the sub-address and carry into the main address, bounded
                    // by the descriptor's own main and sub limits rather than the register's.
                    uint num9;
                    uint num10;
                    if (useNewAddress)
                    {
                        if (addressData.Raw != null)
                        {
                            ComputeShiftedAddress(descriptor.Offset * hassCopyRow, addressData.Raw.MainAddress, addressData.Raw.SubAddress, info.SubAddrLen, (uint) descriptor.MainAddressMax, (uint) descriptor.MainAddressMin, descriptor.SubAddressMax, descriptor.SubAddressMin, out num9, out num10);
                            addressData.Raw.MainAddress = num9;
                            addressData.Raw.SubAddress = num10;
                        }
                    }
                    else if (oldAddress != null)
                    {
                        ComputeShiftedAddress(descriptor.Offset * hassCopyRow, oldAddress.MainAddress, oldAddress.SubAddress, info.SubAddrLen, (uint) descriptor.MainAddressMax, (uint) descriptor.MainAddressMin, descriptor.SubAddressMax, descriptor.SubAddressMin, out num9, out num10);
                        oldAddress.MainAddress = num9;
                        oldAddress.SubAddress = num10;
                    }
                }
            }
        }

        /// <summary>
        /// For a new-style address with raw data and a current project, the register is looked up
        /// through the device service. Otherwise it falls back to the old address's RegInfo, then
        /// its Register, and yields null when there is no old address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FenviDor.Hmi.Device.Configuration.IRegister ResolveRegister(bool useNewAddress, AddressInfo oldAddress, AddressData newAddress)
        {
            if (useNewAddress && (HmiServices.ProjectService.CurrentProject != null))
            {
                AddressRawData raw = newAddress.Raw;
                if ((raw != null) && (raw.DeviceId != null))
                {
                    return AddressHelper.TryGetRegister(raw, HmiServices.ProjectService.CurrentProject.Services.DeviceService);
                }
            }
            FenviDor.Hmi.Device.Configuration.IRegister register = oldAddress?.RegInfo;
            if (register != null)
            {
                return register;
            }
            return oldAddress?.Register;
        }

        /// <summary>
        /// Treats an address as main.sub with subAddressMax + 1 sub positions per main address and
        /// adds shift sub positions. shift must be non-zero, because its sign comes from dividing
        /// it by its absolute value. Example with subAddressMax 15: main 10, sub 14, shift 5 gives
        /// sub 19, main 10 + 19 / 16 = 11 and sub 19 % 16 = 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ComputeShiftedAddress(int shift, uint startMainAddress, uint startSubAddress, uint subAddressLength, uint maxMainAddress, uint minMainAddress, int subAddressMax, int subAddressMin, out uint endMainAddress, out uint endSubAddress)
        {
            // Start values above the upper limits throw; values below the minimums are not checked
            // here.
            if (startMainAddress > maxMainAddress)
            {
                throw new ArgumentOutOfRangeException("sourceMainAddress");
            }
            if (startSubAddress > subAddressMax)
            {
                throw new ArgumentOutOfRangeException("sourceSubAddress");
            }
            int borrow = 0;
            long subAddress = startSubAddress + shift;
            int sign = shift / Math.Abs(shift);
            // A negative sum borrows whole main addresses. Main 10, sub 2, shift -5 gives -3,
            // which becomes 13 with borrow 1; the main address is then 10 + (-13 / 16) - 1 = 9,
            // since the division truncates to 0.
            while (subAddress < 0L)
            {
                subAddress += subAddressMax + 1L;
                borrow++;
            }
            long mainAddress = startMainAddress + ((sign * subAddress) / (subAddressMax + 1)) - borrow;
            long newSubAddress = subAddress % (subAddressMax + 1);
            // Past either main limit, the result is pinned to that limit together with the
            // matching sub-address limit.
            if (mainAddress > maxMainAddress)
            {
                mainAddress = maxMainAddress;
                newSubAddress = subAddressMax;
            }
            else if (mainAddress < minMainAddress)
            {
                mainAddress = minMainAddress;
                newSubAddress = subAddressMin;
            }
            endMainAddress = (uint) mainAddress;
            endSubAddress = (uint) newSubAddress;
        }

        /// <summary>
        /// The info argument is cast to MultiCopyInfo, so any other type throws
        /// InvalidCastException before a command is built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RunMultiCopy(ICollection<DesignItem> designItemCollection, object multiCopyInfo)
        {
            new MultiCopyCommand(designItemCollection, (MultiCopyInfo) multiCopyInfo).Execute();
        }

        /// <summary>
        /// Produces one collection per input graphic, in input order, so an index into the result
        /// matches the graphic's position; a collection stays empty when no extractor is registered
        /// for that type. Old-style descriptors are kept only if they are not label addresses and
        /// name a device, while new-style ones only need to be non-label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AddressShiftDescriptorCollection[] CreateAddressShiftCollections(IEnumerable<IGraphic> ItemList)
        {
            List<AddressShiftDescriptorCollection> source = new List<AddressShiftDescriptorCollection>();
            IGraphic[] objArray = ItemList.ToArray<IGraphic>();
            for (int i = 0; i < objArray.Length; i++)
            {
                source.Add(AddressShiftDescriptorCollection.CreateAsChild());
                ComponentExtractor extractor = ExtractorRegistry.GetExtractor(objArray[i].GetType());
                if (extractor != null)
                {
                    source[i].AddRange(((IEnumerable<ComponentAddressDescriptor>) extractor.GetAddressDescriptors(objArray[i])).Where<ComponentAddressDescriptor>(x => (!x.Address.IsLabelAddress && (x.Address.DeviceId != Guid.Empty))).Select<ComponentAddressDescriptor, AddressShiftDescriptor>(AddressShiftDescriptor.CreateAsChild));
                    source[i].AddRange(((IEnumerable<ComponentNewAddressDescriptor>) extractor.GetNewAddressDescriptors(objArray[i])).Where<ComponentNewAddressDescriptor>(x => !x.Address.IsLabelAddress).Select<ComponentNewAddressDescriptor, AddressShiftDescriptor>(AddressShiftDescriptor.CreateAsChild));
                }
            }
            return source.ToArray();
        }
    }
}
