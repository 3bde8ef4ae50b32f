/*
 * Caliburn.Micro dialog screen that edits one recipe data group and its upper and lower limits.
 * The constructor attaches to the group's PropertyChanged, and OnInitialize builds two
 * VariableViewModels, one per limit, subscribes to each limit's own changes and seeds their value
 * ranges from the integer and decimal digit counts. Every change to a constant limit, the digit
 * counts or the limit switch rechecks that max is not below min; a failed check shows the warning
 * and disables OK. Passing checks rewrite the formatted InputMinValue and InputMaxValue strings.
 * OnDeactivate detaches all three handlers when the dialog closes.
 */
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using System;
using System.Windows;
using System.ComponentModel;
using Caliburn.Micro;
using static FenviDor.HMI.Formula.FormulaDataInfo;

namespace FenviDor.HMI.Formula
{
    public class ReciptFunctionGroupDataViewModel : Screen
    {
        private ReciptGroupDataInfo _reciptGroupDataInfo;
        private FormulaDataInfo _formulaDataInfo;

        /// <summary>
        /// Bound to the OK button; false while the constant upper limit is below the constant lower
        /// limit.
        /// </summary>
        private bool _oKButtonCanUse;
        /// <summary>
        /// Holds a Visibility member name, "Visible" or "Collapsed", not message text, so the view
        /// can show or hide the range warning.
        /// </summary>
        private string _showMessage;
        /// <summary>
        /// 配方数据组信息
        /// </summary>
        public ReciptGroupDataInfo ModelGroupDataInfo
        {
            get
            {
                return _reciptGroupDataInfo;
            }
            set
            {
                // Returning on an unchanged value means no PropertyChanged is raised for
                // reassignment of the same instance.
                if (_reciptGroupDataInfo == value)
                {
                    return;
                }
                _reciptGroupDataInfo = value;
                NotifyOfPropertyChange(() => ModelGroupDataInfo);
            }
        }
        /// <summary>
        /// 所属配方数据
        /// </summary>
        public FormulaDataInfo FormulaData
        {
            get
            {
                return _formulaDataInfo;
            }
            set
            {
                if (_formulaDataInfo == value)
                {
                    return;
                }
                _formulaDataInfo = value;
                NotifyOfPropertyChange(() => FormulaData);
            }
        }

        /// <summary>
        /// 配方数据确定按钮使用状态
        /// </summary>
        public bool OKButtonCanUse {
            get
            {
                return _oKButtonCanUse;
            }
            set
            {
                if (_oKButtonCanUse == value)
                {
                    return;
                }
                _oKButtonCanUse = value;
                NotifyOfPropertyChange(() => OKButtonCanUse);
            }

        }
        /// <summary>
        /// 当配方数据超范围时显示的提示信息
        /// </summary>
        public string ShowMessage
        {
            get
            {
                return _showMessage;
            }
            set
            {
                if (_showMessage == value)
                {
                    return;
                }
                _showMessage = value;
                NotifyOfPropertyChange(() => ShowMessage);
            }
        }

