/*
 * Edits the scale, mark and needle settings of a MeterScaleAndMarkInfo. The scale fields are
 * delegated to a ScalePropertyControlViewModel built from the same ScalePropertyInfo. While the
 * view is open, any child change re-raises the sub-scale limits and keeps SubScaleLength below
 * MainScaleLength. NeedleStyle opens a dialog on the same model and refreshes SelectedNeedleStyle
 * only when the dialog returns true.
 */
using Csla.Core;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Locating;
using FenviDor.View;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using ICSharpCode.Core;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.MeterPart
{
    public class MeterScaleAndMarkViewModel : ScreenBase<MeterScaleAndMarkInfo>
    {
        public ScaleCircleCollection ScaleCircleCollection { get; set; }
        public MeterScaleAndMarkViewModel(MeterScaleAndMarkInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.MeterScaleAndMarkView.Name}");
            ScaleCircleCollection = ScaleCircleCollection.Fetch();

            NeedleStyleCollection = new NeedleStyleCollection();
            Model = model;
            ScalePropertyView = new ScalePropertyControlViewModel(model.ScalePropertyInfo);
            NotifyOfPropertyChange(() => SelectedNeedleStyle);
        }

        /// <summary>
        /// The clamp keeps the sub-scale length strictly shorter than the main scale; for example,
        /// main 10 with sub 12 becomes sub 9.
        /// </summary>
        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => SubScaleMaxParts);
            NotifyOfPropertyChange(() => SubScaleMaxLength);
            if (Model.ScalePropertyInfo.SubScaleLength >= Model.ScalePropertyInfo.MainScaleLength)
            {
                Model.ScalePropertyInfo.SubScaleLength = Model.ScalePropertyInfo.MainScaleLength - 1;
            }
        }

        /// <summary>The scale's parts, lengths, mark digits and mark font, shown by the hosted scale panel.</summary>
        public ScalePropertyControlViewModel ScalePropertyView { get; private set; }

        public NeedleStyleCollection NeedleStyleCollection { get; set; }
        public NeedleStyleInfo SelectedNeedleStyle
        {
            get
            {
                // The needle style is looked up by index in a freshly built collection. A negative
                // index falls back to the first entry, or null if the collection is empty.
                if (Model.NeedleStyle >= 0)
                {
                    return NeedleStyleCollection[Model.NeedleStyle];
                }
                return NeedleStyleCollection.FirstOrDefault();
            }
        }

        public int DefaultNeedleLength
        {
            // 80% of the axis length, rounded by Convert.ToInt32 (halves go to the even number);
            // for example, an axis of 50 gives 40.
            get { return Convert.ToInt32(Model.ScalePropertyInfo.AxisLength * 0.8); }
        }
        public int SubScaleMaxParts
        {
            get
            {
                // The upper limit for sub-scale parts is the axis length divided by the main
                // parts, never below 1. For example, axis 30 with 10 parts gives 3, and axis 5
                // with 10 parts gives 1.
                if ((Model.ScalePropertyInfo.AxisLength / Model.ScalePropertyInfo.MainScaleParts) < 1)
                    return 1;
                return (int)Model.ScalePropertyInfo.AxisLength / Model.ScalePropertyInfo.MainScaleParts;
            }
        }

        public int SubScaleMaxLength
        {
            get { return Model.ScalePropertyInfo.MainScaleLength - 1; }
        }
        
        /// <summary>
        /// Any other dialog result, including false or null, leaves SelectedNeedleStyle unnotified.
        /// </summary>
        public void NeedleStyle()
        {
            var windowManager = IoC.Get<IWindowManager>();
            if (windowManager.ShowDialog(new NeedleStyleViewModel(Model)) == true)
            {
                NotifyOfPropertyChange(() => SelectedNeedleStyle);
            }
        }

        protected override object CreateView()
        {
            return new MeterScaleAndMarkView();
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

        public string HelpContextKey
        {
            get{return "GaugeScaleAndMark";}
        }
        
    }
}
