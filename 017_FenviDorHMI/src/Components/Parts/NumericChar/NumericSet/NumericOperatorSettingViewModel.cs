/*
 * Hosts one editor at a time for a numeric operation, choosing the editor from
 * Model.ComputationType. OnInitialize activates the editor for the current type and then listens
 * to this object's own PropertyChanged. From then on, changes to DataType or OperationAttrib can
 * force Model.ComputationType to another value and swap the active editor, and they are pushed
 * into editors already created. OperationAttrib arrives through Handle from a
 * NumericCharOperationAttribChangedMessage. Locate takes one location frame off the context and
 * passes the rest to the matching child editor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Parts.NumericChar.Message;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Logic;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Offset;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.SubMicro;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Locating;
using FenviDor.View;
namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    public class NumericOperatorSettingViewModel : ConductorWithModel<object, NumericOperatorSettingInfo>, ILocator, IHandle<NumericCharOperationAttribChangedMessage>
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Each child editor property keeps the last instance resolved for it and is never cleared
        /// when another editor is activated. This lets the PropertyChanged handler keep updating
        /// DataType and IsNumericIput on editors that are not currently shown.
        /// </summary>
        private RatioConversionViewModel _ratioConversionView;
        public RatioConversionViewModel RatioConversionView
        {
            get { return _ratioConversionView; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (_ratioConversionView == value)
                    return;
                _ratioConversionView = value;
                NotifyOfPropertyChange(() => RatioConversionView);
            }
        }
        
        private ZoomViewModel _zoomView;
        public ZoomViewModel ZoomView
        {
            get { return _zoomView; }
            set
            {
                if (_zoomView == value)
                    return;
                _zoomView = value;
                NotifyOfPropertyChange(() => ZoomView);
            }
        }

        private SubMicroConversionViewModel _subMicroConversionView;
        public SubMicroConversionViewModel SubMicroConversionView
        {
            get { return _subMicroConversionView; }
            set
            {
                if (_subMicroConversionView == value)
                    return;
                _subMicroConversionView = value;
                NotifyOfPropertyChange(() => SubMicroConversionView);
            }
        }

        private LogicOperatorViewModel _logicOperatorView;
        public LogicOperatorViewModel LogicOperatorView
        {
            get { return _logicOperatorView; }
            set
            {
                if (_logicOperatorView == value)
                    return;
                _logicOperatorView = value;
                NotifyOfPropertyChange(() => LogicOperatorView);
            }
        }

        private OffsetViewModel _offsetView;
        public OffsetViewModel OffsetView
        {
            get { return _offsetView; }
            set
            {
                if (_offsetView == value)
                    return;
                _offsetView = value;
                NotifyOfPropertyChange(() => OffsetView);
            }
        }

        private OperationAttrib _operationAttrib;
        public OperationAttrib OperationAttrib
        {
            get { return _operationAttrib; }
            set
            {
                // The equality guard matters because the PropertyChanged handler reacts to
                // "OperationAttrib". Setting an unchanged value does not re-run the
                // computation-type coercion.
                if (_operationAttrib == value)
                    return;
                _operationAttrib = value;
                NotifyOfPropertyChange(() => OperationAttrib);
            }
        }

        private DataType _dataType;
        public DataType DataType
        {
            get { return _dataType; }
            set
            {
                if (_dataType == value)
                    return;
                // Both the raw value and the derived IsNotBitOrHex are announced, DataType first.
                // For example, switching to Bit while the type is Zoom first pushes Bit to
                // existing child editors. The IsNotBitOrHex notification then moves the type to
                // LogicOperation.
                _dataType = value;
                NotifyOfPropertyChange(() => DataType);
                NotifyOfPropertyChange(() => IsNotBitOrHex);
            }
        }
        /// <summary>
        /// This is false for Bit, Hex, SignedReal and UnsignedReal, and true for every other
        /// DataType, including Char and None. The PropertyChanged handler treats false as ruling
        /// out RatioTransformation and Zoom.
        /// </summary>
        public bool IsNotBitOrHex
        {
            get
            {
                return DataType != DataType.Bit && DataType != DataType.Hex && 
                    DataType != DataType.SignedReal && DataType != DataType.UnsignedReal;
            }
        }

        public NumericOperatorSettingViewModel(IDependencyResolver resolver)
        {
            // The resolver creates a fresh child editor each time one is shown.
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Model, DataType and OperationAttrib must already be set before activation.
            // NumericOperatorViewModel.NumericalOperator assigns all three before calling
            // ActivateItem.
            OnComputationTypeChanged();
            // This refreshes bindings to IsNotBitOrHex for a DataType that was assigned before
            // initialization.
            NotifyOfPropertyChange(() => IsNotBitOrHex);
            // The handler is attached only after the first editor is chosen. OnDeactivate removes
            // it when this view model is closed.
            PropertyChanged += NumericOperatorSettingViewModel_PropertyChanged;
        }

        private void OnComputationTypeChanged()
        {
            // A computation type outside these five cases activates no editor and leaves the
            // current items unchanged.
            switch (Model.ComputationType)
            {
                case NumericalComputationType.RatioTransformation:
                    RatioConversionView = _resolver.Resolve<RatioConversionViewModel>();
                    RatioConversionView.Model = (Model.RatioConversion);
                    ActivateItem(RatioConversionView);
                    break;
                case NumericalComputationType.Zoom:
                    ZoomView = _resolver.Resolve<ZoomViewModel>();
                    ZoomView.Model = Model.Zoom;
                    ActivateItem(ZoomView);
                    break;
                case NumericalComputationType.SubMacro:
                    SubMicroConversionView = _resolver.Resolve<SubMicroConversionViewModel>();
                    SubMicroConversionView.Model = Model.SubMicroConversion;
                    // This is true only for NumericInput. The handler keeps it in sync when
                    // OperationAttrib changes later.
                    SubMicroConversionView.IsNumericIput = OperationAttrib == OperationAttrib.NumericInput;
                    ActivateItem(SubMicroConversionView);
                    break;
                case NumericalComputationType.LogicOperation:
                    LogicOperatorView = _resolver.Resolve<LogicOperatorViewModel>();
                    LogicOperatorView.Model = Model.LogicOperator;
                    LogicOperatorView.DataType = DataType;
                    ActivateItem(LogicOperatorView);
                    break;
                case NumericalComputationType.Displacement:
                    OffsetView = _resolver.Resolve<OffsetViewModel>();
                    OffsetView.Model = Model.Offset;
                    OffsetView.DataType = DataType;
                    ActivateItem(OffsetView);
                    break;
            }
        }

        /// <summary>
        /// Ratio, Zoom, Offset, Logic and SubMicro each resolve a new editor, bind it to the
        /// matching part of Model and activate it. None of them changes Model.ComputationType; the
        /// handler sets that itself before calling Ratio or Logic.
        /// </summary>
        public void Ratio()
        {
            RatioConversionView = _resolver.Resolve<RatioConversionViewModel>();
            RatioConversionView.Model = Model.RatioConversion;
            ActivateItem(RatioConversionView);
        }

        public void Zoom()
        {
            ZoomView = _resolver.Resolve<ZoomViewModel>();
            ZoomView.Model = Model.Zoom;
            ActivateItem(ZoomView);
        }

        public void Offset()
        {
            OffsetView = _resolver.Resolve<OffsetViewModel>();
            OffsetView.DataType = DataType;

            OffsetView.Model = Model.Offset;
            ActivateItem(OffsetView);

        }

        public void Logic()
        {
            LogicOperatorView = _resolver.Resolve<LogicOperatorViewModel>();
            LogicOperatorView.Model = Model.LogicOperator;
            LogicOperatorView.DataType = DataType;
            ActivateItem(LogicOperatorView);

        }

        public void SubMicro()
        {
            SubMicroConversionView = _resolver.Resolve<SubMicroConversionViewModel>();
            SubMicroConversionView.Model = Model.SubMicroConversion;
            SubMicroConversionView.IsNumericIput = OperationAttrib == OperationAttrib.NumericInput;
            ActivateItem(SubMicroConversionView);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // The handler is removed only on close. NumericOperatorViewModel deactivates this view
            // model with close set to false, so the handler stays attached while it is hidden and
            // coercion continues if it is shown again.
            if (close)
            {
                PropertyChanged -= NumericOperatorSettingViewModel_PropertyChanged;
            }
        }

        private void NumericOperatorSettingViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property names are compared as plain strings, so they must match the property names
            // exactly.
            if (e.PropertyName == "IsNotBitOrHex")
            {
                // If the data type is Bit, Hex, SignedReal or UnsignedReal and the type is
                // RatioTransformation or Zoom, it falls back to LogicOperation.
                if (!IsNotBitOrHex && (Model.ComputationType == NumericalComputationType.RatioTransformation | Model.ComputationType == NumericalComputationType.Zoom))
                {
                    Model.ComputationType = NumericalComputationType.LogicOperation;
                    Logic();
                }
            }
            else if (e.PropertyName == "DataType")
            {
                // Char cannot use LogicOperation or Displacement. For example, Char with
                // Displacement becomes RatioTransformation and activates a new ratio editor.
                // DataType is still forwarded below to the logic and offset editors if they exist.
                if (DataType == DataType.Char && (Model.ComputationType == NumericalComputationType.LogicOperation | Model.ComputationType == NumericalComputationType.Displacement))
                {
                    Model.ComputationType = NumericalComputationType.RatioTransformation;
                    Ratio();
                }
                // These editors are null until first shown, so only already-created editors are
                // updated.
                if (LogicOperatorView != null)
                {
                    LogicOperatorView.DataType = DataType;
                }
                if (OffsetView != null)
                {
                    OffsetView.DataType = DataType;
                }
            }
            else if (e.PropertyName == "OperationAttrib")
            {
                // NumericInput applies the same fallback as Char. A LogicOperation or Displacement
                // type becomes RatioTransformation.
                if (OperationAttrib == OperationAttrib.NumericInput && (Model.ComputationType == NumericalComputationType.LogicOperation | Model.ComputationType == NumericalComputationType.Displacement))
                {
                    Model.ComputationType = NumericalComputationType.RatioTransformation;
                    Ratio();
                }
                if (SubMicroConversionView != null)
                {
                    SubMicroConversionView.IsNumericIput = OperationAttrib == OperationAttrib.NumericInput;
                }
            }
        }

        public void Handle(NumericCharOperationAttribChangedMessage message)
        {
            // Null messages are ignored. The setter raises "OperationAttrib" only when the value
            // differs, and that runs the handler above.
            if (message != null)
            {
                OperationAttrib = message.OperationAttrib;
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Dequeuing consumes this frame, so the child editor receives only the remaining
            // frames.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSetLocationTable.RatioConversion)
            {
                // If the matching editor has never been created, a completed task is returned and
                // the remaining frames go unused.
                return RatioConversionView?.Locate(locatingContext, token, errorCallback) ?? TaskExtensions.FromResult();
            }
            if (locationFrame == Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSetLocationTable.Zoom)
            {
                return ZoomView?.Locate(locatingContext, token, errorCallback) ?? TaskExtensions.FromResult();
            }
            if (locationFrame == Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSetLocationTable.LogicOperator)
            {
                return LogicOperatorView?.Locate(locatingContext, token, errorCallback) ?? TaskExtensions.FromResult();
            }
            if (locationFrame == Models.Components.Parts.NumericCharPart.NumericSet.NumericCharNumericSetLocationTable.SubMicro)
            {
                return SubMicroConversionView?.Locate(locatingContext, token, errorCallback) ?? TaskExtensions.FromResult();
            }

            // Any other frame completes immediately without locating anything.
            return TaskExtensions.FromResult();
        }
    }
}