        /// <summary>
        /// A plain property without change notification; its value is only passed on as the
        /// FormulaId of the RecipeVerifyModel.
        /// </summary>
        private string _formuladata_id;
        /// <summary>
        /// 数据组集的Id
        /// </summary>
        public string FormulaId
        {
            get { return _formuladata_id; }
            set { _formuladata_id = value; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="ParentData">所属配方数据</param>
        /// <param name="ChildData">配方数据组信息</param>
        /// <param name="ismodification">是否是修改数据集</param>
        public ReciptFunctionGroupDataViewModel([NotNull] FormulaDataInfo ParentData, [NotNull]ReciptGroupDataInfo ChildData,bool isRecipe,int disContinNumber, bool ismodification, string formulaId)
        {
            // Both limits start out flagged as non-constant each time the dialog opens.
            ChildData.MaxLimit.IsConstant = false;
            ChildData.MinLimit.IsConstant = false;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.DataSet}");
            ModelGroupDataInfo = ChildData;
            // Removing before adding keeps a single subscription if the same group object is
            // handed to another instance of this dialog.
            ModelGroupDataInfo.PropertyChanged -= Model_PropertyChanged;
            ModelGroupDataInfo.PropertyChanged += Model_PropertyChanged;
            FormulaData = ParentData;
            FormulaId = formulaId;
            // The warning starts hidden and OK starts enabled until a check fails.
            ShowMessage = Visibility.Collapsed.ToString();
            OKButtonCanUse = true;
        }
        /// <summary>
        /// 数据Model PropertyChanged事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A digit-count change alters the allowed range, so the limit views are reset first
            // and both limits are then reformatted and rechecked. This path uses MinVariableView
            // and MaxVariableView, so it relies on OnInitialize having created them.
            if (e.PropertyName == "IntergerPlace" || e.PropertyName == "DecimalPlace")
            {
                UpperLowerUpdata();
                InputMinValueChanged();
                InputMaxValueChanged();
            }
            if (e.PropertyName == "IsNumericalLimit")
            {
                // Turning the limit switch off clears the warning at once; turning it on shows it
                // only when both limits are constants and max is below min.
                if (!ModelGroupDataInfo.IsNumericalLimit)
                {
                    ShowMessage = Visibility.Collapsed.ToString();
                    OKButtonCanUse = true;
                }
                else if (ModelGroupDataInfo.MaxLimit != null && ModelGroupDataInfo.MinLimit != null && ModelGroupDataInfo.MaxLimit.VariableType == VariableType.Constant && ModelGroupDataInfo.MinLimit.VariableType == VariableType.Constant && Convert.ToDecimal(ModelGroupDataInfo.MaxLimit.Constant) < Convert.ToDecimal(ModelGroupDataInfo.MinLimit.Constant))
                {
                    ShowMessage = Visibility.Visible.ToString();
                    OKButtonCanUse = false;
                }
                // The current digit counts, limit types and formatted limit strings are passed to
                // FormulaDataInfo.RecipeVerify whenever the limit switch changes.
                FormulaDataInfo.RecipeVerify(new RecipeVerifyModel
                {
                    IntergerPlace = ModelGroupDataInfo.IntergerPlace,
                    DecimalPlace = ModelGroupDataInfo.DecimalPlace,
                    FormulaId = FormulaId.ToString(),
                    DataId = ModelGroupDataInfo.Id,
                    Name = ModelGroupDataInfo.Name,
                    DataType = ModelGroupDataInfo.DataType,
                    IsNumericalLimit = ModelGroupDataInfo.IsNumericalLimit,
                    MaxVariableType = ModelGroupDataInfo.MaxLimit.VariableType,
                    MaxVariable = ModelGroupDataInfo.InputMaxValue,
                    MinVariableType = ModelGroupDataInfo.MinLimit.VariableType,
                    MinVariable = ModelGroupDataInfo.InputMinValue,
                    StringLength = 0
                });
                // The parent's InputMaxValue goes through an empty string and back, so its setter
                // sees two assignments although the final value is unchanged.
                var tempUpData = FormulaData.InputMaxValue;
                FormulaData.InputMaxValue = "";
                FormulaData.InputMaxValue = tempUpData;
            }
        }

        /// <summary>
        /// 上下限控件更新
        /// </summary>
        private void UpperLowerUpdata()
        {
            object min;
            object max;
            // The range comes from the integer digits, decimal digits and data type.
            DataTypeHelper.GetMinMaxValue(out min, out max, ModelGroupDataInfo.IntergerPlace, ModelGroupDataInfo.DecimalPlace, ModelGroupDataInfo.DataType);
            // Init takes max, then min, then a starting value. The upper view starts at the range
            // maximum and the lower view at the range minimum, which replaces any constant entered
            // before the digit counts changed.
            MaxVariableView.Model.Init(max, min, ModelGroupDataInfo.DataType, max, ModelGroupDataInfo.DecimalPlace);
            MinVariableView.Model.Init(max, min, ModelGroupDataInfo.DataType, min, ModelGroupDataInfo.DecimalPlace);

        }

