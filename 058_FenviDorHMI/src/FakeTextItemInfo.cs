/*
 * Wraps a TextItemInfo together with an order position and a load flag, so bindings see an entry
 * in an ordered list. Changes to the wrapped item and to the order raise property-change
 * notifications, and same-value writes are skipped. IsLoadData is a plain flag set at construction
 * and raises no notification.
 */
namespace FenviDor.HMI
{
    using System.Linq.Expressions;

    using Caliburn.Micro;

    using FenviDor.Hmi.Font;

    public class FakeTextItemInfo : PropertyChangedBase
    {
        #region Fields

        private TextItemInfo _textItemInfo;

        private int _order;

        #endregion

        #region Constructors and Destructors

        public FakeTextItemInfo(TextItemInfo textItemInfo, int position, bool isLoadData = false)
        {
            this.TextItemInfo = textItemInfo;
            this.Order = position;
            this.IsLoadData = isLoadData;
        }


        #endregion

        #region Public Properties

        public TextItemInfo TextItemInfo
        {
            get
            {
                return this._textItemInfo;
            }
            set
            {
                if (value == this._textItemInfo)
                {
                    return;
                }
                this._textItemInfo = value;
                this.NotifyOfPropertyChange(() => this.TextItemInfo);
            }
        }

        public int Order
        {
            get
            {
                return this._order;
            }
            set
            {
                if (value == this._order)
                {
                    return;
                }
                this._order = value;
                this.NotifyOfPropertyChange(() => this.Order);
            }
        }


        /// <summary>
        /// Plain auto-property, so later changes are not announced to bindings.
        /// </summary>
        public bool IsLoadData { get; set; }

        #endregion
    }
}
