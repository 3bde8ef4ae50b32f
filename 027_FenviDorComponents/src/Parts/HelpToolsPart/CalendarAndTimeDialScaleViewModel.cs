/*
 * Screen view model that exposes a visibility flag, a scale-circle collection and a limit derived
 * from the model's main scale length, and creates its own view when asked. The limit is
 * re-announced to bindings on any child change of the model, but only while the view is open. This
 * is because the handler is attached in OnViewOpened and detached in OnViewClosed, which also
 * keeps it from being attached twice across reopenings.
 */
using ICSharpCode.Core;
using Csla;
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTime;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    public class CalendarAndTimeDialScaleViewModel : ScreenBase<CalendarAndTimeDialScaleInfo>
    {
        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                // Raises the notification on every set, even when the value is unchanged.
                NotifyOfPropertyChange(() => IsVisible);
            }
        }
        public ScaleCircleCollection ScaleCircleCollection { get; set; }
        public CalendarAndTimeDialScaleViewModel(CalendarAndTimeDialScaleInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.CalendarAndTimeDialScaleView.Name}");
            ScaleCircleCollection = ScaleCircleCollection.Fetch();
            Model = info;            
        }

        void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => SubScaleMaxLength);
        }

        public int SubScaleMaxLength { 
            get
            {
                // One less than the main scale length, e.g. a main length of 10 gives 9.
                return Model.ScalePropertyInfo.MainScaleLength - 1;
            }
        }

        protected override object CreateView()
        {
            return new CalendarAndTimeDialScaleView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.ChildChanged += Model_ChildChanged;
        }
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.ChildChanged -= Model_ChildChanged;
        }
    }
}
