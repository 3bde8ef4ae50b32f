/*
 * Abstract base for the size calculators of the numeric and character part. It keeps the owning
 * NumericCharInfo and exposes MinWidth and MinHeight with change notification. It also holds the
 * horizontal and vertical margins that subclasses add to measured text. Subclasses must call the
 * two Refresh methods before computing sizes, because the margin properties are only read during
 * sizing, not recomputed.
 */
using System;

using Torvoto.Model;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Parts.NumericCharPart
{
    public abstract class NumericCharSizeInfo : DisposableInfo
    {
        private readonly NumericCharInfo _numericCharInfo;

        private double _minWidth;

        private double _minHeight;

        /// <summary>
        /// Written only by RefreshHorizontalMargin; it stays 0 until that method runs.
        /// </summary>
        protected double HorizontalMargin { get; set; }

        protected double VerticalMargin { get; set; }

        protected NumericCharSizeInfo(NumericCharInfo numericCharInfo)
        {
            _numericCharInfo = numericCharInfo ?? throw new ArgumentNullException(nameof(numericCharInfo));
        }

        /// <summary>
        /// The configured margin counts only for Left or Right alignment. For example, Left with a
        /// margin of 5 gives 5, while any other alignment gives 0.
        /// </summary>
        protected void RefreshHorizontalMargin()
        {
            NumericCharHorizontalAlignmentType alignType = this._numericCharInfo.FontData.FontPostion.HorizontalAlignmentType;
            if (alignType == NumericCharHorizontalAlignmentType.Left || alignType == NumericCharHorizontalAlignmentType.Right)
            {
                HorizontalMargin = this._numericCharInfo.FontData.FontPostion.HorizontalMargin;
            }
            else
            {
                HorizontalMargin = 0;
            }
        }

        /// <summary>
        /// Same rule vertically: Top or Bottom alignment takes the configured margin, and any other
        /// alignment gives 0.
        /// </summary>
        protected void RefreshVerticalMargin()
        {
            NumericCharVerticalAlignmentType alignType = this._numericCharInfo.FontData.FontPostion.VerticalAlignmentType;
            if (alignType == NumericCharVerticalAlignmentType.Top || alignType == NumericCharVerticalAlignmentType.Bottom)
            {
                VerticalMargin = this._numericCharInfo.FontData.FontPostion.VerticalMargin;
            }
            else
            {
                VerticalMargin = 0;
            }
        }

        /// <summary>
        /// The setter notifies on every assignment, even when the value is unchanged. Listeners
        /// such as NumericCharTextSizeInfo copy the value onward.
        /// </summary>
        public double MinWidth
        {
            get => _minWidth;
            set
            {
                _minWidth = value;
                NotifyOfPropertyChange(() => MinWidth);
            }
        }

        public double MinHeight
        {
            get => _minHeight;
            set
            {
                _minHeight = value;
                NotifyOfPropertyChange(() => MinHeight);
            }
        }
    }
}
