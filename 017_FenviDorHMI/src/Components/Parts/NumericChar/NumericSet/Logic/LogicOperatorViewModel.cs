/*
 * Screen logic for one logic step of a numeric set. It offers the operator choices, hosts the
 * operand's view model, and keeps the operand's data type, range and constant in step with the
 * part's DataType. SetDataType has two triggers: a later change of DataType, and the operand
 * switching to a constant. Switching the operand to anything else types it as UInt16 instead.
 * Locate forwards a locating request to the operand view when the next frame names the logic
 * value.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;
using Csla.Core;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Logic
{
    public class LogicOperatorViewModel : ConductorWithModel<object, LogicOperatorInfo>.Collection.OneActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Filled once in the constructor with the AND, OR and XOR choices for the operator
        /// selector.
        /// </summary>
        public NumericCharLogicTypeCollection NumericCharLogicTypeCollection { get; set; }

        private VariableViewModel _logicValueView;
        public VariableViewModel LogicValueView
        {
            get => _logicValueView;
            set
            {
                if (_logicValueView == value)
                {
                    return;
                }

                _logicValueView = value;
                NotifyOfPropertyChange(() => LogicValueView);
            }
        }

        /// <summary>
        /// Data type of the numeric part that owns this step. It decides whether a constant operand
        /// is treated as a 16-bit or a 32-bit BCD value.
        /// </summary>
        private Hmi.DataType _dataType;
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
        public LogicOperatorViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new System.ArgumentNullException(nameof(resolver));
            NumericCharLogicTypeCollection = NumericCharLogicTypeCollection.Fetch();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Attached after the opening Model and DataType are set, so only later DataType
            // changes adjust the loaded operand.
            PropertyChanged += LogicOperatorViewModel_PropertyChanged;
        }

        private void LogicOperatorViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataType))
            {
                // Skipped until a model with an operand exists, since SetDataType reads
                // Model.LogicValue directly.
                if (Model?.LogicValue != null)
                {
                    SetDataType();
                }
            }
        }

        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            // ReferenceEquals limits this to changes raised by the operand object itself. The
            // PropertyName test limits it further to a change of VariableType, not of the value.
            if (ReferenceEquals(e.ChildObject, Model.LogicValue) && e.PropertyChangedArgs.PropertyName == nameof(Model.LogicValue.VariableType))
            {
                if (Model.LogicValue.VariableType == VariableType.Constant)
                {
                    SetDataType();
                }
                else
                {
                    // A non-constant operand gets UInt16 whatever the part's DataType is; DataType
                    // is not consulted in this branch.
                    Model.LogicValue.DataType = Hmi.DataType.UInt16;
                }
            }
        }

        /// <summary>
        /// Applies DataType to a constant operand. 16-bit part types make it a 4-digit BCD16 value
        /// and 32-bit ones an 8-digit BCD32 value, with Maximum and Minimum taken from
        /// DataTypeHelper. A part type outside both groups, or a non-constant operand, leaves type,
        /// range and constant unchanged. Either way, DataTypeCase is reset to Unknown at the end.
        /// </summary>
        private void SetDataType()
        {
            if (Model.LogicValue.VariableType == VariableType.Constant)
            {
                object minValue ,maxValue;
                var value = Model.LogicValue.Constant;

                // 16-bit part types use BCD16 with 4 digits, and the range comes from
                // DataTypeHelper.
                if (DataType == Hmi.DataType.UInt16 || DataType == Hmi.DataType.Int16 || DataType == Hmi.DataType.Hex16 ||
                    DataType == Hmi.DataType.BCD16 || DataType == Hmi.DataType.Binary16)
                {
                    Model.LogicValue.DataType = Hmi.DataType.BCD16;
                    DataTypeHelper.GetMinMaxValue(out minValue, out maxValue, 4, 0, Hmi.DataType.BCD16);
                    Model.LogicValue.Maximum = maxValue;
                    Model.LogicValue.Minimum = minValue;
                    // Clamps only from above. A constant larger than the BCD16 maximum is replaced
                    // by that maximum; any other constant is stored again, converted to uint.
                    if (Convert.ToUInt32(value) > Convert.ToUInt32(maxValue))
                    {
                        Model.LogicValue.Constant = maxValue;
                    }
                    else
                    {
                        Model.LogicValue.Constant = Convert.ToUInt32(value);
                    }
                }
                else if (DataType == Hmi.DataType.UInt32 || DataType == Hmi.DataType.Int32 || DataType == Hmi.DataType.BCD32 ||
                    DataType == Hmi.DataType.Hex32 || DataType == Hmi.DataType.Binary32)
                {
                    // 32-bit types use BCD32 with 8 digits. Here the constant is only converted
                    // to uint, not compared with the range.
                    Model.LogicValue.DataType = Hmi.DataType.BCD32;
                    DataTypeHelper.GetMinMaxValue(out minValue, out maxValue, 8, 0, Hmi.DataType.BCD32);
                    Model.LogicValue.Maximum = maxValue;
                    Model.LogicValue.Minimum = minValue;
                    Model.LogicValue.Constant = Convert.ToUInt32(value);
                }
            }
            Model.LogicValue.DataTypeCase = FenviDor.Models.HMI.DataTypeCase.Unknown;
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // Dequeue takes the next frame off the context, so the operand view continues from the
            // frames after it. Any other frame ends locating here with an already completed task.
            if (locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>() == NumericCharNumericSetLocationTable.LogicValue)
            {
                return LogicValueView.Locate(locatingContext, token, errorCallback);
            }
            return TaskExtensions.FromResult();
        }
    }
}