        /// <summary>
        /// 使能改为常数输入框或改变下限输入值时执行
        /// </summary>
        private void InputMinValueChanged()
        {
            // The warning is cleared first and is shown again only if the check below fails.
            ShowMessage = Visibility.Collapsed.ToString();
            OKButtonCanUse = true;
            if (ModelGroupDataInfo.MinLimit.VariableType == VariableType.Constant)
            {
                var temp = MinVariableView.Model.Constant;
                // A null constant means the view has no value yet. The model is reloaded from
                // MinLimit and initialised at the range minimum, so formatting below always has a
                // number.
                if (MinVariableView.Model.Constant == null)
                {
                    var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                    var addressLbelService = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
                    MinVariableView.Model = IoC.Resolve<VariableInfo>()
                        .Load(ModelGroupDataInfo.MinLimit, ModelGroupDataInfo.DataType, deviceService, addressLbelService, null, null, DataTypeCase.None, false, string.Empty);
                    object minValue;
                    object maxValue;
                    DataTypeHelper.GetMinMaxValue(out minValue, out maxValue, ModelGroupDataInfo.IntergerPlace, ModelGroupDataInfo.DecimalPlace, ModelGroupDataInfo.DataType);
                    MinVariableView.Model.Init(maxValue, minValue, ModelGroupDataInfo.DataType, minValue, ModelGroupDataInfo.DecimalPlace);
                    temp = MinVariableView.Model.Constant;

                }
                // The range check runs only when limits are enabled and the upper limit is also a
                // constant. It compares the Constant values stored on both limits. On failure it
                // returns before InputMinValue is written, so the last valid text stays.
                if (ModelGroupDataInfo.IsNumericalLimit)
                {
                    if (ModelGroupDataInfo.MaxLimit != null && ModelGroupDataInfo.MaxLimit.VariableType == VariableType.Constant && Convert.ToDecimal(ModelGroupDataInfo.MaxLimit.Constant) < Convert.ToDecimal(ModelGroupDataInfo.MinLimit.Constant))
                    {
                        ShowMessage = Visibility.Visible.ToString();
                        OKButtonCanUse = false;
                        return;
                    }
                }
                // Example: an integer type with 2 decimal places and constant 1234 is stored as
                // "12.34".
                var decimalValue = SetDecimalBit(temp);
                ModelGroupDataInfo.InputMinValue = decimalValue;
            }
            else
            {
                // A lower limit bound to a variable has no fixed value to show, so "N/A" is
                // displayed.
                ModelGroupDataInfo.InputMinValue = "N/A";
            }
            // Raised for the whole group so that bindings through ModelGroupDataInfo re-read the
            // limit strings.
            NotifyOfPropertyChange(() => ModelGroupDataInfo);
        }

        private string SetDecimalBit(object limitValue)
        {
            var tempStr = "";
            // Turns a limit value into display text. Real and LReal values are already fractional
            // and only get fixed-point formatting. Integer types hold the value scaled by
            // 10^DecimalPlace, so a decimal point is inserted that many digits from the right.
            var temp = Convert.ToDecimal(limitValue); ;
            tempStr = temp.ToString();
            // With no decimal places, the plain decimal string is returned, e.g. 42 gives "42".
            if (ModelGroupDataInfo.DecimalPlace <= 0)
            {
                return tempStr;
            }
            // Example: 3.5 with 2 decimal places gives "3.50".
            if (ModelGroupDataInfo.DataType == DataType.Real || ModelGroupDataInfo.DataType == DataType.LReal)
            {
                temp = Convert.ToDecimal(limitValue);
                return temp.ToString("F" + ModelGroupDataInfo.DecimalPlace.ToString());
            }
            // The sign is stripped before padding and put back afterwards. Example: -5 with 2
            // places becomes "5", is padded to "005" and gives "-0.05".
            if (tempStr.Contains("-"))
            {
                tempStr = tempStr.Replace("-", "");
                if (tempStr.Length <= ModelGroupDataInfo.DecimalPlace)
                {
                    tempStr = tempStr.PadLeft(ModelGroupDataInfo.DecimalPlace + 1, '0');
                }
                tempStr = "-" + tempStr.Insert(tempStr.Length - ModelGroupDataInfo.DecimalPlace, ".");
            }
            else
            {
                // Padding to DecimalPlace + 1 digits keeps one digit before the point. Example: 5
                // with 2 places gives "005", then "0.05".
                if (tempStr.Length <= ModelGroupDataInfo.DecimalPlace)
                {
                    tempStr = tempStr.PadLeft(ModelGroupDataInfo.DecimalPlace + 1, '0');
                }
                tempStr = tempStr.Insert(tempStr.Length - ModelGroupDataInfo.DecimalPlace, ".");
            }
            return tempStr;

        }

