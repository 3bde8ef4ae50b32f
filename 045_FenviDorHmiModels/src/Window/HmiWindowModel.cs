/*
 * Holds one HMI screen's settings and graphics, and converts between this model and the
 * HMIWindowInfoDto stored on disk. Reading goes through the static Load overloads. The file-based
 * ones deserialize the DTO, build the model through LoadCore and record the path they read in
 * FileName, and Load(FileName) first looks in a shared cache of already built windows. Writing is
 * the reverse: SaveTo() builds a DTO stamped with version 3, the number LoadCore checks to patch
 * older files, and Save or SaveTo(string) serialize that DTO. The bulk loaders read every window
 * of a project, and HmiWindowPosition exposes the window's size as a graphic position whose
 * location is fixed at the origin.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.TextLibrary;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Cache;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Torvoto;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// HMI画面模型
    /// </summary>
    [System.Serializable]
    public class HmiWindowModel : RootGraphicContainerBaseModel, IHasTextLibraryItemRefs, IHmiWindowModel
    {
        /// <summary>
        /// 获取图形类型
        /// </summary>
        /// <value>The type of the graphic.</value>
        public override GraphicType GraphicType
        {
            // The window reports the Window graphic type, which sets it apart from the components
            // it contains.
            get { return GraphicTypes.Window; }
        }

        /// <summary>
        /// Created on the first read of Position and reused afterwards.
        /// </summary>
        private HmiWindowPosition _position;

        /// <summary>
        /// 获取图形位置。
        /// 如果是画面组件图形则Position.Location为相对画面位置，画面本身没有位置
        /// </summary>
        /// <value>The position.</value>
        public override FenviDor.Hmi.Components.IGraphicPosition Position
        {
            // Lazily creates one position adapter bound to this window; the adapter reads and
            // writes Width and Height directly, so it never holds its own copy of the size.
            get { return _position ?? (_position = new HmiWindowPosition(this)); }
        }

        /// <summary>
        /// 画面的类型
        /// </summary>
        public WindowType Type { get; set; }

        /// <summary>
        /// 画面ID自由表达式，和实际表达式
        /// </summary>
        public HMIWindowIdPatternDto IdPattern { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 画面页面名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 画面页面宽度(单位端子)
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 画面页面高度(单位端子)
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 下拉画面位置模式
        /// </summary>
        public bool IsPopup { get; set; }

        /// <summary>
        /// 下拉画面位置
        /// </summary>
        public HMIWindowPopupPosition PopupPosition { get; set; }

        /// <summary>
        /// 下拉画面位置X
        /// </summary>
        public int PopupX { get; set; }

        /// <summary>
        /// 下拉画面位置Y
        /// </summary>
        public int PopupY { get; set; }

        /// <summary>
        /// 标题栏显示状态(公共画面)
        /// </summary>
        public bool ShowTitleBar { get; set; }

        /// <summary>
        /// 关闭按钮的显示状态
        /// </summary>
        public bool ShowCloseButton { get; set; }

        /// <summary>
        /// 独占提示
        /// </summary>
        public bool IsMonopolistic { get; set; }

        /// <summary>
        /// 标题栏设置 标题栏颜色／字体样式／字体大小／字体颜色／是否加粗
        /// </summary>
        public TitleSettingModel TitleSettingInfo { get; set; }

        /// <summary>
        /// 画面打开所需密码级别
        /// </summary>
        public int SecurityLevel { get; set; }

        /// <summary>
        /// 是否动态转换密码级别
        /// </summary>
        public bool SwitchSecurityLevel { get; set; }

        /// <summary>
        /// 切换后的密码级别
        /// </summary>
        public int NewSecurityLevel { get; set; }

        /// <summary>
        /// 上级联动窗口/画面ID(非公共画面)
        /// </summary>
        public Guid BottomCascadedWindow { get; set; }

        #region Implementation of IHmiWindowModel

        /// <summary>
        /// Explicit interface members expose the concrete list and sub-models through their
        /// interface types, so callers of IHmiWindowModel do not need the concrete model classes.
        /// </summary>
        IEnumerable<IHMIWindowActionModel> IHmiWindowModel.Actions { get { return Actions; } }
        #endregion

        /// <summary>
        /// 中级联动窗口/画面ID(非公共画面)
        /// </summary>
        public Guid MiddleCascadedWindow { get; set; }

        /// <summary>
        /// 下级联动窗口/画面ID(非公共画面)
        /// </summary>
        public Guid TopCascadedWindow { get; set; }

        /// <summary>
        /// 打开画面时的特效类型
        /// </summary>
        public List<HMIWindowEffectItemModel> WindowEffects { get; set; }

        /// <summary>
        /// 画面旋转显示类型
        /// </summary>
        public HMIWindowRotationTypeDto WindowRotationType { get; set; }

        /// <summary>
        /// 背景设定
        /// </summary>
        public HMIWindowBackgroundModel WindowBackground { get; set; }

        /// <summary>
        /// 外框设定
        /// </summary>
        public HMIWindowBorderModel WindowBorder { get; set; }

        /// <summary>
        /// 动作列表(从打开画面之后,到关闭为止,在画面后台连续执行)
        /// </summary>
        public List<HMIWindowActionModel> Actions { get; set; }
        #region part guid list

        /// <summary>
        /// 画面用到的定时器列表（在组态软件地址-当前画面地址-局部地址）
        /// </summary>
        public TimerListModel TimerList { get; set; }
        #endregion

        /// <summary>
        /// 数据传送的列表（在组态软件地址-当前画面地址-局部地址）
        /// </summary>
        public DataTransmissionListModel DataTransmissionListInfo { get; set; }

        #region Implementation of IHmiWindowModel

        IHMIWindowBackgroundModel IHmiWindowModel.WindowBackground { get { return WindowBackground; } }
        ITimerListModel IHmiWindowModel.TimerList { get { return TimerList; } }
        IDataTransmissionListModel IHmiWindowModel.DataTransmissionListInfo { get { return DataTransmissionListInfo; } }
        ITitleSettingModel IHmiWindowModel.TitleSettingInfo { get { return TitleSettingInfo; } }
        #endregion

        /// <summary>
        /// 是否使用用户自定义说明记录 
        /// </summary>
        public bool UseCustomDescription { get; set; }

        /// <summary>
        /// 是否使用打印
        /// </summary>
        public bool UsePrinting { get; set; }

        /// <summary>
        /// 是否为透明PNG背景
        /// </summary>
        public bool IsTransparentPng { get; set; }

        /// <summary>
        /// Every file-based loader sets this to the path it actually read, and Save writes back to
        /// it, so a window is saved to the file it came from.
        /// </summary>
        [NotNull]
        public FileName FileName { get; set; }

        /// <summary>
        /// Returns the cached instance when the window cache exists and holds this window's GUID,
        /// and deserializes the file otherwise. A cached result is the same object that the cache
        /// dictionary holds, so any change made to it is seen by every other reader of that cache.
        /// </summary>
        [NotNull]
        public static HmiWindowModel Load([NotNull] FileName fileName)
        {
            #region 从缓存提取对象
            //因为现在主画面教示时，会扫描所有HMI画面，手动扫描所有HMI画面会建立所有HMI画面缓存
            //所以先从缓存里先取，免得重复加载 
            CacheObject<Dictionary<Guid, HmiWindowModel>> hmiCache = CacheManager.Instance.GetCache("BuildWindowModelInfos") as CacheObject<Dictionary<Guid, HmiWindowModel>>;
            Dictionary<Guid, HmiWindowModel> hmiDic = null;
            if (hmiCache != null)
            {
                // While the cache exists, the file name without its extension must parse as a
                // GUID; Guid.Parse throws a FormatException before any file is read if it does
                // not.
                Guid winguid = Guid.Parse(fileName.GetFileNameWithoutExtension());
                hmiDic = hmiCache.GetCacheObject();
                if (hmiDic != null && hmiDic.ContainsKey(winguid))
                {
                    return hmiDic[winguid];
                }
            }
            #endregion 从缓存提取对象
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            #region 防止画面文件改名后打开不了
            //为了方便程序打开画面，防止画面文件命名错误
            //读取对象，并把对象fileName保存到对象的fileName里，
            //保存时优先使用对象.fileName保存
            HmiWindowModel srw = Load(DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(fileName));
            // Replaces whatever FileName the freshly built model has with the path that was
            // opened.
            srw.FileName = fileName;
            #endregion 防止画面文件改名后打开不了
            return srw;
        }
        /// <summary>
        /// 不使用缓存
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static HmiWindowModel NoCacheLoadFile([NotNull] FileName fileName)
        {
            // Unlike Load, a null name returns null instead of throwing, and the cache is never
            // consulted, so a new object is always built from the file.
            if (fileName == null)
                return null;
            HmiWindowModel srw = Load(DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(fileName));
            srw.FileName = fileName;
            return srw;
        }

        /// <summary>
        /// 升级分析时读取画面
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        [NotNull]
        public static HmiWindowModel ConversionLoad([NotNull] FileName fileName)
        {
            // Behaves like the uncached read, but throws on a null name; it also bypasses the
            // cache.
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            HmiWindowModel srw = Load(DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(fileName));
            srw.FileName = fileName;
            return srw;
        }

        [NotNull]
        public static HmiWindowModel Load([NotNull] HMIWindowInfoDto hMiWindowInfoDto)
        {
            // Builds a new model from a DTO that is already deserialized; every file-based loader
            // ends up here.
            if (hMiWindowInfoDto == null)
                throw new ArgumentNullException("hMiWindowInfoDto");
            HmiWindowModel hmiWindowModel = new HmiWindowModel();
            hmiWindowModel.LoadCore(hMiWindowInfoDto);
            return hmiWindowModel;
        }

        private void LoadCore([NotNull] HMIWindowInfoDto hMiWindowInfoDto)
        {
            if (hMiWindowInfoDto == null)
                throw new ArgumentNullException("hMiWindowInfoDto");
            // The upgrade steps patch the DTO itself before any field is copied, so the caller's
            // DTO changes too. For example, a version 1 file always loads with IsTransparentPng
            // set to true, whatever value it stored.
            if (hMiWindowInfoDto.Version < 2)
            {
                hMiWindowInfoDto.IsTransparentPng = true;
            }
            // Files older than version 3 carry no rotation setting; they load as horizontal.
            if (hMiWindowInfoDto.Version < 3)
            {
                hMiWindowInfoDto.WindowRotationType = HMIWindowRotationTypeDto.Horizontal;
            }

            Type = hMiWindowInfoDto.Type.FromDto();
            IdPattern = hMiWindowInfoDto.IdPattern;
            Id = hMiWindowInfoDto.Id;
            Name = hMiWindowInfoDto.Name;
            Width = hMiWindowInfoDto.Width;
            Height = hMiWindowInfoDto.Height;
            IsPopup = hMiWindowInfoDto.IsPopup;
            PopupPosition = hMiWindowInfoDto.PopupPosition.FromDto();
            PopupX = hMiWindowInfoDto.PopupX;
            PopupY = hMiWindowInfoDto.PopupY;
            ShowTitleBar = hMiWindowInfoDto.ShowTitleBar;
            ShowCloseButton = hMiWindowInfoDto.ShowCloseButton;
            IsMonopolistic = hMiWindowInfoDto.IsMonopolistic;
            IsTransparentPng = hMiWindowInfoDto.IsTransparentPng;
            // Optional sub-models are built only when the DTO contains them; a missing one leaves
            // the property null, and SaveTo then leaves it out again.
            if (hMiWindowInfoDto.TitleSettingInfo != null)
            {
                TitleSettingInfo = TitleSettingModel.Load(hMiWindowInfoDto.TitleSettingInfo);
            }

            SecurityLevel = hMiWindowInfoDto.SecurityLevel;
            SwitchSecurityLevel = hMiWindowInfoDto.SwitchSecurityLevel;
            NewSecurityLevel = hMiWindowInfoDto.NewSecurityLevel;
            BottomCascadedWindow = hMiWindowInfoDto.BottomCascadedWindow;
            MiddleCascadedWindow = hMiWindowInfoDto.MiddleCascadedWindow;
            TopCascadedWindow = hMiWindowInfoDto.TopCascadedWindow;
            if (hMiWindowInfoDto.WindowBackground != null)
            {
                WindowBackground = HMIWindowBackgroundModel.Load(hMiWindowInfoDto.WindowBackground);
            }
            if (hMiWindowInfoDto.WindowBorder != null)
            {
                WindowBorder = HMIWindowBorderModel.Load(hMiWindowInfoDto.WindowBorder);
            }
            if (hMiWindowInfoDto.Actions != null)
            {
                // Each action DTO becomes its own HMIWindowActionModel, and the stored order is
                // kept.
                Actions = hMiWindowInfoDto.Actions.Select(HMIWindowActionModel.Load).ToList();
            }
            if (hMiWindowInfoDto.TimerList != null)
            {
                TimerList = TimerListModel.Load(hMiWindowInfoDto.TimerList);
            }
            if (hMiWindowInfoDto.DataTransmissionListInfo != null)
            {
                DataTransmissionListInfo = DataTransmissionListModel.Load(hMiWindowInfoDto.DataTransmissionListInfo);
            }
            UseCustomDescription = hMiWindowInfoDto.UseCustomDescription;
            UsePrinting = hMiWindowInfoDto.UsePrinting;

            // Files below version 1 carry no effects, so they get an empty list; from version 1
            // on, each stored effect is converted one item at a time.
            WindowEffects = hMiWindowInfoDto.Version < 1
                ? new List<HMIWindowEffectItemModel>()
                : hMiWindowInfoDto.WindowEffects
                    .Select(HMIWindowEffectItemModel.Load)
                    .ToList();
            WindowRotationType = hMiWindowInfoDto.WindowRotationType;
            // Base-class loading runs last, after all window-level fields have been set.
            base.LoadCore(hMiWindowInfoDto);
        }

        /// <summary>
        /// Writes to the FileName that was recorded at load time.
        /// </summary>
        public void Save()
        {
            SaveTo(FileName);
        }

        [NotNull]
        public HMIWindowInfoDto SaveTo()
        {
            // Simple fields are copied first; nested models are written afterwards, and only when
            // they are not null.
            HMIWindowInfoDto hMiWindowInfoDto = new HMIWindowInfoDto
            {
                Type = Type.ToDto(),
                IdPattern = IdPattern,
                Id = Id,
                Name = Name,
                Width = Width,
                Height = Height,
                IsPopup = IsPopup,
                PopupPosition = PopupPosition.ToDto(),
                PopupX = PopupX,
                PopupY = PopupY,
                ShowTitleBar = ShowTitleBar,
                ShowCloseButton = ShowCloseButton,
                IsMonopolistic = IsMonopolistic,
                IsTransparentPng = IsTransparentPng
            };

            if (TitleSettingInfo != null)
            {
                // A nested model fills an existing DTO instead of returning a new one, so an empty
                // DTO is created first whenever the field is still null.
                if (hMiWindowInfoDto.TitleSettingInfo == null)
                    hMiWindowInfoDto.TitleSettingInfo = new TitleSettingInfoDto();
                TitleSettingInfo.Save(hMiWindowInfoDto.TitleSettingInfo);
            }
            hMiWindowInfoDto.SecurityLevel = SecurityLevel;
            hMiWindowInfoDto.SwitchSecurityLevel = SwitchSecurityLevel;
            hMiWindowInfoDto.NewSecurityLevel = NewSecurityLevel;
            hMiWindowInfoDto.BottomCascadedWindow = BottomCascadedWindow;
            hMiWindowInfoDto.MiddleCascadedWindow = MiddleCascadedWindow;
            hMiWindowInfoDto.TopCascadedWindow = TopCascadedWindow;
            if (WindowBackground != null)
            {
                if (hMiWindowInfoDto.WindowBackground == null)
                    hMiWindowInfoDto.WindowBackground = new HMIWindowBackgroundDto();
                WindowBackground.Save(hMiWindowInfoDto.WindowBackground);
            }
            if (WindowBorder != null)
            {
                if (hMiWindowInfoDto.WindowBorder == null)
                    hMiWindowInfoDto.WindowBorder = new HMIWindowBorderDto();
                WindowBorder.Save(hMiWindowInfoDto.WindowBorder);
            }
            if (Actions != null)
            {
                // A new action list is built on every save, with one DTO per action in the same
                // order.
                hMiWindowInfoDto.Actions = new List<HMIWindowActionDto>(Actions.Select(t =>
                {
                    var d= new HMIWindowActionDto();
                    t.Save(d);
                    return d;
                }));
            }
            if (TimerList != null)
            {
                if (hMiWindowInfoDto.TimerList == null)
                    hMiWindowInfoDto.TimerList = new FenviDor.Components.Parts.TimerPart.TimerListInfoDto();
                TimerList.Save(hMiWindowInfoDto.TimerList);
            }
            if (DataTransmissionListInfo != null)
            {
                if (hMiWindowInfoDto.DataTransmissionListInfo == null)
                    hMiWindowInfoDto.DataTransmissionListInfo = new FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionListInfoDto();
                DataTransmissionListInfo.Save(hMiWindowInfoDto.DataTransmissionListInfo);
            }
            hMiWindowInfoDto.UseCustomDescription = UseCustomDescription;
            hMiWindowInfoDto.UsePrinting = UsePrinting;
            // Every save stamps version 3, the highest version LoadCore patches for, so reloading
            // a saved file skips all of its upgrade steps.
            hMiWindowInfoDto.Version = 3;
            if (WindowEffects != null)
            {
                // Only each effect's type is written, converted to its DTO form.
                hMiWindowInfoDto.WindowEffects = WindowEffects.Select(t => t.EffectType.ToDto()).ToList();
            }
            hMiWindowInfoDto.WindowRotationType = WindowRotationType;
            // Runs after every window-level field is set, which matches base.LoadCore being called
            // last in LoadCore.
            Save(hMiWindowInfoDto);
            return hMiWindowInfoDto;
        }

        public void SaveTo(string fileName)
        {
            // Builds the complete DTO through SaveTo() and serializes it to the given path.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        /// <summary>
        /// 获取文本库引用
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public IEnumerable<TextLibraryItemRef> GetTextLibraryItemRefs(Location location)
        {
            // This window's frame is appended to the location, so every reference found below
            // records the window it belongs to.
            Location newLoc = location.AppendNew(HmiWindowHelper.GetLocationFrame(this));
            // Only graphics that implement IHasTextLibraryItemRefs are queried; their references
            // are flattened into one lazily evaluated sequence.
            return Graphics.OfType<IHasTextLibraryItemRefs>().SelectMany(t => t.GetTextLibraryItemRefs(newLoc));
        }

        /// <summary>
        /// Parallels the load windows.
        /// </summary>
        /// <param name="projectDirectory">The project directory.</param>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<HmiWindowModel> ParallelLoadWindows([NotNull] DirectoryName projectDirectory)
        {
            return ParallelLoadWindows(projectDirectory, -1);
        }
        /// <summary>
        /// Parallels the load windows.
        /// </summary>
        /// <param name="projectDirectory">The project directory.</param>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<HmiWindowModel> ParallelLoadWindows([NotNull] DirectoryName projectDirectory, int maxDegreeOfParallelism)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException("projectDirectory");
            ConcurrentQueue<HmiWindowModel> result = new ConcurrentQueue<HmiWindowModel>();
            // Lists the project's window files and loads them one after another through Load, so
            // cached windows are reused and the queue follows the order of the listing.
            List<FileName> fileNames = HmiPathManager.Windows.GetWindowFileNames(projectDirectory).ToList();
            for (int i = 0; i < fileNames.Count; i++)
            {
                result.Enqueue(Load(fileNames[i]));
            }
            return result;
        }
        //重新写并行画面读取方法
        public static IEnumerable<HmiWindowModel> ParallelLoadWindows([NotNull] DirectoryName projectDirectory, IEnumerable<FileName> windowFileNames)
        {
            if (projectDirectory == null)
                throw new ArgumentNullException("projectDirectory");
            ConcurrentQueue<HmiWindowModel> result = new ConcurrentQueue<HmiWindowModel>();

            // Files load concurrently with no limit on threads. The concurrent queue lets worker
            // threads add results at the same time, and the result order follows completion, not
            // input order.
            Parallel.ForEach(windowFileNames,
                new ParallelOptions { MaxDegreeOfParallelism = -1 },
                fileName =>
                {
                    // Names that do not exist on disk are skipped without an error instead of
                    // failing the whole load.
                    if (File.Exists(fileName))
                    {
                        result.Enqueue(Load(fileName));
                    }
                });

            return result;
        }
    }


    /// <summary>
    /// Adapts the window to the graphic position interface: its location is fixed at 0,0 and its
    /// size maps onto the window's integer Width and Height.
    /// </summary>
    class HmiWindowPosition : FenviDor.Hmi.Components.IGraphicPosition
    {
        private readonly HmiWindowModel _model;

        /// <summary>
        /// A window has no location of its own, so X and Y read as zero and throw
        /// NotSupportedException when set.
        /// </summary>
        public double X { get { return 0; } set { throw new NotSupportedException(); } }

        public double Y { get { return 0; } set { throw new NotSupportedException(); } }

        /// <summary>
        /// Setting a fractional size truncates toward zero; for example, 800.9 stores 800.
        /// </summary>
        public double Width { get { return _model.Width; } set { _model.Width = (int)value; } }

        public double Height { get { return _model.Height; } set { _model.Height = (int)value; } }

        /// <summary>
        /// The minimum sizes read as zero, while the maximum sizes throw NotSupportedException on
        /// both read and write.
        /// </summary>
        public double MinWidth { get { return 0; } set { throw new NotSupportedException(); } }

        public double MinHeight { get { return 0; } set { throw new NotSupportedException(); } }

        public double MaxWidth { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public double MaxHeight { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public HmiWindowPosition([NotNull] HmiWindowModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }
    }

}
