/*
 * Edits a MeterNormalInfo for a meter part and keeps linked settings in step with each other. The
 * constructor loads the choice lists, reads the value range for the read address's data type, and
 * locks the data type of the min and max variable values. The model's own handlers are attached in
 * OnViewOpened and removed in OnViewClosed, so they react only while the view is open. A change to
 * the dial setting updates IsCustomedArc. Turning on DisplayRangeOfScale fills in default lower
 * and upper bounds. A change to the read address's data type is copied to all four variable values
 * and resets the constant limits.
 */
using Csla.Core;
using FenviDor.Components.Parts.MeterPart.DataSource;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterNormal;
using ICSharpCode.Core;
using Torvoto.Presentation;

namespace FenviDor.Components.Parts.MeterPart
{
    public class MeterNormalViewModel : ScreenBase<MeterNormalInfo>
    {
        #region Properties

        public ValuesTypeCollection ValuesTypeCollection { get; set; }
        public DialTypeCollection DialTypeCollection { get; set; }

        /// <summary>
        /// Model must be assigned before MaxValueRadio, because meterRadio reads Model.Parent.
        /// Passing false to UpdateMinMaxValue only refreshes the type range and leaves the stored
        /// constants as they are.
        /// </summary>
        public MeterNormalViewModel(MeterNormalInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.MeterNormalView.Name}");
            ValuesTypeCollection = ValuesTypeCollection.Fetch();
            DialTypeCollection = DialTypeCollection.Fetch();
            Model = model;
            // The half-width is truncated to an int; for example, a width of 201 gives 100.5,
            // stored as 100.
            MaxValueRadio = (int)meterRadio;
            UpdateMinMaxValue(false);
            Model.MinVariablesValue.DataTypeIsEnabled = false;
            Model.MaxVariablesValue.DataTypeIsEnabled = false;
            IsCustomedArc = Model.DialSetting == DialType.ArcFromSet;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == MeterNormalInfo.DialSettingProperty.Name)
            {
                IsCustomedArc = Model.DialSetting == DialType.ArcFromSet;
            }
            if (e.PropertyName == MeterNormalInfo.DisplayRangeOfScaleProperty.Name)
            {
                // Only switching the option on changes anything; switching it off leaves the
                // current values in place.
                if (Model.DisplayRangeOfScale)
                {
                    Model.LowerValue = ValuesType.Constant;
                    // The bounds sit at 20% and 80% of the constant range, and the offset is
                    // truncated by the (int) cast. For example, min 0 and max 100 give 20 and 80,
                    // while min 0 and max 7 give 0 + (int)1.4 = 1.
                    Model.LowerConstantValue =   Model.MinConstantValue + (int)((Model.MaxConstantValue - Model.MinConstantValue) * 0.2);
                    Model.UpperValue = ValuesType.Constant;
                    Model.UpperConstantValue = Model.MinConstantValue + (int)((Model.MaxConstantValue - Model.MinConstantValue) * 0.8);
                    Model.PartialWidth = 10;
                    Model.CustomOutRadius = false;
                    // The outer radius is set to 80% of the meter's half-width; for example, a
                    // width of 200 gives a radius of 100, so the result is 80.
                    Model.PartialOutRadius = meterRadio * 0.8;
                }
            }
        }

        private void ReadAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                // Each DataType is written only between enabling and disabling DataTypeIsEnabled.
                // All four variable values therefore end up locked again with the read address's
                // type.
                Model.MinVariablesValue.DataTypeIsEnabled = true;
                Model.MaxVariablesValue.DataTypeIsEnabled = true;
                Model.MinVariablesValue.DataType = Model.ReadAddress.DataType;
                Model.MaxVariablesValue.DataType = Model.ReadAddress.DataType;
                Model.MinVariablesValue.DataTypeIsEnabled = false;
                Model.MaxVariablesValue.DataTypeIsEnabled = false;

                Model.LowerVariablesValue.DataTypeIsEnabled = true;
                Model.UpperVariablesValue.DataTypeIsEnabled = true;
                Model.LowerVariablesValue.DataType = Model.ReadAddress.DataType;
                Model.UpperVariablesValue.DataType = Model.ReadAddress.DataType;
                Model.LowerVariablesValue.DataTypeIsEnabled = false;
                Model.UpperVariablesValue.DataTypeIsEnabled = false;
                // The range is recomputed after the types are copied. Passing true also lets
                // out-of-range constants be reset.
                UpdateMinMaxValue(true);
            }
        }

        /// <summary>
        /// Half the width of the parent MeterInfo's position. The cast throws if Model.Parent is
        /// not a MeterInfo.
        /// </summary>
        private double meterRadio
        {
            get { return ((MeterInfo)Model.Parent).DisplaySettings.Position.Width / 2; }
        }


        private int maxValueRadio;
        public int MaxValueRadio
        {
            get { return maxValueRadio; }
            set
            {
                maxValueRadio = value;
                NotifyOfPropertyChange(() => MaxValueRadio);
            }
        }

        private double minValueType;
        public double MinValueType
        {
            get { return minValueType; }
            set
            {
                minValueType = value;
                NotifyOfPropertyChange(() => MinValueType);
            }
        }
        private double maxValueType;
        public double MaxValueType
        {
            get { return maxValueType; }
            set
            {
                maxValueType = value;
                NotifyOfPropertyChange(() => MaxValueType);
            }
        }

        private double partialWidthMaximum;
        public double PartialWidthMaximum
        {
            get { return partialWidthMaximum; }
            set
            {
                partialWidthMaximum = value;
                NotifyOfPropertyChange(() => PartialWidthMaximum);
            }
        }

        /// <summary>
        /// The backing fields are written directly, and the two notifications are raised once at
        /// the end. When the data type has changed, a MinConstantValue that is not close to the
        /// type's minimum is replaced by DefaultMinimum. MaxConstantValue is handled the same way
        /// against the type's maximum.
        /// </summary>
        private void UpdateMinMaxValue(bool isDataTypeChanged)
        {
            var dataTypeRange = new DataTypeRange(Model.ReadAddress.DataType);
            minValueType = dataTypeRange.Minimum;
            maxValueType = dataTypeRange.Maximum;

            if (isDataTypeChanged)
            {
                if (!DoubleUtil.AreClose(Model.MinConstantValue, minValueType))
                {
                    Model.MinConstantValue = dataTypeRange.DefaultMinimum;
                }
                if (!DoubleUtil.AreClose(Model.MaxConstantValue, maxValueType))
                {
                    Model.MaxConstantValue = dataTypeRange.DefaultMaximum;
                }
            }
            NotifyOfPropertyChange(() => MinValueType);
            NotifyOfPropertyChange(() => MaxValueType);
        }

        private bool isCustomedArc;
        public bool IsCustomedArc
        {
            get { return isCustomedArc; }
            set
            {
                isCustomedArc = value;
                NotifyOfPropertyChange(() => IsCustomedArc);
            }
        }
        #endregion
        protected override object CreateView()
        {
            return new MeterNormalView();
        }

        /// <summary>
        /// Handlers are attached only while the view is open and removed in OnViewClosed. Without
        /// the removal, the model would keep this view model alive and go on running its handlers.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ReadAddress.PropertyChanged += ReadAddress_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ReadAddress.PropertyChanged -= ReadAddress_PropertyChanged;
        }

        /// <summary>
        /// A fixed key naming the help topic for this page.
        /// </summary>
        public string HelpContextKey
        {
            get { return "Gauge";}
        }
    }
}
