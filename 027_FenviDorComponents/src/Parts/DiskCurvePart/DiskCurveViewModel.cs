/*
 * Top-level conductor for the disk-curve editor: it builds five tab view models over one
 * DiskCurveInfo and keeps the scale tab's time-axis settings in step with the normal settings.
 * LocateItem finds tabs by index, so the constructor's tab order matters. The constructor
 * subscribes to NormalInfo and applies the time-scale rule once. Later changes reapply the rule
 * until the view closes.
 */
using Torvoto;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.DiskCurvePart
{
    [ImmutableKey("DiskCurveView")]
    public class DiskCurveViewModel : ComponentConductorBase<DiskCurveInfo>
    {
        #region Fields

        private readonly DiskCurveScaleViewModel _scaleViewModel;

        #endregion

        #region Constructors and Destructors

        public DiskCurveViewModel(DiskCurveInfo model)
            : base(model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // Tab order is fixed: normal 0, sampling channel 1, history query 2, scale 3, display
            // settings 4. Inserting or reordering tabs requires changing LocateItem.
            Items.Add(new DiskCurveNormalViewModel(Model));
            Items.Add(GetSamplingChannelViewModel(Hmi.Services.HmiServices.ProjectService.CurrentProject));
            Items.Add(new HistoryQueryViewModel(Model.HistoryDataQueryInfo, false, false));
            // Kept in a field because InitTimeScaleMainScore writes to it, so it must be assigned
            // before the handler is attached and the rule is first applied.
            _scaleViewModel = new DiskCurveScaleViewModel(Model.DiskCurveScaleInfo);
            Items.Add(_scaleViewModel);
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, true));

            Model.NormalInfo.PropertyChanged += NormalInfo_PropertyChanged;
            InitTimeScaleMainScore();
        }

        #endregion

        #region Private Methods

        private SamplingChannelViewModel GetSamplingChannelViewModel(Hmi.Project.IHmiProject project)
        {
            // Both the view model and the info come from the IoC container; the info is loaded
            // from the model's SamplingChannel with the current project's services.
            var vm = Torvoto.Infrastructure.IoC.Resolve<SamplingChannelViewModel>();
            vm.Model = Torvoto.Infrastructure.IoC.Resolve<SamplingChannelInfo>()
                .Load(Model.SamplingChannel,
                project.Services.DeviceService,
                project.Services.AddressLabelService,
                project.Services.DataSampleService,
                Torvoto.Infrastructure.IoC.Resolve<Torvoto.Services.IEventAggregator>(),
                project.Services.LanguageConfigurationService);
            return vm;
        }

        #endregion

        #region Event handlers

        private void NormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DiskCurveNormalInfo.TimeLengthProperty.Name
                || e.PropertyName == DiskCurveNormalInfo.IsTimeVarProperty.Name
                || e.PropertyName == string.Empty)
            {
                InitTimeScaleMainScore();
            }
        }

        private void InitTimeScaleMainScore()
        {
            // For example, TimeLength 12 disables main scores and sets SubScaleBitsectionX to 12,
            // and IsTimeVar true disables them and uses 4. TimeLength 48 with a fixed time enables
            // them with MaxTimeMainScoures 48. The disabled branch leaves MaxTimeMainScoures
            // unchanged.
            if (Model.NormalInfo.TimeLength < 25 || Model.NormalInfo.IsTimeVar)
            {
                _scaleViewModel.IsTimeMainScoreEnabled = false;
                Model.DiskCurveScaleInfo.SubScaleBitsectionX = Model.NormalInfo.IsTimeVar ? 4 : Model.NormalInfo.TimeLength;
            }
            else
            {
                _scaleViewModel.IsTimeMainScoreEnabled = true;
                _scaleViewModel.MaxTimeMainScoures = Model.NormalInfo.TimeLength;
            }
        }

        #endregion

        #region Overrides of Screen

        protected override void OnViewClosed()
        {
            // Detaching first stops the handler from writing into the scale tab after close; the
            // parent's cursor data area length is then recomputed before the base close handling.
            Model.NormalInfo.PropertyChanged -= NormalInfo_PropertyChanged;

            Model.SetCursorDataAreaLength();
            base.OnViewClosed();
        }

        #endregion

        #region Overrides of ScreenBase

        protected override string GetTitleName()
        {
            return Services.Fs.StringParser.Parse("${res:HMI_Menu_DiskCurve}");
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // The scale tab at index 3 has no frame here and falls through to the base
            // implementation.
            if (locationFrame == DiskCurveLocationTable.NormalInfo)
            {
                return Items[0];
            }
            if (locationFrame == DiskCurveLocationTable.TrendChartChannelInfo)
            {
                return Items[1];
            }
            if (locationFrame == DiskCurveLocationTable.HistoryDataQueryInfo)
            {
                return Items[2];
            }
            if (locationFrame == DiskCurveLocationTable.DisplaySettings)
            {
                return Items[4];
            }

            return base.LocateItem(locationFrame);
        }

        #endregion
    }
}
