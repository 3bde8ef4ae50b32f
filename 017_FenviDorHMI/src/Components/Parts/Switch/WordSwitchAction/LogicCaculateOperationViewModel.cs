/*
 * Screen model for a logic-calculation action. It hosts one VariableViewModel as an always-active
 * child bound to Model.LogicData. It keeps that variable's data type in step with a word type set
 * from outside. A DataType change and a VariableType change on the variable both lead to
 * SetLogicDataType. Locate passes navigation requests for the LogicCaculate frame on to the child
 * view model.
 */
using Caliburn.Micro;
using Csla;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Locating;
using FenviDor.View;
using System;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class LogicCaculateOperationViewModel : ConductorWithModel<object, LogicCaculateOperationInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        private VariableViewModel _operationAddressView;

        public VariableViewModel OperationAddressView
        {
            get { return _operationAddressView; }
            set
            {
                if (Equals(value, _operationAddressView)) { return; }
                _operationAddressView = value;
                NotifyOfPropertyChange(() => OperationAddressView);
            }
        }

        /// <summary>
        /// Starts as Bool, which leaves a constant operand's type untouched until the owner sets
        /// the real word type.
        /// </summary>
        private DataType _dataType = DataType.Bool;
        public DataType DataType
        {
            get { return _dataType; }
            set
            {
                if (value == _dataType) { return; }
                _dataType = value;
                NotifyOfPropertyChange(() => DataType);

                // Reapplies the type mapping each time the word type actually changes.
                SetLogicDataType();
            }
        }

        public LogicCaculateOperationViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver)); ;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Model must already be set before initialization, because the child is bound to
            // Model.LogicData here.
            OperationAddressView = _resolver.Resolve<VariableViewModel>();
            OperationAddressView.Model = Model.LogicData;
            ActivateItem(OperationAddressView);
        }

        protected override void ModelOnChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            // Only a VariableType change on the current LogicData triggers the remap; other
            // properties or other children are ignored.
            if (Model != null && ReferenceEquals(e.ChildObject, Model.LogicData) &&
                e.PropertyChangedArgs.PropertyName == nameof(Model.LogicData.VariableType))
            {
                SetLogicDataType();
            }
        }

        private void SetLogicDataType()
        {
            if (Model?.LogicData == null) return;

            // A constant operand is shown as hex of the same width: Int16 and UInt16 become Hex16,
            // Int32 and UInt32 become Hex32, while Bool, Bit and any other type leave the
            // constant's type as it is; a non-constant operand takes the word type directly.
            if (Model.LogicData.VariableType == VariableType.Constant)
            {
                switch (DataType)
                {
                    case DataType.Bool:
                    case DataType.Bit:
                        break;
                    case DataType.Int16:
                    case DataType.UInt16:
                        Model.LogicData.DataType = Hmi.DataType.Hex16;
                        break;
                    case DataType.Int32:
                    case DataType.UInt32:
                        Model.LogicData.DataType = Hmi.DataType.Hex32;
                        break;
                }
            }
            else
                Model.LogicData.DataType = DataType;
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            // A request must carry at least one frame; the first frame is consumed here and the
            // rest of the context goes to the child view model.
            if (!locatingContext.HasFrame)
                throw new NotExpectedLocationFrameException("word switch action usages should have frames.");

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (ReferenceEquals(frame, WordSwitchActionLocationTable.LogicCaculate))
            {
               return OperationAddressView.Locate(locatingContext, token, errorCallback);
            }

            // Any frame other than LogicCaculate is rejected with an exception instead of being
            // ignored.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
