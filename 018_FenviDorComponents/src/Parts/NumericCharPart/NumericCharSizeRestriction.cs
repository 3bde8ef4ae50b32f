/*
 * Keeps the part's Position minimum size in step with the text size computed by a
 * NumericCharTextSizeInfo. The constructor builds that object, copies its current MinWidth and
 * MinHeight into NumericCharInfo.Position, and then listens for further changes. Disposal detaches
 * the handler and disposes the inner object, which this class owns.
 */
using System;
using System.ComponentModel;

using Torvoto.Model;

namespace FenviDor.Components.Parts.NumericCharPart
{
    /// <summary>
    ///     数据显示部件尺寸限制.
    /// </summary>
    /// <seealso cref="DisposableInfo" />
    public class NumericCharSizeRestriction : DisposableInfo
    {
        #region Private Methods

        /// <summary>
        /// An empty property name means all properties changed, so both dimensions are copied
        /// again. Otherwise only the named dimension is copied.
        /// </summary>
        private void NumericCharTextSizeInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == string.Empty
                || e.PropertyName == nameof(this._numericCharTextSizeInfo.MinWidth))
            {
                RefreshMinWidth();
            }

            if (e.PropertyName == string.Empty
                || e.PropertyName == nameof(this._numericCharTextSizeInfo.MinHeight))
            {
                RefreshMinHeight();
            }
        }

        private void RefreshMinWidth()
        {
            this._numericCharInfo.Position.MinWidth = this._numericCharTextSizeInfo.MinWidth;
        }

        private void RefreshMinHeight()
        {
            this._numericCharInfo.Position.MinHeight = this._numericCharTextSizeInfo.MinHeight;
        }
        #endregion

        #region Fields
        private readonly NumericCharInfo _numericCharInfo;

        private readonly NumericCharTextSizeInfo _numericCharTextSizeInfo;

        #endregion

        #region Constructors

        /// <summary>
        ///     初始化 <see cref="NumericCharSizeRestriction" /> 的新实例.
        /// </summary>
        /// <param name="numericCharInfo"> 数据显示部件信息. </param>
        public NumericCharSizeRestriction(NumericCharInfo numericCharInfo)
        {
            this._numericCharInfo = numericCharInfo ?? throw new ArgumentNullException(nameof(numericCharInfo));

            // Created and owned here, which is why DisposeCore disposes it.
            this._numericCharTextSizeInfo = new NumericCharTextSizeInfo(numericCharInfo);
            // The initial copy runs before subscribing, because the text size object has already
            // computed its values in its own constructor.
            RefreshMinWidth();
            RefreshMinHeight();
            this._numericCharTextSizeInfo.PropertyChanged += this.NumericCharTextSizeInfoPropertyChanged;
        }


        protected override void DisposeCore()
        {
            base.DisposeCore();
            // Detaching first stops the inner object from calling back into this instance.
            this._numericCharTextSizeInfo.PropertyChanged -= this.NumericCharTextSizeInfoPropertyChanged;
            this._numericCharTextSizeInfo.Dispose();
        }
        #endregion
    }
}
