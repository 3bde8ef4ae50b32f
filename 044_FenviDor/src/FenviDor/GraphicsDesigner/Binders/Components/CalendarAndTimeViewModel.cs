/*
 * Holds the bindable state for a calendar-and-time shape: a clock gallery built from the model's
 * graph property, an optional replaceable gallery, and the measured text size for the number
 * calendar. The constructor builds the clock gallery, measures text when the type is
 * NumberCalender, subscribes to the model's normal-info PropertyChanged, and then binds. Each
 * model change queues at most one pending re-measure on the message loop. Dispose releases the
 * galleries and removes the subscription before the base cleanup.
 */
using System.ComponentModel;
using System.Windows;
using Torvoto.Model;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Services;
using System.Threading.Tasks;
using Torvoto.Annotations;
using CalenderClocksType = FenviDor.Hmi.Components.Parts.HelpToolsPart.CalenderClocksType;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public sealed class CalendarAndTimeViewModel : ViewModelBase<CalendarAndTime, CalendarAndTimeInfo>
    {
        private GraphPropertyGalleryInfo _clockGalleryInfo;
        private GraphPropertyGalleryInfo _gallery;
        private Size _textMaxSize;
        /// <summary>
        /// Non-null while a re-measure is queued on the message loop; the queued work sets it back
        /// to null.
        /// </summary>
        private Task _modelOnPropertyChangedTask;

        public CalendarAndTimeViewModel(CalendarAndTime view, CalendarAndTimeInfo model, FenviDor.HMI.GraphLibInfo graphLib) : base(view, model)
        {
            // Built once from the model's graph property and graph library; the setter is private,
            // so it is not replaced later.
            ClockGalleryInfo = new GraphPropertyGalleryInfo(model.GraphProperty, graphLib, FenviDor.Components.Status.NeverChangedStatusNotifier.FixedStatus0, false);
            if (model.CalendarAndTimeNormalInfo.CalenderClocksType == CalenderClocksType.NumberCalender)
            {
                var size = model.GetActualTextSize();
                TextMaxSize = new Size(size.Width, size.Height);
            }
            // Removed again in Dispose, so the model stops calling into a disposed view model.
            model.CalendarAndTimeNormalInfo.PropertyChanged += ModelOnPropertyChanged;
            Bind();
        }


        [NotNull]
        public GraphPropertyGalleryInfo ClockGalleryInfo
        {
            get => _clockGalleryInfo;
            private set
            {
                if (value == _clockGalleryInfo)
                    return;
                _clockGalleryInfo = value;
                NotifyOfPropertyChange(() => ClockGalleryInfo);
            }
        }

        [CanBeNull]
        public GraphPropertyGalleryInfo Gallery
        {
            get => _gallery;
            set
            {
                // Assigning disposes whatever gallery was held before, so callers must not keep
                // using the old instance.
                if (_gallery != null)
                    _gallery.Dispose();
                _gallery = value;
                NotifyOfPropertyChange(() => Gallery);
            }
        }

        public Size TextMaxSize
        {
            get => _textMaxSize;
            set
            {
                if (value == _textMaxSize)
                    return;
                _textMaxSize = value;
                NotifyOfPropertyChange(() => TextMaxSize);
            }
        }

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change that arrives while an update is queued is covered by that update, which
            // reads the model when it runs, so a burst of changes leads to one re-measure.
            if (_modelOnPropertyChangedTask != null)
                return;
            _modelOnPropertyChangedTask = FenviDor.Services.Fs.MessageLoop.InvokeAsync(delegate
            {
                // Text size is recalculated only for the number calendar (NumberCalender). Other types leave
                // TextMaxSize as it was.
                if (Model.CalendarAndTimeNormalInfo.CalenderClocksType == CalenderClocksType.NumberCalender)
                {
                    var size = Model.GetActualTextSize();
                    TextMaxSize = new Size(size.Width, size.Height);
                }
                _modelOnPropertyChangedTask = null;
            });
        }

        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.CalendarAndTimeStyleKey;
        }

        public override void Dispose()
        {
            if (Gallery != null)
                Gallery.Dispose();
            // The constructor always assigns ClockGalleryInfo and nothing clears it, so it needs
            // no null check.
            ClockGalleryInfo.Dispose();
            Model.CalendarAndTimeNormalInfo.PropertyChanged -= ModelOnPropertyChanged;
            base.Dispose();
        }
    }
}
