/*
 * Holds the settings of a normal trend chart and converts them to and from
 * TrendChartNormalInfoDto. Load creates a model and runs LoadCore. LoadCore first upgrades older
 * DTOs in place through a chain of version steps, then copies the values into the properties. Save
 * writes the properties back into an existing DTO and stamps it as version 8, so a saved DTO skips
 * every upgrade when it is loaded again. The address properties are AddressModel values, and
 * explicit interface members expose them to ITrendChartNormalModel readers as IWritableAddress.
 * HistoryFileAddress is exposed as INewAddress.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    [Serializable]
    public class TrendChartNormalModel : ModelBaseModel, ITrendChartNormalModel
    {
        #region ITrendChartNormalModel

        public int MaxSamples { get; set; }

        #region ITrendChartNormalModel

        public TrendChartDirectionType Direction { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsScrollBar { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public int ScrollBarWidth { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsRollBack { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public int RollBackPoint { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsDelimitScreen { get; set; }

        #endregion

        #region ITrendChartNormalModel

        /// <summary>
        /// Address properties stay null after loading when the DTO has no entry for them; the other
        /// address properties below behave the same.
        /// </summary>
        public AddressModel PauseAddress { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsUseCursor { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public AddressModel CursorVisibility { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public string CursorColor { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public AddressModel CursorDataArea { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsUseZoom { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsTwoTouchZoom { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsRegisterControlZoom { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public AddressModel RegisterControlZoom { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsRefresh { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool UseBrowserReg { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public AddressModel BrowserAddress { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public int AutoRecoverTime { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public int TimeSpan { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public bool IsTimeSpan { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public ValuesType TimeSpanType { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public AddressModel TimeSpanAddress { get; set; }

        #endregion

        #region ITrendChartNormalModel

        public TrendChartDisplayType DisplayType { get; set; }

        #endregion

        #region ITrendChartNormalModel

        /// <summary>
        /// Set by LoadCore only when DisplayType is History; otherwise it stays null on a loaded
        /// model.
        /// </summary>
        public AddressData HistoryFileAddress { get; set; }

        #endregion

        #region ITrendChartNormalModel

        /// <summary>
        /// The explicit implementations return the same objects as the public properties, typed as
        /// the interface expects.
        /// </summary>
        IWritableAddress ITrendChartNormalModel.PauseAddress
        {
            get { return PauseAddress; }
        }

        #endregion

        #region ITrendChartNormalModel

        IWritableAddress ITrendChartNormalModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }

        #endregion

        #region ITrendChartNormalModel

        IWritableAddress ITrendChartNormalModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }

        #endregion

        #region ITrendChartNormalModel

        IWritableAddress ITrendChartNormalModel.RegisterControlZoom
        {
            get { return RegisterControlZoom; }
        }

        #endregion

        #region ITrendChartNormalModel

        IWritableAddress ITrendChartNormalModel.TimeSpanAddress
        {
            get { return TimeSpanAddress; }
        }

        #endregion

        #region ITrendChartNormalModel

        IWritableAddress ITrendChartNormalModel.BrowserAddress
        {
            get { return BrowserAddress; }
        }

        #endregion

        #region ITrendChartNormalModel

        INewAddress ITrendChartNormalModel.HistoryFileAddress
        {
            get { return HistoryFileAddress; }
        }

        #endregion

        #endregion

        #region 加载

        /// <summary>
        /// Throws on a null DTO instead of returning a partly built model. Note that loading also
        /// changes the DTO passed in, because LoadCore writes upgrade defaults into it.
        /// </summary>
        [NotNull]
        public static TrendChartNormalModel Load(TrendChartNormalInfoDto trendChartNormalInfoDto)
        {
            if (trendChartNormalInfoDto == null)
                throw new ArgumentNullException("trendChartNormalInfoDto");

            var model = new TrendChartNormalModel();
            model.LoadCore(trendChartNormalInfoDto);
            return model;
        }

        /// <summary>
        /// The version checks are independent and cumulative, so an old DTO passes through every
        /// later step in order. For example, Version 3 gets steps 4 through 8. Only the first step
        /// writes Version; the later steps leave it, and Save sets 8.
        /// </summary>
        private void LoadCore(TrendChartNormalInfoDto trendChartNormalInfoDto)
        {
            // DTOs with no version are given version 1 and zoom switched on.
            if (trendChartNormalInfoDto.Version < 1)
            {
                trendChartNormalInfoDto.Version = 1;
                trendChartNormalInfoDto.IsUseZoom = true;
            }

            // Before version 2, refresh is off and the auto-recover time defaults to 15.
            if (trendChartNormalInfoDto.Version < 2)
            {
                trendChartNormalInfoDto.IsRefresh = false;
                trendChartNormalInfoDto.AutoRecoverTime = 15;
            }

            // Before version 3, the time span limit is off with a value of 30.
            if (trendChartNormalInfoDto.Version < 3)
            {
                trendChartNormalInfoDto.IsTimeSpan = false;
                trendChartNormalInfoDto.TimeSpan = 30;
            }

            // Before version 4, the time span is a constant, and the DTO gets a default word
            // address so the later load finds one.
            if (trendChartNormalInfoDto.Version < 4)
            {
                trendChartNormalInfoDto.TimeSpanType = ValuesTypeDto.Constant;
                trendChartNormalInfoDto.TimeSpanAddress = AddressInfoDto.GetWordAddress();
            }

            // Before version 5, the browser register is off but still gets a default word address.
            if (trendChartNormalInfoDto.Version < 5)
            {
                trendChartNormalInfoDto.UseBrowserReg = false;
                trendChartNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            }

            // Charts saved before version 6 are treated as history charts, and get the Int32 word
            // address a new history chart reads its file number from.
            if (trendChartNormalInfoDto.Version < 6)
            {
                trendChartNormalInfoDto.DisplayType = TrendChartDisplayTypeDto.History;
                // Needs a current project with a device service, because the new address is
                // created from it.
                trendChartNormalInfoDto.HistoryFileAddress = AddressData.CreateWord(HmiServices.ProjectService.CurrentProject.Services.DeviceService, DataType.Int32, true).SaveTo();
            }

            // Before version 7, roll-back is off and the roll-back point is 1.
            if (trendChartNormalInfoDto.Version < 7)
            {
                trendChartNormalInfoDto.IsRollBack = false;
                trendChartNormalInfoDto.RollBackPoint = 1;
            }

            // For a version-7 DTO with RollBackPoint 0, this raises the point to 1; the step is
            // skipped for version 8, so a 0 saved by Save survives a reload.
            if (trendChartNormalInfoDto.Version < 8)
            {
                if (trendChartNormalInfoDto.RollBackPoint == 0)
                    trendChartNormalInfoDto.RollBackPoint = 1;
            }

            // After the upgrades, every value read below has a defined default for its field.
            MaxSamples = trendChartNormalInfoDto.MaxSamples;
            Direction = trendChartNormalInfoDto.Direction.FromDto();
            IsScrollBar = trendChartNormalInfoDto.IsScrollBar;
            ScrollBarWidth = trendChartNormalInfoDto.ScrollBarWidth;
            IsRollBack = trendChartNormalInfoDto.IsRollBack;
            RollBackPoint = trendChartNormalInfoDto.RollBackPoint;
            IsDelimitScreen = trendChartNormalInfoDto.IsDelimitScreen;

            if (trendChartNormalInfoDto.PauseAddress != null)
                PauseAddress = AddressModel.Load(trendChartNormalInfoDto.PauseAddress);

            IsUseCursor = trendChartNormalInfoDto.IsUseCursor;

            if (trendChartNormalInfoDto.CursorVisibility != null)
                CursorVisibility = AddressModel.Load(trendChartNormalInfoDto.CursorVisibility);

            CursorColor = trendChartNormalInfoDto.CursorColor;

            if (trendChartNormalInfoDto.CursorDataArea != null)
                CursorDataArea = AddressModel.Load(trendChartNormalInfoDto.CursorDataArea);

            IsUseZoom = trendChartNormalInfoDto.IsUseZoom;

            // When zoom is off, both zoom sub-options are forced to false whatever the DTO holds,
            // so Save later writes false for them.
            if (IsUseZoom)
            {
                IsTwoTouchZoom = trendChartNormalInfoDto.IsTwoTouchZoom;
                IsRegisterControlZoom = trendChartNormalInfoDto.IsRegisterControlZoom;
            }
            else
            {
                IsTwoTouchZoom = false;
                IsRegisterControlZoom = false;
            }

            // The zoom register address is loaded even when register-controlled zoom is off, so it
            // is kept across a load and save.
            if (trendChartNormalInfoDto.RegisterControlZoom != null)
                RegisterControlZoom = AddressModel.Load(trendChartNormalInfoDto.RegisterControlZoom);

            IsRefresh = trendChartNormalInfoDto.IsRefresh;
            UseBrowserReg = trendChartNormalInfoDto.UseBrowserReg;
            AutoRecoverTime = trendChartNormalInfoDto.AutoRecoverTime;
            IsTimeSpan = trendChartNormalInfoDto.IsTimeSpan;
            TimeSpan = trendChartNormalInfoDto.TimeSpan;
            TimeSpanType = trendChartNormalInfoDto.TimeSpanType.FromDto();

            if (trendChartNormalInfoDto.TimeSpanAddress != null)
                TimeSpanAddress = AddressModel.Load(trendChartNormalInfoDto.TimeSpanAddress);

            if (trendChartNormalInfoDto.BrowserAddress != null)
            {
                BrowserAddress = AddressModel.Load(trendChartNormalInfoDto.BrowserAddress);
            }
            UseBrowserReg = trendChartNormalInfoDto.UseBrowserReg;
            DisplayType = trendChartNormalInfoDto.DisplayType.FromDto();
            // The history file address is read only for history charts. For other display types,
            // the stored value is ignored.
            if(DisplayType == TrendChartDisplayType.History)
                HistoryFileAddress = new AddressData(trendChartNormalInfoDto.HistoryFileAddress);
        }

        #endregion

        #region 保存

        /// <summary>
        /// Writes into a DTO supplied by the caller. Existing nested address DTOs are reused, and
        /// new ones are created only when missing. A null model address leaves the DTO's entry
        /// unchanged.
        /// </summary>
        public void Save(TrendChartNormalInfoDto trendChartNormalInfoDto)
        {
            if (trendChartNormalInfoDto == null)
                throw new ArgumentNullException("trendChartNormalInfoDto");

            trendChartNormalInfoDto.MaxSamples = MaxSamples;
            trendChartNormalInfoDto.Direction = Direction.ToDto();
            trendChartNormalInfoDto.IsScrollBar = IsScrollBar;
            trendChartNormalInfoDto.ScrollBarWidth = ScrollBarWidth;
            trendChartNormalInfoDto.IsRollBack = IsRollBack;
            trendChartNormalInfoDto.RollBackPoint = RollBackPoint;
            trendChartNormalInfoDto.IsDelimitScreen = IsDelimitScreen;
            // IsUseZoom is written before the sub-options, which are written further down from the
            // values LoadCore normalised.
            trendChartNormalInfoDto.IsUseZoom = IsUseZoom;

            if (PauseAddress != null)
            {
                if (trendChartNormalInfoDto.PauseAddress == null)
                    trendChartNormalInfoDto.PauseAddress = new AddressInfoDto();
                PauseAddress.Save(trendChartNormalInfoDto.PauseAddress);
            }

            trendChartNormalInfoDto.IsUseCursor = IsUseCursor;

            if (CursorVisibility != null)
            {
                if (trendChartNormalInfoDto.CursorVisibility == null)
                    trendChartNormalInfoDto.CursorVisibility = new AddressInfoDto();
                CursorVisibility.Save(trendChartNormalInfoDto.CursorVisibility);
            }

            trendChartNormalInfoDto.CursorColor = CursorColor;

            if (CursorDataArea != null)
            {
                if (trendChartNormalInfoDto.CursorDataArea == null)
                    trendChartNormalInfoDto.CursorDataArea = new AddressInfoDto();
                CursorDataArea.Save(trendChartNormalInfoDto.CursorDataArea);
            }

            trendChartNormalInfoDto.IsTwoTouchZoom = IsTwoTouchZoom;
            trendChartNormalInfoDto.IsRegisterControlZoom = IsRegisterControlZoom;

            if (RegisterControlZoom != null)
            {
                if (trendChartNormalInfoDto.RegisterControlZoom == null)
                    trendChartNormalInfoDto.RegisterControlZoom = new AddressInfoDto();
                RegisterControlZoom.Save(trendChartNormalInfoDto.RegisterControlZoom);
            }

            trendChartNormalInfoDto.IsRefresh = IsRefresh;
            trendChartNormalInfoDto.UseBrowserReg = UseBrowserReg;
            trendChartNormalInfoDto.AutoRecoverTime = AutoRecoverTime;
            trendChartNormalInfoDto.IsTimeSpan = IsTimeSpan;
            trendChartNormalInfoDto.TimeSpan = TimeSpan;
            trendChartNormalInfoDto.TimeSpanType = TimeSpanType.ToDto();

            if (TimeSpanAddress != null)
            {
                if (trendChartNormalInfoDto.TimeSpanAddress == null)
                    trendChartNormalInfoDto.TimeSpanAddress = new AddressInfoDto();
                TimeSpanAddress.Save(trendChartNormalInfoDto.TimeSpanAddress);
            }

            // Unlike the other addresses, BrowserAddress is saved without a null check. It must be
            // non-null here, as it is after loading any DTO of version 5 or later, or after an
            // upgrade.
            if (trendChartNormalInfoDto.BrowserAddress == null)
                trendChartNormalInfoDto.BrowserAddress = AddressInfoDto.GetWordAddress();
            BrowserAddress.Save(trendChartNormalInfoDto.BrowserAddress);
            trendChartNormalInfoDto.UseBrowserReg = UseBrowserReg;

            trendChartNormalInfoDto.DisplayType = DisplayType.ToDto();
            // For non-history charts, the DTO's HistoryFileAddress is not touched and keeps
            // whatever it held before.
            if(DisplayType == TrendChartDisplayType.History)
                trendChartNormalInfoDto.HistoryFileAddress = HistoryFileAddress.SaveTo();

            // Version 8 matches the last upgrade step in LoadCore, so a DTO saved here skips every
            // upgrade on the next load.
            trendChartNormalInfoDto.Version = 8;
        }

        #endregion
    }
}
