/*
 * Holds the settings of a normal XY chart: the direction, a mode box, a data point, optional pause
 * and clean control addresses, and the cursor's color and addresses. Load creates a model from
 * XYChartNormalInfoDto, and Save writes one back, mapping each field one to one. Nested parts are
 * converted through their own Load and Save methods. The explicit interface members expose these
 * parts as the interface types that IXYChartNormalModel declares, which is how
 * XYChartNormaLocationManager reads them.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData;
using FenviDor.Hmi.Models.ModeBox;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal
{
    [Serializable]
    public class XYChartNormalModel : ModelBaseModel, IXYChartNormalModel
    {
        #region Public Properties

        public Direction Direction { get; set; }

        public ModeBoxModel ModeBoxInfo { get; set; }

        public XyDataModel DataPoint { get; set; }

        /// <summary>
        /// This flag only gates lookups through XYChartNormaLocationManager. PauseControlAddress is
        /// stored and saved whether or not the flag is set, and UseCleanControl works the same way
        /// for its address.
        /// </summary>
        public bool UsePauseControl { get; set; }

        public AddressModel PauseControlAddress { get; set; }

        public bool UseCleanControl { get; set; }

        public AddressModel CleanControlAddress { get; set; }

        /// <summary>
        /// This one flag gates both cursor addresses in XYChartNormaLocationManager.
        /// </summary>
        public bool UseCursor { get; set; }

        public AddressModel CursorVisibilityAddress { get; set; }
        public string CursorColor { get; set; }
        public AddressModel CursorCoordinateAddress { get; set; }

        #endregion
        #region Explicit Implementation

        /// <summary>
        /// The explicit members return the same stored objects typed as the interface expects, so
        /// the public properties can keep their concrete types for Load and Save.
        /// </summary>
        FenviDor.Hmi.ModeBox.IModeBoxModel IXYChartNormalModel.ModeBoxInfo
        {
            get { return ModeBoxInfo; }
        }

        FenviDor.Hmi.Data.IDataModel IXYChartNormalModel.DataPoint
        {
            get { return DataPoint; }
        }

        FenviDor.Hmi.Address.IWritableAddress IXYChartNormalModel.PauseControlAddress
        {
            get { return PauseControlAddress; }
        }

        FenviDor.Hmi.Address.IWritableAddress IXYChartNormalModel.CleanControlAddress
        {
            get { return CleanControlAddress; }
        }

        FenviDor.Hmi.Address.IWritableAddress IXYChartNormalModel.CursorVisibilityAddress
        {
            get { return CursorVisibilityAddress; }
        }

        FenviDor.Hmi.Address.IWritableAddress IXYChartNormalModel.CursorCoordinateAddress
        {
            get { return CursorCoordinateAddress; }
        }

        #endregion
        #region Load/Save

        [NotNull]
        public static XYChartNormalModel Load([NotNull]XYChartNormalInfoDto xYChartNormalInfoDto)
        {
            if (xYChartNormalInfoDto == null) throw new ArgumentNullException("xYChartNormalInfoDto");

            var model = new XYChartNormalModel();
            model.LoadCore(xYChartNormalInfoDto);
            return model;
        }

        /// <summary>
        /// Flags, Direction and CursorColor are copied as they are. Each nested part is loaded only
        /// when its DTO part is non-null; otherwise the property keeps its default of null.
        /// </summary>
        private void LoadCore(XYChartNormalInfoDto xYChartNormalInfoDto)
        {
            this.Direction = xYChartNormalInfoDto.Direction.FromDto();
            if (xYChartNormalInfoDto.ModeBoxInfo != null) this.ModeBoxInfo = ModeBoxModel.Load(xYChartNormalInfoDto.ModeBoxInfo);
            if (xYChartNormalInfoDto.DataPoint != null) this.DataPoint = XyDataModel.Load(xYChartNormalInfoDto.DataPoint);
            this.UsePauseControl = xYChartNormalInfoDto.UsePauseControl;
            if (xYChartNormalInfoDto.PauseControlAddress != null) this.PauseControlAddress = AddressModel.Load(xYChartNormalInfoDto.PauseControlAddress);
            this.UseCleanControl = xYChartNormalInfoDto.UseCleanControl;
            if (xYChartNormalInfoDto.CleanControlAddress != null) this.CleanControlAddress = AddressModel.Load(xYChartNormalInfoDto.CleanControlAddress);
            this.UseCursor = xYChartNormalInfoDto.UseCursor;
            if (xYChartNormalInfoDto.CursorVisibilityAddress != null) this.CursorVisibilityAddress = AddressModel.Load(xYChartNormalInfoDto.CursorVisibilityAddress);
            this.CursorColor = xYChartNormalInfoDto.CursorColor;
            if (xYChartNormalInfoDto.CursorCoordinateAddress != null) this.CursorCoordinateAddress = AddressModel.Load(xYChartNormalInfoDto.CursorCoordinateAddress);
        }

        public void Save([NotNull]XYChartNormalInfoDto xYChartNormalInfoDto)
        {
            if (xYChartNormalInfoDto == null) throw new ArgumentNullException("xYChartNormalInfoDto");

            // Save fills the DTO it is given instead of building a new one, so an existing DTO is
            // updated in place.
            xYChartNormalInfoDto.Direction = Direction.ToDto();
            // A null model part leaves the DTO's matching part untouched rather than clearing it.
            // A missing DTO part is created first, while an existing one is reused and filled by
            // the nested Save.
            if (ModeBoxInfo != null)
            {
                if (xYChartNormalInfoDto.ModeBoxInfo == null) xYChartNormalInfoDto.ModeBoxInfo = new ModeBoxInfoDto();
                ModeBoxInfo.Save(xYChartNormalInfoDto.ModeBoxInfo);
            }
            if (DataPoint != null)
            {
                if (xYChartNormalInfoDto.DataPoint == null) xYChartNormalInfoDto.DataPoint = new DataInfoDto();
                DataPoint.Save(xYChartNormalInfoDto.DataPoint);
            }
            // The flags are written every time, regardless of whether their addresses are set.
            xYChartNormalInfoDto.UsePauseControl = UsePauseControl;
            if (PauseControlAddress != null)
            {
                if (xYChartNormalInfoDto.PauseControlAddress == null) xYChartNormalInfoDto.PauseControlAddress = new AddressInfoDto();
                PauseControlAddress.Save(xYChartNormalInfoDto.PauseControlAddress);
            }
            xYChartNormalInfoDto.UseCleanControl = UseCleanControl;
            if (CleanControlAddress != null)
            {
                if (xYChartNormalInfoDto.CleanControlAddress == null) xYChartNormalInfoDto.CleanControlAddress = new AddressInfoDto();
                CleanControlAddress.Save(xYChartNormalInfoDto.CleanControlAddress);
            }
            xYChartNormalInfoDto.UseCursor = UseCursor;
            if (CursorVisibilityAddress != null)
            {
                if (xYChartNormalInfoDto.CursorVisibilityAddress == null) xYChartNormalInfoDto.CursorVisibilityAddress = new AddressInfoDto();
                CursorVisibilityAddress.Save(xYChartNormalInfoDto.CursorVisibilityAddress);
            }
            // The color string is copied even when null, so it overwrites any earlier value in the
            // DTO.
            xYChartNormalInfoDto.CursorColor = CursorColor;
            if (CursorCoordinateAddress != null)
            {
                if (xYChartNormalInfoDto.CursorCoordinateAddress == null) xYChartNormalInfoDto.CursorCoordinateAddress = new AddressInfoDto();
                CursorCoordinateAddress.Save(xYChartNormalInfoDto.CursorCoordinateAddress);
            }
        }

        #endregion
    }
}
