/*
 * Clones the current designer selection into a grid of copies and pastes them all in one step,
 * shifting device addresses in each copy. ExecuteMultiCopy builds the command around a
 * MultiCopyInfo held in _info, and Perform hands the work to PerformInternal. PerformInternal
 * opens a wait dialog, saves the settings and measures the selection bounds. GetSteps then turns
 * the chosen direction into loop counts and signs, and CreateGraphicsInternal clones, readdresses
 * and places each copy before GraphicsPasteCommand.Paste2 inserts them. AddressShift does the
 * carry and borrow arithmetic for main/sub address pairs, and CreateAddressShiftCollections builds
 * one shift list per graphic, by position, which is the shape in which _info.AddressShifts is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.MultiCopy;
using FenviDor.GraphicsDesigner.Operations.AddressExtractors;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.Services;
using FenviDor.Workbench;
using System.Windows;
using GraphicsPaste;

// ReSharper disable once CheckNamespace
namespace GraphicsMultiCopy
{
    /// <summary>
    /// 多重复制任务
    /// </summary>
    internal class MultiCopyCommand : DesignItemCommandBase
    {
        #region Overrides of DesignItemCommandBase

        /// <summary>
        /// 执行
        /// </summary>
        public override void Perform()
        {
            // Without a design context there is nothing to copy into, so the command does nothing
            // and shows no message.
            if (Context == null)
            {
                return;
            }

            // The whole copy runs inside the base class's FrameworkInvoke wrapper, and everything
            // it needs comes from Context and _info.
            FrameworkInvoke(PerformInternal);
        }

        /// <summary>
        /// 获取显示名称
        /// </summary>
        /// <returns>显示名称</returns>
        protected override string GetCommandName()
        {
            return "多重复制";
        }

        #endregion

        #region Fields

        /// <summary>
        /// 只提供构造以禁止外部调用
        /// </summary>
        /// <param name="dis">执行任务的Item</param>
        /// <param name="info">复制信息</param>
        private MultiCopyCommand(ICollection<DesignItem> dis, MultiCopyInfo info)
            : base(dis)
        {
            _info = info;
        }

        /// <summary>
        /// Copy settings for this run: counts, direction, spacing, copy area and per-graphic
        /// address shift lists. They are read throughout and saved once at the start of
        /// PerformInternal.
        /// </summary>
        private readonly MultiCopyInfo _info;

        #endregion

        #region 私有方法

        /// <summary>
        /// Failures from saving settings, measuring the selection or pasting clear successful and
        /// lead to one error message. An unusable context returns early with no message. Exceptions
        /// of other kinds, for example from cloning or address shifting, are not caught here.
        /// </summary>
        private void PerformInternal()
        {
            var successful = true;

            // The wait dialog stays open until this using block ends, which includes the paste.
            using (var progressMonitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:MultiCloneWaitDialogTitle}"), false))
            {
                var context = (DesignContext)Context;
                var graphicsProvider = context.Services.GetGraphicsProvider();
                var xamlContext = context as XamlDesignContext;
                var editableGraphic = graphicsProvider.GetGraphic(context.RootItem) as IGraphicContainer;
                // Both the XAML context and a root graphic that is an IGraphicContainer are
                // required; otherwise the method leaves quietly with successful still true.
                if((xamlContext == null) || (editableGraphic == null))
                {
                    return;
                }
                
                // Copies are clamped to this rectangle, anchored at (0,0): either the largest
                // screen size from HMIConstants or the root item's own width and height.
                var copyArea = _info.CopyAreaType == CopyAreaType.Workspace
                                   ? new Rect(0, 0, HMIConstants.MaxScreenWidthInPixel, HMIConstants.MaxScreenHeightInPixel)
                                   : new Rect(0, 0, context.RootItem.GetItemWidth(), context.RootItem.GetItemHeight());
                var selectionRect = Rect.Empty;
                try
                {
                    // Settings are persisted before any copying, so they are kept even if the copy
                    // later fails.
                    _info.SaveSettings();
                    // The selection's overall bounds give the cell size. Each copy is offset by
                    // whole multiples of this width and height plus the configured intervals, so
                    // the selection moves as one block.
                    selectionRect = DesignItemBoundsHelper.GetBounds(GetDesignItems());
                }
                catch (Exception ex)
                {
                    successful = false;
                    Fs.LoggingService.Error(ex);
                }

                if(successful)
                {
                    var graphicWidth = selectionRect.Width;
                    var graphicHeight = selectionRect.Height;
                    var xCount = 0;
                    var yCount = 0;
                    var xStep = 1;
                    var yStep = 1;
                    var isXNeg = false;
                    GetSteps(out xCount, out yCount, out xStep, out yStep, out isXNeg);

                    // Creating the copies is weighted as 80% of the dialog's progress and pasting
                    // as the remaining 20%.
                    var graphics = CreateGraphicsInternal(xCount,
                        yCount,
                        xStep,
                        yStep,
                        isXNeg,
                        graphicWidth,
                        graphicHeight,
                        copyArea,
                        graphicsProvider,
                        (IHmiProject)context.Services.GetProjectContext().Project,
                        progressMonitor.CreateSubTask(0.8));
                    try
                    {
                        // All clones go to the designer in one paste call; only clipboard errors
                        // are turned into the error message.
                        GraphicsPasteCommand.Paste2(context, graphics, true, progressMonitor.CreateSubTask(0.2));
                    }
                    catch (GraphicsClipboardException ex)
                    {
                        successful = false;
                        Fs.LoggingService.Error(ex);
                    }

                }
            }

            if(successful)
            {
                return;
            }

            // Reached only after the using block, so the wait dialog is gone before the error box
            // appears.
            Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
        }

        /// <summary>
        /// Maps the direction to two nested loop counts and step signs. For directions starting
        /// with X, the inner loop (yCount = XCopyNum) moves horizontally with sign yStep and the
        /// outer loop moves vertically with sign xStep, so rows fill first. For directions starting
        /// with Y, isXNeg is true: the outer loop (XCopyNum) moves horizontally with xStep and the
        /// inner loop moves vertically with yStep, so columns fill first. Example: XNegYPos with
        /// XCopyNum 3 and YCopyNum 2 gives xCount 2 and yCount 3, with copies going left within a
        /// row and rows going toward positive Y.
        /// </summary>
        private void GetSteps(out int xCount, out int yCount, out int xStep, out int yStep, out bool isXNeg)
        {
            // These defaults satisfy the out parameters. A direction not listed below keeps both
            // counts at 0, so no copies are created.
            xCount = 0;
            yCount = 0;
            xStep = 1;
            yStep = 1;
            isXNeg = false;
            switch (_info.CopyDirection)
            {
                case DirectionType.XNegYPos:
                    xCount = _info.YCopyNum;
                    yCount = _info.XCopyNum;
                    yStep = -1;
                    xStep = 1;
                    isXNeg = false;
                    break;
                case DirectionType.XPosYPos:
                    xCount = _info.YCopyNum;
                    yCount = _info.XCopyNum;
                    yStep = 1;
                    xStep = 1;
                    isXNeg = false;
                    break;
                // isXNeg keeps its default false here.
                case DirectionType.XNegYNeg:
                    xCount = _info.YCopyNum;
                    yCount = _info.XCopyNum;
                    yStep = -1;
                    xStep = -1;
                    break;
                case DirectionType.XPosYNeg:
                    xCount = _info.YCopyNum;
                    yCount = _info.XCopyNum;
                    yStep = 1;
                    xStep = -1;
                    isXNeg = false;
                    break;
                case DirectionType.YNegXNeg:
                    xCount = _info.XCopyNum;
                    yCount = _info.YCopyNum;
                    yStep = -1;
                    xStep = -1;
                    isXNeg = true;
                    break;
                case DirectionType.YPosXNeg:
                    xCount = _info.XCopyNum;
                    yCount = _info.YCopyNum;
                    yStep = 1;
                    xStep = -1;
                    isXNeg = true;
                    break;
                case DirectionType.YNegXPos:
                    xCount = _info.XCopyNum;
                    yCount = _info.YCopyNum;
                    yStep = -1;
                    xStep = 1;
                    isXNeg = true;
                    break;
                case DirectionType.YPosXPos:
                    xCount = _info.XCopyNum;
                    yCount = _info.YCopyNum;
                    yStep = 1;
                    xStep = 1;
                    isXNeg = true;
                    break;
            }
        }

        /// <summary>
        /// Produces the clones for every grid cell except (0,0), which is the original selection.
        /// Each cell re-reads the selection and clones it afresh. Clones start at the originals'
        /// positions and are moved relative to them, and their addresses are shifted by the cell's
        /// number. Example: xCount 2 and yCount 3 visit six cells, skip (0,0) and return five
        /// copies of the selection.
        /// </summary>
        private IEnumerable<IGraphic> CreateGraphicsInternal(int xCount, 
            int yCount, 
            int xStep, 
            int yStep, 
            bool isXNeg,
            double graphicWidth,
            double graphicHeight,
            Rect area,
            IGraphicsProvider graphicsProvider,
            IHmiProject hmiProject,
            IProgressMonitor progressMonitor)
        {
            var units = new List<IGraphic>();
            // total counts every cell, including the skipped (0,0).
            var total = xCount * yCount;
            var progressStep = 0d;

            for (var x = 0; x < xCount; x++)
            {
                for (var y = 0; y < yCount; y++)
                {
                    if ((x + y) == 0)
                    {
                        continue;
                    }

                    // Graphics are ordered by ZIndex so the clone at each position is paired with
                    // the shift list at the same position in _info.AddressShifts. A clone that is
                    // not an IGraphic is dropped by OfType, which would move later positions up by
                    // one.
                    var currentGraphics = GetDesignItems().Select(graphicsProvider.GetGraphic).OrderBy(g => g.ZIndex).Select(g => ((ICloneable)g).Clone()).OfType<IGraphic>().ToArray();
                    // Row-major cell number used as the address multiplier; it is at least 1
                    // because (0,0) is skipped. Example: x 1 and y 2 with yCount 3 give 5, so a
                    // descriptor with Offset 2 moves that copy's address by 10.
                    var rootIndex = x * yCount + y;
                    for (var index = 0; index < currentGraphics.Length; index++)
                    {
                        var graphic = currentGraphics[index];
                        var referenceGraphic = graphic as IReferenceAware;
                        if(referenceGraphic == null)
                        {
                            throw new InvalidOperationException("the graphic must Implement " + typeof(IReferenceAware));
                        }

                        // References are bound to the project passed in before addresses are
                        // changed and the copy is placed.
                        referenceGraphic.EnableReference(hmiProject);
                        
                        AddressShiftHelper(graphic, rootIndex, _info.AddressShifts[index]);
                        // Receives the loop indices x and y, not the counts.
                        LocateGraphic(x, y, xStep, yStep, isXNeg, graphicWidth, graphicHeight, area, graphic);
                        units.Add(graphic);
                    }
                    
                    // Progress advances once per created copy.
                    progressStep++;
                    progressMonitor.Progress = progressStep / total;
                }
            }

            return units;
        }

        /// <summary>
        /// Moves a clone to its cell. On each axis the offset is loop index × step sign ×
        /// (selection size + interval), and isXNeg chooses which loop index drives which axis, as
        /// in GetSteps. Example: isXNeg false, yStep 1, y index 2, selection width 50 and
        /// XCopyInterval 10 give x + 120. The result is then clamped per graphic into area, so at
        /// an edge the members of one copy may lose their relative spacing. Only X and Y are
        /// written.
        /// </summary>
        private void LocateGraphic(
            int xCount,
            int yCount,
            int xStep,
            int yStep,
            bool isXNeg,
            double graphicWidth,
            double graphicHeight,
            Rect area,
            IGraphic graphic)
        {
            double x, y, width, height;
            width = graphic.Position.Width;
            height = graphic.Position.Height;
            if (isXNeg)
            {
                x = graphic.Position.X + xStep * xCount * (graphicWidth + _info.XCopyInterval);
                y = graphic.Position.Y + yStep * yCount * (graphicHeight + _info.YCopyInterval);
            }
            else
            {
                x = graphic.Position.X + yStep * yCount * (graphicWidth + _info.XCopyInterval);
                y = graphic.Position.Y + xStep * xCount * (graphicHeight + _info.YCopyInterval);
            }

            // Right and bottom are clamped before left and top, so a graphic larger than the area
            // ends up aligned to the left or top edge.
            if (x + width > area.Right)
            {
                x = area.Right - width;
            }

            if (x < area.Left)
            {
                x = area.Left;
            }

            if (y + height > area.Bottom)
            {
                y = area.Bottom - height;
            }
            if (y < area.Top)
            {
                y = area.Top;
            }
            graphic.Position.X = x;
            graphic.Position.Y = y;
        }

        /// <summary>
        /// Shifts each enabled, non-zero address descriptor on the cloned graphic by Offset ×
        /// index. It reads the current project from HmiServices rather than using the project
        /// passed to CreateGraphicsInternal. It silently does nothing when there is no project or
        /// device service. A descriptor may resolve an older AddressInfo through AddressDescriptor
        /// or a newer AddressData through NewAddressDescriptor.
        /// </summary>
        private static void AddressShiftHelper(object g, int index, IEnumerable<AddressShiftDescriptor> shiftDescriptors)
        {
            var projectService = FenviDor.Hmi.Services.HmiServices.ProjectService;
            var project = projectService.CurrentProject;
            if (project == null)
            {
                return;
            }

            var deviceService = project.Services.DeviceService;
            if (deviceService == null)
            {
                return;
            }
            
            foreach (var descriptor in shiftDescriptors.Where(x=>x.IsEnabled && x.Offset != 0))
            {
                var sourceAddress = descriptor.AddressDescriptor?.GetAddress(g);
                var destAddress = descriptor.NewAddressDescriptor?.GetAddress(g);
                // The newer address is used only when the older one is absent on this graphic.
                // When both resolve, the older AddressInfo wins; when neither does,
                // GetShiftRegister returns null and the descriptor is skipped.
                var useNewAddress = sourceAddress == null && destAddress != null;
                var register = GetShiftRegister(useNewAddress, sourceAddress, destAddress);
                if (register == null)
                {
                    continue;
                }
                // Main target: only the main address moves, clamped to the register's range.
                // Otherwise AddressShift moves the main/sub pair with carry.
                if (descriptor.ShiftTarget == ShiftTarget.Main)
                {
                    // Computed as long so a large Offset × index cannot wrap before clamping; a
                    // missing address counts as 0.
                    long destMainAddress = useNewAddress
                    ? (destAddress?.Raw?.MainAddress ?? 0) + descriptor.Offset * index
                    : (sourceAddress?.MainAddress ?? 0) + descriptor.Offset * index;

                    // A missing device id is looked up as Guid.Empty.
                    var isShiftable = deviceService.HasShiftAddress(useNewAddress ? destAddress?.Raw?.DeviceId ?? Guid.Empty : sourceAddress?.DeviceId ?? Guid.Empty);
                    var baseAddr = deviceService.GetBaseAddressByDeviceId(useNewAddress ? destAddress?.Raw?.DeviceId ?? Guid.Empty : sourceAddress?.DeviceId ?? Guid.Empty);

                    // For devices with shifted addresses, the register range is slid so its
                    // minimum lands on the device base address. Example: register 100–1099 with
                    // base 0 gives diff 100 and a range of 0–999.
                    var diff = register.MinAddress - (uint)baseAddr;

                    var max = isShiftable ? register.MaxAddress - diff : register.MaxAddress;
                    var min = isShiftable ? register.MinAddress - diff : register.MinAddress;
                    if (destMainAddress > max)
                    {
                        destMainAddress = max;
                    }
                    if (destMainAddress < min)
                    {
                        destMainAddress = min;
                    }

                    // The clamped value is written back into whichever address object was read
                    // from the clone.
                    if (useNewAddress)
                    {
                        if (destAddress?.Raw != null)
                        {
                            destAddress.Raw.MainAddress = (uint)destMainAddress;
                        }
                    }
                    else
                    {
                        if (sourceAddress != null)
                        {
                            sourceAddress.MainAddress = (uint)destMainAddress;
                        }
                    }
                }
                else
                {
                    uint mainAddress;
                    uint subAddress;

                    if (useNewAddress)
                    {
                        if (destAddress?.Raw != null)
                        {
                            // Sub target: the bounds come from the descriptor, not the register.
                            // AddressShift throws if the current address is already above those
                            // maxima, and nothing between here and PerformInternal catches that.
                            AddressShift(descriptor.Offset * index,
                                destAddress.Raw.MainAddress,
                                destAddress.Raw.SubAddress,
                                register.SubAddrLen,
                                (uint)descriptor.MainAddressMax,
                                (uint)descriptor.MainAddressMin,
                                descriptor.SubAddressMax,
                                descriptor.SubAddressMin,
                                out mainAddress,
                                out subAddress);
                            destAddress.Raw.MainAddress = mainAddress;
                            destAddress.Raw.SubAddress = subAddress;
                        }
                    }
                    else
                    {
                        if (sourceAddress != null)
                        {
                            AddressShift(descriptor.Offset * index,
                                sourceAddress.MainAddress,
                                sourceAddress.SubAddress,
                                register.SubAddrLen,
                                (uint)descriptor.MainAddressMax,
                                (uint)descriptor.MainAddressMin,
                                descriptor.SubAddressMax,
                                descriptor.SubAddressMin,
                                out mainAddress,
                                out subAddress);
                            sourceAddress.MainAddress = mainAddress;
                            sourceAddress.SubAddress = subAddress;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the register whose limits govern the shift. For a new-style address, this is the
        /// one its raw data resolves through the device service; otherwise it is the older
        /// address's RegInfo, falling back to its Register.
        /// </summary>
        private static IRegister GetShiftRegister(bool useNewAddress, AddressInfo sourceAddress, AddressData destAddress)
        {
            var project = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            // For a new-style address this falls back to sourceAddress, which is null on that
            // path, when there is no current project; null is then returned.
            if (useNewAddress && project != null && destAddress.Raw?.DeviceId != null)
            {
                return destAddress.Raw.TryGetRegister(project.Services.DeviceService);
            }

            IRegister register = sourceAddress?.RegInfo;
            return register ?? sourceAddress?.Register;
        }

        /// <summary>
        /// 地址移动
        /// </summary>
        /// <param name="shift">偏移量</param>
        /// <param name="sourceMainAddress">主地址</param>
        /// <param name="sourceSubAddress">从地址</param>
        /// <param name="subLen">从地址长度</param>
        /// <param name="mainAddressMax">主地址最大值</param>
        /// <param name="mainAddressMin">主地址最小值</param>
        /// <param name="subAddressMax">从地址最大值</param>
        /// <param name="subAddressMin">从地址最小值</param>
        /// <param name="newMainAddress">新主地址</param>
        /// <param name="newSubAddress">新从地址</param>
        public static void AddressShift(
            int shift,
            uint sourceMainAddress,
            uint sourceSubAddress,
            uint subLen,
            uint mainAddressMax,
            uint mainAddressMin,
            int subAddressMax,
            int subAddressMin,
            out uint newMainAddress,
            out uint newSubAddress)
        {
            // Treats the pair as one number in base subAddressMax + 1 (main × (subMax + 1) + sub),
            // adds shift, splits it again and clamps. shift must not be 0, which the callers
            // ensure through Offset != 0 and index ≥ 1.
            if (sourceMainAddress > mainAddressMax)
            {
                throw new ArgumentOutOfRangeException(nameof(sourceMainAddress));
            }

            if (sourceSubAddress > subAddressMax)
            {
                throw new ArgumentOutOfRangeException(nameof(sourceSubAddress));
            }

            // For negative shifts, the loop adds subAddressMax + 1 until the sub part is
            // non-negative, and counts each addition in borrow to take it from main. Example: sub
            // 2, shift -25 and subMax 9 give -23, which becomes 7 after three additions, so main
            // drops by 3 and sub becomes 7.
            var borrow = 0;
            long subAddress = sourceSubAddress + shift;
            var sign = shift / Math.Abs(shift);
            while (subAddress < 0)
            {
                subAddress = subAddress + subAddressMax + 1L;
                borrow++;
            }

            // For positive shifts the quotient carries into main: sub 8, shift 15 and subMax 9
            // give main + 2 and sub 3. After the borrow loop a negative shift's sub part is below
            // subAddressMax + 1, so its quotient is 0 and only borrow changes main.
            long tempMainAddress = sourceMainAddress + sign * subAddress / (subAddressMax + 1) - borrow;
            long tempSubAddress = subAddress % (subAddressMax + 1);

            // Overflow past the main limits pins the pair to (mainMax, subMax) or (mainMin,
            // subMin); otherwise the sub part is not checked against subAddressMin.
            if (tempMainAddress > mainAddressMax)
            {
                tempMainAddress = mainAddressMax;
                tempSubAddress = subAddressMax;
            }
            else if (tempMainAddress < mainAddressMin)
            {
                tempMainAddress = mainAddressMin;
                tempSubAddress = subAddressMin;
            }

            newMainAddress = (uint)tempMainAddress;
            newSubAddress = (uint)tempSubAddress;
        }
        #endregion

        #region 静态方法

        /// <summary>
        /// 创建多重复制任务
        /// </summary>
        /// <param name="dis">执行任务的Item</param>
        /// <param name="info">复制信息</param>
        public static void ExecuteMultiCopy(ICollection<DesignItem> dis, object info)
        {
            // The constructor is private, so this is the way in. info must be a MultiCopyInfo, or
            // the cast throws.
            var task = new MultiCopyCommand(dis, (MultiCopyInfo)info);
            task.Perform();
        }

        /// <summary>
        /// 创建地址偏移描述列表
        /// </summary>
        /// <param name="graphics">图元</param>
        /// <returns>地址偏移描述列表</returns>
        public static AddressShiftDescriptorCollection[] CreateAddressShiftCollections(IEnumerable<IGraphic> graphics)
        {
            // Builds one collection per graphic in the order given, so position i describes
            // graphic i. A graphic whose type has no extractor still gets an empty collection,
            // which keeps the positions aligned.
            var re = new List<AddressShiftDescriptorCollection>();
            var gs = graphics.ToArray();
            for (var index = 0; index < gs.Length; index++)
            {
                re.Add(AddressShiftDescriptorCollection.CreateAsChild());
                var descriptor = gs[index].GetType().GetExtractor();
                if (descriptor != null)
                {
                    // Older-style addresses are offered only when they are not label addresses and
                    // name a device.
                    re[index].AddRange(descriptor.ExtractAddresses(gs[index]).Where(x=>! x.Address.IsLabelAddress && x.Address.DeviceId!= System.Guid.Empty).Select(AddressShiftDescriptor.CreateAsChild));
                    // New-style addresses are filtered only on label addresses.
                    re[index].AddRange(descriptor.ExtractNewAddresses(gs[index]).Where(x=>!x.Address.IsLabelAddress).Select(AddressShiftDescriptor.CreateAsChild));
                }
            }

            return re.ToArray();
        }

        #endregion
    }
}
