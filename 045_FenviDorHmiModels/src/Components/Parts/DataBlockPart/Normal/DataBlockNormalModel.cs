/*
 * Holds the display and control settings of a normal data block and maps them to and from
 * DataBlockNormalInfoDto. Load creates a model and copies each DTO field, converting the direction
 * with FromDto and the nested mode box and address DTOs with their own Load methods. Save writes
 * back into a caller-supplied DTO, converting the direction with ToDto and saving each nested
 * object into the DTO's existing instance, or into a new one when that slot is null. The explicit
 * interface members expose the nested objects as IModeBoxModel and IWritableAddress.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.ModeBox;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.ModeBox;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal
{
    [Serializable]
    public class DataBlockNormalModel : ModelBaseModel, IDataBlockNormalModel
    {
        // 存储样本数
        public int SamplesCount { get; set; }

        // 数据走向
        public DataBlockDirectionType Direction { get; set; }

        // 是否使用滚动条
        public bool IsScrollBar { get; set; }

        // 滚动条宽度
        public int ScrollBarWidth { get; set; }

        // 是否分屏
        public bool IsDelimitScreen { get; set; }

        // 模式框
        public ModeBoxModel ModeBoxInfo { get; set; }

        // 是否使用暂停
        public bool IsStopControl { get; set; }

        // 暂停地址
        public AddressModel StopControl { get; set; }

        // 是否使用清除
        public bool IsClearControl { get; set; }

        // 清除地址
        public AddressModel ClearControl { get; set; }

        // 是否使用游标
        public bool IsUseCursor { get; set; }

        // 游标可视bit地址
        public AddressModel CursorVisibility { get; set; }

        // 游标颜色
        public string CursorColor { get; set; }

        // 游标显示数据区
        public AddressModel CursorDataArea { get; set; }

        // 是否支持放大缩小
        public bool IsUseZoom { get; set; }

        // 放大缩小是否支持双指放大缩小
        public bool IsTwoTouchZoom { get; set; }

        // 是否使用放大缩小寄存器控制
        public bool IsRegisterControlZoom { get; set; }

        // 放大缩小控制寄存器
        public AddressModel RegisterControlZoom { get; set; }


        #region IDataBlockNormalModel接口实现

        /// <summary>
        /// The interface members return the same instances held by the public properties, so a null
        /// property also reads as null through the interface.
        /// </summary>
        IModeBoxModel IDataBlockNormalModel.ModeBoxInfo
        {
            get { return ModeBoxInfo; }
        }

        IWritableAddress IDataBlockNormalModel.StopControl
        {
            get { return StopControl; }
        }

        IWritableAddress IDataBlockNormalModel.ClearControl
        {
            get { return ClearControl; }
        }

        IWritableAddress IDataBlockNormalModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }

        IWritableAddress IDataBlockNormalModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }

        IWritableAddress IDataBlockNormalModel.RegisterControlZoom
        {
            get { return RegisterControlZoom; }
        }

        #endregion


        /// <summary>
        /// 加载数据
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="dataBlockNormalInfoDto"/> is Null.</exception>
        [NotNull]
        public static DataBlockNormalModel Load(DataBlockNormalInfoDto dataBlockNormalInfoDto)
        {
            if (dataBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockNormalInfoDto");
            }

            var dataBlockNormalModel = new DataBlockNormalModel();
            dataBlockNormalModel.LoadCore(dataBlockNormalInfoDto);
            return dataBlockNormalModel;
        }

        private void LoadCore(DataBlockNormalInfoDto dataBlockNormalInfoDto)
        {
            SamplesCount = dataBlockNormalInfoDto.SamplesCount;
            // Direction is kept as the model enum. FromDto here and ToDto in Save convert between
            // it and the DTO form.
            Direction = dataBlockNormalInfoDto.Direction.FromDto();
            IsScrollBar = dataBlockNormalInfoDto.IsScrollBar;
            ScrollBarWidth = dataBlockNormalInfoDto.ScrollBarWidth;
            IsDelimitScreen = dataBlockNormalInfoDto.IsDelimitScreen;

            // Nested objects are loaded only when present. A null mode box or address DTO leaves
            // the matching property null, which is its default on a new model.
            if (dataBlockNormalInfoDto.ModeBoxInfo != null)
            {
                ModeBoxInfo = ModeBoxModel.Load(dataBlockNormalInfoDto.ModeBoxInfo);
            }

            // Each Is... flag is copied on its own, independent of whether its address exists. A
            // model can therefore have IsStopControl true with a null StopControl if the DTO was
            // that way.
            IsStopControl = dataBlockNormalInfoDto.IsStopControl;
            if (dataBlockNormalInfoDto.StopControl != null)
            {
                StopControl = AddressModel.Load(dataBlockNormalInfoDto.StopControl);
            }

            IsClearControl = dataBlockNormalInfoDto.IsClearControl;
            if (dataBlockNormalInfoDto.ClearControl != null)
            {
                ClearControl = AddressModel.Load(dataBlockNormalInfoDto.ClearControl);
            }

            IsUseCursor = dataBlockNormalInfoDto.IsUseCursor;
            if (dataBlockNormalInfoDto.CursorVisibility != null)
            {
                CursorVisibility = AddressModel.Load(dataBlockNormalInfoDto.CursorVisibility);
            }

            // CursorColor is copied as the string it is in the DTO, with no parsing or check.
            CursorColor = dataBlockNormalInfoDto.CursorColor;
            if (dataBlockNormalInfoDto.CursorDataArea != null)
            {
                CursorDataArea = AddressModel.Load(dataBlockNormalInfoDto.CursorDataArea);
            }

            IsUseZoom = dataBlockNormalInfoDto.IsUseZoom;
            IsTwoTouchZoom = dataBlockNormalInfoDto.IsTwoTouchZoom;
            IsRegisterControlZoom = dataBlockNormalInfoDto.IsRegisterControlZoom;
            if (dataBlockNormalInfoDto.RegisterControlZoom != null)
            {
                RegisterControlZoom = AddressModel.Load(dataBlockNormalInfoDto.RegisterControlZoom);
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="dataBlockNormalInfoDto"/> is Null.</exception>
        public void Save(DataBlockNormalInfoDto dataBlockNormalInfoDto)
        {
            if (dataBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockNormalInfoDto");
            }

            // Plain values are always overwritten, so after Save the DTO's scalar fields match the
            // model.
            dataBlockNormalInfoDto.SamplesCount = SamplesCount;
            dataBlockNormalInfoDto.Direction = Direction.ToDto();
            dataBlockNormalInfoDto.IsScrollBar = IsScrollBar;
            dataBlockNormalInfoDto.ScrollBarWidth = ScrollBarWidth;
            dataBlockNormalInfoDto.IsDelimitScreen = IsDelimitScreen;
            // A nested object is saved into the DTO's existing instance when there is one, reusing
            // it rather than replacing it. A new DTO is created only when that slot is null.
            if (ModeBoxInfo != null)
            {
                if (dataBlockNormalInfoDto.ModeBoxInfo == null)
                {
                    dataBlockNormalInfoDto.ModeBoxInfo = new FenviDor.Models.HMI.ModeBoxInfoDto();
                }

                ModeBoxInfo.Save(dataBlockNormalInfoDto.ModeBoxInfo);
            }

            dataBlockNormalInfoDto.IsStopControl = IsStopControl;
            // When the model's address is null nothing is written, so the DTO keeps whatever
            // StopControl it already had instead of being cleared. The same holds for each nested
            // address below.
            if (StopControl != null)
            {
                if (dataBlockNormalInfoDto.StopControl == null)
                {
                    dataBlockNormalInfoDto.StopControl = new FenviDor.Models.HMI.AddressInfoDto();
                }

                StopControl.Save(dataBlockNormalInfoDto.StopControl);
            }

            dataBlockNormalInfoDto.IsClearControl = IsClearControl;
            if (ClearControl != null)
            {
                if (dataBlockNormalInfoDto.ClearControl == null)
                {
                    dataBlockNormalInfoDto.ClearControl = new FenviDor.Models.HMI.AddressInfoDto();
                }

                ClearControl.Save(dataBlockNormalInfoDto.ClearControl);
            }

            dataBlockNormalInfoDto.IsUseCursor = IsUseCursor;
            if (CursorVisibility != null)
            {
                if (dataBlockNormalInfoDto.CursorVisibility == null)
                {
                    dataBlockNormalInfoDto.CursorVisibility = new FenviDor.Models.HMI.AddressInfoDto();
                }

                CursorVisibility.Save(dataBlockNormalInfoDto.CursorVisibility);
            }

            // CursorColor is written even when null, unlike the nested addresses.
            dataBlockNormalInfoDto.CursorColor = CursorColor;
            if (CursorDataArea != null)
            {
                if (dataBlockNormalInfoDto.CursorDataArea == null)
                {
                    dataBlockNormalInfoDto.CursorDataArea = new FenviDor.Models.HMI.AddressInfoDto();
                }

                CursorDataArea.Save(dataBlockNormalInfoDto.CursorDataArea);
            }

            // IsTwoTouchZoom and IsRegisterControlZoom are stored even when IsUseZoom is false;
            // nothing here ties the three flags together.
            dataBlockNormalInfoDto.IsUseZoom = IsUseZoom;
            dataBlockNormalInfoDto.IsTwoTouchZoom = IsTwoTouchZoom;
            dataBlockNormalInfoDto.IsRegisterControlZoom = IsRegisterControlZoom;
            // As with the other addresses, a null RegisterControlZoom leaves the DTO's zoom
            // register address as it was. A model loaded from a DTO that lacks it therefore saves
            // back without changing that field.
            if (RegisterControlZoom != null)
            {
                if (dataBlockNormalInfoDto.RegisterControlZoom == null)
                {
                    dataBlockNormalInfoDto.RegisterControlZoom = new FenviDor.Models.HMI.AddressInfoDto();
                }

                RegisterControlZoom.Save(dataBlockNormalInfoDto.RegisterControlZoom);
            }
        }
    }
}
