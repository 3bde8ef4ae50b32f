/*
 * View model for the bar's scale-and-marks tab. It hosts a scale panel over the model's
 * ScalePropertyInfo and offers one of three position lists. The list is chosen by the LeftRight,
 * UpDowm and Circle flags, which BarViewModel sets from the bar's shape and direction. While the
 * view is open it listens to child changes of its model to refresh the sub-scale limits and keep
 * the sub-scale length below the main-scale length.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System.ComponentModel;
    using System.Windows;
    using FenviDor.GraphicsDesign;
    using Csla.Core;
    using FenviDor.View;
    using ICSharpCode.Core;
    using Caliburn.Micro;
    using FenviDor.Components.DataSource;
    using System.Linq.Expressions;
    public class BarScaleAndMarkViewModel : ScreenBase<BarScaleAndMarkInfo>
    {
        public ScaleHorizontalCollection ScaleHorizontalCollection { get; set; }
        public ScaleVerticalCollection ScaleVerticalCollection { get; set; }
        public ScaleCircleCollection ScaleCircleCollection { get; set; }
        public BarScaleAndMarkViewModel(BarScaleAndMarkInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarScaleAndMarkInfo.Name}");
            ScaleHorizontalCollection = ScaleHorizontalCollection.Fetch();
            ScaleVerticalCollection = ScaleVerticalCollection.Fetch();
            ScaleCircleCollection = ScaleCircleCollection.Fetch();
            Model = model;
            ScalePropertyView = new ScalePropertyControlViewModel(model.ScalePropertyInfo);
        }

        /// <summary>The scale's parts, lengths, mark digits and mark font, shown by the hosted scale panel.</summary>
        public ScalePropertyControlViewModel ScalePropertyView { get; private set; }

        /// <summary>
        /// The positions the scale may take: beside a vertical bar (UpDowm) left or right, beside a horizontal one
        /// (LeftRight) up or down, around a sector (Circle) inside or outside, as the build encodes them.
        /// </summary>
        public object ScalePositionCollection
        {
            // UpDowm is checked first, then LeftRight; with neither set, the circle list is
            // returned whatever Circle holds.
            get { return UpDowm ? ScaleHorizontalCollection : LeftRight ? ScaleVerticalCollection : ScaleCircleCollection; }
        }

        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Any child edit may have changed axis length, part count or main length, so both
            // limits are re-announced.
            NotifyOfPropertyChange(() => SubScaleMaxParts);
            NotifyOfPropertyChange(() => SubScaleMaxLength);
            // Keeps the sub-scale strictly shorter than the main scale. For example, a main length
            // of 8 with a sub length of 8 or 10 is cut to 7.
            if (Model.ScalePropertyInfo.SubScaleLength >= Model.ScalePropertyInfo.MainScaleLength)
            {
                Model.ScalePropertyInfo.SubScaleLength = Model.ScalePropertyInfo.MainScaleLength - 1;
            }
        }

        public int SubScaleMaxParts
        {
            get
            {
                // At least one sub-part is always allowed. Axis 5 over 10 parts is below 1 and
                // still yields 1, while axis 200 over 10 parts yields 20.
                if (Model.ScalePropertyInfo.AxisLength / Model.ScalePropertyInfo.MainScaleParts < 1)
                {
                    return 1;
                }
                // The axis length is cast to int before dividing, so the division is integer and
                // any fraction is dropped.
                return (int)Model.ScalePropertyInfo.AxisLength / Model.ScalePropertyInfo.MainScaleParts;
            }
        }

        public int SubScaleMaxLength
        {
            // Matches the clamp in Model_ChildChanged, so the editor's maximum and the stored
            // value agree.
            get { return Model.ScalePropertyInfo.MainScaleLength - 1; }
        }

        private bool leftRight;

        public bool LeftRight
        {
            get { return leftRight; }
            // Each flag setter also re-announces ScalePositionCollection, since the list depends
            // on all three flags.
            set { leftRight = value; NotifyOfPropertyChange(() => LeftRight); NotifyOfPropertyChange(() => ScalePositionCollection); }
        }

        private bool upDown;

        public bool UpDowm
        {
            get { return upDown; }
            set { upDown = value; NotifyOfPropertyChange(() => UpDowm); NotifyOfPropertyChange(() => ScalePositionCollection); }
        }

        private bool circle;

        public bool Circle
        {
            get { return circle; }
            set { circle = value; NotifyOfPropertyChange(() => Circle); NotifyOfPropertyChange(() => ScalePositionCollection); }
        }

        protected override object CreateView()
        {
            return new BarScaleAndMarkView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // ChildChanged reports edits inside the model's child objects, including
            // ScalePropertyInfo, whose lengths and parts the limits read.
            Model.ChildChanged += Model_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.ChildChanged -= Model_ChildChanged;
        }
        public string HelpContextKey
        {
            get { return "BarAndPieChartScaleAndMarks"; }
        }
    }
}
