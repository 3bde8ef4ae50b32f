/*
 * Builds a grid of clones of the selected designer graphics, shifts each clone's position, bound
 * device addresses and {R}-marked texts by its place in the grid, and pastes them onto the active
 * page. Paste creates the operation and Execute4 runs StartMultiCopyThread through RunInGroup.
 * StartMultiCopyThread checks the editor and camera limits, saves the copy settings, measures the
 * selection, has CreateGraphics clone the selection once per grid cell, and hands the flat clone
 * list to GraphicsPasteCommand.Paste2. For each clone, ShiftAddressClone and ShiftTextClone apply
 * the descriptor collections that LoadMuiltiAddressInfo and CreateTextShifts build, and
 * ProcessGraphicOffset places the clone. The static VaribaleList and VaribaleInfo carry results
 * from the tag-name helpers back to ShiftAddressClone, so each helper's result must be read right
 * after the call that produced it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using Designer.Core;
using DesignLayout;
using GraphicsPaste;
using ServiceLocation;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.MultiCopy;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Asynchronous;
using FenviDor.Reference;
using FenviDor.DAL;
using Fs = FenviDor.Services.Fs;

namespace MultiCopyOperations
{
    /// <summary>
    /// Instances are created only through the private constructor, which the static Paste calls.
    /// All grid settings, intervals and per-graphic shift descriptors are read from the
    /// MultiCopyInfo held in multiCopyInfo.
    /// </summary>
    internal class MultiCopyOperation : DesignOperationBase
    {
        #region Fileds
        /// <summary>
        /// Declared as object but only ever assigned a MultiCopyInfo in the constructor, so every
        /// cast back to MultiCopyInfo in this class succeeds.
        /// </summary>
        private object multiCopyInfo = null;

        static bool isTinyPlc = false;
        /// <summary>
        /// The selection passed to Paste. It is used only to count editor and camera components.
        /// The clones themselves are taken from AffectedElements2 in CreateGraphics.
        /// </summary>
        private IEnumerable<IGraphic> graphics;
        /// <summary>
        /// Holds the recursive count of editor components in the selection, then is multiplied into
        /// the number of extra editors the copy would add.
        /// </summary>
        private int multiNum = 0;
        /// <summary>
        /// Holds the same kind of count for web camera components, used for the camera limit check.
        /// </summary>
        private int multiTextNum = 0;
        /// <summary>
        /// Static, so entries remain between calls until cleared. ShiftAddressClone clears it
        /// before each call to the three-argument ShiftMultiVaribletagAddress and then indexes it
        /// by the selected array position.
        /// </summary>
        static List<string> VaribaleList = new List<string>();
        /// <summary>
        /// Static output of ReplaceMultiVaribletagName. If that method throws before assigning, the
        /// value left from the previous call is kept.
        /// </summary>
        static object VaribaleInfo = string.Empty;
        #endregion

        #region execute
        /// <summary>
        /// 执行
        /// </summary>
        public override void Execute4()
        {
            // Without a design context there is no graphics provider or root item to paste into,
            // so the operation ends here.
            if (Context() == null)
                return;
            // The whole copy, including the limit checks and the paste, runs as the action handed
            // to the base class's RunInGroup.
            RunInGroup(new Action(StartMultiCopyThread));
        }
        #endregion
        /// <summary>
        /// Gets a readable name of the operation.
        /// </summary>
        protected override string GetTitleKey()
        {
            // The title is resolved from the resource table through StringParser, not returned as
            // a literal.
            return  StringParser.Parse("${res:多重复制}");
        }
        #region constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="jointItems">对象集合</param>
        /// <param name="info">信息</param>
        private MultiCopyOperation(ICollection<DesignItem> jointItems, MultiCopyInfo info, IEnumerable<IGraphic> graphics)
            : base(jointItems)
        {
            // Stored as object; every later reader casts it back to MultiCopyInfo.
            multiCopyInfo = info;
            this.graphics = graphics;
        }
        #endregion
        #region function
        /// <summary>
        /// 实现多重复制
        /// </summary>
        private void StartMultiCopyThread()
        {
            // Any exception that leaves the inner blocks ends in the handlers at the bottom, which
            // log it and show a message. This includes the InvalidOperationException from
            // CreateGraphics and argument exceptions from ShiftAddressValue.
            try
            {
                #region 是否满足构建条件
                // This counts only the top-level graphics of the active page. The selection count
                // below recurses into groups, so editors nested in groups already on the page are
                // not included here.
                int gCodeDispalyNumber = 0;
                foreach (var item in ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetGraphicsProvider().Graphics)
                {
                    if (item is GCodeEditorInfo)
                    {
                        gCodeDispalyNumber++;
                    }
                }
                // Reset before counting, because GetGCodeEditorNum only increments the field.
                multiNum = 0;
                GetGCodeEditorNum(graphics);
                // The grid of XCopyNum × YCopyNum cells includes the original, so one is
                // subtracted to count the new copies. Example: one selected editor and a 2×3 grid
                // gives 1 × 5 = 5 new editors.
                multiNum *= ((MultiCopyInfo)multiCopyInfo).XCopyNum * ((MultiCopyInfo)multiCopyInfo).YCopyNum - 1;
                // The limit applies only when the selection contains an editor. Example: two
                // editors on the page plus three new ones gives 5, which is above 4, so the
                // warning is shown and nothing is pasted.
                if (multiNum != 0 && gCodeDispalyNumber + multiNum > 4)
                {
                    Fs.MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.GCodeEditor.Count.Limit}"));
                    return;
                }

                // Camera components on the page are counted the same way, from the top-level
                // graphics only.
                int cameraNumber = 0;
                foreach (var item in ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetGraphicsProvider().Graphics)
                {
                    if (item is WebCameraInfo)
                    {
                        cameraNumber++;
                    }
                }
                multiTextNum = 0;
                GetCammeraInfoNum(graphics);
                // Example: one selected camera in a 2×1 grid gives 1 × 1 = 1 new camera.
                multiTextNum *= ((MultiCopyInfo)multiCopyInfo).XCopyNum * ((MultiCopyInfo)multiCopyInfo).YCopyNum - 1;
                // At most one camera may exist in total. The check runs only when the selection
                // holds a camera, so copying one camera into even a 2×1 grid is refused when a
                // camera is already on the page.
                if (multiTextNum != 0 && cameraNumber + multiTextNum > 1)
                {
                    Fs.MessageService.ShowWarning(StringParser.Parse("${res:FenviDor.Camera.Attention.The.maximum.number.of.camera.components.used.in.the.current.window.is}"));
                    return;
                }
                #endregion
                var hasException = false;
                // The wait dialog's monitor is split below into a 0.8 share for building clones
                // and a 0.2 share for pasting. Returns inside this block dispose the dialog.
                using (var progressMonitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:MultiCloneWaitDialogTitle}"), false, false))
                {                   
                    #region  多重复制
                    var context = Context();
                    var graphicsProvider = context.Services.GetGraphicsProvider();
                    var designContext = context as XamlDesignContext;                    
                    // The root item's graphic must be a container. Without one, or without a XAML
                    // design context, the operation returns silently.
                    var group=graphicsProvider.GetGraphic(context.RootItem) as IGraphicContainer;
                    if (designContext == null || group == null)
                    {
                        return;
                    }

                    // In Workspace mode copies are kept inside the maximum screen size. Otherwise
                    // they are kept inside the effective width and height of the current root
                    // item.
                    Rect pasteBound = ((MultiCopyInfo)multiCopyInfo).CopyAreaType == CopyAreaType.Workspace ? new Rect(0, 0, HMIConstants.MaxScreenWidthInPixel, HMIConstants.MaxScreenHeightInPixel) :
                        new Rect(0, 0, DesignItemExtension.GetEffectiveWidth(Context().RootItem), DesignItemExtension.GetEffectiveHeight(Context().RootItem));//目标剪贴板area                 
                    // Stays empty if the measurement below throws. In that case hasException also
                    // stops the build.
                    Rect clipboardArea = Rect.Empty;
                    try
                    {
                        // The settings are written before any copy is built, so they are persisted
                        // even when the build or the paste fails afterwards.
                        this.SaveMultiCopyInfoToProject();
                        // The union of all selected elements' render bounds is the size of one
                        // grid cell. ProcessGraphicOffset steps by this width and height plus the
                        // intervals.
                        clipboardArea = LayoutExtensions.GetUnionRenderBounds(AffectedElements2());//全部组件作为一个剪贴板,返回剪贴板大小
                    }
                    catch (OutOfMemoryException ex)
                    {
                        Fs.LoggingService.Error("PasteOperation Error===>"+ ex.ToString());
                        Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopy_OutOfMemory_Error}"));
                        return; 
                    }
                    catch (Exception ex)
                    {
                        // Any other failure only sets the flag. The build is skipped and the
                        // generic error is shown after the wait dialog closes.
                        hasException = true;
                        Fs.LoggingService.Error(ex);
                    }
                    try
                    {
                        if (!hasException)
                        {
                            // rows holds the selection's width and columns its height.
                            // ProcessGraphicOffset uses them as the horizontal and vertical step
                            // sizes.
                            var rows = clipboardArea.Width;
                            var columns = clipboardArea.Height;
                            // These defaults stay in place when GetParameter matches no direction.
                            // A copyNumber of 0 then makes CreateGraphics return an empty list.
                            int copyNumber = 0, copyOffsetRowScale = 0, copyRowDirection = 1, copyColDirection = 1;
                            bool copyImmediatelyMode = false;
                            GetParameter(ref copyNumber, ref copyOffsetRowScale, ref copyRowDirection, ref copyColDirection, ref copyImmediatelyMode);
                            // The static flag is reset before each build.
                            isTinyPlc = false;
                            // The project is passed to CreateGraphics so that each clone can have
                            // its references enabled against it.
                            var project = ServiceContainerExtension.GetStorageService(context.Services).HmiProject;
                            // Building the clones reports through its own sub-task, so progress
                            // moves across the first 80 percent of the dialog.
                            var graphiccolltction = CreateGraphics(copyNumber, copyOffsetRowScale, copyRowDirection, copyColDirection, copyImmediatelyMode, rows, columns, pasteBound, graphicsProvider, project, progressMonitor.CreateSubTask(0.8));
                            //粘贴到画面
                            try
                            {
                                // The clones from all cells are pasted in a single call, and the
                                // remaining 20 percent of progress is given to it.
                                GraphicsPasteCommand.Paste2(Context(), graphiccolltction, true, progressMonitor.CreateSubTask(0.2));
                            }
                            catch (OutOfMemoryException) 
                            {
                                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopy_OutOfMemory_Error}"));
                                return; 
                            }
                            catch (GraphicsClipboardException ex)
                            {
                                hasException = true;
                                Fs.LoggingService.Error(ex);
                            }
                        }
                    }
                    catch (OutOfMemoryException ex)
                    {
                        Fs.LoggingService.Error("PasteOperation Error===>"+ex.ToString());
                        Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopy_OutOfMemory_Error}"));
                        return;
                    }

                    #endregion                  
                }
                // Checked after the using block, so the wait dialog has already been disposed when
                // the error is shown.
                if (hasException)
                {
                    Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
                }
            }
            catch (OutOfMemoryException ex)
            {
                #region 内存溢出
                Fs.LoggingService.Error("Designer_MultiCopyOutOfMemoryError===>"+ex.ToString());
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopy_OutOfMemory_Error}"));
                #endregion    
            }
            catch (Exception ex)
            {
                #region 复制失败
                Fs.LoggingService.Error("Designer_MultiCopyError===>" + ex.ToString());
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
                #endregion   
            }
        }
        /// <summary>
        /// 统计页面中监控编辑组件个数
        /// </summary>
        /// <param name="graphics">集合</param>
        private void GetGCodeEditorNum(IEnumerable<IGraphic> graphics)
        {
            // Recursive: a graphic that is an editor counts once. A group is descended into
            // through its Graphicses, so editors at any nesting depth are added to multiNum.
            foreach (var graph in graphics)
            {
                if (graph is GCodeEditorInfo)
                    multiNum++;
                else
                {
                    GroupGraphicInfo model = graph as GroupGraphicInfo;
                    if (model != null)
                    {
                        GetGCodeEditorNum(model.Graphicses);
                    }
                }
            }
        }
          /// <summary>
          /// 统计页面中摄像头组件个数
          /// </summary>
          /// <param name="graphics">集合</param>
        private void GetCammeraInfoNum(IEnumerable<IGraphic> graphics)
        {
            // Same recursion as GetGCodeEditorNum, but it counts web camera components into
            // multiTextNum.
            foreach (var graph in graphics)
            {
                if (graph is WebCameraInfo)
                    multiTextNum++;
                else
                {
                    GroupGraphicInfo model = graph as GroupGraphicInfo;
                    if (model != null)
                    {
                        GetCammeraInfoNum(model.Graphicses);
                    }
                }
            }
        }

        #region  生成新的粘贴对象集合
        /// <summary>
        /// 生成新的粘贴对象集合
        /// </summary>
        /// <param name="copyNumber">复制数量</param>
        /// <param name="copyOffsetRowScale">偏移量</param>
        /// <param name="copyRowDirection">行方向</param>
        /// <param name="copyColDirection">列方向</param>
        /// <param name="copyImmediatelyMode">复制粘贴模式</param>
        /// <param name="rows">行数</param>
        /// <param name="columns">列数</param>
        /// <param name="pasteBound">页面边界范围</param>
        /// <param name="graphicsProvider">获画图形提供者</param>
        /// <param name="progressMonitor">进度监视器</param>
        /// <returns></returns>
        IEnumerable<IGraphic> CreateGraphics(
            int copyNumber, int copyOffsetRowScale, int copyRowDirection, int copyColDirection, bool copyImmediatelyMode,
            double rows, double columns, Rect pasteBound, IGraphicsProvider graphicsProvider, IHmiProject project, IProgressMonitor progressMonitor)
        {
            // Collects the clones of every cell in one flat list, ordered cell by cell and by
            // ZIndex within each cell.
            var graphicsCollection = new List<IGraphic>();
            // index is the total number of cells including the original, used as the progress
            // denominator. Example: a 3×2 grid gives 6.
            int index = copyNumber * copyOffsetRowScale;
            double progressValue = 0;
            // The outer index is the row in X-first mode or the column in Y-first mode. copyNumber
            // and copyOffsetRowScale come from GetParameter.
            for (int copyOffsetRowScaleIndex = 0; copyOffsetRowScaleIndex < copyNumber; copyOffsetRowScaleIndex++)
            {
                for (int copyColDirectionIndex = 0; copyColDirectionIndex < copyOffsetRowScale; copyColDirectionIndex++)
                {
                    // Cell (0,0) is the original selection, which stays in place, so no clone is
                    // made for it.
                    if ((copyOffsetRowScaleIndex + copyColDirectionIndex) == 0)
                    {
                        continue;
                    }
                    // Each cell re-clones the current selection, so every copy starts from the
                    // original positions, addresses and texts rather than from an earlier copy.
                    // Clones that are not IGraphic are dropped by OfType.
                    var graphicsCopy = AffectedElements2()
                        .Select(item => graphicsProvider.GetGraphic(item))
                        .OrderBy(item => item.ZIndex)
                        .Select(item => ((ICloneable)item).Clone())
                        .OfType<IGraphic>()
                        .ToArray();
                    // The linear cell number is the multiplier for address and text shifts.
                    // Example: with 3 cells per line, cell (1,2) gives 1 × 3 + 2 = 5, so an
                    // address offset of 2 moves that copy by 10.
                    int num = copyOffsetRowScaleIndex * copyOffsetRowScale + copyColDirectionIndex;
                    // AddressShifts[j] and TextShifts[j] are read by the clone's position in the
                    // ZIndex-sorted array, so the entry at j must describe that same graphic.
                    for (int j = 0; j < graphicsCopy.Length; j++)
                    {
                        // A clone without IReferenceAware throws, which aborts the whole
                        // multi-copy through the outermost handler. No partial result is pasted.
                        var graph = graphicsCopy[j] as IReferenceAware;
                        if (!(graphicsCopy[j] is IReferenceAware))
                        {
                            throw new InvalidOperationException("the graphic must Implement " + typeof(IReferenceAware));
                        }
                        // References are enabled against the project before the address and text
                        // shifts are applied to the clone.
                        graph.EnableReference(project);
                        // The address shift comes first, then the text shift, then the placement.
                        // Each works on the same clone object.
                        ShiftAddressClone(graphicsCopy[j], num, ((MultiCopyInfo)multiCopyInfo).AddressShifts[j]);
                        ShiftTextClone(graphicsCopy[j], num, ((MultiCopyInfo)multiCopyInfo).TextShifts[j]);
                        ProcessGraphicOffset(copyOffsetRowScaleIndex, copyColDirectionIndex, copyRowDirection,
                            copyColDirection, copyImmediatelyMode,
                            rows, columns, pasteBound, graphicsCopy[j]);
                        graphicsCollection.Add(graphicsCopy[j]);
                    }
                    // Example: in a 3×2 grid progress goes 1/6 to 5/6. It never reaches 1 here,
                    // because the original cell is skipped but still counted in index.
                    progressValue++;
                    progressMonitor.Progress = progressValue / index;
                }
            }
            return graphicsCollection;
        }
        #endregion

        #region 修改图形Offset
        /// <summary>
        /// 检查图形Offset
        /// </summary>
        /// <param name="copyOffsetRowScaleIndex">当前行</param>
        /// <param name="copyColDirectionIndex">当前列</param>
        /// <param name="copyRowDirection">行方向</param>
        /// <param name="copyColDirection">列方向</param>
        /// <param name="copyImmediatelyMode">复制方式</param>
        /// <param name="rows">所选组件大小--宽度</param>
        /// <param name="columns">所选组件大小--高度</param>
        /// <param name="pasteBound">负责对象区域范围</param>
        /// <param name="graph">graph</param>
        void ProcessGraphicOffset(int copyOffsetRowScaleIndex, int copyColDirectionIndex, int copyRowDirection,
            int copyColDirection, bool copyImmediatelyMode,
            double rows, double columns, Rect pasteBound, IGraphic graph)
        {
            // The clone still has the original position, because each cell clones afresh, so
            // offsets are computed from the original coordinates.
            double tempGraphX = graph.Position.X;
            double tempGraphY = graph.Position.Y;
            double width = graph.Position.Width;
            double height = graph.Position.Height;
            // In X-first mode the inner index steps horizontally and the outer index steps
            // vertically. In Y-first mode this is swapped, and copyRowDirection then carries the X
            // sign.
            if (!copyImmediatelyMode)
            {
                // Example: X 50, inner index 2, direction 1, width 100, interval 10 gives 50 + 2 ×
                // 110 = 270. Direction −1 gives 50 − 220 = −170, which the clamp below moves to
                // the left edge.
                tempGraphX = tempGraphX + copyColDirection * copyColDirectionIndex * (rows + ((MultiCopyInfo)multiCopyInfo).XCopyInterval);
                tempGraphY = tempGraphY + copyRowDirection * copyOffsetRowScaleIndex * (columns + ((MultiCopyInfo)multiCopyInfo).YCopyInterval);
            }
            else
            {
                // Here the outer loop index moves along X and the inner index along Y, matching
                // the Y-first directions that GetParameter sets.
                tempGraphX = tempGraphX + copyRowDirection * copyOffsetRowScaleIndex * (rows + ((MultiCopyInfo)multiCopyInfo).XCopyInterval);
                tempGraphY = tempGraphY + copyColDirection * copyColDirectionIndex * (columns + ((MultiCopyInfo)multiCopyInfo).YCopyInterval);
            }
            // Each graphic is clamped on its own, so at an edge clones can overlap earlier copies.
            // Right and bottom are applied before left and top, so a graphic wider than the bound
            // ends at the left or top edge.
            if (tempGraphX + width > pasteBound.Right)
            {
                // Example: X 270, width 40, right edge 300 gives 310 > 300, so X becomes 260.
                tempGraphX = pasteBound.Right - width;
            }
            if (tempGraphY + height > pasteBound.Bottom)
            {
                tempGraphY = pasteBound.Bottom - height;
            }
            if (tempGraphX < pasteBound.Left)
            {
                tempGraphX = pasteBound.Left;
            }
            if (tempGraphY < pasteBound.Top)
            {
                tempGraphY = pasteBound.Top;
            }
            // Only X and Y are written back. Width and height are unchanged.
            graph.Position.X = tempGraphX;
            graph.Position.Y = tempGraphY;
        }
        #endregion

        /// <summary>
        /// 添加偏移量
        /// </summary>
        /// <param name="graphics">组件</param>
        /// <param name="multiple">倍数</param>
        /// <param name="addressShiftDescriptors">偏移量</param>
        private static void ShiftAddressClone(object graphics, int multiple, IEnumerable<AddressShiftDescriptor> addressShiftDescriptors)
        {
            // Without a current project, or a device service below, the clone keeps its original
            // addresses.
            var currentProject = HmiServices.ProjectService.CurrentProject;
            //无平台的情况下
            if (currentProject == null) return;

            var deviceService = currentProject?.Services.DeviceService;
            if (deviceService == null)
                return;
            // Only enabled descriptors with a nonzero offset are applied. Together with a
            // multiplier of at least 1 from CreateGraphics, this keeps the offset passed to
            // ShiftAddressValue nonzero.
            var validAddresses = addressShiftDescriptors.Where(item => item.IsEnabled && item.Offset != 0);
            foreach (var item in validAddresses)
            {
                //获取原地址系列
                AddressInfo address = item.AddressDescriptor?.GetAddress(graphics);
                AddressData newAddresss = item.NewAddressDescriptor?.GetAddress(graphics);

                //如果新地址为空原地址不为空则取出原地址进行偏移
                bool isLabel = address == null && newAddresss != null;
                //获取主地址寄存器
                IRegister register = GetMainRegister(isLabel, address, newAddresss);

                //偏移地址
                if (item.ShiftTarget == AddressShiftTarget.MainAddress)
                {
                    // A missing raw address or main address starts from 0.
                    long offsetValue = isLabel //是否为标签地址
                            ? (newAddresss.Raw?.MainAddress ?? 0)
                            : (address?.MainAddress ?? 0);
                    // Example: main address 95, Offset 2 and copy number 3 give 101 before
                    // clamping.
                    offsetValue += item.Offset * multiple;

                    //获取新地址的MainAddress和SubAddress，然后与ShiftAddressValue中写入组件的地址比对，如果相同则给组件赋值
                    var devId = isLabel
                            ? newAddresss.Raw?.DeviceId ?? Guid.Empty
                            : address?.DeviceId ?? Guid.Empty;

                    //是否具有地址补偿
                    bool hasShiftAddress = deviceService.HasShiftAddress(devId);

                    //获取基地址
                    int reBaseAddr = deviceService.GetBaseAddressByDeviceId(devId);

                    // Example: register minimum 100 and base address 0 give a shift of 100.
                    uint shift = register == null ? 0u : register.MinAddress - (uint)reBaseAddr;

                    //==后台处理地址编译器的有效值==
                    var MaxAddress = register == null ? uint.MaxValue : (hasShiftAddress ? register.MaxAddress - shift : register.MaxAddress);
                    var MinAddress = register == null ? uint.MinValue : (hasShiftAddress ? register.MinAddress - shift : register.MinAddress);

                    // Example: 101 against a maximum of 99 becomes 99.
                    if (offsetValue > MaxAddress) offsetValue = MaxAddress;
                    if (offsetValue < MinAddress) offsetValue = MinAddress;
                    
                    if (isLabel)
                    {
                        if (newAddresss.Raw != null)
                        {
                            //组件绑定多个标签时,需要处理
                            if (item.ArrayPositionList != null && item.ArrayPositionList.Count > 0)
                            {
                                // The last segment of the description after '→' is split at its
                                // first '.'. The text after the dot is the tag text that holds the
                                // {R} marker.
                                var descList = item.Description.Split('→');
                                var propertyPath = descList[descList.Length - 1];
                                var indexOfquit = propertyPath.IndexOf('.');
                                var tagComponentType = propertyPath.Substring(0, indexOfquit);
                                var propertyValue = propertyPath.Substring(indexOfquit + 1);
                                // Only the lowest-numbered marker is replaced, with marker number
                                // plus Offset × copy number. The result is returned through the
                                // static VaribaleInfo.
                                ReplaceMultiVaribletagName(propertyValue, newAddresss.Raw.DeviceId, item.Offset * multiple);
                                var strsVar = VaribaleInfo as string;
                                // A result ending in ']' is split into name and index. Example:
                                // "Arr[5]" gives TagName "Arr" and MainAddress 5. Other results
                                // become the tag name unchanged.
                                if (strsVar.LastIndexOf("]") == strsVar.Length - 1)
                                {
                                    int bracketIndex = strsVar.LastIndexOf("[");
                                    int num = Convert.ToInt32(strsVar.Substring(bracketIndex + 1).Replace("]", ""));
                                    newAddresss.Raw.MainAddress = (uint)num;
                                    newAddresss.Raw.TagName = strsVar.Remove(bracketIndex);
                                }
                                else
                                    newAddresss.Raw.TagName = strsVar;
                            }
                            else
                            {
                                // A label whose tag name exists in the variable tag library keeps
                                // its address. Only unnamed labels get the clamped numeric offset.
                                var currVariableTag = HmiServices.ProjectService.CurrentProject?
                                        .Services.VariableTagLibraryService.GetVariableTagByName(newAddresss.Raw.TagName, newAddresss.Raw.DeviceId.Value);
                                if (currVariableTag == null)
                                    newAddresss.Raw.MainAddress = (uint)offsetValue;
                            }
                        }
                    }
                    else
                    {
                        if (address != null)
                        {
                            //组件绑定多个标签时,需要处理
                            if (item.ArrayPositionList != null && item.ArrayPositionList.Count > 0)
                            {
                                // Same description parsing as the label case, but the marker
                                // number only sets the main address.
                                var descList = item.Description.Split('→');
                                var propertyPath = descList[descList.Length - 1];
                                var indexOfquit = propertyPath.IndexOf('.');
                                var tagComponentType = propertyPath.Substring(0, indexOfquit);
                                var propertyValue = propertyPath.Substring(indexOfquit + 1);
                                
                                // Returns the lowest marker's number plus Offset × copy number, or
                                // 0 when no marker is found or parsing fails.
                                var strsVar = ShiftMultiVaribletagAddress(propertyValue, item.Offset * multiple);
                                // Example: "Data{R3}" with Offset 1 and copy number 2 gives 5. A
                                // result of 0 falls back to the clamped offsetValue.
                                if (strsVar > 0)
                                {
                                    address.MainAddress = (uint)strsVar;
                                }
                                else
                                {
                                    address.MainAddress = (uint)offsetValue;
                                }
                            }
                            else
                            {
                                // As with labels, an address named by an existing library tag
                                // keeps its main address.
                                if (HmiServices.ProjectService.CurrentProject?.Services
                                        .VariableTagLibraryService.GetVariableTagByName(address.TagName, address.DeviceId) == null)
                                    address.MainAddress = (uint)offsetValue;
                            }
                        }
                    }
                }
                else
                {
                    if (isLabel)
                    {
                        if (newAddresss.Raw != null)
                        {
                            // The offset is carried between sub and main addresses inside the
                            // descriptor's bounds. The register's sub-address length is passed,
                            // but the bounds come from the descriptor.
                            ShiftAddressValue(
                                item.Offset * multiple,
                                       newAddresss.Raw.MainAddress,//main地址
                                       newAddresss.Raw.SubAddress,//sub地址                            
                                       register?.SubAddrLen ?? 0u, //子地址长度
                                       (uint)item.MainAddressMax,
                                       (uint)item.MainAddressMin,
                                       item.SubAddressMax,
                                       item.SubAddressMin,
                                       out var mainAdd,
                                       out var subAdd);
                            newAddresss.Raw.MainAddress = mainAdd;
                            newAddresss.Raw.SubAddress = subAdd;

                            //组件绑定多个标签时,需要处理
                            if (item.ArrayPositionList != null && item.ArrayPositionList.Count > 0)
                            {
                                // The array position list must have an entry at SelectedPosition.
                                var sss = item.ArrayPositionList[item.SelectedPosition].Value;
                                // Cleared first so that the entry indexes below count only names
                                // produced for this tag.
                                VaribaleList.Clear();
                                // This call passes the copy number itself, not Offset × copy
                                // number, so array indexes move by the cell number.
                                ShiftMultiVaribletagAddress(newAddresss.Raw.TagName, newAddresss.Raw.DeviceId, multiple);
                                // VaribaleList must hold more entries than SelectedPosition. It
                                // gets one entry per trailing index shifted, or one per part of a
                                // colon index.
                                var strs = VaribaleList[item.SelectedPosition];
                                newAddresss.Raw.TagName = strs;
                            }
                        }
                    }
                    else
                    {
                        if (address != null)
                        {
                            // Same carry logic as the label branch, applied to the old-style
                            // address object.
                            ShiftAddressValue(
                                item.Offset * multiple,
                                   address.MainAddress,//main地址
                                   address.SubAddress,//sub地址                            
                                   register?.SubAddrLen ?? 0u, //子地址长度
                                   (uint)item.MainAddressMax,
                                   (uint)item.MainAddressMin,
                                   item.SubAddressMax,
                                   item.SubAddressMin,
                                   out var mainAdd,
                                   out var subAdd);
                            address.MainAddress = mainAdd;
                            address.SubAddress = subAdd;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 根据地址获取寄存器
        /// </summary>
        /// <param name="isLabel">是否为标签</param>
        /// <param name="address">单个地址</param>
        /// <param name="newAddresss">多个地址</param>
        /// <returns></returns>
        static IRegister GetMainRegister(bool isLabel, object address, object newAddresss)
        {
            // For labels with a device id, the register is looked up from the raw address through
            // the device service. Otherwise it comes from the old-style address's RegInfo, falling
            // back to Register.
            if (isLabel)
            {
                var project = HmiServices.ProjectService.CurrentProject;
                if (project != null && (newAddresss as AddressData)?.Raw?.DeviceId != null)
                    return AddressHelper.TryGetRegister((newAddresss as AddressData).Raw, project.Services.DeviceService);
            }
            // For a label without a project or a device id, address is null here, so the result is
            // null and the callers use unbounded or zero defaults.
            return (address as AddressInfo)?.RegInfo ?? (address as AddressInfo)?.Register;
        }
        /// <summary>
        /// 计算后的值，偏移量转换后的值
        /// </summary>
        /// <param name="offset">偏移量</param>
        /// <param name="mainAddress">在XML文件中绑定组件的原始地址(地址未经处理)</param>
        /// <param name="subAddress">在XML文件中绑定组件的原始从地址(地址未经处理)</param>
        /// <param name="subAddrLen">从地址长度</param>
        /// <param name="mainAddressMax">最大的主地址</param>
        /// <param name="mainAddressMin">最小的主地址</param>
        /// <param name="subAddressMax">最大的从地址</param>
        /// <param name="subAddressMin">最小的从地址</param>
        /// <returns></returns>
        public static void ShiftAddressValue(int offset, uint mainAddress, uint subAddress, uint subAddrLen,
            uint mainAddressMax, uint mainAddressMin, int subAddressMax, int subAddressMin, out uint newMainAddress, out uint newSubAddress)
        {
            // Source addresses above their maximums throw. ShiftAddressClone does not catch this,
            // so it reaches the outermost handler.
            if (mainAddress > mainAddressMax)
                throw new ArgumentOutOfRangeException("sourceMainAddress");

            if (subAddress > subAddressMax)
                throw new ArgumentOutOfRangeException("sourceSubAddress");

            int count = 0;//借位的个数
            long goalValue = subAddress + offset; //偏移后的从地址总值
            // Gives +1 or −1. offset must be nonzero because it divides by its own absolute value.
            int direction = offset / Math.Abs(offset); //偏移方向

            // For negative results, one full sub-range is borrowed from the main address per pass,
            // until the sub value is between 0 and subAddressMax.
            while (goalValue < 0)
            {
                goalValue = goalValue + subAddressMax + 1;
                count++;
            }

            // Example: maximum sub 15, main 10, sub 14, offset 5 gives a goal of 19, main 10 +
            // 19/16 = 11 and sub 19 % 16 = 3. Example: sub 2, offset −5 gives −3 + 16 = 13 with
            // one borrow, so main 10 + (−13/16 = 0) − 1 = 9 and sub 13.
            long tempMainAdd = mainAddress + direction * goalValue / (subAddressMax + 1) - count;
            long tempSubAdd = goalValue % (subAddressMax + 1);

            // Out-of-range results are pinned to the matching corner: maximum main with maximum
            // sub, or minimum main with minimum sub.
            if (tempMainAdd > mainAddressMax)
            {
                tempMainAdd = mainAddressMax;
                tempSubAdd = subAddressMax;
            }
            else if (tempMainAdd < mainAddressMin)
            {
                tempMainAdd = mainAddressMin;
                tempSubAdd = subAddressMin;
            }
            newMainAddress = (uint)tempMainAdd;
            newSubAddress = (uint)tempSubAdd;
        }
        #region 存储clone的地址偏移量
        /// <summary>
        /// 多重复制时使用
        /// </summary>        
        public static void Paste(ICollection<DesignItem> jointItems, object info, IEnumerable<IGraphic> graphics)
        {
            // info must be a MultiCopyInfo, or the cast throws before the operation is created.
            new MultiCopyOperation(jointItems, (MultiCopyInfo)info, graphics).Execute4();          
        }

        /// <summary>
        /// 加载备份的多重复制参数
        /// </summary>
        /// <returns>偏移量参数列表</returns>
        public static AddressShiftDescriptorCollection[] LoadMuiltiAddressInfo(IEnumerable<IGraphic> graphicColls)
        {
            // Produces one descriptor collection per input graphic, in input order, so positions
            // line up with the graphics.
            var result = new List<AddressShiftDescriptorCollection>();

            var graphicscolls = graphicColls.ToArray();

            for (int i = 0; i < graphicscolls.Length; i++)
            {
                // Every graphic gets a collection, empty if no extractor resolves, so that indexes
                // stay aligned.
                result.Add(AddressShiftDescriptorCollection.CreateAsChild());
                // The extractor is looked up by the graphic's runtime type.
                var extractor = ServiceLocator.Resolve(graphicscolls[i].GetType());
                if (extractor != null)
                {
                    // Old-style addresses are kept only when they are not labels and have a device
                    // id.
                    result[i].AddRange(extractor.ExtractAddresses(graphicscolls[i])
                        .Where(item => !item.Address.IsLabelAddress && item.Address.DeviceId != Guid.Empty)
                        .Select(item => AddressShiftDescriptor.CreateAsChild(item)));
                    // Newer addresses are filtered only on not being labels.
                    result[i].AddRange(extractor.ExtractNewAddresses(graphicscolls[i])
                        .Where(item => !item.Address.IsLabelAddress)
                        .Select(item => AddressShiftDescriptor.CreateAsChild(item)));
                }
            }

            return result.ToArray();
        }
        #endregion

        #region 存储CloneText
        /// <summary>
        /// 加载备份的修改的文本参数
        /// </summary>
        /// <returns>偏移量参数列表</returns>
        public static TextShiftDescriptorCollection[] CreateTextShifts(IEnumerable<IGraphic> graphics)
        {
            // Produces one collection per graphic, in input order. Graphics of other types, or
            // with texts not drawn from tags or labels, get an empty collection.
            var result = new List<TextShiftDescriptorCollection>();
            var graphicColls = graphics.ToArray();
            for (int i = 0; i < graphicColls.Length; i++)
            {
                result.Add(TextShiftDescriptorCollection.CreateAsChild());
                // Requires a current project. One MultiCloneText is added per configured language,
                // so a graphic gets as many descriptors as there are languages.
                foreach (var languageInfo in HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService.Languages)
                {
                    var graph = graphicColls[i];
                    var theSwitchInfo = graph as SwitchInfo;
                    if (theSwitchInfo != null)
                    {
                        // Only switches whose texts come from tags are collected. The continue
                        // skips the other type checks for this language.
                        if (theSwitchInfo.NewTag.UsingType != TextUsingType.Tag)
                            continue;
                        var cloneTxt = new MultiCloneText();
                        cloneTxt.ComponentDescription = theSwitchInfo.ComponentNameWithId;
                        cloneTxt.LanguageNo = languageInfo.Id;
                        cloneTxt.LanguageName = languageInfo.Culture.DisplayName;
                        // Each status that has text in this language adds its text and a state
                        // row. The row's label is the resource string followed by the status id.
                        foreach (var item in theSwitchInfo.NewTag.Statuses)
                        {
                            var status = item as TagStatusData;
                            var textLan = status.Items.FirstOrDefault(p => p.LanguageId == languageInfo.Id);
                            if (textLan != null)
                            {
                                var textlanContent = new TextContentInfo(textLan.Text, status.Id, languageInfo.Id, true);
                                var textStateContent = new TextStateInfo(Fs.StringParser.Parse("${res:TextLib.View.Column.Status}") + status.Id.ToString(), status.Id);
                                cloneTxt.TextContentArray.Add(textlanContent);
                                cloneTxt.TextStateArray.Add(textStateContent);
                            }
                        }

                        result[i].Add(TextShiftDescriptor.CreateAsChild(cloneTxt));
                        continue;
                    }

                    var theSwitchChangeInfo = graph as SwitchChangeInfo;
                    if (theSwitchChangeInfo != null)
                    {
                        // Bit-mode and word-mode switch-change components keep their state texts
                        // in separate objects. The same extraction is applied to whichever mode is
                        // active.
                        if (theSwitchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
                        {

                            if (theSwitchChangeInfo.SwitchChangeBitInfo.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
                            {
                                var cloneTxt = new MultiCloneText();
                                cloneTxt.ComponentDescription = theSwitchChangeInfo.ComponentNameWithId;
                                cloneTxt.LanguageNo = languageInfo.Id;
                                cloneTxt.LanguageName = languageInfo.Culture.DisplayName;
                                foreach (var item in theSwitchChangeInfo.SwitchChangeBitInfo.SwitchChangeStateInfos)
                                {
                                    var textLan = item.LanguageTextInfos.FirstOrDefault(p => p.LanguageSN == languageInfo.Id);
                                    if (textLan != null)
                                    {
                                        var textlanContent = new TextContentInfo(textLan.LanguageText, item.Id, languageInfo.Id, true);
                                        var textStateContent = new TextStateInfo(Fs.StringParser.Parse("${res:TextLib.View.Column.Status}") + item.Id.ToString(), item.Id);
                                        cloneTxt.TextContentArray.Add(textlanContent);
                                        cloneTxt.TextStateArray.Add(textStateContent);
                                    }
                                }
                                result[i].Add(TextShiftDescriptor.CreateAsChild(cloneTxt));
                            }
                        }
                        else
                        {
                            if (theSwitchChangeInfo.SwitchChangeWordInfo.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
                            {
                                var cloneTxt = new MultiCloneText();
                                cloneTxt.ComponentDescription = theSwitchChangeInfo.ComponentNameWithId;
                                cloneTxt.LanguageNo = languageInfo.Id;
                                cloneTxt.LanguageName = languageInfo.Culture.DisplayName;
                                foreach (var item in theSwitchChangeInfo.SwitchChangeWordInfo.SwitchChangeStateInfos)
                                {
                                    var textLan = item.LanguageTextInfos.FirstOrDefault(p => p.LanguageSN == languageInfo.Id);
                                    if (textLan != null)
                                    {
                                        var textlanContent = new TextContentInfo(textLan.LanguageText, item.Id, languageInfo.Id, true);
                                        var textStateContent = new TextStateInfo(Fs.StringParser.Parse("${res:TextLib.View.Column.Status}") + item.Id.ToString(), item.Id);
                                        cloneTxt.TextContentArray.Add(textlanContent);
                                        cloneTxt.TextStateArray.Add(textStateContent);
                                    }
                                }
                                result[i].Add(TextShiftDescriptor.CreateAsChild(cloneTxt));
                            }
                        }
                        continue;
                    }

                    var theMoveInfo = graph as MoveInfo;
                    if (theMoveInfo != null)
                    {
                        // Move components are handled like switches, using their tag statuses.
                        if (theMoveInfo.NewTag.UsingType != TextUsingType.Tag)
                            continue;
                        var cloneTxt = new MultiCloneText();
                        cloneTxt.ComponentDescription = theMoveInfo.ComponentNameWithId;
                        cloneTxt.LanguageNo = languageInfo.Id;
                        cloneTxt.LanguageName = languageInfo.Culture.DisplayName;
                        foreach (var status in theMoveInfo.NewTag.Statuses)
                        {
                            var data = status as TagStatusData;
                            var textLan = data.Items.FirstOrDefault(p => p.LanguageId == languageInfo.Id);
                            if (textLan != null)
                            {
                                var textlanContent = new TextContentInfo(textLan.Text, data.Id, languageInfo.Id, true);
                                var textStateContent = new TextStateInfo(Fs.StringParser.Parse("${res:TextLib.View.Column.Status}") + data.Id.ToString(), data.Id);
                                cloneTxt.TextContentArray.Add(textlanContent);
                                cloneTxt.TextStateArray.Add(textStateContent);
                            }
                        }
                        result[i].Add(TextShiftDescriptor.CreateAsChild(cloneTxt));
                        continue;
                    }
                    var theStaticTextInfo = graph as StaticTextInfo;
                    if (theStaticTextInfo != null)
                    {
                        // Only static texts in label mode are collected. Their single text is
                        // stored with state id 0, and ShiftTextClone reads it back as the first
                        // list entry.
                        if (theStaticTextInfo.NormalInfo.UsingType == StaticTextUsingType.Label)
                        {
                            var cloneTxt = new MultiCloneText();
                            cloneTxt.ComponentDescription = theStaticTextInfo.ComponentNameWithId;
                            cloneTxt.LanguageNo = languageInfo.Id;
                            cloneTxt.LanguageName = languageInfo.Culture.DisplayName;

                            var textptp = theStaticTextInfo.NormalInfo.StaticTextContentInfos.FirstOrDefault(p => p.LanguageSN == languageInfo.Id);
                            if (textptp != null)
                            {
                                var labelContent = new TextContentInfo(textptp.LabelContent, 0, languageInfo.Id, true);
                                cloneTxt.TextContentArray.Add(labelContent);
                            }
                            result[i].Add(TextShiftDescriptor.CreateAsChild(cloneTxt));
                        }
                    }
                }
            }
            return result.ToArray();
        }

        #endregion

        #region 为多重复制进行换表操作
        /// <summary>
        /// 为多重复制进行换表操作
        /// </summary>
        /// <param name="graphics">组件</param>
        /// <param name="multiple">倍数</param>
        /// <param name="textExtractors">信息容器</param>
        private static void ShiftTextClone(object graphics, int multiple, IEnumerable<TextShiftDescriptor> textExtractors)
        {
            // For each clone, texts are rebuilt from the template text stored in the descriptor,
            // not from the clone's current text. The {R} markers are resolved with TextOffset ×
            // copy number.
            try
            {
                // Only checked descriptors with a nonzero offset are applied.
                var validNodes = textExtractors.Where(p => p.IsChecked && p.TextOffset != 0);
                foreach (var item in validNodes)
                {
                    // The clone is tested against each supported type. Only the first match in
                    // this order is handled.
                    var staticTextInfo = graphics as StaticTextInfo;
                    var moveingInfo = graphics as MoveInfo;
                    var switchInfo = graphics as SwitchInfo;
                    var switchChangeInfo = graphics as SwitchChangeInfo;
                    if (staticTextInfo != null)
                    {
                        if (staticTextInfo.NormalInfo.UsingType == StaticTextUsingType.Label)
                        {
                            var staticText = staticTextInfo.NormalInfo.StaticTextContentInfos.FirstOrDefault(p => p.LanguageSN == item.LanguageNo);
                            if (staticText != null)
                            {
                                // Static text takes the first stored entry. Example: template
                                // "Tank {R2}" with TextOffset 1 and copy number 3 becomes "Tank
                                // 5".
                                if (item.TextContentList.Count > 0)
                                {
                                    var content = item.TextContentList[0];
                                    if (content != null && !string.IsNullOrEmpty(content.TextShow))
                                    {
                                        staticText.LabelContent = ReplaceTextToR(content.TextShow, item.TextOffset * multiple);
                                    }
                                }
                            }
                        }
                    }
                    else if (moveingInfo != null)
                    {
                        if (moveingInfo.NewTag.UsingType == TextUsingType.Tag)
                        {
                            foreach (var status in moveingInfo.NewTag.Statuses)
                            {
                                var st = status as TagStatusData;
                                foreach (var statusText in st.Items)
                                {
                                    if (statusText != null)
                                    {
                                        if (item.LanguageNo == statusText.LanguageId)
                                        {
                                            // Status texts are matched by language and state id to
                                            // the stored template of the same state. Statuses
                                            // without a template keep the cloned text.
                                            var result = item.TextContentList.FirstOrDefault(p => p.StateId == st.Id);
                                            if (result != null && !string.IsNullOrEmpty(result.TextShow))
                                            {
                                                statusText.Text = ReplaceTextToR(result.TextShow, item.TextOffset * multiple);
                                            }
                                        }                                        
                                    }
                                }
                            }
                        }
                    }
                    else if (switchInfo != null)
                    {
                        if (switchInfo.NewTag.UsingType == TextUsingType.Tag)
                        {
                            foreach (var status in switchInfo.NewTag.Statuses)
                            {
                                var st = status as TagStatusData;
                                foreach (var statusText in st.Items)
                                {
                                    if (statusText != null)
                                    {
                                        if(item.LanguageNo == statusText.LanguageId)
                                        {
                                            var result = item.TextContentList.FirstOrDefault(p => p.StateId == st.Id);
                                            if (result != null && !string.IsNullOrEmpty(result.TextShow))
                                            {
                                                statusText.Text = ReplaceTextToR(result.TextShow, item.TextOffset * multiple);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (switchChangeInfo != null)
                    {
                        if (switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
                        {
                            if (switchChangeInfo.SwitchChangeBitInfo.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
                            {
                                foreach (var swh in switchChangeInfo.SwitchChangeBitInfo.SwitchChangeStateInfos)
                                {
                                    // For switch-change components, each state's text in the
                                    // descriptor's language is replaced from the template of the
                                    // same state id.
                                    var textInfo = swh.LanguageTextInfos.FirstOrDefault(p => p.LanguageSN == item.LanguageNo);
                                    if (textInfo != null)
                                    {
                                        var result = item.TextContentList.FirstOrDefault(p => p.StateId == swh.Id);
                                        if (result != null && !string.IsNullOrEmpty(result.TextShow))
                                        {
                                            textInfo.LanguageText = ReplaceTextToR(result.TextShow, item.TextOffset * multiple);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (switchChangeInfo.SwitchChangeWordInfo.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.Tag)
                            {
                                foreach (var swh in switchChangeInfo.SwitchChangeWordInfo.SwitchChangeStateInfos)
                                {
                                    var textInfo = swh.LanguageTextInfos.FirstOrDefault(p => p.LanguageSN == item.LanguageNo);
                                    if (textInfo != null)
                                    {
                                        var result = item.TextContentList.FirstOrDefault(p => p.StateId == swh.Id);
                                        if (result != null && !string.IsNullOrEmpty(result.TextShow))
                                        {
                                            textInfo.LanguageText = ReplaceTextToR(result.TextShow, item.TextOffset * multiple);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("ShiftTextClone Error===>" + ex.ToString());
            }
        }
        /// <summary>
        /// 加载或修改后的文本
        /// </summary>
        /// <param name="text">文本</param>
        /// <param name="multiple">倍数</param>
        private static string ReplaceTextToR(object text, int multiple)
        {
            // On any failure the original text is returned unchanged.
            string tempText = (string)text;
            try
            {
                string tagNameHead = "{R";
                // Splitting with a char array breaks at every '{' and every 'R', so a marker such
                // as {R3} leaves a piece that starts with "3}". Ordinary 'R' letters add pieces
                // that never form a marker.
                string[] oneText = ((string)text).Split(tagNameHead.ToCharArray());
                //替换R逻辑
                List<MultiCloneTag> multiCloneTagsList = new List<MultiCloneTag>();
                for (int i = 0; i < oneText.Length; i++)
                {
                    if (!string.IsNullOrEmpty(oneText[i]) && oneText[i].Contains("}"))
                    {
                        // The digits before the first '}' are the marker number, and the marker
                        // text is rebuilt as "{R" + number + "}".
                        int index = oneText[i].IndexOf("}");
                        string number = oneText[i].Substring(0, index);
                        string tagName = tagNameHead + number + "}";
                        // A bare {R} has no digits and becomes the multiplier alone. Example:
                        // "{R}" with multiple 3 gives "3".
                        int value = multiple;
                        if (!string.IsNullOrEmpty(number))
                        {
                            try
                            {
                                // Positive numbers are added to the multiplier. Zero, negative or
                                // non-numeric markers are skipped and stay in the text. Example:
                                // "{R2}" with 3 gives "5".
                                value = Convert.ToInt32(number);
                                if (value > 0)
                                {
                                    value = Convert.ToInt32(number) + multiple;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            catch (Exception) { continue; }
                        }

                        MultiCloneTag curCloneTag = new MultiCloneTag
                        {
                            TagNameR = tagName,
                            TagNameCount = value
                        };
                        multiCloneTagsList.Add(curCloneTag);
                    }
                }
                foreach (var tag in multiCloneTagsList)
                {
                    // Replace already replaces every occurrence, so this loop normally runs once
                    // per marker.
                    while (tempText.Contains(tag.TagNameR))
                    {
                        tempText = tempText.Replace(tag.TagNameR, tag.TagNameCount.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error("ReplaceTextToR Error===>" + ex.ToString());
            }
            return tempText;
        }
        #endregion
        #endregion
        #region  修改变量地址(R后的数字转换)
        /// <summary>
        /// 按偏移量生成变量标签的各个数组下标名称
        /// </summary>
        /// <param name="text">变量标签名称</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="multiple">倍数</param>
        private static void ShiftMultiVaribletagAddress(object text, Guid? DeviceId, int multiple)
        {
            try
            {
                // Nothing is added unless the text is non-empty, the device id is set, and the
                // name exists in the variable tag library.
                if (!string.IsNullOrEmpty(text.ToString()) && DeviceId != null && DeviceId != Guid.Empty)
                {
                    var currVariableTag = HmiServices.ProjectService.CurrentProject?
                                        .Services.VariableTagLibraryService.GetVariableTagByName((string)text, DeviceId.Value);
                    if (currVariableTag != null)
                    {
                        string[] strArray = ((string)text).Split('.');
                        if (strArray.Length > 0)
                        {
                            // Segments are scanned from the last dotted part to the first, so
                            // names for later parts are added first.
                            for (int i = strArray.Length - 1; i >= 0; i--)
                            {
                                bool result;
                                // The multi-array form is used only when the application setting
                                // parses as true. A missing or unparsable setting uses the
                                // single-index form below.
                                if (bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out result) && result)
                                {
                                    // Matches an index in brackets: one number, or numbers joined
                                    // by ':'.
                                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\[(\d+:)*\d+\]");
                                    var matchCollection = reg.Matches(strArray[i]);
                                    if (matchCollection.Count > 0)
                                    {
                                        int length = strArray[i].Length;
                                        int lastIndex = 0;
                                        // Matches are taken from right to left, and only those
                                        // that sit directly at the end of the segment or before an
                                        // already-handled match are used. Example: in "A[1][2]"
                                        // both are shifted, in "A[1]x[2]" only "[2]" is.
                                        for (int j = matchCollection.Count - 1; j >= 0; j--)
                                        {
                                            var match = matchCollection[j];
                                            if (length - lastIndex == match.Index + match.Length)
                                            {
                                                lastIndex += match.Length;
                                                // The name is re-split for each match, so each list
                                                // entry differs from the original in one index only.
                                                var strsStr = ((string)text).Split('.');
                                                if (match.Value.Contains(":"))
                                                {
                                                    var head = strsStr[i].Remove(match.Index);
                                                    var tail= strsStr[i].Substring(match.Index + match.Length);
                                                    var array = match.Value.Substring(1, match.Length - 2);
                                                    // Each part of a colon index gives its own entry
                                                    // with only that part shifted. Example: "A[1:2]"
                                                    // with 1 adds "A[1:3]" then "A[2:2]".
                                                    for (int partIndex = array.Split(':').Length - 1; partIndex >= 0; partIndex--)
                                                    {                                                                                            
                                                        var strArrs = array.Split(':');
                                                        var shifted = Convert.ToInt32(strArrs[partIndex]) + multiple;                                                   
                                                        strArrs[partIndex] = shifted.ToString();
                                                        strsStr[i] = head + "[" + string.Join(":", strArrs) + "]" + tail;
                                                        VaribaleList.Add(string.Join(".", strsStr));
                                                    }
                                                }
                                                else
                                                {
                                                    // A single index gets multiple added. Example:
                                                    // "Arr[3]" with 2 gives "Arr[5]".
                                                    var number = Convert.ToInt32(match.Value.Substring(1, match.Length - 2)) + multiple;
                                                    var head = strsStr[i].Remove(match.Index + 1, match.Length - 2);
                                                    strsStr[i] = head.Insert(match.Index + 1, number.ToString());
                                                    VaribaleList.Add(string.Join(".", strsStr));
                                                }                                                                                             
                                            }                                           
                                        }
                                    }
                                }
                                else
                                {
                                    // The single-index form shifts only the last bracketed number
                                    // of the segment. Example: "Motor.Arr[3]" with 2 adds
                                    // "Motor.Arr[5]".
                                    if (strArray[i].Contains("[") && strArray[i].Contains("]"))
                                    {
                                        var strsStr = ((string)text).Split('.');
                                        var head = strArray[i].Remove(strArray[i].LastIndexOf(@"]"));
                                        var indexQ = head.LastIndexOf("[");
                                        var number = Convert.ToInt32(head.Substring(indexQ + 1)) + multiple;
                                        var body = head.Remove(head.LastIndexOf("["));
                                        strsStr[i] = string.Format("{0}[{1}]", body, number.ToString());
                                        VaribaleList.Add(string.Join(".", strsStr));
                                    }
                                }
                            }
                         }
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 替换变量标签名称中的第一个R标记
        /// </summary>
        /// <param name="text">变量标签名称</param>
        /// <param name="DeviceId">设备ID</param>
        /// <param name="multiple">倍数</param>
        private static void ReplaceMultiVaribletagName(object text, Guid? DeviceId, int multiple)
        {
            try
            {
                bool flag = true;
                string temptext= (string)text;
                while (flag)
                {
                    if (temptext.Contains("{R"))
                    {
                        // Markers are searched from {R}, which counts as 0, up through {R9998}.
                        // Only the first one found is replaced, with its number plus multiple.
                        // Example: "Arr[{R2}]" with 3 gives "Arr[5]".
                        for (int lj = 0; lj < 9999; lj++)
                        {
                            var tagName = "{R}";
                            if (lj > 0)
                                tagName = "{R"+ lj.ToString()+"}";
                            int value = lj + multiple;

                            if (temptext.Contains(tagName))
                            {
                                temptext = temptext.Replace(tagName, value.ToString());
                                break;
                            }
                        }                        
                        // The loop always ends after one pass, so at most one marker kind is
                        // replaced per call.
                        flag = false;
                    }
                    else
                    {
                        flag = false;
                    }                    
                }
                // Text without any marker is stored unchanged.
                VaribaleInfo = temptext;                
            }
            catch (Exception)
            { } 
        }
             
        /// <summary>
        /// 修改变量地址后参数需要修改
        /// </summary>
        /// <param name="text">信息容器</param>
        /// <param name="multiple">倍数</param>
        /// <returns>添加偏移量后的号数</returns>
        private static int ShiftMultiVaribletagAddress(object text, int multiple)
        {
            try
            {
                string temptext = (string)text;
                if (temptext.Contains("{R"))
                {
                    // Searches markers in the same order as ReplaceMultiVaribletagName and returns
                    // the first found marker's number plus multiple, without changing the text.
                    for (int lj = 0; lj < 9999; lj++)
                    {
                        var tagName = "{R}";
                        if (lj > 0)
                            tagName = "{R" + lj.ToString() + "}";
                        int value = lj + multiple;

                        if (temptext.Contains(tagName))
                        {
                            return value;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// 保存多重复制信息到工程
        /// </summary>
        private void SaveMultiCopyInfoToProject()
        {
            // Each setting is written through SystemSettingDAL only when it differs from the
            // stored dictionary value. The dictionary must already contain all four keys with
            // integer text.
            if (((MultiCopyInfo)multiCopyInfo).XCopyInterval != System.Convert.ToInt32(((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_XCopyInterval"]))
            {
                SystemSettingDAL.UpdateSystemSetting("MC_XCopyInterval", ((MultiCopyInfo)multiCopyInfo).XCopyInterval.ToString());
                ((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_XCopyInterval"] = ((MultiCopyInfo)multiCopyInfo).XCopyInterval.ToString();
            }
            if (((MultiCopyInfo)multiCopyInfo).XCopyNum != System.Convert.ToInt32(((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_XCopyNum"]))
            {
                SystemSettingDAL.UpdateSystemSetting("MC_XCopyNum", ((MultiCopyInfo)multiCopyInfo).XCopyNum.ToString());
                ((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_XCopyNum"] = ((MultiCopyInfo)multiCopyInfo).XCopyNum.ToString();
            }
            if (((MultiCopyInfo)multiCopyInfo).YCopyInterval != System.Convert.ToInt32(((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_YCopyInterval"]))
            {
                SystemSettingDAL.UpdateSystemSetting("MC_YCopyInterval", ((MultiCopyInfo)multiCopyInfo).YCopyInterval.ToString());
                ((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_YCopyInterval"] = ((MultiCopyInfo)multiCopyInfo).YCopyInterval.ToString();
            }
            if (((MultiCopyInfo)multiCopyInfo).YCopyNum != System.Convert.ToInt32(((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_YCopyNum"]))
            {
                SystemSettingDAL.UpdateSystemSetting("MC_YCopyNum", ((MultiCopyInfo)multiCopyInfo).YCopyNum.ToString());
                ((MultiCopyInfo)multiCopyInfo).DicMultiCopy["MC_YCopyNum"] = ((MultiCopyInfo)multiCopyInfo).YCopyNum.ToString();
            }
            ((MultiCopyInfo)multiCopyInfo).ChangeDic(((MultiCopyInfo)multiCopyInfo).DicMultiCopy);
        }

        /// <summary>
        /// 获取参数信息
        /// </summary>
        /// <param name="copyNumber">复制行的数量</param>
        /// <param name="copyOffsetRowScale">复制行数(偏移量的数值)</param>
        /// <param name="copyRowDirection">行的偏移方向</param>
        /// <param name="copyColDirection">列的偏移方向</param>
        /// <param name="copyImmediatelyMode">复制方式</param>
        private void GetParameter(ref int copyNumber, ref int copyOffsetRowScale, ref int copyRowDirection, ref int copyColDirection, ref bool copyImmediatelyMode)
        {
            // X-first directions make the outer loop run over YCopyNum rows and the inner loop
            // over XCopyNum columns. Y-first directions swap the counts and set
            // copyImmediatelyMode.
            var multiCopyModel = (MultiCopyInfo)multiCopyInfo;
            switch (multiCopyModel.CopyDirection)//方向
            {
                //X轴正方向
                case DirectionType.XPosYPos:
                    // In X-first modes copyRowDirection is the Y sign and copyColDirection the X
                    // sign. Example: XPosYNeg gives −1 and +1.
                    copyNumber = multiCopyModel.YCopyNum;
                    copyOffsetRowScale = multiCopyModel.XCopyNum;
                    copyRowDirection = 1;
                    copyColDirection = 1;
                    break;
                case DirectionType.XPosYNeg:
                    copyNumber = multiCopyModel.YCopyNum;
                    copyOffsetRowScale = multiCopyModel.XCopyNum;
                    copyRowDirection = -1;
                    copyColDirection = 1;
                    break;
                //X轴负方向
                case DirectionType.XNegYPos:
                    copyNumber = multiCopyModel.YCopyNum;
                    copyOffsetRowScale = multiCopyModel.XCopyNum;
                    copyRowDirection = 1;
                    copyColDirection = -1;
                    break;
                case DirectionType.XNegYNeg:
                    copyNumber = multiCopyModel.YCopyNum;
                    copyOffsetRowScale = multiCopyModel.XCopyNum;
                    copyRowDirection = -1;
                    copyColDirection = -1;
                    break;
                //Y轴正方向
                case DirectionType.YPosXPos:
                    // In Y-first modes ProcessGraphicOffset applies copyRowDirection to X and
                    // copyColDirection to Y. Example: YPosXNeg gives X −1 and Y +1.
                    copyNumber = multiCopyModel.XCopyNum;
                    copyOffsetRowScale = multiCopyModel.YCopyNum;
                    copyRowDirection = 1;
                    copyColDirection = 1;
                    copyImmediatelyMode = true;
                    break;
                case DirectionType.YPosXNeg:
                    copyNumber = multiCopyModel.XCopyNum;
                    copyOffsetRowScale = multiCopyModel.YCopyNum;
                    copyRowDirection = -1;
                    copyColDirection = 1;
                    copyImmediatelyMode = true;
                    break;
                //Y轴负方向
                case DirectionType.YNegXPos:
                    copyNumber = multiCopyModel.XCopyNum;
                    copyOffsetRowScale = multiCopyModel.YCopyNum;
                    copyRowDirection = 1;
                    copyColDirection = -1;
                    copyImmediatelyMode = true;
                    break;
                case DirectionType.YNegXNeg:
                    copyNumber = multiCopyModel.XCopyNum;
                    copyOffsetRowScale = multiCopyModel.YCopyNum;
                    copyRowDirection = -1;
                    copyColDirection = -1;
                    copyImmediatelyMode = true;
                    break;
                // An unmatched direction leaves the caller's defaults, including a copy count of
                // 0, so nothing is built.
                default:
                    break;
            }

        }        
        #endregion
    }
}
