/*
 * Screen that edits the ratio bounds of a RatioConversionInfo model through two child
 * VariableViewModel editors, both kept active at the same time. On initialization it wires one
 * editor to each bound, then makes both bounds Int16-limited constants and revalidates.
 * RatioButton finds the owning setting's numeric limits by walking the model's parent chain, then
 * opens RatioCaculateViewModel as a modal dialog prefilled with those limits and the ratio bounds.
 * On confirmation it writes all four bounds back. Locate hands a location request to the editor
 * for the bound it names.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Locating;
using FenviDor.View;
using FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio
{
    public class RatioConversionViewModel : ConductorWithModel<object, RatioConversionInfo>.Collection.AllActive,
        ILocator
    {
        /// <summary>
        /// Supplies the two child editors in OnInitialize.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// 比例转换最小值视图
        /// </summary>
        private Common.Variable.VariableViewModel _ratioMinValueView;

        /// <summary>
        /// 比例转换最小值视图
        /// </summary>
        public Common.Variable.VariableViewModel RatioMinValueView
        {
            get { return _ratioMinValueView; }
            private set
            {
                // Assigning the same editor instance again raises no change notification.
                if (value == _ratioMinValueView)
                    return;
                _ratioMinValueView = value;
                NotifyOfPropertyChange(() => RatioMinValueView);
            }
        }


        /// <summary>
        /// 比例转换最大值视图
        /// </summary>
        private VariableViewModel _ratioMaxValueView;

        /// <summary>
        /// 比例转换最大值视图
        /// </summary>
        public VariableViewModel RatioMaxValueView
        {
            get { return _ratioMaxValueView; }
            private set
            {
                if (value == _ratioMaxValueView)
                    return;
                _ratioMaxValueView = value;
                NotifyOfPropertyChange(() => RatioMaxValueView);
            }
        }

        public RatioConversionViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver
                        ?? throw new ArgumentNullException("resolver");
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Each editor is bound to its model bound and stepped by 1, then activated so the
            // conductor manages it alongside the other.
            RatioMinValueView = _resolver.Resolve<Common.Variable.VariableViewModel>();
            RatioMinValueView.Model = Model.MinValue;
            RatioMinValueView.Increment = 1;
            ActivateItem(RatioMinValueView);

            RatioMaxValueView = _resolver.Resolve<Common.Variable.VariableViewModel>();
            RatioMaxValueView.Model = Model.MaxValue;
            RatioMaxValueView.Increment = 1;
            ActivateItem(RatioMaxValueView);


            // Runs after the editors exist: the bounds become constants, and CheckRules shows any
            // min >= max error right away.
            Model.InitNumericLimitDataType();
            Model.CheckRules();
        }

        /// <summary>
        /// 打开计算器界面
        /// </summary>
        public void RatioButton()
        {
            // Ratio bounds are read as their constant values.
            var minValue = System.Convert.ToDecimal(Model.MinValue.Constant);
            var maxValue = System.Convert.ToDecimal(Model.MaxValue.Constant);

            // The calculator's setters reject a maximum that is not above the minimum, so the
            // maximum is raised by 1 first. Example: both 0 gives 0..1.
            if (maxValue <= minValue)
            {
                maxValue = minValue + 1;
            }

            // The parent chain is RatioConversionInfo, then NumericOperatorSettingInfo, then
            // NumericOperatorInfo, then the limit owner. The `as` cast gives null when that owner
            // is not a NumericCharNumericSettingInfo.
            var numericSetting = ((this.Model.Parent as NumericOperatorSettingInfo).Parent as NumericOperatorInfo)
                .Parent as NumericCharNumericSettingInfo;

            if (numericSetting != null)
            {
                var numericMinValue = System.Convert.ToDecimal(numericSetting.NumericLimit.MinLimit.Constant);
                var numericMaxValue = System.Convert.ToDecimal(numericSetting.NumericLimit.MaxLimit.Constant);
                // The same +1 adjustment keeps the numeric range valid for the calculator; for
                // example, 50..50 becomes 50..51.
                if (numericMaxValue <= numericMinValue)
                {
                    numericMaxValue = numericMinValue + 1;
                }
                // The calculator checks both numeric bounds against the Maximum and Minimum of the
                // owner's MaxLimit.
                var maxlimitSettingMaxValue = System.Convert.ToDecimal(numericSetting.NumericLimit.MaxLimit.Maximum);
                var maxlimitSettingMinValue = System.Convert.ToDecimal(numericSetting.NumericLimit.MaxLimit.Minimum);
                var viewModel = new RatioCaculateViewModel(numericMaxValue, numericMinValue, maxValue, minValue,
                    numericSetting.DataType, maxlimitSettingMaxValue, maxlimitSettingMinValue, numericSetting.DecimalValue);
                var result = IoC.Resolve<IWindowManager>().ShowDialog(viewModel, null,
                    WindowManagerSettings.DefaultShowDialogSettings);
                // Nothing is written back unless the dialog closed through Ok. A cancel leaves all
                // bounds as they were.
                if (result == true)
                {
                    // Numeric limits are converted from decimal to the owner's data type before
                    // being stored; the ratio bounds below are stored as float.
                    numericSetting.NumericLimit.MaxLimit.Constant = DataTypeHelper.ConvertDataType(viewModel.NumericMaxValue, numericSetting.DataType);
                    numericSetting.NumericLimit.MinLimit.Constant = DataTypeHelper.ConvertDataType(viewModel.NumericMinValue, numericSetting.DataType);
                    Model.MaxValue.Constant = Convert.ToSingle(viewModel.RatioMaxValue);
                    Model.MinValue.Constant = Convert.ToSingle(viewModel.RatioMinValue);
                }
            }
            else
            {
                // This branch runs when the owner is not a NumericCharNumericSettingInfo and
                // treats it as a NumericCharNormalInfo. It then does the same steps with that
                // object's limits.
                var normalInfo = ((this.Model.Parent as NumericOperatorSettingInfo).Parent as NumericOperatorInfo)
                .Parent as NumericCharNormalInfo;               

                var numericMinValue = System.Convert.ToDecimal(normalInfo.NumericLimit.MinLimit.Constant);
                var numericMaxValue = System.Convert.ToDecimal(normalInfo.NumericLimit.MaxLimit.Constant);
                if (numericMaxValue <= numericMinValue)
                {
                    numericMaxValue = numericMinValue + 1;
                }
                var maxlimitSettingMaxValue = System.Convert.ToDecimal(normalInfo.NumericLimit.MaxLimit.Maximum);
                var maxlimitSettingMinValue = System.Convert.ToDecimal(normalInfo.NumericLimit.MaxLimit.Minimum);
                var viewModel = new RatioCaculateViewModel(numericMaxValue, numericMinValue, maxValue, minValue,
                    normalInfo.DataType, maxlimitSettingMaxValue, maxlimitSettingMinValue, normalInfo.DecimalValue);
                var result = IoC.Resolve<IWindowManager>().ShowDialog(viewModel, null,
                    WindowManagerSettings.DefaultShowDialogSettings);
                if (result == true)
                {
                    normalInfo.NumericLimit.MaxLimit.Constant = DataTypeHelper.ConvertDataType(viewModel.NumericMaxValue, normalInfo.DataType);
                    normalInfo.NumericLimit.MinLimit.Constant = DataTypeHelper.ConvertDataType(viewModel.NumericMinValue, normalInfo.DataType);
                    Model.MaxValue.Constant = Convert.ToSingle(viewModel.RatioMaxValue);
                    Model.MinValue.Constant = Convert.ToSingle(viewModel.RatioMinValue);
                }
            }

        }

        #region Locator
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Takes the next frame from the context; the rest of the context goes to the editor
            // that is chosen.
            var currentLocation = locatingContext.Dequeue<IdentityLocationFrame>();
            // Each bound's entry in the location table sends the request to its own editor. Any
            // other frame ends the request with an already completed task.
            if (currentLocation == NumericCharNumericSetLocationTable.RatioMaxValue)
            {
                return this.RatioMaxValueView.Locate(locatingContext, token, errorCallback);
            }
            if (currentLocation == NumericCharNumericSetLocationTable.RatioMinValue)
            {
                return this.RatioMinValueView.Locate(locatingContext, token, errorCallback);
            }
            return TaskExtensions.FromResult();
        }
        #endregion
    }
}
