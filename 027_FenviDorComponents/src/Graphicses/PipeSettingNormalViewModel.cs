/*
 * Backs the general tab of the pipe settings and holds a PipeNormalInfo as Model. While the view
 * is open, it listens to the model and keeps Thickness within a limit derived from Diameter.
 */
using ICSharpCode.Core;
using FenviDor.View;
using Csla.Core;
using System.ComponentModel;

namespace FenviDor.Components.Graphicses
{
    public class PipeSettingNormalViewModel : ScreenBase<PipeNormalInfo>
    {
        public PipeSettingViewModel MainVM { get; private set; }

        public PipeSettingNormalViewModel(PipeNormalInfo info, PipeSettingViewModel mainViewModel)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.PipeSettingNormalViewModel.Title}");

            Model = info;
            MainVM = mainViewModel;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the diameter changes, any thickness above the new limit is pulled down to it
            // first, and only then is the limit announced to bindings.
            if(e.PropertyName == PipeNormalInfo.DiameterProperty.Name)
            {
                Model.Thickness = Model.Thickness > ThicknessMax ? ThicknessMax : Model.Thickness;
                NotifyOfPropertyChange(() => ThicknessMax);
            }
        }

        public int ThicknessMax
        {
            get
            {
                // Uses integer division: a diameter of 21 gives 21 / 2 - 2 = 8.
                return Model.Diameter / 2 - 2;
            }
        }

        protected override object CreateView()
        {
            return new PipeSettingNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }
    }
}
