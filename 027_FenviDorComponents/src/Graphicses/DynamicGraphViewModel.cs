/*
 * View model for the dynamic-graph tab, where a shape's position, size and rotation can be driven
 * from consecutive registers starting at Model.ControlAddress. While the view is open it listens
 * to both the model and the address. Any model change recomputes how many registers the address
 * spans, and a change from either source re-raises the three summary strings. Those strings lay
 * registers out in a fixed order: two for position, then two for size, then one for rotation,
 * skipping any part that is switched off.
 */
using System.ComponentModel;
using Csla;
using FenviDor;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.View;

namespace FenviDor.Components.Graphicses
{
    public class DynamicGraphViewModel : ScreenBase<DynamicGraphInfo>
    {
        private bool _isSettingsVisible;

        /// <summary>
        /// isVisible defaults to true and goes through the setter. Because the backing field starts
        /// false, a change notification is raised only when the initial value is true.
        /// </summary>
        public DynamicGraphViewModel(DynamicGraphInfo info, bool isVisible = true)
        {
            DisplayName = "${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.DisplayName}".Translate();
            Model = info;
            IsSettingsVisible = isVisible;
        }

        private bool _canRotate = true;
        public bool CanRotate
        {
            get { return _canRotate; }
            set
            {
                _canRotate = value;
                // Unlike IsSettingsVisible, this setter notifies even when the value is unchanged.
                NotifyOfPropertyChange(() => CanRotate);
            }
        }

        public bool IsSettingsVisible
        {
            get { return _isSettingsVisible; }
            set
            {
                if (value == _isSettingsVisible)
                {
                    return;
                }

                _isSettingsVisible = value;
                NotifyOfPropertyChange(() => IsSettingsVisible);
            }
        }

        protected override object CreateView()
        {
            return new DynamicGraphView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscriptions are made on open and removed in OnViewClosed. Without the matching
            // removal, the handlers would keep firing for a closed tab.
            Model.ControlAddress.PropertyChanged += ControlAddressPropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
        }

        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Counts registers per enabled part: position 2, size 2, rotation 1. For example,
            // position plus rotation gives 3, all three gives 5 and none gives 0.
            uint regcount = 0;
            if (Model.IsControlPostion)
                regcount = regcount + 2;
            if (Model.IsControlSize)
                regcount = regcount + 2;
            if (Model.IsControlRotate)
                regcount++;
            Model.ControlAddress.RegCount = regcount;

            NotifyOfPropertyChange(() => PostionInfo);
            NotifyOfPropertyChange(() => SizeInfo);
            NotifyOfPropertyChange(() => RotateInfo);
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.ControlAddress.PropertyChanged -= ControlAddressPropertyChanged;
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        private void ControlAddressPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => PostionInfo);
            NotifyOfPropertyChange(() => SizeInfo);
            NotifyOfPropertyChange(() => RotateInfo);
        }

        public string PostionInfo
        {
            get
            {
                var first = string.Empty;
                var second = string.Empty;
                if (Model.IsControlPostion)
                {
                    first = Model.ControlAddress.GetRegAbbreviation(0u);
                    second = Model.ControlAddress.GetRegAbbreviation(1u);
                }

                return "${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.PostionInfo}".Translate(first, second);
            }
        }

        public string SizeInfo
        {
            get
            {
                var first = string.Empty;
                var second = string.Empty;
                // Size registers follow position's two when position is on. With position enabled,
                // size uses offsets 2 and 3; otherwise it uses 0 and 1.
                var index = Model.IsControlPostion ? 1 : 0;
                if (Model.IsControlSize)
                {
                    first = Model.ControlAddress.GetRegAbbreviation((uint)(index * 2));
                    second = Model.ControlAddress.GetRegAbbreviation((uint)(index * 2 + 1));
                }
                return "${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.SizeInfo}".Translate(first, second);
            }
        }

        public string RotateInfo
        {
            get
            {
                var angle = string.Empty;
                // index counts the enabled two-register parts before rotation, so rotation's
                // offset is 0, 2 or 4. With position and size both on, it reads offset 4, the
                // fifth register.
                var index = Model.IsControlPostion ? 1 : 0;
                index = Model.IsControlSize ? index + 1 : index;
                if (Model.IsControlRotate)
                {
                    angle = Model.ControlAddress.GetRegAbbreviation((uint)(index * 2));
                }
                return "${res:FenviDor.Components.Graphicses.DynamicGraphViewModel.RotateInfo}".Translate(angle);
            }
        }

        public string HelpContextKey
        {
            get { return "DynamicShape"; }
        }

    }
}
