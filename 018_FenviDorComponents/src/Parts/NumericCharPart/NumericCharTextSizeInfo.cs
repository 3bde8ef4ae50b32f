/*
 * Chooses the minimum text size of a numeric or character part from one of two calculators,
 * NumericSizeInfo or CharSizeInfo, both built from the same NumericCharInfo. At construction it
 * subscribes to both and copies the pair that matches the operation attribute: numeric display or
 * input takes the numeric sizes, and character display or input takes the character sizes. After
 * that, every width or height change raised by either calculator is copied into MinWidth or
 * MinHeight. The setters notify only on a real change, and NumericCharSizeRestriction listens for
 * that notification.
 */
namespace FenviDor.Components.Parts.NumericCharPart
{
    using System;
    using System.ComponentModel;

    using Torvoto.Model;
    using FenviDor.Hmi;

    /// <summary>
    ///     数据显示文本尺寸限制.
    /// </summary>
    /// <seealso cref="DisposableInfo" />
    public class NumericCharTextSizeInfo : DisposableInfo
    {
        #region Fields

        /// <summary>
        ///     最小宽度.
        /// </summary>
        private double _minWidth;

        /// <summary>
        ///     最小高度.
        /// </summary>
        private double _minHeight;

        private readonly NumericCharInfo _numericCharInfo;

        private readonly CharSizeInfo _charSizeInfo;

        private readonly NumericSizeInfo _numericSizeInfo;

        #endregion

        #region Properties

        /// <summary>
        ///     获取或设置最小宽度.
        /// </summary>
        /// <value> 最小宽度. </value>
        public double MinWidth
        {
            get => this._minWidth;
            set
            {
                // Values within DoubleUtil's tolerance count as equal, so tiny floating-point
                // differences from text measurement raise no notification.
                if (Torvoto.Presentation.DoubleUtil.AreClose(this._minWidth, value))
                {
                    return;
                }

                this._minWidth = value;
                this.NotifyOfPropertyChange(() => MinWidth);
            }
        }

        public double MinHeight
        {
            get => this._minHeight;
            set
            {
                if (Torvoto.Presentation.DoubleUtil.AreClose(this._minHeight, value))
                {
                    return;
                }

                this._minHeight = value;
                this.NotifyOfPropertyChange(() => MinHeight);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     初始化 <see cref="NumericCharTextSizeInfo" /> 的新实例.
        /// </summary>
        /// <param name="numericCharInfo"> 数据显示部件信息. </param>
        public NumericCharTextSizeInfo(NumericCharInfo numericCharInfo)
        {
            this._numericCharInfo = numericCharInfo ?? throw new ArgumentNullException(nameof(numericCharInfo));

            // Both calculators are always created, whatever the current operation attribute.
            this._charSizeInfo = new CharSizeInfo(numericCharInfo);
            this._numericSizeInfo = new NumericSizeInfo(numericCharInfo);
            this.Init();
        }

        #endregion

        #region Private Methods

        private void Init()
        {
            this._charSizeInfo.PropertyChanged += CharSizeInfoPropertyChanged;
            this._numericSizeInfo.PropertyChanged += NumericSizeInfoPropertyChanged;

            // If the attribute is none of the four listed values, MinWidth and MinHeight stay 0.
            if (this._numericCharInfo.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay
                || this._numericCharInfo.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput)
            {
                this.MinWidth = this._numericSizeInfo.MinWidth;
                this.MinHeight = this._numericSizeInfo.MinHeight;
            }
            else if (this._numericCharInfo.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharDisplay
                     || this._numericCharInfo.NormalData.OperationAttrib == Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput)
            {
                this.MinWidth = this._charSizeInfo.MinWidth;
                this.MinHeight = this._charSizeInfo.MinHeight;
            }
        }
        private void UnInit()
        {
            this._numericSizeInfo.PropertyChanged -= NumericSizeInfoPropertyChanged;
            this._charSizeInfo.PropertyChanged -= CharSizeInfoPropertyChanged;
        }
        /// <summary>
        /// Detaches from both calculators so they no longer call back into this instance.
        /// </summary>
        protected override void DisposeCore()
        {
            base.DisposeCore();
            this.UnInit();
        }


        private void CharSizeInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name means all properties changed, so both width and height are
            // copied.
            if (e.PropertyName == string.Empty || e.PropertyName == nameof(this._charSizeInfo.MinWidth))
            {
                this.MinWidth = this._charSizeInfo.MinWidth;
            }

            if (e.PropertyName == string.Empty || e.PropertyName == nameof(this._charSizeInfo.MinHeight))
            {
                this.MinHeight = this._charSizeInfo.MinHeight;
            }
        }

        private void NumericSizeInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == string.Empty || e.PropertyName == nameof(this._numericSizeInfo.MinWidth))
            {
                this.MinWidth = this._numericSizeInfo.MinWidth;
            }

            if (e.PropertyName == string.Empty || e.PropertyName == nameof(this._numericSizeInfo.MinHeight))
            {
                this.MinHeight = this._numericSizeInfo.MinHeight;
            }
        }
        #endregion
    }
}
