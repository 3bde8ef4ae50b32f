/*
 * Edits which aspects of a dynamic graphic (position, size, rotation and state) are driven from a
 * control address, and shows the register each aspect reads. The chosen aspects share one block of
 * consecutive registers in a fixed order: position takes two, size two, rotation one and state
 * one. Model_PropertyChanged sizes that block, and each of the four *Info getters works out its
 * own offset by the same order. Handlers are attached in OnViewOpened and detached in
 * OnViewClosed, so the model updates this view model only while its view is open. Each update
 * raises change notices for all four info texts.
 */
using System.ComponentModel;
using ICSharpCode.Core;
using FenviDor.View;
using Caliburn.Micro;

namespace FenviDor.Components.Graphicses
{
    public class DynamicGraphWithControlViewModel : ScreenBase<DynamicGraphWithControlInfo>
    {
        /// <summary>
        /// The localized format strings are resolved once for the type. The position and size
        /// formats take two arguments; the rotation and state formats take one.
        /// </summary>
        private static string ResFormatString_PostionInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphWithControl.PostionInfo}");
        private static string ResFormatString_SizeInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphWithControl.SizeInfo}");
        private static string ResFormatString_RotateInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphWithControl.RotateInfo}");
        private static string ResFormatString_StateInfo = StringParser.Parse("${res:FenviDor.Components.Graphicses.DynamicGraphWithControl.StateInfo}");

        /// <summary>
        /// The setter raises a change notice so bound controls update. Nothing in this class reads
        /// the value.
        /// </summary>
        private bool _canRotate;
        public bool CanRotate
        {
            get
            {
                return this._canRotate;
            }
            set
            {
                this._canRotate = value;
                this.NotifyOfPropertyChange(() => this.CanRotate);
            }
        }

        public DynamicGraphWithControlViewModel(DynamicGraphWithControlInfo info)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.StaticPicture.DynamicGraphWithControlView_Label}");
            this.Model = info;
        }

        protected override object CreateView()
        {
            return new DynamicGraphWithControlView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Changes to the address itself and to the aspect flags are handled separately.
            this.Model.ControlAddress.PropertyChanged += new PropertyChangedEventHandler(this.ControlAddress_PropertyChanged);
            this.Model.PropertyChanged += new PropertyChangedEventHandler(this.Model_PropertyChanged);
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Removal works with a new delegate because delegates compare equal by target and
            // method.
            this.Model.ControlAddress.PropertyChanged -= new PropertyChangedEventHandler(this.ControlAddress_PropertyChanged);
            this.Model.PropertyChanged -= new PropertyChangedEventHandler(this.Model_PropertyChanged);
        }

        private void ControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new address changes every register abbreviation, so the address is validated again
            // and all four texts are refreshed.
            this.Model.CheckRulesAndNotifyChanged(DynamicGraphWithControlInfo.ControlAddressProperty);
            this.NotifyOfPropertyChange(() => this.PostionInfo);
            this.NotifyOfPropertyChange(() => this.SizeInfo);
            this.NotifyOfPropertyChange(() => this.RotateInfo);
            this.NotifyOfPropertyChange(() => this.StateInfo);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Sums the registers the chosen aspects need. For example, position plus rotation
            // gives 2 + 1 = 3, and all four aspects give 6.
            uint num = 0U;
            if (this.Model.IsControlPostion)
                num += 2U;
            if (this.Model.IsControlSize)
                num += 2U;
            if (this.Model.IsControlRotate)
                ++num;
            if (this.Model.IsControlState)
                ++num;
            this.Model.ControlAddress.RegCount = num;
            this.NotifyOfPropertyChange(() => this.PostionInfo);
            this.NotifyOfPropertyChange(() => this.SizeInfo);
            this.NotifyOfPropertyChange(() => this.RotateInfo);
            this.NotifyOfPropertyChange(() => this.StateInfo);
        }

        public string PostionInfo
        {
            get
            {
                var x = string.Empty;
                var y = string.Empty;
                if (this.Model.IsControlPostion)
                {
                    // Position always comes first, so x reads offset 0 and y reads offset 1.
                    x = this.Model.ControlAddress.GetRegAbbreviation(0U);
                    y = this.Model.ControlAddress.GetRegAbbreviation(1U);
                }

                return string.Format(ResFormatString_PostionInfo, x, y);
            }
        }

        public string SizeInfo
        {
            get
            {
                var szInfo = string.Empty;
                var szWInfo = string.Empty;
                // Size follows the two position registers when position is controlled, so it
                // starts at 2; otherwise it starts at 0.
                var index = this.Model.IsControlPostion ? 2 : 0;
                if (this.Model.IsControlSize)
                {
                    szInfo = this.Model.ControlAddress.GetRegAbbreviation((uint) index);
                    szWInfo = this.Model.ControlAddress.GetRegAbbreviation((uint) (index + 1));
                }

                return string.Format(ResFormatString_SizeInfo, szInfo, szWInfo);
            }
        }

        public string RotateInfo
        {
            get
            {
                var taInfo = string.Empty;
                // Rotation follows position and size. With both controlled the offset is 4; with
                // only size it is 2.
                var index = this.Model.IsControlPostion ? 2 : 0;
                index = this.Model.IsControlSize ? index += 2 : index;
                if (this.Model.IsControlRotate)
                {
                    taInfo = this.Model.ControlAddress.GetRegAbbreviation((uint) index);
                }

                return string.Format(ResFormatString_RotateInfo, taInfo);
            }
        }

        public string StateInfo
        {
            get
            {
                string stateInfo = string.Empty;
                if (this.Model.IsControlState)
                {
                    // State is last. With all three other aspects controlled the offset is 2 + 2 +
                    // 1 = 5, the sixth register of a six-register block.
                    uint index = (uint)(this.Model.IsControlPostion ? 2 : 0);
                    index = this.Model.IsControlSize ? index + 2 : index;
                    index = this.Model.IsControlRotate ? index + 1 : index;
                    stateInfo = this.Model.ControlAddress.GetRegAbbreviation(index);
                }

                return string.Format(ResFormatString_StateInfo, stateInfo);
            }
        }

        public string HelpContextKey
        {
            get
            {
                // A fixed key that identifies the help topic for this editor.
                return "ControllableDynamicShape";
            }
        }
    }
}
