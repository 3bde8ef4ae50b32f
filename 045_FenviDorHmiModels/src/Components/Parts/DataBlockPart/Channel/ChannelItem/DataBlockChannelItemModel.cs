/*
 * Holds the display and data settings of one data block channel and copies them to and from a
 * DataBlockChannelItemInfoDto. Load creates a model and fills it from a DTO, and Save writes the
 * model into a DTO supplied by the caller; both handle the same set of fields. The nested address
 * and number entries are converted through AddressModel and NumberModel, and the enums through
 * FromDto and ToDto. The explicit interface members expose the addresses and numbers as
 * IWritableAddress and INumberModel, which is how DataBlockChannelItemLocationManager reaches
 * them.
 */
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem
{
    /// <summary>
    ///     数据块通道内容模型，此类为数据块单条通道的数据内容，如通道的栅格线，显示的点
    /// </summary>
    [Serializable]
    public class DataBlockChannelItemModel
        : ModelBaseModel, IDataBlockChannelItemModel
    {
        /// <summary>
        ///     获取或设置通道号（显示的点数按通道有效）
        /// </summary>
        public int ChannelNumber
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置标记点的颜色
        /// </summary>
        public string DotColor
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置要显示的点的大小
        /// </summary>
        public double DotSize
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置要显示的点的类型,<see cref="PointType" /> 枚举
        /// </summary>
        public PointType DotType
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置显示点的连线颜色
        /// </summary>
        public string LineColor
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置显示点的连线虚线类型，<see cref="DashStyleType" /> 枚举
        /// </summary>
        public DashStyleType LineDashStyle
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置显示点的连线宽度
        /// </summary>
        public double LineWidth
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置数据块要显示的最大值
        /// </summary>
        public NumberModel Maximum
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置数据块要显示的最小值
        /// </summary>
        public NumberModel Minimum
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置数据类型，参见数据类型数据规范
        /// </summary>
        /// <value>
        ///     数据类型
        /// </value>
        public DataType DataType
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置注释信息，此项可选
        /// </summary>
        public string Comment
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置采样点数量地址
        /// </summary>
        public AddressModel SamplesCount
        {
            // Stays null until it is set, or after a load from a DTO that has no samples-count
            // entry.
            get;
            set;
        }

        /// <summary>
        ///     获取或设置起始值地址
        /// </summary>
        public AddressModel StartAddress
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置标记一个对象是否为自动编配的地址，如果值等于true 则标记对象是自动编配的地址，否则标记对象不是自动编配的地址
        /// </summary>
        public bool IsAutoAddress
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置是否使用标记点，true 表示使用标记点，false 表示禁用标记点
        /// </summary>
        public bool IsUseDotMark
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置是否连显示点
        /// </summary>
        public bool IsUseLine
        {
            get;
            set;
        }

        /// <summary>
        ///     获取或设置线显示范围为显示点最小值的投影
        /// </summary>
        public bool IsUseXProjection
        {
            get;
            set;
        }

        /// <summary>
        /// These return the same instances as the public properties, typed as the interfaces, so
        /// they are null whenever the public property is null.
        /// </summary>
        IWritableAddress IDataBlockChannelItemModel.SamplesCount
        {
            get { return SamplesCount; }
        }

        IWritableAddress IDataBlockChannelItemModel.StartAddress
        {
            get { return StartAddress; }
        }

        INumberModel IDataBlockChannelItemModel.Minimum
        {
            get { return Minimum; }
        }

        INumberModel IDataBlockChannelItemModel.Maximum
        {
            get { return Maximum; }
        }

        /// <summary>
        ///     从 <see cref="DataBlockChannelItemInfoDto" /> 加载出一个 <see cref="DataBlockChannelItemModel" />
        /// </summary>
        [NotNull]
        public static DataBlockChannelItemModel Load(
            DataBlockChannelItemInfoDto dataBlockChannelItemInfoDto)
        {
            // Load never returns null; a null DTO throws instead.
            if (dataBlockChannelItemInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockChannelItemInfoDto");
            }
            // The model is built with the parameterless constructor, so any nested model the DTO
            // lacks stays null.
            var model = new DataBlockChannelItemModel();
            model.LoadCore(dataBlockChannelItemInfoDto);
            return model;
        }

        /// <summary>
        /// A nested entry that is null in the DTO is skipped and its property stays unset. For
        /// example, a DTO without Minimum gives a model whose Minimum is null, and a later Save
        /// then writes nothing for it.
        /// </summary>
        private void LoadCore(DataBlockChannelItemInfoDto dataBlockChannelItemInfoDto)
        {
            IsAutoAddress = dataBlockChannelItemInfoDto.IsAutoAddress;
            ChannelNumber = dataBlockChannelItemInfoDto.ChannelNumber;
            if (dataBlockChannelItemInfoDto.SamplesCount != null)
            {
                SamplesCount = AddressModel.Load(dataBlockChannelItemInfoDto.SamplesCount);
            }
            if (dataBlockChannelItemInfoDto.StartAddress != null)
            {
                StartAddress = AddressModel.Load(dataBlockChannelItemInfoDto.StartAddress);
            }
            // The enum values pass through FromDto here, mirrored by ToDto in Save.
            DataType = dataBlockChannelItemInfoDto.DataType.FromDto();
            Comment = dataBlockChannelItemInfoDto.Comment;
            IsUseDotMark = dataBlockChannelItemInfoDto.IsUseDotMark;
            DotColor = dataBlockChannelItemInfoDto.DotColor;
            DotSize = dataBlockChannelItemInfoDto.DotSize;
            DotType = dataBlockChannelItemInfoDto.DotType.FromDto();
            IsUseLine = dataBlockChannelItemInfoDto.IsUseLine;
            LineColor = dataBlockChannelItemInfoDto.LineColor;
            LineWidth = dataBlockChannelItemInfoDto.LineWidth;
            LineDashStyle = dataBlockChannelItemInfoDto.LineDashStyle.FromDto();
            IsUseXProjection = dataBlockChannelItemInfoDto.IsUseXProjection;
            if (dataBlockChannelItemInfoDto.Minimum != null)
            {
                Minimum = NumberModel.Load(dataBlockChannelItemInfoDto.Minimum);
            }
            if (dataBlockChannelItemInfoDto.Maximum != null)
            {
                Maximum = NumberModel.Load(dataBlockChannelItemInfoDto.Maximum);
            }
        }

        /// <summary>
        ///     保存通道内容
        /// </summary>
        public void Save(DataBlockChannelItemInfoDto dataBlockChannelItemInfoDto)
        {
            if (dataBlockChannelItemInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockChannelItemInfoDto");
            }
            dataBlockChannelItemInfoDto.IsAutoAddress = IsAutoAddress;
            dataBlockChannelItemInfoDto.ChannelNumber = ChannelNumber;
            // A null model property leaves the DTO's entry as it was rather than clearing it. For
            // example, saving a model whose StartAddress is null into a DTO that has a
            // StartAddress keeps the old value. When the model has a value, it is saved into the
            // DTO's existing object if there is one, otherwise a new AddressInfoDto is created
            // first.
            if (SamplesCount != null)
            {
                if (dataBlockChannelItemInfoDto.SamplesCount == null)
                    dataBlockChannelItemInfoDto.SamplesCount = new AddressInfoDto();
                SamplesCount.Save(dataBlockChannelItemInfoDto.SamplesCount);
            }
            if (StartAddress != null)
            {
                if (dataBlockChannelItemInfoDto.StartAddress == null)
                    dataBlockChannelItemInfoDto.StartAddress = new AddressInfoDto();
                StartAddress.Save(dataBlockChannelItemInfoDto.StartAddress);
            }
            // Plain values and enum conversions are always written, null strings included, so they
            // replace whatever the DTO held.
            dataBlockChannelItemInfoDto.DataType = DataType.ToDto();
            dataBlockChannelItemInfoDto.Comment = Comment;
            dataBlockChannelItemInfoDto.IsUseDotMark = IsUseDotMark;
            dataBlockChannelItemInfoDto.DotColor = DotColor;
            dataBlockChannelItemInfoDto.DotSize = DotSize;
            dataBlockChannelItemInfoDto.DotType = DotType.ToDto();
            dataBlockChannelItemInfoDto.IsUseLine = IsUseLine;
            dataBlockChannelItemInfoDto.LineColor = LineColor;
            dataBlockChannelItemInfoDto.LineWidth = LineWidth;
            dataBlockChannelItemInfoDto.LineDashStyle = LineDashStyle.ToDto();
            dataBlockChannelItemInfoDto.IsUseXProjection = IsUseXProjection;
            // Minimum and Maximum follow the same rule as the addresses, using NumberInfoDto as
            // the container.
            if (Minimum != null)
            {
                if (dataBlockChannelItemInfoDto.Minimum == null)
                    dataBlockChannelItemInfoDto.Minimum = new NumberInfoDto();
                Minimum.Save(dataBlockChannelItemInfoDto.Minimum);
            }
            if (Maximum != null)
            {
                if (dataBlockChannelItemInfoDto.Maximum == null)
                    dataBlockChannelItemInfoDto.Maximum = new NumberInfoDto();
                Maximum.Save(dataBlockChannelItemInfoDto.Maximum);
            }
        }
    }
}
