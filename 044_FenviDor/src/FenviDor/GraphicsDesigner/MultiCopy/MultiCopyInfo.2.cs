/*
 * Holds the settings for copying a selection of graphics many times along X and Y, as a CSLA child
 * object, and keeps the requested copy counts and spacing within what fits the chosen area.
 * CreateAsChild goes through the data portal to Child_Create, which loads the four count and
 * interval settings, stores the canvas and workspace sizes and the selection bounds, builds the
 * address and text shift collections from the selection, and then computes the maxima. Afterwards,
 * a change to any size, the area type, the bounds, the direction, a count or an interval goes
 * through PropertyHasChanged to UpdateMaxValues. That method recomputes the maximum counts and
 * intervals and lowers any current value that exceeds them. The static DefDicMultiCopy is shared
 * by all instances, so settings read once are reused by every later instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Csla;
using Torvoto.Annotations;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.Model;
using FenviDor.Services.Fs;
using MultiCopyOperations;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 多重复制图元信息
    /// </summary>
    [Serializable]
    public class MultiCopyInfo : ModelBase<MultiCopyInfo>
    {
        /// <summary>
        /// 默认配置
        /// </summary>
        public static Dictionary<string, string> DefDicMultiCopy { get; set; }

        /// <summary>
        /// 复制配置参数从数据库读出
        /// </summary>
        public static readonly PropertyInfo<Dictionary<string, string>> DicMultiCopyProperty =
            RegisterProperty<Dictionary<string, string>>(c => c.DicMultiCopy, RelationshipTypes.Child);

        /// <summary>
        /// 复制参数
        /// </summary>
        public Dictionary<string, string> DicMultiCopy
        {
            get { return GetProperty(DicMultiCopyProperty); }
            set { SetProperty(DicMultiCopyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the copy. 复制类型，多重复制还是阵列式复制，默认多重复制
        /// </summary>
        /// <value>The type of the copy.</value>
        public static readonly PropertyInfo<CopyType> CopyTypeProperty =
            RegisterProperty<CopyType>(c => c.CopyType, RelationshipTypes.Child);

        /// <summary>
        /// 复制类型：多重复制还是阵列式复制
        /// </summary>
        public CopyType CopyType
        {
            get { return GetProperty(CopyTypeProperty); }
            set { SetProperty(CopyTypeProperty, value); }
        }


        /// <summary>
        /// Gets or sets the type of the copy. 按范围复制，默认画布范围
        /// </summary>
        /// <value>The type of the copy.</value>
        public static readonly PropertyInfo<CopyAreaType> CopyAreaTypeProperty =
            RegisterProperty<CopyAreaType>(c => c.CopyAreaType, RelationshipTypes.Child);

        /// <summary>
        /// 复制区域（纸张、画布、计算范围，默认画布范围）
        /// </summary>
        public CopyAreaType CopyAreaType
        {
            get { return GetProperty(CopyAreaTypeProperty); }
            set { SetProperty(CopyAreaTypeProperty, value); }
        }

        /// <summary>
        /// X方向克隆数量
        /// </summary>
        public static readonly PropertyInfo<int> XCopyNumProperty = RegisterProperty<int>(c => c.XCopyNum, RelationshipTypes.Child);

        /// <summary>
        /// X方向克隆数量
        /// </summary>
        public int XCopyNum
        {
            get { return GetProperty(XCopyNumProperty); }
            set { SetProperty(XCopyNumProperty, value); }
        }

        /// <summary>
        /// Y方向克隆数量
        /// </summary>
        public static readonly PropertyInfo<int> YCopyNumProperty = RegisterProperty<int>(c => c.YCopyNum, RelationshipTypes.Child);

        /// <summary>
        /// Y方向克隆数量
        /// </summary>
        public int YCopyNum
        {
            get { return GetProperty(YCopyNumProperty); }
            set { SetProperty(YCopyNumProperty, value); }
        }

        /// <summary>
        /// X方向克隆间隔
        /// </summary>
        public static readonly PropertyInfo<int> XCopyIntervalProperty = RegisterProperty<int>(c => c.XCopyInterval, RelationshipTypes.Child);

        /// <summary>
        /// X方向克隆间隔
        /// </summary>
        public int XCopyInterval
        {
            get { return GetProperty(XCopyIntervalProperty); }
            set { SetProperty(XCopyIntervalProperty, value); }
        }

        /// <summary>
        /// Y方向克隆间隔
        /// </summary>
        public static readonly PropertyInfo<int> YCopyIntervalProperty = RegisterProperty<int>(c => c.YCopyInterval, RelationshipTypes.Child);

        /// <summary>
        /// Y方向克隆间隔
        /// </summary>
        public int YCopyInterval
        {
            get { return GetProperty(YCopyIntervalProperty); }
            set { SetProperty(YCopyIntervalProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the copy. 默认临近X克隆
        /// </summary>
        /// <value>The type of the copy.</value>
        public static readonly PropertyInfo<DirectionType> CopyDirectionProperty =
            RegisterProperty<DirectionType>(c => c.CopyDirection, RelationshipTypes.Child);

        /// <summary>
        /// 复制方式，默认临近X克隆
        /// </summary>
        public DirectionType CopyDirection
        {
            get { return GetProperty(CopyDirectionProperty); }
            set { SetProperty(CopyDirectionProperty, value); }
        }

        /// <summary>
        /// X方向最大克隆数量
        /// </summary>
        public static readonly PropertyInfo<int> MaxXCloneNumProperty = RegisterProperty<int>(c => c.MaxXCloneNum);

        /// <summary>
        /// X方向最大克隆数量
        /// </summary>
        public int MaxXCloneNum
        {
            get { return GetProperty(MaxXCloneNumProperty); }
            set { SetProperty(MaxXCloneNumProperty, value); }
        }

        /// <summary>
        /// X方向最大克隆间隔
        /// </summary>
        public static readonly PropertyInfo<int> MaxXIntervalProperty = RegisterProperty<int>(c => c.MaxXInterval);

        /// <summary>
        /// X方向最大克隆间隔
        /// </summary>
        public int MaxXInterval
        {
            get { return GetProperty(MaxXIntervalProperty); }
            set { SetProperty(MaxXIntervalProperty, value); }
        }

        /// <summary>
        /// Y方向最大克隆数量
        /// </summary>
        public static readonly PropertyInfo<int> MaxYCloneNumProperty = RegisterProperty<int>(c => c.MaxYCloneNum);

        /// <summary>
        /// Y方向最大克隆数量
        /// </summary>
        public int MaxYCloneNum
        {
            get { return GetProperty(MaxYCloneNumProperty); }
            set { SetProperty(MaxYCloneNumProperty, value); }
        }

        /// <summary>
        /// Y方向最大克隆间隔
        /// </summary>
        public static readonly PropertyInfo<int> MaxYIntervalProperty = RegisterProperty<int>(c => c.MaxYInterval);

        /// <summary>
        /// Y方向最大克隆间隔
        /// </summary>
        public int MaxYInterval
        {
            get { return GetProperty(MaxYIntervalProperty); }
            set { SetProperty(MaxYIntervalProperty, value); }
        }
        /// <summary>
        /// 画布大小
        /// </summary>
        public static readonly PropertyInfo<Size> CanvasSizeProperty = RegisterProperty<Size>(c => c.CanvasSize);

        /// <summary>
        /// 画布大小
        /// </summary>
        public Size CanvasSize
        {
            get { return GetProperty(CanvasSizeProperty); }
            set { SetProperty(CanvasSizeProperty, value); }
        }

        /// <summary>
        /// 工作区大小
        /// </summary>
        public static readonly PropertyInfo<Size> WorkspaceSizeProperty = RegisterProperty<Size>(c => c.WorkspaceSize);

        /// <summary>
        /// 工作区大小
        /// </summary>
        public Size WorkspaceSize
        {
            get { return GetProperty(WorkspaceSizeProperty); }
            set { SetProperty(WorkspaceSizeProperty, value); }
        }

        /// <summary>
        /// 图元组合边界矩形
        /// </summary>
        public static readonly PropertyInfo<Rect> GraphicsRectProperty = RegisterProperty<Rect>(c => c.GraphicsRect);

        /// <summary>
        /// 图元组合边界矩形
        /// </summary>
        public Rect GraphicsRect
        {
            get { return GetProperty(GraphicsRectProperty); }
            set { SetProperty(GraphicsRectProperty, value); }
        }

        /// <summary>
        /// 图元地址偏移量集合列表
        /// </summary>
        public static readonly PropertyInfo<AddressShiftDescriptorCollection[]> AddressShiftsProperty = 
            RegisterProperty<AddressShiftDescriptorCollection[]>(c => c.AddressShifts, RelationshipTypes.Child);

        /// <summary>
        /// 图元地址偏移量集合列表
        /// </summary>
        public IList<AddressShiftDescriptorCollection> AddressShifts 
        {
            get { return GetProperty(AddressShiftsProperty); }
            // The property is registered with an array type, but it is exposed as an IList, so the
            // setter goes through the untyped IPropertyInfo overload to accept the IList. The
            // getter returns the stored array through the IList interface.
            set { SetProperty<IList<AddressShiftDescriptorCollection>>((Csla.Core.IPropertyInfo)AddressShiftsProperty, value); }
        }

        /// <summary>
        /// 图元文本偏移量集合列表
        /// </summary>
        public static readonly PropertyInfo<TextShiftDescriptorCollection[]> TextShiftsProperty
            = RegisterProperty<TextShiftDescriptorCollection[]>(c => c.TextShifts, RelationshipTypes.Child);

        /// <summary>
        /// 图元文本偏移量集合列表
        /// </summary>
        public IList<TextShiftDescriptorCollection> TextShifts
        {
            get { return GetProperty(TextShiftsProperty); }
            // Uses the same array-registered, IList-exposed pattern as AddressShifts.
            set { SetProperty<IList<TextShiftDescriptorCollection>>((Csla.Core.IPropertyInfo)TextShiftsProperty, value); }
        }

        /// <summary>
        /// 数值改变
        /// </summary>
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            // These are exactly the inputs that UpdateMaxValues reads. The Max* properties are not
            // listed, so writing them inside UpdateMaxValues does not re-enter here. The counts
            // and intervals are listed, so clamping one of them outside a bypass scope runs
            // UpdateMaxValues again with the clamped value. CopyType is not listed and does not
            // affect the maxima.
            if (property == CanvasSizeProperty || property == WorkspaceSizeProperty
                || property == CopyAreaTypeProperty || property == GraphicsRectProperty
                || property == CopyDirectionProperty || property == XCopyIntervalProperty
                || property == YCopyIntervalProperty || property==XCopyNumProperty||property == YCopyNumProperty)
            {
                UpdateMaxValues();
            }
        }

        /// <summary>
        /// 计算最大克隆数量与最大间隔，并限制当前值
        /// </summary>
        private void UpdateMaxValues()
        {
            // Only CanvasRange measures against the canvas. Every other area type measures against
            // the workspace size.
            Size size;
            if (CopyAreaType == CopyAreaType.CanvasRange)
                size = CanvasSize;
            else
                size = WorkspaceSize;
            // The four listed directions fit copies between the selection's left edge and the
            // area's width. In this branch, MaxXCloneNum is the number of whole (width + interval)
            // steps in that room, and it is never below 1.
            switch (CopyDirection)
            {
                case DirectionType.XPosYPos:
                case DirectionType.XPosYNeg:
                case DirectionType.YNegXPos:
                case DirectionType.YPosXPos:
                    // Example: area width 800, Left 100, selection width 50 and interval 20 give
                    // 700 / 70 = 10 copies.
                    MaxXCloneNum = Math.Max(1, (int)((size.Width - GraphicsRect.Left) / (GraphicsRect.Width + XCopyInterval)));
                    // The room is split evenly over the current XCopyNum, and the selection width
                    // is subtracted. Example: 700 / 5 = 140, minus 50, gives a maximum interval of
                    // 90. A negative result is raised to 0. Because the division is in double, the
                    // result is truncated only at the int cast.
                    MaxXInterval = Math.Max(0, (int)((size.Width - GraphicsRect.Left) / XCopyNum - GraphicsRect.Width));
                    break;
                // Any other direction uses the distance from zero to the selection's right edge as
                // the room, so the area size is ignored here.
                default:
                    // Example: Right 300, width 50 and interval 10 give 300 / 60 = 5 copies.
                    MaxXCloneNum = Math.Max(1, (int)(GraphicsRect.Right / (GraphicsRect.Width + XCopyInterval)));
                    MaxXInterval = Math.Max(0, (int)(GraphicsRect.Right / XCopyNum - GraphicsRect.Width));
                    break;
            }
            // This mirrors the X logic for Y. The four listed directions measure from Top to the
            // area height, and any other direction measures from zero to Bottom.
            switch (CopyDirection)
            {
                case DirectionType.XPosYPos:
                case DirectionType.XNegYPos:
                case DirectionType.YPosXNeg:
                case DirectionType.YPosXPos:
                    // Example: area height 600, Top 100, height 40 and interval 10 give 500 / 50 =
                    // 10 copies.
                    MaxYCloneNum = Math.Max(1, (int)((size.Height - GraphicsRect.Top) / (GraphicsRect.Height + YCopyInterval)));
                    MaxYInterval = Math.Max(0, (int)((size.Height - GraphicsRect.Top) / YCopyNum - GraphicsRect.Height));
                    break;
                default:
                    MaxYCloneNum = Math.Max(1, (int)(GraphicsRect.Bottom / (GraphicsRect.Height + YCopyInterval)));
                    MaxYInterval = Math.Max(0, (int)(GraphicsRect.Bottom / YCopyNum - GraphicsRect.Height));
                    break;
            }
            // The maxima above were computed from the counts and intervals before clamping. For
            // example, MaxXInterval used the unclamped XCopyNum, so a clamped count can change the
            // limits on the next recomputation.
            if (XCopyNum > MaxXCloneNum)
                XCopyNum = MaxXCloneNum;
            if (XCopyInterval > MaxXInterval)
                XCopyInterval = MaxXInterval;
            if (YCopyNum > MaxYCloneNum)
                YCopyNum = MaxYCloneNum;
            if (YCopyInterval > MaxYInterval)
                YCopyInterval = MaxYInterval;
        }

        /// <summary>
        /// 初始化多重复制顺序图数据
        /// </summary>
        /// <param name="selectedGfx">选中的图元</param>
        /// <param name="canvasSize">画布大小</param>
        /// <param name="workspaceSize">纸张画布大小</param>
        /// <param name="graphicsBounds">边界范围</param>
        /// <returns></returns>
        public static MultiCopyInfo CreateAsChild(IEnumerable<IGraphic> selectedGfx, Size canvasSize,
            Size workspaceSize, Rect graphicsBounds)
        {
            try
            {
                // The data portal calls the private Child_Create overload whose parameters match
                // these arguments.
                return DataPortal.CreateChild<MultiCopyInfo>(selectedGfx, canvasSize, workspaceSize, graphicsBounds);
            }
            catch (Exception e)
            {
                // Any failure during creation, including a non-numeric or missing setting, ends up
                // here. The error is logged and a message is shown. Callers get null instead of an
                // exception and must check for it.
                ICSharpCode.Core.LoggingService.Error("HMI_MultiCopy Exception===>" + e.ToString());
                MessageService.ShowMessage(StringParser.Parse("${res:HMI_MultiCopy_WrongAddress}"), null);
                return null;
            }

        }

        /// <summary>
        /// 创建子模型项时触发
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(IEnumerable<IGraphic> selectedGfx, Size canvasSize, Size workspaceSize, Rect graphicsBounds)
        {
            //复制配置参数从数据库读出
            using (BypassPropertyChecks)
            {
                // DefDicMultiCopy is a process-wide cache. The database is read only while it is
                // still null, and FillDicMultiCopy then fills that cache so later instances skip
                // the query.
                if (DefDicMultiCopy == null)
                {
                    DicMultiCopy = new Dictionary<string, string>();
                    var xCopyIntervalFromDb = SystemSettingDAL.GetSystemSettingByKey("MC_XCopyInterval");
                    var xCopyNumFromDb = SystemSettingDAL.GetSystemSettingByKey("MC_XCopyNum");
                    var yCopyIntervalFromDb = SystemSettingDAL.GetSystemSettingByKey("MC_YCopyInterval");
                    var yCopyNumFromDb = SystemSettingDAL.GetSystemSettingByKey("MC_YCopyNum");
                    FillDicMultiCopy(xCopyIntervalFromDb, xCopyNumFromDb, yCopyIntervalFromDb, yCopyNumFromDb);
                }
                else
                {
                    // The instance keeps a reference to the shared dictionary, not a copy.
                    // Anything that changes its entries affects every instance that holds it.
                    DicMultiCopy = DefDicMultiCopy;
                }
                // Convert.ToInt32 throws on text that is not numeric, and the indexer throws if a
                // key is absent. Either error surfaces in CreateAsChild as a null result.
                XCopyInterval = Convert.ToInt32(DicMultiCopy["MC_XCopyInterval"]);
                XCopyNum = Convert.ToInt32(DicMultiCopy["MC_XCopyNum"]);
                YCopyInterval = Convert.ToInt32(DicMultiCopy["MC_YCopyInterval"]);
                YCopyNum = Convert.ToInt32(DicMultiCopy["MC_YCopyNum"]);
                CanvasSize = canvasSize;
                WorkspaceSize = workspaceSize;
                // The shifts are derived from the selected graphics at creation time. Later
                // changes to the selection are not reflected here.
                AddressShifts = MultiCopyOperation.CreateAddressShifts(selectedGfx);
                TextShifts = MultiCopyOperation.CreateTextShifts(selectedGfx);
                // The bounds are set last among the inputs because UpdateMaxValues reads them
                // together with the sizes, counts and intervals.
                GraphicsRect = graphicsBounds;
                // Inside BypassPropertyChecks, the setters above do not run the change handling,
                // so the maxima and the clamping are computed explicitly once every input is
                // loaded.
                UpdateMaxValues();
            }
            // The parameterless overload runs after the bypass scope has ended, so whatever it
            // does happens with property checks active again.
            Child_Create();
        }

        /// <summary>
        /// 填充复制配置参数，数据为空时写入默认值
        /// </summary>
        private void FillDicMultiCopy(string xCopyIntervalFromDb, string xCopyNumFromDb, string yCopyIntervalFromDb, string yCopyNumFromDb)
        {
            //当数据为空时
            if (string.IsNullOrWhiteSpace(xCopyIntervalFromDb))
            {
                // Each blank or missing setting falls back to 2 and is written back to the system
                // settings, so the next read from the database finds a value.
                xCopyIntervalFromDb = "2";
                SystemSettingDAL.InsertSystemSetting("MC_XCopyInterval", xCopyIntervalFromDb);
            }
            if (string.IsNullOrWhiteSpace(xCopyNumFromDb))
            {
                xCopyNumFromDb = "2";
                SystemSettingDAL.InsertSystemSetting("MC_XCopyNum", xCopyNumFromDb);
            }
            if (string.IsNullOrWhiteSpace(yCopyIntervalFromDb))
            {
                yCopyIntervalFromDb = "2";
                SystemSettingDAL.InsertSystemSetting("MC_YCopyInterval", yCopyIntervalFromDb);
            }
            if (string.IsNullOrWhiteSpace(yCopyNumFromDb))
            {
                yCopyNumFromDb = "2";
                SystemSettingDAL.InsertSystemSetting("MC_YCopyNum", yCopyNumFromDb);
            }
            // DicMultiCopy was newly created by Child_Create just before this call, so these Add
            // calls cannot collide with existing keys.
            DicMultiCopy.Add("MC_XCopyInterval", xCopyIntervalFromDb);
            DicMultiCopy.Add("MC_XCopyNum", xCopyNumFromDb);
            DicMultiCopy.Add("MC_YCopyInterval", yCopyIntervalFromDb);
            DicMultiCopy.Add("MC_YCopyNum", yCopyNumFromDb);
            // This publishes the filled dictionary as the shared default, so later Child_Create
            // calls reuse it instead of querying the database.
            ChangeDic(DicMultiCopy);
        }

        /// <summary>
        /// 设置默认配置
        /// </summary>
        /// <param name="keyValues"></param>
        public void ChangeDic(Dictionary<string, string> keyValues)
        {
            // The static default ends up referencing the passed dictionary itself. Instances
            // created after this call share that object, and instances already created keep
            // whatever dictionary they were given.
            DefDicMultiCopy = new Dictionary<string, string>();
            DefDicMultiCopy = keyValues;
        }
    }
}
