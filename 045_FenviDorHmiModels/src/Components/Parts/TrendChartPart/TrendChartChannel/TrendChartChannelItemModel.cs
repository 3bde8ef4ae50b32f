/*
 * Holds one trend-chart channel's settings: its source address and data type, dot-mark and line
 * styling, value range, an optional dynamic line color address, and optional minimum and maximum
 * statistics addresses. Load builds the model from a transfer object, first filling in fields that
 * older versions lack. Save writes every field back and stamps version 2. The explicit interface
 * members expose the concrete data and address models through the interface's read-only
 * abstractions.
 */
#region

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Models.HMI;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    [Serializable]
    public class TrendChartChannelItemModel : ModelBaseModel, ITrendChartChannelItemModel
    {
        public int Id { get; set; }

        public bool IsUse { get; set; }

        public string Address { get; set; }

        public string DataType { get; set; }

        public int WordCount { get; set; }

        public string Note { get; set; }

        public bool IsDotMark { get; set; }

        public string DotMarkColor { get; set; }

        public int DotMarkSize { get; set; }

        public PointType DotMarkType { get; set; }

        public bool IsLine { get; set; }

        public string LineColor { get; set; }

        public double LineWidth { get; set; }

        public DashStyleType LineType { get; set; }

        public bool IsXAxisProjection { get; set; }

        public DataModel Minimun { get; set; }

        public DataModel Maximun { get; set; }

        public bool UseDynamicLineColor { get; set; }

        public AddressModel DynamicLineColorAddress { get; set; }

        public bool UseStatistics { get; set; }

        public AddressModel MinValueAddress { get; set; }

        public AddressModel MaxValueAddress { get; set; }

        #region ITrendChartChannelItemModel

        /// <summary>
        /// These explicit members return the same objects as the public properties, typed as the
        /// interface's data and address abstractions; a null property yields null.
        /// </summary>
        IDataModel ITrendChartChannelItemModel.Minimun
        {
            get { return Minimun; }
        }

        IDataModel ITrendChartChannelItemModel.Maximun
        {
            get { return Maximun; }
        }

        IWritableAddress ITrendChartChannelItemModel.DynamicLineColorAddress
        {
            get { return DynamicLineColorAddress; }
        }

        IWritableAddress ITrendChartChannelItemModel.MinValueAddress
        {
            get { return MinValueAddress; }
        }

        IWritableAddress ITrendChartChannelItemModel.MaxValueAddress
        {
            get { return MaxValueAddress; }
        }

        #endregion

        /// <summary>
        /// Load always builds a fresh instance and fills it through LoadCore; a null argument
        /// throws ArgumentNullException.
        /// </summary>
        [NotNull]
        public static TrendChartChannelItemModel Load([NotNull] TrendChartChannelItemInfoDto trendChartChannelItemInfoDto)
        {
            if (trendChartChannelItemInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartChannelItemInfoDto));
            }
            var model = new TrendChartChannelItemModel();
            model.LoadCore(trendChartChannelItemInfoDto);
            return model;
        }

        /// <summary>
        /// The version upgrades change the DTO passed in, not a copy, so the caller's object ends
        /// up with the defaults filled in. The steps are cumulative. A version 0 object gets both
        /// the dynamic line color defaults and the statistics defaults. A version 1 object gets
        /// only the statistics defaults. A version 2 object is copied as it is.
        /// </summary>
        private void LoadCore(TrendChartChannelItemInfoDto trendChartChannelItemInfoDto)
        {
            if (trendChartChannelItemInfoDto.Version < 1)
            {
                trendChartChannelItemInfoDto.UseDynamicLineColor = false;
                trendChartChannelItemInfoDto.DynamicLineColorAddress = AddressInfoDto.GetWordAddress();
            }
            if (trendChartChannelItemInfoDto.Version < 2)
            {
                trendChartChannelItemInfoDto.UseStatistics = false;
                trendChartChannelItemInfoDto.MinValueAddress = AddressInfoDto.GetWordAddress();
                trendChartChannelItemInfoDto.MinValueAddress.DataTypeIsVisible = false;
                trendChartChannelItemInfoDto.MaxValueAddress = AddressInfoDto.GetWordAddress();
                trendChartChannelItemInfoDto.MaxValueAddress.DataTypeIsVisible = false;
            }

            Id = trendChartChannelItemInfoDto.Id;
            IsUse = trendChartChannelItemInfoDto.IsUse;
            Address = trendChartChannelItemInfoDto.Address;
            DataType = trendChartChannelItemInfoDto.DataType;
            WordCount = trendChartChannelItemInfoDto.WordCount;
            Note = trendChartChannelItemInfoDto.Note;
            IsDotMark = trendChartChannelItemInfoDto.IsDotMark;
            DotMarkColor = trendChartChannelItemInfoDto.DotMarkColor;
            DotMarkSize = trendChartChannelItemInfoDto.DotMarkSize;
            // Point and dash styles are converted between DTO and model enums by FromDto here and
            // by ToDto in Save.
            DotMarkType = trendChartChannelItemInfoDto.DotMarkType.FromDto();
            IsLine = trendChartChannelItemInfoDto.IsLine;
            LineColor = trendChartChannelItemInfoDto.LineColor;
            LineWidth = trendChartChannelItemInfoDto.LineWidth;
            LineType = trendChartChannelItemInfoDto.LineType.FromDto();
            IsXAxisProjection = trendChartChannelItemInfoDto.IsXAxisProjection;
            // Range values are loaded only when present. An absent one leaves the property null,
            // and Save then leaves that part of the DTO untouched.
            if (trendChartChannelItemInfoDto.Minimun != null)
            {
                Minimun = DataModel.Load(trendChartChannelItemInfoDto.Minimun);
            }
            if (trendChartChannelItemInfoDto.Maximun != null)
            {
                Maximun = DataModel.Load(trendChartChannelItemInfoDto.Maximun);
            }
            UseDynamicLineColor = trendChartChannelItemInfoDto.UseDynamicLineColor;
            // The dynamic line color address is loaded without a null check; for objects below
            // version 1 the upgrade step above supplies one.
            DynamicLineColorAddress = AddressModel.Load(trendChartChannelItemInfoDto.DynamicLineColorAddress);
            UseStatistics = trendChartChannelItemInfoDto.UseStatistics;
            // From version 2 onward the statistics addresses are not defaulted, so an absent one
            // leaves the property null.
            if (trendChartChannelItemInfoDto.MinValueAddress != null)
            {
                MinValueAddress = AddressModel.Load(trendChartChannelItemInfoDto.MinValueAddress);
            }
            if (trendChartChannelItemInfoDto.MaxValueAddress != null)
            {
                MaxValueAddress = AddressModel.Load(trendChartChannelItemInfoDto.MaxValueAddress);
            }
        }

        /// <summary>
        /// Save fills the given DTO in place: it reuses nested objects the DTO already holds and
        /// creates only missing ones. It always marks the result as version 2, the highest level
        /// LoadCore upgrades to, so a saved object skips every upgrade step when it is loaded
        /// again.
        /// </summary>
        public void Save(TrendChartChannelItemInfoDto trendChartChannelItemInfoDto)
        {
            if (trendChartChannelItemInfoDto == null)
            {
                throw new ArgumentNullException(nameof(trendChartChannelItemInfoDto));
            }
            trendChartChannelItemInfoDto.Id = Id;
            trendChartChannelItemInfoDto.IsUse = IsUse;
            trendChartChannelItemInfoDto.Address = Address;
            trendChartChannelItemInfoDto.DataType = DataType;
            trendChartChannelItemInfoDto.WordCount = WordCount;
            trendChartChannelItemInfoDto.Note = Note;
            trendChartChannelItemInfoDto.IsDotMark = IsDotMark;
            trendChartChannelItemInfoDto.DotMarkColor = DotMarkColor;
            trendChartChannelItemInfoDto.DotMarkSize = DotMarkSize;
            trendChartChannelItemInfoDto.DotMarkType = DotMarkType.ToDto();
            trendChartChannelItemInfoDto.IsLine = IsLine;
            trendChartChannelItemInfoDto.LineColor = LineColor;
            trendChartChannelItemInfoDto.LineWidth = LineWidth;
            trendChartChannelItemInfoDto.LineType = LineType.ToDto();
            trendChartChannelItemInfoDto.IsXAxisProjection = IsXAxisProjection;
            // A range value is written only when set. A missing DTO range object is created first
            // and then filled by the data model's own Save.
            if (Minimun != null)
            {
                if (trendChartChannelItemInfoDto.Minimun == null)
                {
                    trendChartChannelItemInfoDto.Minimun = new DataInfoDto();
                }
                Minimun.Save(trendChartChannelItemInfoDto.Minimun);
            }
            if (Maximun != null)
            {
                if (trendChartChannelItemInfoDto.Maximun == null)
                {
                    trendChartChannelItemInfoDto.Maximun = new DataInfoDto();
                }
                Maximun.Save(trendChartChannelItemInfoDto.Maximun);
            }
            trendChartChannelItemInfoDto.UseDynamicLineColor = UseDynamicLineColor;
            // A null dynamic line color address leaves the DTO's address as it was.
            if (DynamicLineColorAddress != null)
            {
                if (trendChartChannelItemInfoDto.DynamicLineColorAddress == null)
                {
                    trendChartChannelItemInfoDto.DynamicLineColorAddress = AddressInfoDto.GetWordAddress();
                }
                DynamicLineColorAddress.Save(trendChartChannelItemInfoDto.DynamicLineColorAddress);
            }
            trendChartChannelItemInfoDto.UseStatistics = UseStatistics;
            // Unlike the other nested objects, the statistics addresses are saved without checking
            // the model side, so MinValueAddress and MaxValueAddress must both be set before Save.
            // Load sets them for any object below version 2, or for one that carries them.
            if (trendChartChannelItemInfoDto.MinValueAddress == null)
            {
                trendChartChannelItemInfoDto.MinValueAddress = AddressInfoDto.GetWordAddress();
            }
            MinValueAddress.Save(trendChartChannelItemInfoDto.MinValueAddress);
            if (trendChartChannelItemInfoDto.MaxValueAddress == null)
            {
                trendChartChannelItemInfoDto.MaxValueAddress = AddressInfoDto.GetWordAddress();
            }
            MaxValueAddress.Save(trendChartChannelItemInfoDto.MaxValueAddress);
            trendChartChannelItemInfoDto.Version = 2;
        }
    }
}
