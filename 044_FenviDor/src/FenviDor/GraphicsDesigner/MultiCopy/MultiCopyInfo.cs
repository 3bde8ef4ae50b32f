/*
 * Holds the settings for copying selected graphics into a grid of repeated copies: copy counts and
 * spacing on each axis, direction, area scope, and per-copy address and text shift collections.
 * Instances come from CreateAsChild, which goes through the CSLA data portal to Child_Create.
 * Child_Create fills the four count and spacing values from a static dictionary shared by all
 * instances; when that dictionary is null it reads them from system settings, writing "2" where a
 * setting is missing. It then sets sizes, bounds and shifts and computes the limits. Later changes
 * to bounds, sizes, area, direction, counts or spacings recompute the maximum counts and spacings
 * and lower current values that exceed them.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Csla.Security;
using ICSharpCode.Core;
using Torvoto.Annotations;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.Model;
using FenviDor.Services.Fs;
using DirectionType = FenviDor.GraphicsDesigner.MultiCopy.DirectionType;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = FenviDor.Services.Fs.StringParser;

#endregion

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// Serializable CSLA model whose registered properties are read and written through
    /// GetProperty/SetProperty, so change handling runs through PropertyHasChanged below.
    /// </summary>
    [Serializable]
    public class MultiCopyInfo : ModelBase<MultiCopyInfo>
    {
        /// <summary>
        /// 可变属性    存放界面中的属性的多拷贝默认值
        /// </summary>
        public static Dictionary<string, string> DefDicMultiCopy { get; set; }
        /// <summary>
        /// 用字典来保存保存属性参数（横向克隆的间距名称---key    横向克隆的间距数量---Value）
        /// </summary>
        public static readonly PropertyInfo<Dictionary<string, string>> DicMultiCopyProperty =
            RegisterProperty<Dictionary<string, string>>(c => c.DicMultiCopy, RelationshipTypes.Child);

        /// <summary>
        /// In Child_Create this is either a new dictionary filled from system settings or the same
        /// instance as DefDicMultiCopy, so later edits to it also change the shared defaults.
        /// </summary>
        public Dictionary<string, string> DicMultiCopy
        {
            get { return GetProperty(DicMultiCopyProperty); }
            set { SetProperty(DicMultiCopyProperty, value); }
        }

        /// <summary>
        /// Clone类型（常量：0；变量：1）
        /// </summary>
        public static readonly PropertyInfo<CopyType> CopyTypeProperty =
            RegisterProperty<CopyType>(c => c.CopyType, RelationshipTypes.Child);
        public CopyType CopyType
        {
            get { return GetProperty(CopyTypeProperty); }
            set { SetProperty(CopyTypeProperty, value); }
        }

        /// <summary>
        /// 克隆的范围（全部：0；区域内：1）
        /// </summary>
        public static readonly PropertyInfo<CopyAreaType> CopyAreaTypeProperty =
            RegisterProperty<CopyAreaType>(c => c.CopyAreaType, RelationshipTypes.Child);
        /// <summary>
        /// The default enum value makes ChildPropertyHasChanged use CanvasSize as the available
        /// area; any other value uses WorkspaceSize.
        /// </summary>
        public CopyAreaType CopyAreaType
        {
            get { return GetProperty(CopyAreaTypeProperty); }
            set { SetProperty(CopyAreaTypeProperty, value); }
        }

        /// <summary>
        /// 横向克隆的个数
        /// </summary>
        public static readonly PropertyInfo<int> XCopyNumProperty =
            RegisterProperty<int>(c => c.XCopyNum, RelationshipTypes.Child);
        public int XCopyNum
        {
            get { return GetProperty(XCopyNumProperty); }
            set { SetProperty(XCopyNumProperty, value); }
        }

        /// <summary>
        /// 纵向克隆的个数
        /// </summary>
        public static readonly PropertyInfo<int> YCopyNumProperty =
            RegisterProperty<int>(c => c.YCopyNum, RelationshipTypes.Child);
        public int YCopyNum
        {
            get { return GetProperty(YCopyNumProperty); }
            set { SetProperty(YCopyNumProperty, value); }
        }

        /// <summary>
        /// 横向克隆的间距数量
        /// </summary>
        public static readonly PropertyInfo<int> XCopyIntervalProperty =
            RegisterProperty<int>(c => c.XCopyInterval, RelationshipTypes.Child);
        public int XCopyInterval
        {
            get { return GetProperty(XCopyIntervalProperty); }
            set { SetProperty(XCopyIntervalProperty, value); }
        }

        /// <summary>
        /// 纵向克隆的间距数量
        /// </summary>
        public static readonly PropertyInfo<int> YCopyIntervalProperty =
            RegisterProperty<int>(c => c.YCopyInterval, RelationshipTypes.Child);
        public int YCopyInterval
        {
            get { return GetProperty(YCopyIntervalProperty); }
            set { SetProperty(YCopyIntervalProperty, value); }
        }

        /// <summary>
        /// 克隆的方向
        /// </summary>
        public static readonly PropertyInfo<DirectionType> CopyDirectionProperty =
            RegisterProperty<DirectionType>(c => c.CopyDirection, RelationshipTypes.Child);
        public DirectionType CopyDirection
        {
            get { return GetProperty(CopyDirectionProperty); }
            set { SetProperty(CopyDirectionProperty, value); }
        }

        /// <summary>
        /// 横向克隆个数的最大值
        /// </summary>
        public static readonly PropertyInfo<int> MaxXCloneNumProperty =
            RegisterProperty<int>(c => c.MaxXCloneNum);

        /// <summary>
        /// The four Max* properties are not in the PropertyHasChanged list, so assigning them
        /// inside ChildPropertyHasChanged does not start another recalculation.
        /// </summary>
        public int MaxXCloneNum
        {
            get { return GetProperty(MaxXCloneNumProperty); }
            set { SetProperty(MaxXCloneNumProperty, value); }
        }

        /// <summary>
        /// 横向克隆间距的最大值
        /// </summary>
        public static readonly PropertyInfo<int> MaxXIntervalProperty =
            RegisterProperty<int>(c => c.MaxXInterval);
        public int MaxXInterval
        {
            get { return GetProperty(MaxXIntervalProperty); }
            set { SetProperty(MaxXIntervalProperty, value); }
        }

        /// <summary>
        /// 纵向克隆个数的最大值
        /// </summary>
        public static readonly PropertyInfo<int> MaxYCloneNumProperty =
            RegisterProperty<int>(c => c.MaxYCloneNum);

        public int MaxYCloneNum
        {
            get { return GetProperty(MaxYCloneNumProperty); }
            set { SetProperty(MaxYCloneNumProperty, value); }
        }

        /// <summary>
        /// 纵向克隆间距的最大值
        /// </summary>
        public static readonly PropertyInfo<int> MaxYIntervalProperty =
            RegisterProperty<int>(c => c.MaxYInterval);
        public int MaxYInterval
        {
            get { return GetProperty(MaxYIntervalProperty); }
            set { SetProperty(MaxYIntervalProperty, value); }
        }

        /// <summary>
        /// Available area for the limits when CopyAreaType has its default value.
        /// </summary>
        public static readonly PropertyInfo<Size> CanvasSizeProperty =
            RegisterProperty<Size>(c => c.CanvasSize);
        public Size CanvasSize
        {
            get { return GetProperty(CanvasSizeProperty); }
            set
            {
                SetProperty(CanvasSizeProperty, value);
            }
        }

        /// <summary>
        /// Available area for the limits when CopyAreaType is not its default value.
        /// </summary>
        public static readonly PropertyInfo<Size> WorkspaceSizeProperty =
            RegisterProperty<Size>(c => c.WorkspaceSize);
        public Size WorkspaceSize
        {
            get { return GetProperty(WorkspaceSizeProperty); }
            set
            {
                SetProperty(WorkspaceSizeProperty, value);
            }
        }

        /// <summary>
        /// Position and size of the graphics being copied; its edges are the reference points for
        /// every limit calculation.
        /// </summary>
        public static readonly PropertyInfo<Rect> GraphicsRectProperty =
            RegisterProperty<Rect>(c => c.GraphicsRect);

        /// <summary>
        /// 被克隆的图形的尺寸
        /// </summary>
        public Rect GraphicsRect
        {
            get { return GetProperty(GraphicsRectProperty); }
            set
            {
                SetProperty(GraphicsRectProperty, value);
            }
        }

        /// <summary>
        /// Filled in Child_Create from the selected graphics by
        /// MultiCopyOperation.LoadMuiltiAddressInfo.
        /// </summary>
        public static readonly PropertyInfo<AddressShiftDescriptorCollection[]> AddressShiftsProperty =
            RegisterProperty<AddressShiftDescriptorCollection[]>(c => c.AddressShifts, RelationshipTypes.Child);

        public IList<AddressShiftDescriptorCollection> AddressShifts
        {
            get { return GetProperty(AddressShiftsProperty); }
            set { SetProperty<IList<AddressShiftDescriptorCollection>>(AddressShiftsProperty, value); }
        }

        /// <summary>
        /// Filled in Child_Create from the selected graphics by
        /// MultiCopyOperation.CreateTextShifts.
        /// </summary>
        public static readonly PropertyInfo<TextShiftDescriptorCollection[]> TextShiftsProperty =
            RegisterProperty<TextShiftDescriptorCollection[]>(c => c.TextShifts, RelationshipTypes.Child);

        public IList<TextShiftDescriptorCollection> TextShifts
        {
            get { return GetProperty(TextShiftsProperty); }
            set { SetProperty<IList<TextShiftDescriptorCollection>>(TextShiftsProperty, value); }
        }

        /// <summary>
        /// The base notification runs first, and only the listed inputs of the limit calculation
        /// trigger it.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == GraphicsRectProperty || property == CanvasSizeProperty ||
                    property == WorkspaceSizeProperty || property == CopyAreaTypeProperty ||
                    property == XCopyNumProperty || property == XCopyIntervalProperty ||
                    property == YCopyNumProperty || property == YCopyIntervalProperty ||
                    property == CopyDirectionProperty)
            {
                ChildPropertyHasChanged();
            }
        }


        /// <summary>
        /// 根据克隆方向和范围更新最大值，并把超出最大值的个数和间距限制在最大值内
        /// </summary>
        private void ChildPropertyHasChanged()
        {
            // The available area is chosen by CopyAreaType, then split into width and height for
            // the two axis calculations.
            double workWidth, workHeight;
            Size workspaceSize;

            if (CopyAreaType == default(CopyAreaType))
            {
                workspaceSize = CanvasSize;
            }
            else
            {
                workspaceSize = WorkspaceSize;
            }
            workWidth = workspaceSize.Width;
            workHeight = workspaceSize.Height;


            // For these directions copies extend toward the right edge of the area, so the room is
            // measured from the graphic's Left to the area width; e.g. width 800, Left 100, Width
            // 50, XCopyInterval 20 gives MaxXCloneNum (700)/(70)=10, and XCopyNum 4 gives
            // MaxXInterval 700/4-50=125.
            switch (CopyDirection)
            {
                case DirectionType.XPosYPos:
                case DirectionType.XPosYNeg:
                case DirectionType.YPosXPos:
                case DirectionType.YNegXPos:
                    // Math.Max keeps at least one copy even when the graphic does not fit a second
                    // time.
                    MaxXCloneNum = Math.Max(1, (int)((workWidth - GraphicsRect.Left) / (GraphicsRect.Width + XCopyInterval)));
                    MaxXInterval = Math.Max(0, (int)((workWidth - GraphicsRect.Left) / XCopyNum - GraphicsRect.Width));
                    break;

                // Other directions extend toward the left, so the room is measured from 0 to the
                // graphic's Right; e.g. Right 150, Width 50, interval 20 gives 150/70=2.14,
                // truncated to 2.
                default:
                    MaxXCloneNum = Math.Max(1, (int)(GraphicsRect.Right / (GraphicsRect.Width + XCopyInterval)));
                    MaxXInterval = Math.Max(0, (int)(GraphicsRect.Right / XCopyNum - GraphicsRect.Width));
                    break;
            }

            // Same logic for the vertical axis: these directions grow downward from Top; e.g.
            // height 600, Top 50, Height 100, YCopyInterval 10 gives 550/110=5, and YCopyNum 3
            // gives 550/3-100=83.33, truncated to 83.
            switch (CopyDirection)
            {
                case DirectionType.XPosYPos:
                case DirectionType.XNegYPos:
                case DirectionType.YPosXPos:
                case DirectionType.YPosXNeg:
                    MaxYCloneNum = Math.Max(1, (int)((workHeight - GraphicsRect.Top) / (GraphicsRect.Height + YCopyInterval)));
                    MaxYInterval = Math.Max(0, (int)((workHeight - GraphicsRect.Top) / YCopyNum - GraphicsRect.Height));
                    break;

                // Other directions grow upward, so the room is measured from 0 to the graphic's
                // Bottom.
                default:
                    MaxYCloneNum = Math.Max(1, (int)(GraphicsRect.Bottom / (GraphicsRect.Height + YCopyInterval)));
                    MaxYInterval = Math.Max(0, (int)(GraphicsRect.Bottom / YCopyNum - GraphicsRect.Height));
                    break;
            }

            // Limits were computed from the current counts and spacings before any clamp. Each
            // clamp goes through a setter, so when change handling runs it re-enters this method
            // with the lowered value before the remaining checks.
            if (XCopyNum > MaxXCloneNum)
            {
                XCopyNum = MaxXCloneNum;
            }
            if (XCopyInterval > MaxXInterval)
            {
                XCopyInterval = MaxXInterval;
            }
            if (YCopyNum > MaxYCloneNum)
            {
                YCopyNum = MaxYCloneNum;
            }
            if (YCopyInterval > MaxYInterval)
            {
                YCopyInterval = MaxYInterval;
            }
        }

        /// <summary>
        /// Returns null on any failure after logging it and showing a resource message, so callers
        /// must check the result.
        /// </summary>
        public static MultiCopyInfo CreateAsChild(IEnumerable<IGraphic> selectedGfx, Size canvasSize, Size workspaceSize, Rect graphicsBounds)
        {
            try
            {
                // The data portal passes these four arguments to the private Child_Create with the
                // matching signature.
                return Csla.DataPortal.CreateChild<MultiCopyInfo>(selectedGfx, canvasSize, workspaceSize, graphicsBounds);
            }
            catch (Exception e)
            {
                LoggingService.Error("HMI_MultiCopy Exception===>" + e.ToString());
                MessageService.ShowMessage(StringParser.Parse("${res:HMI_MultiCopy_WrongAddress}"), null);
                return null;
            }
        }

        /// <summary>
        /// Called by the CSLA data portal through reflection, which is why it has no direct
        /// callers.
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(IEnumerable<IGraphic> selectedGfx, Size canvasSize, Size workspaceSize, Rect graphicsBounds)
        {
            // Setters inside this block skip the normal property checks, and the limits are
            // computed explicitly at the end once every input is set.
            using (BypassPropertyChecks)
            {
                // Settings are read only while the shared dictionary is null; after ChangeDic
                // stores one, later instances reuse it without reading the database.
                if (DefDicMultiCopy == null)
                {
                    DicMultiCopy = new Dictionary<string, string>();
                    string defXCopyInterval = SystemSettingDAL.GetSystemSettingByKey("MC_XCopyInterval");
                    string defXCopyNum = SystemSettingDAL.GetSystemSettingByKey("MC_XCopyNum");
                    string defYCopyInterval = SystemSettingDAL.GetSystemSettingByKey("MC_YCopyInterval");
                    string defYCopyNum = SystemSettingDAL.GetSystemSettingByKey("MC_YCopyNum");

                    //适用于第一次应用软件时，数据库中没有默认值的情况，此时需重新赋值数据表
                    if (string.IsNullOrWhiteSpace(defXCopyInterval))
                    {
                        // A missing or blank setting falls back to "2" and is written back, so the
                        // next read finds a value.
                        defXCopyInterval = "2";
                        SystemSettingDAL.InsertSystemSetting("MC_XCopyInterval", defXCopyInterval);
                    }
                    DicMultiCopy.Add("MC_XCopyInterval", defXCopyInterval);
                    if (string.IsNullOrWhiteSpace(defXCopyNum))
                    {
                        defXCopyNum = "2";
                        SystemSettingDAL.InsertSystemSetting("MC_XCopyNum", defXCopyNum);
                    }
                    DicMultiCopy.Add("MC_XCopyNum", defXCopyNum);

                    if (string.IsNullOrWhiteSpace(defYCopyInterval))
                    {
                        defYCopyInterval = "2";
                        SystemSettingDAL.InsertSystemSetting("MC_YCopyInterval", defYCopyInterval);
                    }
                    DicMultiCopy.Add("MC_YCopyInterval", defYCopyInterval);
                    if (string.IsNullOrWhiteSpace(defYCopyNum))
                    {
                        defYCopyNum = "2";
                        SystemSettingDAL.InsertSystemSetting("MC_YCopyNum", defYCopyNum);
                    }
                    DicMultiCopy.Add("MC_YCopyNum", defYCopyNum);
                    // Stores this same dictionary instance as the shared default for later
                    // instances.
                    ChangeDic(DicMultiCopy);
                }
                else
                {
                    // Shares the static instance rather than copying it.
                    DicMultiCopy = DefDicMultiCopy;
                }
                //横向克隆修改默认值
                XCopyInterval = Convert.ToInt32(DicMultiCopy["MC_XCopyInterval"]);
                // Convert.ToInt32 throws on non-numeric text; CreateAsChild catches that and
                // returns null.
                XCopyNum = Convert.ToInt32(DicMultiCopy["MC_XCopyNum"]);
                //纵向克隆修改默认值
                YCopyInterval = Convert.ToInt32(DicMultiCopy["MC_YCopyInterval"]);
                YCopyNum = Convert.ToInt32(DicMultiCopy["MC_YCopyNum"]);
                // Sizes and shifts are assigned before GraphicsRect, and the limits are computed
                // only after all inputs are set.
                CanvasSize = canvasSize;
                WorkspaceSize = workspaceSize;
                AddressShifts = MultiCopyOperations.MultiCopyOperation.LoadMuiltiAddressInfo(selectedGfx);
                TextShifts = MultiCopyOperations.MultiCopyOperation.CreateTextShifts(selectedGfx);
                GraphicsRect = graphicsBounds;
                // Clamps the values loaded from the defaults against the limits for this graphic
                // and area.
                ChildPropertyHasChanged();
            }
            // Calls the parameterless Child_Create overload after the bypass block has ended.
            Child_Create();
        }

        /// <summary>
        /// Replaces the shared defaults. The new empty dictionary is overwritten at once, so
        /// DefDicMultiCopy ends up as the caller's own instance. Passing null makes the next
        /// Child_Create read the settings again.
        /// </summary>
        public void ChangeDic(Dictionary<string, string> keyValues)
        {
            DefDicMultiCopy = new Dictionary<string, string>();
            DefDicMultiCopy = keyValues;
        }
    }
}
