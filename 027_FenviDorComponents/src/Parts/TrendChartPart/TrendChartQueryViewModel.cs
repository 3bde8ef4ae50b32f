/*
 * Edits trend chart query settings held in a TrendChartQueryInfo model. It keeps the query
 * register's word count in step with the query type and register address, and re-runs model rules
 * when nested objects change. When no query radio button is checked, it re-checks the one matching
 * the model. Subscriptions to the model and its RegisterControlMode, QueryTrigger and
 * QueryRegister objects are added in OnViewOpened and removed in OnViewClosed. Code that touches
 * radio buttons reads the view stored by CreateView.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Csla;
using FenviDor.Models.HMI;
using FenviDor.View;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.TrendChartPart
{
    public class TrendChartQueryViewModel : ScreenBase<TrendChartQueryInfo>
    {
        /// <summary>
        /// This is assigned by CreateView. CheckedNull dereferences it, so focus and IsUseQuery
        /// handling need the view to exist first.
        /// </summary>
        private TrendChartQueryView _view;

        public TrendChartQueryViewModel(TrendChartQueryInfo info)
        {
            this.DisplayName = "${res:FenviDor.Components.Parts.TrendChartPart.TrendChartQueryView.Name}".Parse();
            this.Model = info;
            // The word count is computed before any handler is attached, so the register starts
            // out consistent with the query type.
            this.UpdateQueryRegisterWordCount();
        }

        public void RadioButtonGotFocus()
        {
            this.CheckedNull();
        }

        private void CheckedNull()
        {
            // A selection is restored only when all three buttons are unchecked.
            if (this._view.orderRbtn.IsChecked == false && this._view.SearchByControlRegisterRB.IsChecked == false
                && this._view.timeRbtn.IsChecked == false)
            {
                // The switch has no default, so a query type outside these three leaves every
                // button unchecked.
                switch (this.Model.QueryType)
                {
                    case TrendChartQueryType.Order:
                        this._view.orderRbtn.IsChecked = true;
                        break;
                    case TrendChartQueryType.RegisterControl:
                        this._view.SearchByControlRegisterRB.IsChecked = true;
                        break;
                    case TrendChartQueryType.Time:
                        this._view.timeRbtn.IsChecked = true;
                        break;
                        
                }
            }
        }

        /// <summary>
        /// This only defers to the base class; unsubscribing happens in OnViewClosed.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }


        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // These four subscriptions are mirrored one for one in OnViewClosed. Keeping the pairs
            // symmetric stops handlers from being attached twice when the view reopens.
            this.Model.PropertyChanged += this.Model_PropertyChanged;
            this.Model.RegisterControlMode.PropertyChanged += this.RegisterControlMode_PropertyChanged;
            this.Model.QueryTrigger.PropertyChanged += this.QueryTrigger_PropertyChanged;
            this.Model.QueryRegister.PropertyChanged += this.QueryRegister_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TrendChartQueryInfo.QueryTypeProperty.Name)
            {
                this.UpdateQueryRegisterWordCount();
            }
            else if (e.PropertyName == TrendChartQueryInfo.IsUseQueryProperty.Name && this.Model.IsUseQuery)
            {
                this.CheckedNull();
            }
        }

        protected override void OnViewClosed()
        {
           
            this.Model.PropertyChanged -= this.Model_PropertyChanged;
            this.Model.RegisterControlMode.PropertyChanged -= this.RegisterControlMode_PropertyChanged;
            this.Model.QueryTrigger.PropertyChanged -= this.QueryTrigger_PropertyChanged;
            this.Model.QueryRegister.PropertyChanged -= this.QueryRegister_PropertyChanged;
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            this._view = new TrendChartQueryView();
            return this._view;
        }

        public void CheckRulesForQueryType()
        {
            // This re-validates the RegisterControlMode rule on demand, the same check its change
            // handler performs.
            this.Model.CheckRulesAndNotifyChanged(TrendChartQueryInfo.RegisterControlModeProperty);
        }

        private void RegisterControlMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Model.CheckRulesAndNotifyChanged(TrendChartQueryInfo.RegisterControlModeProperty);
        }

        private void QueryTrigger_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Model.CheckRulesAndNotifyChanged(TrendChartQueryInfo.QueryTriggerProperty);
        }

        private void QueryRegister_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only data type, register or device changes can alter the width, so only those
            // recompute the word count. The rule check below runs for every property change.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name
                || e.PropertyName == AddressInfo.RegisterIdProperty.Name
                || e.PropertyName == AddressInfo.DeviceIdProperty.Name)
            {
                this.UpdateQueryRegisterWordCount();
            }

            this.Model.CheckRulesAndNotifyChanged(TrendChartQueryInfo.QueryRegisterProperty);
        }

        private void UpdateQueryRegisterWordCount()
        {
            // When RegInfo is null, the existing word count is left as it is.
            if (this.Model.QueryRegister.RegInfo != null)
            {
                // Register-control and time queries reserve twelve times the single-value word
                // count. For example, a value that takes 2 words gives 24, while an order query
                // keeps 2.
                if (this.Model.QueryType == TrendChartQueryType.RegisterControl
                    || this.Model.QueryType == TrendChartQueryType.Time)
                {
                    this.Model.QueryRegister.SetWordCount(
                        AddressInfo.GetWordCount(
                            this.Model.QueryRegister.RegInfo.AddressWidth, this.Model.QueryRegister.DataType) * 12);
                }
                else
                {
                    this.Model.QueryRegister.SetWordCount(
                        AddressInfo.GetWordCount(
                            this.Model.QueryRegister.RegInfo.AddressWidth, this.Model.QueryRegister.DataType));
                }
            }
        }

        /// <summary>
        /// This key selects the help topic for the query settings.
        /// </summary>
        public string HelpContextKey => "TrendChartQuery";
    }
}
