/*
 * Drives a numeric character part's numeric-setting panel. It exposes the data type, operation
 * mode and password flag to the view, and keeps the limit child view's displayed input minimum and
 * maximum in step with the model. Model child changes run the min handler, then the max handler.
 * Each first checks whether a number can be computed, writing "N/A" if not, then formats the limit
 * as hex, scaled by decimal places, or passed through the zoom or ratio operator. Data type
 * changes go to the operator child view and the event aggregator, and Locate sends a location
 * frame to one of the two child views.
 */
using System;
using Caliburn.Micro;
using Csla.Core;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Common.NumericLimit;
using FenviDor.Hmi.Components.Parts.NumericChar.Message;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;
using ModelColleagues = FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using Task = System.Threading.Tasks.Task;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Common;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    /// <summary>
    /// Conducts child view models over a NumericCharNumericSettingInfo model and takes part in
    /// location routing through ILocator.
    /// </summary>
    public sealed class NumericCharNumericSettingViewModel : 
        ConductorWithModel<object, NumericCharNumericSettingInfo>.Collection.AllActive,
        ILocator
    {
        /// <summary>
        /// Resolver passed to the constructor; the constructor rejects null, so it is never null
        /// here.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Child view model whose InputMinValue and InputMaxValue this class writes; it must be
        /// assigned before any model child change arrives.
        /// </summary>
        private NumericLimitViewModel _numericLimitView;
        /// <summary>
        /// Child view model that receives the data type and operation mode; it must be assigned
        /// before the model's DataType changes.
        /// </summary>
        private NumericOperatorViewModel _numericOperatorView;
        private OperationAttrib _operationAttrib;   
        private bool _usePassword;

        public string ValidationErrorMessages
        {
            get
            {
                // Collected from the current model by ModelHelper, so the text reflects validation
                // state at the moment of the read.
                return ModelHelper.GetValidationErrorMessages(this.Model);
            }
        }

        /// <summary>
        /// Data type choices offered by the view, fetched once in the constructor.
        /// </summary>
        public NumericCharDataTypeCollection NumericCharDataTypeCollection { get; set; }

        public NumericLimitViewModel NumericLimitView
        {
            get
            {
                return this._numericLimitView;
            }

            set
            {
                // Skipping equal values avoids raising a change notification when the same child
                // view is assigned again.
                if (Equals(this._numericLimitView, value))
                {
                    return;
                }

                this._numericLimitView = value;

                this.NotifyOfPropertyChange(() => this.NumericLimitView);
            }
        }

        public NumericOperatorViewModel NumericOperatorView
        {
            get
            {
                return this._numericOperatorView;
            }

            set
            {
                if (Equals(this._numericOperatorView, value))
                {
                    return;
                }

                this._numericOperatorView = value;

                this.NotifyOfPropertyChange(() => this.NumericOperatorView);
            }
        }

        /// <summary>
        /// Operation mode of the part; IsNumericOperator and IsVisible both depend on it, so its
        /// setter raises notifications for all three.
        /// </summary>
        public OperationAttrib OperationAttrib
        {
            get
            {
                return this._operationAttrib;
            }

            set
            {
                if (this._operationAttrib == value)
                {
                    return;
                }
                this._operationAttrib = value;

                this.NotifyOfPropertyChange(() => this.OperationAttrib);
                this.NotifyOfPropertyChange(() => this.IsNumericOperator);
                this.NotifyOfPropertyChange(() => this.IsVisible);
            }
        }

        /// <summary>
        /// Password flag; IsVisible depends on it, so the setter notifies both properties.
        /// </summary>
        public bool UsePasseord
        {
            get
            {
                return this._usePassword;
            }

            set
            {
                if (this._usePassword == value)
                {
                    return;
                }

                this._usePassword = value;

                this.NotifyOfPropertyChange(() => this.UsePasseord);
                this.NotifyOfPropertyChange(() => this.IsVisible);
            }
        }

        /// <summary>
        /// True when the numeric operator may be used. It is false only for Binary16, Binary32,
        /// Hex16 or Hex32 data in NumericInput mode. In that case, reading it also sets the model's
        /// UseNumericalOperator to false, so each binding refresh switches the operator off.
        /// </summary>
        public bool IsNumericOperator
        {
            get
            {
                var isNumericOperator = (this.Model.DataType == FenviDor.Hmi.DataType.Binary16 ||
                                         this.Model.DataType == FenviDor.Hmi.DataType.Binary32 ||
                                         this.Model.DataType == FenviDor.Hmi.DataType.Hex16 ||
                                         this.Model.DataType == FenviDor.Hmi.DataType.Hex32) &&
                                        this.OperationAttrib == OperationAttrib.NumericInput;

                if (isNumericOperator)
                {
                    this.Model.NumericOperator.UseNumericalOperator = false;
                }

                return !isNumericOperator;
            }
        }

        public NumericCharNumericSettingViewModel(IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }
            this._resolver = resolver;
            // Window title taken from a resource key through StringParser.
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharNumberFormatView.Title}");

            this.NumericCharDataTypeCollection = NumericCharDataTypeCollection.Fetch();
        }

        /// <summary>
        /// Copies the operation mode into the operator child view when the OperationAttrib property
        /// of this class changes.
        /// </summary>
        private void NumericCharNumericSettingViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "OperationAttrib")
            {
                this.NumericOperatorView.OperationAttrib = this.OperationAttrib;
            }
        }

        protected override void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base handler runs first so the conductor's own model handling finishes before
            // the data type is propagated.
            base.ModelOnPropertyChanged(sender, e);

            if (e.PropertyName == "DataType")
            {
                // The new data type may switch IsNumericOperator to false, and reading it then
                // clears UseNumericalOperator on the model.
                this.NotifyOfPropertyChange(() => this.IsNumericOperator);

                this.NumericOperatorView.DataType = this.Model.DataType;
                // Other components learn of the data type change through this message on the event
                // aggregator.
                this.EventAggregator.Publish(new NumericCharDataTypeChangedMessage(this.Model.DataType));
            }
        }

        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);

            // Minimum runs before maximum: InputMaxValueChanged compares against the minimum just
            // written to the limit view.
            this.InputMinValueChanged(e);

            this.InputMaxValueChanged(e);
        }

        /// <summary>
        /// Refreshes the displayed input minimum after a model child change. For binary and hex
        /// types it reacts only to the minimum limit itself. For other types it also reacts to the
        /// maximum limit and the operator objects whose values feed the result.
        /// </summary>
        private void InputMinValueChanged(ChildChangedEventArgs e)
        {
            if (this.CanCaculateInputMinValue())
            {

                if (this.Model.DataType == FenviDor.Hmi.DataType.Binary16 || this.Model.DataType == FenviDor.Hmi.DataType.Binary32 || this.Model.DataType == FenviDor.Hmi.DataType.Hex16 || this.Model.DataType == FenviDor.Hmi.DataType.Hex32)
                {
                    // Hex and binary formatting does not depend on the operator, so other child
                    // changes are ignored here.
                    if (!Equals(e.ChildObject, this.Model.NumericLimit.MinLimit))
                    {
                        return;
                    }

                    // A negative constant makes Convert.ToUInt32 throw an OverflowException.
                    var str = Convert.ToUInt32(this.Model.NumericLimit.MinLimit.Constant);

                    // Formats the value as uppercase hex, e.g. 255 becomes "FF".
                    NumericLimitView.InputMinValue = string.Format("{0:X}", str);
                }
                else
                {
                    if (Equals(e.ChildObject, this.Model.NumericLimit.MinLimit) ||
                        Equals(e.ChildObject, this.Model.NumericLimit.MaxLimit) ||
                        Equals(e.ChildObject, this.Model.NumericOperator) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator?.RatioConversion?.MinValue) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator?.Zoom?.GainValue) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator?.Zoom?.OffsetValue))
                    {
                        var inputMinValue = this.CaculateInputMinValue();

                        NumericLimitView.InputMinValue = inputMinValue;
                    }
                }
            }
        }

        /// <summary>
        /// Works out the displayed minimum. Ratio transformation shows the ratio's own MinValue and
        /// ignores the limit. Zoom computes limit × gain + offset, e.g. limit 10, gain 2, offset 3
        /// with DecimalValue 1 gives "23.0". Any other case, including a missing operator, goes
        /// through SetDecimalBit.
        /// </summary>
        private string CaculateInputMinValue()
        {
            string str;

            object limitValue = this.Model.NumericLimit.MinLimit.Constant;

            if (this.Model.NumericOperator.UseNumericalOperator)
            {
                if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation)
                {
                    var newVal = Convert.ToDecimal(this.Model.NumericOperator.NumericOperator.RatioConversion.MinValue.Constant);

                    str = newVal.ToString($"F{this.Model.DecimalValue}");
                }
                else if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom)
                {
                    var newVal = Convert.ToDecimal(limitValue) * Convert.ToDecimal(this.Model.NumericOperator.NumericOperator.Zoom.GainValue.Constant) + Convert.ToDecimal(this.Model.NumericOperator.NumericOperator.Zoom.OffsetValue.Constant);

                    str = newVal.ToString($"F{this.Model.DecimalValue}");
                }
                else
                {
                    str = this.SetDecimalBit(limitValue);
                }
            }
            else
            {
                str = this.SetDecimalBit(limitValue);
            }

            return str;
        }

        /// <summary>
        /// Returns false and shows "N/A" when the minimum cannot be a single number. That is the
        /// case when the limit is a variable, when an active ratio transformation has a variable
        /// MinValue, or when an active zoom has a variable gain or offset.
        /// </summary>
        private bool CanCaculateInputMinValue()
        {

            if (this.Model.NumericLimit.MinLimit.VariableType == VariableType.Constant)
            {
                if (this.Model.NumericOperator.UseNumericalOperator)
                {
                    // The null-conditional chain yields null when there is no operator, so that
                    // case fails both tests and counts as computable.
                    if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation && this.Model.NumericOperator.NumericOperator?.RatioConversion?.MinValue?.VariableType == VariableType.Variable
                        )
                    {
                        NumericLimitView.InputMinValue = "N/A";
                        return false;
                    }
                    if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom && this.Model.NumericOperator.NumericOperator?.Zoom?.OffsetValue?.VariableType == VariableType.Variable
                        || this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom && this.Model.NumericOperator.NumericOperator?.Zoom?.GainValue?.VariableType == VariableType.Variable)
                    {
                        NumericLimitView.InputMinValue = "N/A";
                        return false;
                    }
                }
            }
            else
            {
                NumericLimitView.InputMinValue = "N/A";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the displayed input maximum; same rules as InputMinValueChanged, with MaxLimit
        /// and the ratio's MaxValue.
        /// </summary>
        private void InputMaxValueChanged(ChildChangedEventArgs e)
        {
            if (this.CanCaculateInputMaxValue())
            {
                if (this.Model.DataType == FenviDor.Hmi.DataType.Binary16 || this.Model.DataType == FenviDor.Hmi.DataType.Binary32 || this.Model.DataType == FenviDor.Hmi.DataType.Hex16 || this.Model.DataType == FenviDor.Hmi.DataType.Hex32)
                {
                    if (!Equals(e.ChildObject, this.Model.NumericLimit.MaxLimit))
                    {
                        return;
                    }

                    var str = Convert.ToUInt32(this.Model.NumericLimit.MaxLimit.Constant);

                    NumericLimitView.InputMaxValue = string.Format("{0:X}", str);
                }
                else
                {
                    if (Equals(e.ChildObject, this.Model.NumericLimit.MaxLimit) ||
                        Equals(e.ChildObject, this.Model.NumericLimit.MinLimit) ||
                        Equals(e.ChildObject, this.Model.NumericOperator) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator?.RatioConversion?.MaxValue) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator?.Zoom?.GainValue) ||
                        Equals(e.ChildObject, this.Model.NumericOperator?.NumericOperator?.Zoom?.OffsetValue))
                    {
                        var inputMaxValue = this.CaculateInputMaxValue();

                        decimal inputMinValue;
                        // If the computed maximum is below the displayed minimum, the two
                        // displayed values are swapped. For example, minimum "50" and computed
                        // maximum "20" become maximum "50" and minimum "20". A minimum of "N/A"
                        // fails TryParse, so no swap occurs.
                        if (decimal.TryParse(NumericLimitView.InputMinValue, out inputMinValue) && Convert.ToDecimal(inputMaxValue) < inputMinValue)
                        {
                            NumericLimitView.InputMaxValue = NumericLimitView.InputMinValue;

                            NumericLimitView.InputMinValue = inputMaxValue;
                        }
                        else
                        {
                            NumericLimitView.InputMaxValue = inputMaxValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of CaculateInputMinValue using MaxLimit and the ratio's MaxValue; zoom applies
        /// the same gain and offset.
        /// </summary>
        private string CaculateInputMaxValue()
        {
            string str;

            object limitValue = this.Model.NumericLimit.MaxLimit.Constant;

            if (this.Model.NumericOperator.UseNumericalOperator)
            {
                if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation)
                {
                    var newVal = Convert.ToDecimal(this.Model.NumericOperator.NumericOperator.RatioConversion.MaxValue.Constant);

                    str = newVal.ToString($"F{this.Model.DecimalValue}");
                }
                else if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom)
                {
                    var newVal = Convert.ToDecimal(limitValue) * Convert.ToDecimal(this.Model.NumericOperator.NumericOperator.Zoom.GainValue.Constant) + Convert.ToDecimal(this.Model.NumericOperator.NumericOperator.Zoom.OffsetValue.Constant);

                    str = newVal.ToString($"F{this.Model.DecimalValue}");
                }
                else
                {
                    str = this.SetDecimalBit(limitValue);
                }
            }
            else
            {
                str = this.SetDecimalBit(limitValue);
            }

            return str;
        }
        /// <summary>
        /// Mirror of CanCaculateInputMinValue for the maximum side.
        /// </summary>
        private bool CanCaculateInputMaxValue()
        {

            if (this.Model.NumericLimit.MaxLimit.VariableType == VariableType.Constant)
            {
                if (this.Model.NumericOperator.UseNumericalOperator)
                {
                    if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.RatioTransformation && this.Model.NumericOperator.NumericOperator?.RatioConversion?.MaxValue?.VariableType == VariableType.Variable)
                    {
                        NumericLimitView.InputMaxValue = "N/A";
                        return false;
                    }
                    if (this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom && this.Model.NumericOperator.NumericOperator?.Zoom?.OffsetValue?.VariableType == VariableType.Variable || this.Model.NumericOperator.NumericOperator?.ComputationType == NumericalComputationType.Zoom && this.Model.NumericOperator.NumericOperator?.Zoom?.GainValue?.VariableType == VariableType.Variable)
                    {
                        NumericLimitView.InputMaxValue = "N/A";
                        return false;
                    }
                }
            }
            else
            {
                NumericLimitView.InputMaxValue = "N/A";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Formats a limit with the model's decimal places. With DecimalValue 0 it returns the
        /// plain number. Float and Double keep their value and just fix the places, e.g. 1.5 with 2
        /// places gives "1.50". Other types treat the stored number as scaled and insert a point
        /// counted from the right.
        /// </summary>
        private string SetDecimalBit(object limitValue)
        {
            string str;

            decimal newVal = Convert.ToDecimal(limitValue);

            // String form of the value; its digits are what the point is inserted into.
            str = "" + newVal;

            if (this.Model.DecimalValue > 0)
            {
                if (this.Model.DataType == FenviDor.Hmi.DataType.Float || this.Model.DataType == FenviDor.Hmi.DataType.Double)
                {
                    newVal = Convert.ToDecimal(limitValue);

                    return newVal.ToString($"F{this.Model.DecimalValue}");
                }

                // The sign is removed before padding and insertion so it does not count as a
                // digit, then put back in front.
                if (str.Contains("-"))
                {
                    str = str.Replace("-", "");

                    if (str.Length <= this.Model.DecimalValue)
                    {
                        // Padding to DecimalValue + 1 digits leaves a leading zero before the
                        // point, e.g. -5 with 2 places becomes "005" and then "-0.05".
                        str = str.PadLeft(this.Model.DecimalValue + 1, '0');
                    }

                    str = "-" + str.Insert(str.Length - this.Model.DecimalValue, ".");
                }
                else
                {
                    if (str.Length <= this.Model.DecimalValue)
                    {
                        str = str.PadLeft(this.Model.DecimalValue + 1, '0');
                    }

                    // With DecimalValue 2, 1234 gives "12.34" and 5 gives "0.05" after padding to
                    // "005".
                    str = str.Insert(str.Length - this.Model.DecimalValue, ".");
                }
            }
            return str;
        }
        public bool IsVisible
        {
            get
            {
                // The settings show only in ReadWrite or NumericInput mode and only when no
                // password is used.
                return (this.OperationAttrib == OperationAttrib.ReadWrite || this.OperationAttrib == OperationAttrib.NumericInput) && !this.UsePasseord;
            }
        }

        /// <summary>
        /// Takes the next frame from the locating context and passes the rest of the context to the
        /// matching child view.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == NumericCharNumericSetLocationTable.LimitValue)
            {
                return this.NumericLimitView.Locate(locatingContext, token, errorCallback);
            }
            else if (frame == NumericCharNumericSetLocationTable.NumericalOperator)
            {
                return this.NumericOperatorView.Locate(locatingContext, token, errorCallback);
            }
            // Unknown frames end location here with an already completed task.
            return FenviDor.TaskExtensions.FromResult();
        }
    }
}
