/*
 * Serializable settings model for a normal-structure disk curve. Each address is held as an
 * AddressModel together with the flag that enables it. Explicit interface properties expose the
 * addresses as IWritableAddress to code that uses IDiskCurveNormalModel. Load creates a model from
 * a DTO after bringing DTOs of older versions up to version 4. Save writes the model back into a
 * DTO and stamps it as version 4.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal
{
    /// <summary>
    /// 普通结构-磁盘曲线 数据模型实现。
    /// </summary>
    [Serializable]
    public class DiskCurveNormalModel : ModelBaseModel, IDiskCurveNormalModel
    {
        /// <summary>
        /// 获取或设置“起始位置”是否可变。启用时为变量。
        /// </summary>
        public bool IsStartPositionVar { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的起始位置地址。
        /// </summary>
        public AddressModel StarPositionAddress { get; set; }

        /// <summary>
        /// Through IDiskCurveNormalModel, callers receive this same AddressModel typed as
        /// IWritableAddress, with no setter. The other explicit address properties below follow the
        /// same pattern.
        /// </summary>
        IWritableAddress IDiskCurveNormalModel.StarPositionAddress
        {
            get { return StarPositionAddress; }
        }

        /// <summary>
        /// 获取或设置起始位置类型。
        /// </summary>
        public DiskCurveStartPositionType StartPositionType { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的时间长度是否是变量。启用时为变量。
        /// </summary>
        public bool IsTimeVar { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的时间长度。
        /// </summary>
        public int TimeLength { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的比例。
        /// </summary>
        public int Scale { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的时间长度地址。
        /// </summary>
        public AddressModel TimeLengthAddress { get; set; }

        IWritableAddress IDiskCurveNormalModel.TimeLengthAddress
        {
            get { return TimeLengthAddress; }
        }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的暂停地址。
        /// </summary>
        public AddressModel PauseAddress { get; set; }

        IWritableAddress IDiskCurveNormalModel.PauseAddress
        {
            get { return PauseAddress; }
        }

        /// <summary>
        /// 获取或设置一个值，该值指示是否启用光标。
        /// </summary>
        public bool IsUseCursor { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的光标是否显示地址。
        /// </summary>
        public AddressModel CursorVisibility { get; set; }

        IWritableAddress IDiskCurveNormalModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的光标颜色。
        /// </summary>
        public string CursorColor { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的光标的数据区值。
        /// </summary>
        public AddressModel CursorDataArea { get; set; }

        IWritableAddress IDiskCurveNormalModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的缩放是否启用。
        /// </summary>
        public bool IsUseZoom { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的是否启用双指缩放。
        /// </summary>
        public bool IsTwoTouchZoom { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的缩放时控制寄存器是否启用。
        /// </summary>
        public bool IsRegisterControlZoom { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的缩放时控制寄存器。
        /// </summary>
        public AddressModel RegisterControlZoom { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的是否启用浏览寄存器。
        /// </summary>
        public bool UseBrowserReg { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的浏览寄存器地址。
        /// </summary>
        public AddressModel BrowserAddress { get; set; }

        IWritableAddress IDiskCurveNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的是否启用前一条寄存器。
        /// </summary>
        public bool UsePreReg { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的前一条寄存器地址。
        /// </summary>
        public AddressModel PreAddress { get; set; }

        IWritableAddress IDiskCurveNormalModel.PreAddress
        {
            get { return PreAddress; }
        }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的是否启用下一条寄存器。
        /// </summary>
        public bool UseNexReg { get; set; }

        /// <summary>
        /// 获取或设置普通结构-磁盘曲线的下一条寄存器地址。
        /// </summary>
        public AddressModel NexAddress { get; set; }

        IWritableAddress IDiskCurveNormalModel.NexAddress
        {
            get { return NexAddress; }
        }

        /// <summary>
        /// 获取或设置天数。
        /// </summary>
        public int DayLength { get; set; }

        /// <summary>
        /// 获取或设置是否启用时间原点。
        /// </summary>
        public bool UseTimeOrigin { get; set; }

        /// <summary>
        /// 获取或设置时间原点地址。
        /// </summary>
        public AddressModel TimeOriginAddress { get; set; }

        IWritableAddress IDiskCurveNormalModel.TimeOriginAddress
        {
            get { return TimeOriginAddress; }
        }

        /// <summary>
        /// Always returns a new model, never null. The DTO passed in is changed in place by the
        /// version upgrade in LoadCore.
        /// </summary>
        [NotNull]
        public static DiskCurveNormalModel Load(
            [NotNull] DiskCurveNormalInfoDto diskCurveNormalInfoDto)
        {
            if (diskCurveNormalInfoDto == null)
                throw new ArgumentNullException("diskCurveNormalInfoDto");
            var model = new DiskCurveNormalModel();
            model.LoadCore(diskCurveNormalInfoDto);
            return model;
        }

        private void LoadCore([NotNull] DiskCurveNormalInfoDto diskCurveNormalInfoDto)
        {
            // The upgrade steps add up. A version 0 DTO passes through all four blocks, while a
            // version 2 DTO runs only the blocks for versions below 3 and below 4. The defaults
            // are written into the DTO itself, so the caller's object ends up with them.
            if (diskCurveNormalInfoDto.Version < 1)
            {
                diskCurveNormalInfoDto.UseBrowserReg = false;
                // A fresh default word address, so the BrowserAddress property is non-null after
                // loading a DTO older than version 1.
                diskCurveNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }
            if (diskCurveNormalInfoDto.Version < 2)
            {
                diskCurveNormalInfoDto.UsePreReg = false;
                diskCurveNormalInfoDto.PreAddress = AddressInfoDto.GetWordAddress();
                diskCurveNormalInfoDto.UseNexReg = false;
                diskCurveNormalInfoDto.NexAddress = AddressInfoDto.GetWordAddress();
            }
            // For DTOs older than version 3, DayLength is forced to 0 before it is copied to the
            // model.
            if (diskCurveNormalInfoDto.Version < 3)
            {
                diskCurveNormalInfoDto.DayLength = 0;
            }
            if (diskCurveNormalInfoDto.Version < 4)
            {
                diskCurveNormalInfoDto.UseTimeOrigin = false;
                diskCurveNormalInfoDto.TimeOriginAddress = AddressInfoDto.GetWordAddress();
                // Unlike the other defaults, the time origin address is widened to 6 words.
                diskCurveNormalInfoDto.TimeOriginAddress.WordCount = 6;
            }
            IsStartPositionVar = diskCurveNormalInfoDto.IsStartPositionVar;
            // An address missing from the DTO leaves the property at null, so these address
            // properties can be null after Load.
            if (diskCurveNormalInfoDto.StarPositionAddress != null)
                StarPositionAddress = AddressModel.Load(diskCurveNormalInfoDto.StarPositionAddress);
            IsTimeVar = diskCurveNormalInfoDto.IsTimeVar;
            TimeLength = diskCurveNormalInfoDto.TimeLength;
            // The start position type is stored in a DTO form and converted with FromDto. Save
            // uses ToDto for the reverse.
            StartPositionType = DiskCurveStartPositionTypeExtension.FromDto(diskCurveNormalInfoDto.StartPositionType);
            Scale = diskCurveNormalInfoDto.Scale;
            if (diskCurveNormalInfoDto.TimeLengthAddress != null)
                TimeLengthAddress = AddressModel.Load(diskCurveNormalInfoDto.TimeLengthAddress);
            if (diskCurveNormalInfoDto.PauseAddress != null)
                PauseAddress = AddressModel.Load(diskCurveNormalInfoDto.PauseAddress);
            IsUseCursor = diskCurveNormalInfoDto.IsUseCursor;
            if (diskCurveNormalInfoDto.CursorVisibility != null)
                CursorVisibility = AddressModel.Load(diskCurveNormalInfoDto.CursorVisibility);
            CursorColor = diskCurveNormalInfoDto.CursorColor;
            if (diskCurveNormalInfoDto.CursorDataArea != null)
                CursorDataArea = AddressModel.Load(diskCurveNormalInfoDto.CursorDataArea);
            IsUseZoom = diskCurveNormalInfoDto.IsUseZoom;
            IsTwoTouchZoom = diskCurveNormalInfoDto.IsTwoTouchZoom;
            IsRegisterControlZoom = diskCurveNormalInfoDto.IsRegisterControlZoom;
            if (diskCurveNormalInfoDto.RegisterControlZoom != null)
                RegisterControlZoom = AddressModel.Load(diskCurveNormalInfoDto.RegisterControlZoom);

            // After the upgrade blocks, these four DTO addresses are non-null for DTOs older than
            // version 4. A DTO already at version 4 can still carry null here, which leaves the
            // property null.
            if (diskCurveNormalInfoDto.BrowserAddress != null)
                BrowserAddress = AddressModel.Load(diskCurveNormalInfoDto.BrowserAddress);
            UseBrowserReg = diskCurveNormalInfoDto.UseBrowserReg;
            if (diskCurveNormalInfoDto.PreAddress != null)
                PreAddress = AddressModel.Load(diskCurveNormalInfoDto.PreAddress);
            UsePreReg = diskCurveNormalInfoDto.UsePreReg;
            if (diskCurveNormalInfoDto.NexAddress != null)
                NexAddress = AddressModel.Load(diskCurveNormalInfoDto.NexAddress);
            UseNexReg = diskCurveNormalInfoDto.UseNexReg;
            DayLength = diskCurveNormalInfoDto.DayLength;
            UseTimeOrigin = diskCurveNormalInfoDto.UseTimeOrigin;
            if (diskCurveNormalInfoDto.TimeOriginAddress != null)
                TimeOriginAddress = AddressModel.Load(diskCurveNormalInfoDto.TimeOriginAddress);
        }
        /// <summary>
        /// 保存当前配置数据模型在指定的参数配置数据传输对象中。
        /// </summary>
        /// <param name="diskCurveNormalInfoDto">
        /// 普通结构-磁盘曲线 参数配置数据传输对象。
        /// </param>
        public void Save([NotNull] DiskCurveNormalInfoDto diskCurveNormalInfoDto)
        {
            if (diskCurveNormalInfoDto == null)
                throw new ArgumentNullException("diskCurveNormalInfoDto");
            diskCurveNormalInfoDto.IsStartPositionVar = IsStartPositionVar;
            // An existing DTO address object is reused and overwritten. A new AddressInfoDto is
            // created only when the DTO has none. A null model address leaves the DTO's value
            // untouched.
            if (StarPositionAddress != null)
            {
                if (diskCurveNormalInfoDto.StarPositionAddress == null)
                    diskCurveNormalInfoDto.StarPositionAddress = new AddressInfoDto();
                StarPositionAddress.Save(diskCurveNormalInfoDto.StarPositionAddress);
            }
            diskCurveNormalInfoDto.IsTimeVar = IsTimeVar;
            diskCurveNormalInfoDto.TimeLength = TimeLength;
            diskCurveNormalInfoDto.StartPositionType = DiskCurveStartPositionTypeExtension.ToDto(StartPositionType);
            diskCurveNormalInfoDto.Scale = Scale;
            if (TimeLengthAddress != null)
            {
                if (diskCurveNormalInfoDto.TimeLengthAddress == null)
                    diskCurveNormalInfoDto.TimeLengthAddress = new AddressInfoDto();
                TimeLengthAddress.Save(diskCurveNormalInfoDto.TimeLengthAddress);
            }
            if (PauseAddress != null)
            {
                if (diskCurveNormalInfoDto.PauseAddress == null)
                    diskCurveNormalInfoDto.PauseAddress = new AddressInfoDto();
                PauseAddress.Save(diskCurveNormalInfoDto.PauseAddress);
            }
            diskCurveNormalInfoDto.IsUseCursor = IsUseCursor;
            if (CursorVisibility != null)
            {
                if (diskCurveNormalInfoDto.CursorVisibility == null)
                    diskCurveNormalInfoDto.CursorVisibility = new AddressInfoDto();
                CursorVisibility.Save(diskCurveNormalInfoDto.CursorVisibility);
            }
            diskCurveNormalInfoDto.CursorColor = CursorColor;
            if (CursorDataArea != null)
            {
                if (diskCurveNormalInfoDto.CursorDataArea == null)
                    diskCurveNormalInfoDto.CursorDataArea = new AddressInfoDto();
                CursorDataArea.Save(diskCurveNormalInfoDto.CursorDataArea);
            }
            diskCurveNormalInfoDto.IsUseZoom = IsUseZoom;
            diskCurveNormalInfoDto.IsTwoTouchZoom = IsTwoTouchZoom;
            diskCurveNormalInfoDto.IsRegisterControlZoom = IsRegisterControlZoom;
            if (RegisterControlZoom != null)
            {
                if (diskCurveNormalInfoDto.RegisterControlZoom == null)
                    diskCurveNormalInfoDto.RegisterControlZoom = new AddressInfoDto();
                RegisterControlZoom.Save(diskCurveNormalInfoDto.RegisterControlZoom);
            }
            // From here on, the DTO address is created whenever it is missing, and the model
            // property is saved without a null check. BrowserAddress, PreAddress, NexAddress and
            // TimeOriginAddress must therefore be set before Save is called.
            if (diskCurveNormalInfoDto.BrowserAddress == null)
                diskCurveNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            BrowserAddress.Save(diskCurveNormalInfoDto.BrowserAddress);
            diskCurveNormalInfoDto.UseBrowserReg = UseBrowserReg;
            if (diskCurveNormalInfoDto.PreAddress == null)
                diskCurveNormalInfoDto.PreAddress = AddressInfoDto.GetWordAddress();
            PreAddress.Save(diskCurveNormalInfoDto.PreAddress);
            diskCurveNormalInfoDto.UsePreReg = UsePreReg;
            if (diskCurveNormalInfoDto.NexAddress == null)
                diskCurveNormalInfoDto.NexAddress = AddressInfoDto.GetWordAddress();
            NexAddress.Save(diskCurveNormalInfoDto.NexAddress);
            diskCurveNormalInfoDto.UseNexReg = UseNexReg;
            diskCurveNormalInfoDto.DayLength = DayLength;
            diskCurveNormalInfoDto.UseTimeOrigin = UseTimeOrigin;
            if (diskCurveNormalInfoDto.TimeOriginAddress == null)
                diskCurveNormalInfoDto.TimeOriginAddress = AddressInfoDto.GetWordAddress();
            // A time origin address created here comes from GetWordAddress alone and does not get
            // the 6-word width that LoadCore sets. Save then copies the model's values onto it.
            TimeOriginAddress.Save(diskCurveNormalInfoDto.TimeOriginAddress);
            // Stamped last, so that a later Load skips every upgrade block and keeps the values
            // just written.
            diskCurveNormalInfoDto.Version = 4;
        }
    }
}
