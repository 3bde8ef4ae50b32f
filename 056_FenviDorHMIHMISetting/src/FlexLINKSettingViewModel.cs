/*
 * View model for the FlexLINK settings screen: it wraps a FlexLINKInfo as its model, exposes the
 * fetched banding types for the view to bind, and creates FlexLINKSettingView as its view.
 */
using FenviDor.HMIWizard;
using FenviDor.View;
using FenviDor.Services.Fs;
using Caliburn.Micro;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// FlexLink设置视图模型
    /// </summary>
    public class FlexLINKSettingViewModel : ScreenBase<FlexLINKInfo>
    {
        public FlexLINKSettingViewModel(FlexLINKInfo model)
        {
            this.BandingTypes = BandingTypeCollection.Fetch();

            this.DisplayName = "FlexLINK";
            this.Model = model;
        }

        public BandingTypeCollection BandingTypes { get; set; }

        protected override object CreateView()
        {
            return new FlexLINKSettingView();
        }
    }
}
