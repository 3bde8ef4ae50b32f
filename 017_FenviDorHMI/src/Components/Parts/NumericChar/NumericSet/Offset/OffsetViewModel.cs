/*
 * Screen logic for the offset settings of a numeric set. It exposes the offset type choices and an
 * upper bound for the offset value, derived from the part's DataType. SetMaximum runs once in
 * OnInitialize and again on every later DataType change, and the handler is removed when the
 * screen closes.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Offset
{
    public class OffsetViewModel : FenviDor.View.ScreenWithModel<OffsetInfo>
    {
        private Hmi.DataType _dataType;
        /// <summary>
        /// Stays 0 until SetMaximum recognizes a 16-bit or 32-bit DataType.
        /// </summary>
        private byte _maximum;
        public Hmi.DataType DataType
        {
            get => _dataType;
            set
            {
                if (_dataType == value)
                {
                    return;
                }

                _dataType = value;
                NotifyOfPropertyChange(() => DataType);
            }
        }
        public byte Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum == value)
                {
                    return;
                }

                _maximum = value;
                NotifyOfPropertyChange(() => Maximum);
            }
        }
        public OffSetTypeCollection OffSetTypeCollection { get; set; }
        public OffsetViewModel()
        {
            OffSetTypeCollection = OffSetTypeCollection.Fetch();
        }
        /// <summary>
        /// SetMaximum runs before the handler is attached, so a DataType set before activation is
        /// applied once here rather than through the event.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            SetMaximum();
            PropertyChanged += OffsetViewModel_PropertyChanged;
        }

        /// <summary>
        /// Only a closing deactivation detaches the handler; a screen that is merely deactivated
        /// keeps reacting to DataType changes.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                PropertyChanged -= OffsetViewModel_PropertyChanged;
            }
        }

        private void OffsetViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataType))
            {
                SetMaximum();
            }
        }

        /// <summary>
        /// Maps DataType to Maximum: 15 for the 16-bit group and 31 for the 32-bit group, the
        /// highest bit positions of those widths. Only the 16-bit branch lowers an existing
        /// OffSetValue; for example, 20 becomes 15. A type outside both groups leaves Maximum as it
        /// was.
        /// </summary>
        private void SetMaximum()
        {
            if (DataType == Hmi.DataType.UInt16 || DataType == Hmi.DataType.Int16 ||DataType == Hmi.DataType.Hex16||
                DataType == Hmi.DataType.BCD16 || DataType == Hmi.DataType.Binary16)
            {
                Maximum = 15;
                if (Model != null && Model.OffSetValue > Maximum)
                {
                    Model.OffSetValue = Maximum;
                }
            }
            else if (DataType == Hmi.DataType.UInt32 || DataType == Hmi.DataType.Int32 ||DataType == Hmi.DataType.BCD32 ||
                DataType == Hmi.DataType.Hex32 || DataType == Hmi.DataType.Binary32)
            {
                Maximum = 31;
            }

        }
    }
}