        /// <summary>
        /// 使能改为常数输入框或改变上限输入值时执行
        /// </summary>
        private void InputMaxValueChanged()
        {
            // Mirrors InputMinValueChanged for the upper limit. It starts a missing constant at
            // the range maximum and writes InputMaxValue only when the check passes.
            ShowMessage = Visibility.Collapsed.ToString();
            OKButtonCanUse = true;
            if (ModelGroupDataInfo.MaxLimit.VariableType == VariableType.Constant)
            {
                var temp = MaxVariableView.Model.Constant;
                if (MaxVariableView.Model.Constant == null)
                {
                    var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
                    var addressLbelService = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
                    MaxVariableView.Model = IoC.Resolve<VariableInfo>()
                        .Load(ModelGroupDataInfo.MaxLimit, ModelGroupDataInfo.DataType, deviceService, addressLbelService, null, null, DataTypeCase.None,false, string.Empty);
                    object minValue;
                    object maxValue;
                    DataTypeHelper.GetMinMaxValue(out minValue, out maxValue, ModelGroupDataInfo.IntergerPlace, ModelGroupDataInfo.DecimalPlace, ModelGroupDataInfo.DataType);
                    MaxVariableView.Model.Init(maxValue, minValue, ModelGroupDataInfo.DataType, maxValue, ModelGroupDataInfo.DecimalPlace);
                    temp = MaxVariableView.Model.Constant;

                }
                if (ModelGroupDataInfo.IsNumericalLimit)
                {
                    if (ModelGroupDataInfo.MinLimit != null && ModelGroupDataInfo.MinLimit.VariableType == VariableType.Constant && Convert.ToDecimal(ModelGroupDataInfo.MaxLimit.Constant) < Convert.ToDecimal(ModelGroupDataInfo.MinLimit.Constant))
                    {
                        ShowMessage = Visibility.Visible.ToString();
                        OKButtonCanUse = false;
                        return;
                    }
                }
                var decimalValue = SetDecimalBit(temp);
                ModelGroupDataInfo.InputMaxValue = decimalValue;
            }
            else
            {
                ModelGroupDataInfo.InputMaxValue = "N/A";
            }
            NotifyOfPropertyChange(() => ModelGroupDataInfo);
        }

        /// <summary>
        /// Closes the dialog with a true result; the values were already written to
        /// ModelGroupDataInfo while editing.
        /// </summary>
        public void OK()
        {
            TryClose(true);
        }

        /// <summary>
        /// Closes with a false result; edits already pushed into ModelGroupDataInfo are not rolled
        /// back here.
        /// </summary>
        public void Cancel()
        {
            TryClose(false);
        }

        /// <summary>
        /// Returns a new view instance on every call instead of resolving one by naming convention.
        /// </summary>
        public override object GetView(object context = null)
        {
            return new ReciptFunctionGroupDataView();
        }

        protected override void OnDeactivate(bool close)
        {
            // Only a real close detaches the handlers, so a plain deactivation keeps the group and
            // its limits updating this screen.
            if (close && ModelGroupDataInfo != null)
            {
                ModelGroupDataInfo.PropertyChanged -= Model_PropertyChanged;
                if (ModelGroupDataInfo.MinLimit != null)
                {
                    ModelGroupDataInfo.MinLimit.PropertyChanged -= MinLimit_PropertyChanged;
                }
                if (ModelGroupDataInfo.MaxLimit != null)
                {
                    ModelGroupDataInfo.MaxLimit.PropertyChanged -= MaxLimit_PropertyChanged;
                }
            }
            base.OnDeactivate(close);
        }

        //下限值设置变量绑定
        private VariableViewModel _minVariableView;
        [NotNull]
        public VariableViewModel MinVariableView
        {
            get
            {
                return _minVariableView;
            }
            private set
            {
                if (_minVariableView == value)
                {
                    return;
                }
                _minVariableView = value;
                NotifyOfPropertyChange(() => MinVariableView);
            }
        }
        //上限值设置变量绑定
        private VariableViewModel _maxVariableView;
        [NotNull]
        public VariableViewModel MaxVariableView
        {
            get
            {
                return _maxVariableView;
            }
            private set
            {
                if (_maxVariableView == value)
                {
                    return;
                }
                _maxVariableView = value;
                NotifyOfPropertyChange(() => MaxVariableView);
            }
        }

