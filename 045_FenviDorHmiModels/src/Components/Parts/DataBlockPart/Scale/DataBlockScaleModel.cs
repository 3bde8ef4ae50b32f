using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Number;
using FenviDor.Hmi.Models.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale
{
    /// <summary>
    /// Represents scale info in data-block part.
    /// </summary>
    [Serializable]
    public class DataBlockScaleModel : ModelBaseModel, IDataBlockScaleModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the background color of the scale is configured.
        /// </summary>
        public bool IsBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the background color of the scale.
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the scale area color is configured.
        /// </summary>
        public bool IsScaleAeraColor { get; set; }

        /// <summary>
        /// Gets or sets the scale area color.
        /// </summary>
        public string ScaleAeraColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether x-axis scale is configured.
        /// </summary>
        public bool IsXAxisScale { get; set; }

        /// <summary>
        /// Gets or sets x-axis main scale bisection value.
        /// </summary>
        public int XMainScaleBisection { get; set; }

        /// <summary>
        /// Gets or sets x-axis main scale length value.
        /// </summary>
        public int XMainScaleLength { get; set; }

        /// <summary>
        /// Gets or sets x-axis color.
        /// </summary>
        public string XAxisColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether displaying x-axis sub scale is configured.
        /// </summary>
        public bool IsXAxisSubScale { get; set; }

        /// <summary>
        /// Gets or sets x-axis sub scale bisection value.
        /// </summary>
        public int XSubScaleBisection { get; set; }

        /// <summary>
        /// Gets or sets x-axis sub scale length value.
        /// </summary>
        public int XSubScaleLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether wide grid line scales are configured.
        /// </summary>
        public bool IsXShowGird { get; set; }

        /// <summary>
        /// Gets or sets wide grid line color.
        /// </summary>
        public string XGridColor { get; set; }

        /// <summary>
        /// Gets or sets wide grid line width.
        /// </summary>
        public double XGridWidth { get; set; }

        /// <summary>
        /// Gets or sets the dash style of wide grid line.
        /// </summary>
        public DashStyleType XGridType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether wide grid character is configured.
        /// </summary>
        public bool IsXMark { get; set; }

        /// <summary>
        /// Gets or sets the x-axis tick mark character font info.
        /// </summary>
        public FontModel XFontInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether y-axis scale is configured.
        /// </summary>
        public bool IsYAxisScale { get; set; }

        /// <summary>
        /// Gets or sets y-axis main scale bisection value.
        /// </summary>
        public int YMainScaleBisection { get; set; }

        /// <summary>
        /// Gets or sets y-axis main scale length value.
        /// </summary>
        public int YMainScaleLength { get; set; }

        /// <summary>
        /// Gets or sets y-axis color.
        /// </summary>
        public string YAxisColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether displaying y-axis sub scale is configured.
        /// </summary>
        public bool IsYAxisSubScale { get; set; }

        /// <summary>
        /// Gets or sets y-axis sub scale bisection value.
        /// </summary>
        public int YSubScaleBisection { get; set; }

        /// <summary>
        /// Gets or sets y-axis sub scale length value.
        /// </summary>
        public int YSubScaleLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether wide grid line scales are configured.
        /// </summary>
        public bool IsYShowGird { get; set; }

        /// <summary>
        /// Gets or sets wide grid line color.
        /// </summary>
        public string YGridColor { get; set; }

        /// <summary>
        /// Gets or sets wide grid line width.
        /// </summary>
        public double YGridWidth { get; set; }

        /// <summary>
        /// Gets or sets the dash style of wide grid line.
        /// </summary>
        public DashStyleType YGridType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether wide grid character is configured.
        /// </summary>
        public bool IsYMark { get; set; }

        /// <summary>
        /// Gets or sets the integer part of the Y-axis tick mark to display
        /// </summary>
        public int YInteger { get; set; }

        /// <summary>
        /// Gets or sets the decimal part of the Y-axis tick mark to display
        /// </summary>
        public int YDecimal { get; set; }

        /// <summary>
        /// Gets or sets the y-axis tick mark character font info.
        /// </summary>
        public FontModel YFontInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how to set scale100% ratio in scale dialog.
        /// </summary>
        public DataBlockScaleMinMaxType MinMaxType { get; set; }

        /// <summary>
        /// Gets or sets VC channel ID by which trend-graph controls.
        /// </summary>
        public int ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the max value of the channel.
        /// </summary>
        public double ChannelMaxValue { get; set; }

        /// <summary>
        /// Gets or sets the max value type of the channel.
        /// </summary>
        public NumberType ChannelMaxValueType { get; set; }

        /// <summary>
        /// Gets or sets the data type of the channel.
        /// </summary>
        public DataType ChannelDataType { get; set; }

        /// <summary>
        /// Gets or sets the min value of the channel.
        /// </summary>
        public double ChannelMinValue { get; set; }

        /// <summary>
        /// Gets or sets the min value type of the channel.
        /// </summary>
        public NumberType ChannelMinValueType { get; set; }

        /// <summary>
        /// Gets or sets the value of y minimum.
        /// </summary>
        public NumberModel Minimum { get; set; }

        /// <summary>
        /// Gets the value of y minimum.
        /// </summary>
        INumberModel IDataBlockScaleModel.Minimum
        {
            // The explicit interface member exposes the same instance as the public Minimum
            // property, so changes made through either view are shared.
            get { return Minimum; }
        }

        /// <summary>
        /// Gets or sets the value of y maximum.
        /// </summary>
        public NumberModel Maximum { get; set; }

        /// <summary>
        /// Gets the value of y maximum.
        /// </summary>
        INumberModel IDataBlockScaleModel.Maximum
        {
            // Returns the same instance as the public Maximum property; a null Maximum is passed
            // through unchanged to interface callers.
            get { return Maximum; }
        }

        /// <summary>
        /// Loads scale info.
        /// </summary>
        /// <param name="dataBlockScaleInfoDto">The scale info.</param>
        /// <exception cref="ArgumentNullException">dataBlockScaleInfoDto is null.</exception>
        [NotNull]
        public static DataBlockScaleModel Load([NotNull] DataBlockScaleInfoDto dataBlockScaleInfoDto)
        {
            if (dataBlockScaleInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockScaleInfoDto");
            }

            // Construction and loading are split so every loaded instance starts from default
            // values and then takes each field from the record, with no partial state visible to
            // callers.
            var instance = new DataBlockScaleModel();
            instance.LoadCore(dataBlockScaleInfoDto);
            return instance;
        }

        private void LoadCore([NotNull] DataBlockScaleInfoDto dataBlockScaleInfoDto)
        {
            // Each flag is copied independently of its value, so a colour or scale value is kept
            // even when its flag is false and survives a later save.
            this.IsBackgroundColor = dataBlockScaleInfoDto.IsBackgroundColor;
            this.BackgroundColor = dataBlockScaleInfoDto.BackgroundColor;
            this.IsScaleAeraColor = dataBlockScaleInfoDto.IsScaleAeraColor;
            this.ScaleAeraColor = dataBlockScaleInfoDto.ScaleAeraColor;
            this.IsXAxisScale = dataBlockScaleInfoDto.IsXAxisScale;
            this.XMainScaleBisection = dataBlockScaleInfoDto.XMainScaleBisection;
            this.XMainScaleLength = dataBlockScaleInfoDto.XMainScaleLength;
            this.XAxisColor = dataBlockScaleInfoDto.XAxisColor;
            this.IsXAxisSubScale = dataBlockScaleInfoDto.IsXAxisSubScale;
            this.XSubScaleBisection = dataBlockScaleInfoDto.XSubScaleBisection;
            this.XSubScaleLength = dataBlockScaleInfoDto.XSubScaleLength;
            this.IsXShowGird = dataBlockScaleInfoDto.IsXShowGird;
            this.XGridColor = dataBlockScaleInfoDto.XGridColor;
            this.XGridWidth = dataBlockScaleInfoDto.XGridWidth;
            // Enum-like values go through the FromDto converters rather than a cast, keeping the
            // stored representation separate from the model type; Save must use the matching ToDto
            // for each one.
            this.XGridType = DashStyleTypeExtension.FromDto(dataBlockScaleInfoDto.XGridType);
            this.IsXMark = dataBlockScaleInfoDto.IsXMark;
            // A missing font record leaves XFontInfo at its current value, null on a fresh
            // instance, instead of creating a default font.
            if (dataBlockScaleInfoDto.XFontInfo != null)
            {
                this.XFontInfo = FontModel.Load(dataBlockScaleInfoDto.XFontInfo);
            }
            this.IsYAxisScale = dataBlockScaleInfoDto.IsYAxisScale;
            this.YMainScaleBisection = dataBlockScaleInfoDto.YMainScaleBisection;
            this.YMainScaleLength = dataBlockScaleInfoDto.YMainScaleLength;
            this.YAxisColor = dataBlockScaleInfoDto.YAxisColor;
            this.IsYAxisSubScale = dataBlockScaleInfoDto.IsYAxisSubScale;
            this.YSubScaleBisection = dataBlockScaleInfoDto.YSubScaleBisection;
            this.YSubScaleLength = dataBlockScaleInfoDto.YSubScaleLength;
            this.IsYShowGird = dataBlockScaleInfoDto.IsYShowGird;
            this.YGridColor = dataBlockScaleInfoDto.YGridColor;
            this.YGridWidth = dataBlockScaleInfoDto.YGridWidth;
            this.YGridType = DashStyleTypeExtension.FromDto(dataBlockScaleInfoDto.YGridType);
            this.IsYMark = dataBlockScaleInfoDto.IsYMark;
            this.YInteger = dataBlockScaleInfoDto.YInteger;
            this.YDecimal = dataBlockScaleInfoDto.YDecimal;
            // Same rule as the x-axis font: no record means YFontInfo stays null.
            if (dataBlockScaleInfoDto.YFontInfo != null)
            {
                this.YFontInfo = FontModel.Load(dataBlockScaleInfoDto.YFontInfo);
            }
            // The channel fields below are copied as independent values; nothing here checks that
            // ChannelMinValue is below ChannelMaxValue or that the value types match
            // ChannelDataType.
            this.MinMaxType = DataBlockScaleMinMaxTypeExtension.FromDto(dataBlockScaleInfoDto.MinMaxType);
            this.ChannelId = dataBlockScaleInfoDto.ChannelId;
            this.ChannelMaxValue = dataBlockScaleInfoDto.ChannelMaxValue;
            this.ChannelMaxValueType = NumberTypeExtension.FromDto(dataBlockScaleInfoDto.ChannelMaxValueType);
            this.ChannelDataType = DataTypeExtension.FromDto(dataBlockScaleInfoDto.ChannelDataType);
            this.ChannelMinValue = dataBlockScaleInfoDto.ChannelMinValue;
            this.ChannelMinValueType = NumberTypeExtension.FromDto(dataBlockScaleInfoDto.ChannelMinValueType);
            // Minimum and Maximum are only loaded when present, so callers reading them must allow
            // for null.
            if (dataBlockScaleInfoDto.Minimum != null)
            {
                this.Minimum = NumberModel.Load(dataBlockScaleInfoDto.Minimum);
            }
            if (dataBlockScaleInfoDto.Maximum != null)
            {
                this.Maximum = NumberModel.Load(dataBlockScaleInfoDto.Maximum);
            }
        }

        /// <summary>
        /// Saves scale info.
        /// </summary>
        /// <param name="dataBlockScaleInfoDto">The scale info.</param>
        /// <exception cref="ArgumentNullException">dataBlockScaleInfoDto is null.</exception>
        public void Save([NotNull] DataBlockScaleInfoDto dataBlockScaleInfoDto)
        {
            if (dataBlockScaleInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockScaleInfoDto");
            }

            // Save writes into a record owned by the caller rather than returning a new one, so
            // fields this method does not touch keep whatever the record already held.
            dataBlockScaleInfoDto.IsBackgroundColor = this.IsBackgroundColor;
            dataBlockScaleInfoDto.BackgroundColor = this.BackgroundColor;
            dataBlockScaleInfoDto.IsScaleAeraColor = this.IsScaleAeraColor;
            dataBlockScaleInfoDto.ScaleAeraColor = this.ScaleAeraColor;
            dataBlockScaleInfoDto.IsXAxisScale = this.IsXAxisScale;
            dataBlockScaleInfoDto.XMainScaleBisection = this.XMainScaleBisection;
            dataBlockScaleInfoDto.XMainScaleLength = this.XMainScaleLength;
            dataBlockScaleInfoDto.XAxisColor = this.XAxisColor;
            dataBlockScaleInfoDto.IsXAxisSubScale = this.IsXAxisSubScale;
            dataBlockScaleInfoDto.XSubScaleBisection = this.XSubScaleBisection;
            dataBlockScaleInfoDto.XSubScaleLength = this.XSubScaleLength;
            dataBlockScaleInfoDto.IsXShowGird = this.IsXShowGird;
            dataBlockScaleInfoDto.XGridColor = this.XGridColor;
            dataBlockScaleInfoDto.XGridWidth = this.XGridWidth;
            dataBlockScaleInfoDto.XGridType = DashStyleTypeExtension.ToDto(this.XGridType);
            dataBlockScaleInfoDto.IsXMark = this.IsXMark;
            // When XFontInfo is null, the record's existing font entry is left as it is rather
            // than cleared, so an old font can survive a save.
            if (this.XFontInfo != null)
            {
                // A missing font record is created on demand so that FontModel.Save always
                // receives a non-null target.
                if (dataBlockScaleInfoDto.XFontInfo == null)
                {
                    dataBlockScaleInfoDto.XFontInfo = new FontInfoDto();
                }
                this.XFontInfo.Save(dataBlockScaleInfoDto.XFontInfo);
            }
            dataBlockScaleInfoDto.IsYAxisScale = this.IsYAxisScale;
            dataBlockScaleInfoDto.YMainScaleBisection = this.YMainScaleBisection;
            dataBlockScaleInfoDto.YMainScaleLength = this.YMainScaleLength;
            dataBlockScaleInfoDto.YAxisColor = this.YAxisColor;
            dataBlockScaleInfoDto.IsYAxisSubScale = this.IsYAxisSubScale;
            dataBlockScaleInfoDto.YSubScaleBisection = this.YSubScaleBisection;
            dataBlockScaleInfoDto.YSubScaleLength = this.YSubScaleLength;
            dataBlockScaleInfoDto.IsYShowGird = this.IsYShowGird;
            dataBlockScaleInfoDto.YGridColor = this.YGridColor;
            dataBlockScaleInfoDto.YGridWidth = this.YGridWidth;
            dataBlockScaleInfoDto.YGridType = DashStyleTypeExtension.ToDto(this.YGridType);
            dataBlockScaleInfoDto.IsYMark = this.IsYMark;
            dataBlockScaleInfoDto.YInteger = this.YInteger;
            dataBlockScaleInfoDto.YDecimal = this.YDecimal;
            // Same pattern as the x-axis font: create the record only when needed, and leave it
            // unchanged when the model has no font.
            if (this.YFontInfo != null)
            {
                if (dataBlockScaleInfoDto.YFontInfo == null)
                {
                    dataBlockScaleInfoDto.YFontInfo = new FontInfoDto();
                }
                this.YFontInfo.Save(dataBlockScaleInfoDto.YFontInfo);
            }
            dataBlockScaleInfoDto.MinMaxType = DataBlockScaleMinMaxTypeExtension.ToDto(this.MinMaxType);
            dataBlockScaleInfoDto.ChannelId = this.ChannelId;
            dataBlockScaleInfoDto.ChannelMaxValue = this.ChannelMaxValue;
            dataBlockScaleInfoDto.ChannelMaxValueType = NumberTypeExtension.ToDto(this.ChannelMaxValueType);
            dataBlockScaleInfoDto.ChannelDataType = DataTypeExtension.ToDto(this.ChannelDataType);
            dataBlockScaleInfoDto.ChannelMinValue = this.ChannelMinValue;
            dataBlockScaleInfoDto.ChannelMinValueType = NumberTypeExtension.ToDto(this.ChannelMinValueType);
            // A null Minimum leaves any existing Minimum in the record unchanged; a non-null one
            // overwrites it in place, or writes into a newly created record.
            if (this.Minimum != null)
            {
                if (dataBlockScaleInfoDto.Minimum == null)
                {
                    dataBlockScaleInfoDto.Minimum = new NumberInfoDto();
                }
                this.Minimum.Save(dataBlockScaleInfoDto.Minimum);
            }
            // Maximum follows the same rule as Minimum, so the record's pair can end up mixing new
            // and old values when only one side is set.
            if (this.Maximum != null)
            {
                if (dataBlockScaleInfoDto.Maximum == null)
                {
                    dataBlockScaleInfoDto.Maximum = new NumberInfoDto();
                }
                this.Maximum.Save(dataBlockScaleInfoDto.Maximum);
            }
        }
    }
}