        protected override void OnInitialize()
        {
            var deviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            var addressLbelService = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
            // Each limit gets its own variable editor, loaded from that limit with the group's
            // data type and the project's device and address-label services. Each editor is
            // activated with this screen so its lifetime follows the dialog.
            base.OnInitialize();
            MinVariableView = IoC.Resolve<VariableViewModel>();
            MinVariableView.Model = IoC.Resolve<VariableInfo>()
                .Load(ModelGroupDataInfo.MinLimit, ModelGroupDataInfo.DataType, deviceService, addressLbelService, null, null, DataTypeCase.None, false, string.Empty);
            MinVariableView.ActivateWith(this);
            ModelGroupDataInfo.MinLimit.PropertyChanged -= MinLimit_PropertyChanged;
            ModelGroupDataInfo.MinLimit.PropertyChanged += MinLimit_PropertyChanged;
            MaxVariableView = IoC.Resolve<VariableViewModel>();
            MaxVariableView.Model = IoC.Resolve<VariableInfo>()
                .Load(ModelGroupDataInfo.MaxLimit, ModelGroupDataInfo.DataType, deviceService, addressLbelService, null, null, DataTypeCase.None, false, string.Empty);
            MaxVariableView.ActivateWith(this);
            ModelGroupDataInfo.MaxLimit.PropertyChanged -= MaxLimit_PropertyChanged;
            ModelGroupDataInfo.MaxLimit.PropertyChanged += MaxLimit_PropertyChanged;
            // The stored limit strings are saved because the two refresh calls below rewrite them.
            var tempMaxValue = ModelGroupDataInfo.InputMaxValue;
            var tempMinValue = ModelGroupDataInfo.InputMinValue;
            object min;
            object max;
            DataTypeHelper.GetMinMaxValue(out min, out max, ModelGroupDataInfo.IntergerPlace, ModelGroupDataInfo.DecimalPlace, ModelGroupDataInfo.DataType);
            // Unlike UpperLowerUpdata, both editors start from the limits' existing constants
            // rather than the range extremes.
            MaxVariableView.Model.Init(max, min, ModelGroupDataInfo.DataType, ModelGroupDataInfo.MaxLimit.Constant, ModelGroupDataInfo.DecimalPlace);
            MinVariableView.Model.Init(max, min, ModelGroupDataInfo.DataType, ModelGroupDataInfo.MinLimit.Constant, ModelGroupDataInfo.DecimalPlace);
            // Running both checks once sets the initial warning state and OK state for the values
            // that were loaded.
            InputMinValueChanged();
            InputMaxValueChanged();
            // Restoring the saved strings means that just opening the dialog does not change the
            // group's displayed limits.
            ModelGroupDataInfo.InputMaxValue = tempMaxValue;
            ModelGroupDataInfo.InputMinValue = tempMinValue;
        }

        private void MaxLimit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Constant")
            {
                InputMaxValueChanged();
            }
            else if (e.PropertyName == "VariableType")
            {
                // Only a switch to Variable sets "N/A" here; a switch back to a constant is
                // reformatted when the Constant change arrives.
                if (ModelGroupDataInfo.MaxLimit.VariableType == VariableType.Variable)
                {
                    ModelGroupDataInfo.InputMaxValue = "N/A";
                    // The notification is raised from this screen under the member name, not from
                    // the group object.
                    NotifyOfPropertyChange(() => ModelGroupDataInfo.InputMaxValue);
                }
            }
        }

        private void MinLimit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Constant")
            {
                InputMinValueChanged();
            }
            else if (e.PropertyName == "VariableType")
            {
                // Any limit type other than Constant shows "N/A" for the lower limit.
                if (ModelGroupDataInfo.MinLimit.VariableType != VariableType.Constant)
                {
                    ModelGroupDataInfo.InputMinValue = "N/A";
                    NotifyOfPropertyChange(() => ModelGroupDataInfo.InputMinValue);
                }
            }
        }
    }
}
