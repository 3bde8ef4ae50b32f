/*
 * Creates NumericChar components in one of four modes chosen by the OperationAttrib property,
 * which CreateModel, InitKeyBoard and InitdefaultGraph all read. So the property must be set
 * before a component is created. CreateModel stores the mode in the model, gives the numeric modes
 * a vector font and makes every mode monospaced. BeforeShowSetting marks FirstShow and sets up a
 * keyboard and a default graph for the mode, and AfterShowSetting clears FirstShow. Both hooks
 * throw ArgumentNullException when the view model is not a NumericCharViewModel.
 */
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using System;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 数值文本工具
    /// </summary>
    public class NumericCharTool : SettingFirstCreateComponentTool<NumericChar>
    {
        private static NumericCharTool _instance;
        /// <summary>
        /// The mode for the next creation. On the shared Instance it keeps its last value from one
        /// creation to the next until it is set again.
        /// </summary>
        private OperationAttrib _operationAttrib;

        public OperationAttrib OperationAttrib
        {
            get
            {
                return _operationAttrib;
            }
            set
            {
                _operationAttrib = value;
            }
        }

        /// <summary>
        /// 创建数值文本模型
        /// </summary>
        /// <returns>IGraphic</returns>
        protected override IGraphic CreateModel()
        {
            NumericCharInfo numericChar = NumericCharInfo.CreateAsChild(GenerateComponentId(typeof(NumericCharInfo)));
            // The mode is copied into the model's normal data, so the component records which of
            // the four modes it was created in.
            numericChar.NormalData.OperationAttrib = OperationAttrib;
            // Only the two numeric modes get the vector font type; the text modes keep whatever
            // font type CreateModel gives them.
            switch (OperationAttrib)
            {
                // 数值显示
                case OperationAttrib.NumericDisplay:
                case OperationAttrib.NumericInput:
                    {
                        numericChar.FontData.FontWithStyleData.Font.FontType = Hmi.Font.FontType.Vector;
                        break;
                    }
            }
            // Set after the switch, so all four modes get a monospaced font whatever font type
            // they end with.
            numericChar.FontData.FontWithStyle.Font.IsMonospaced = true;
            return numericChar;
        }

        /// <summary>
        /// 在显示设置窗口之前
        /// </summary>
        /// <param name="viewModel">viewModel</param>
        protected override void BeforeShowSetting(object viewModel)
        {
            base.BeforeShowSetting(viewModel);
            var numericCharViewModel = viewModel as NumericCharViewModel;
            if (numericCharViewModel == null)
            {
                throw new ArgumentNullException("numericCharViewModel");
            }
            // True from here until AfterShowSetting runs, marking the settings window's first
            // display.
            numericCharViewModel.FirstShow = true;
            InitKeyBoard(numericCharViewModel);
            InitdefaultGraph(numericCharViewModel);
        }

        private void InitKeyBoard(NumericCharViewModel numericCharViewModel)
        {
            // Read at call time, so a mode changed after CreateModel would set up a keyboard that
            // does not match the model.
            OperationAttrib numericCharType = OperationAttrib;
            // Only the two entry modes set a keyboard; InitKeyboard(true) for numeric entry (the
            // number edit's default keyboard), InitKeyboard(false) for text entry. Display modes
            // need no keyboard and get none.
            switch (numericCharType)
            {
                case OperationAttrib.NumericInput:
                    {
                        numericCharViewModel.KeyBoardSetting.InitKeyboard(true);
                        break;
                    }
                case OperationAttrib.CharInput:
                    {
                        numericCharViewModel.KeyBoardSetting.InitKeyboard(false);
                        break;
                    }
            }
        }

        private void InitdefaultGraph(NumericCharViewModel numericCharViewModel)
        {
            OperationAttrib numericCharType = OperationAttrib;
            // The two input modes share the "NumberOrTextEdit" graph and the two display modes
            // share "NumberOrTextDisplay". A value outside these four leaves the default graph
            // untouched.
            switch (numericCharType)
            {
                case OperationAttrib.NumericInput:
                    {
                        numericCharViewModel.GraphPropertyViewModel.InitDefaultGraph("NumberOrTextEdit");
                        break;
                    }
                case OperationAttrib.CharInput:
                    {
                        numericCharViewModel.GraphPropertyViewModel.InitDefaultGraph("NumberOrTextEdit");
                        break;
                    }
                case OperationAttrib.NumericDisplay:
                    {
                        numericCharViewModel.GraphPropertyViewModel.InitDefaultGraph("NumberOrTextDisplay");
                        break;
                    }
                case OperationAttrib.CharDisplay:
                    {
                        numericCharViewModel.GraphPropertyViewModel.InitDefaultGraph("NumberOrTextDisplay");
                        break;
                    }
            }
        }

        /// <summary>
        /// 在显示设置窗口之后
        /// </summary>
        /// <param name="viewModel">viewModel</param>
        protected override void AfterShowSetting(object viewModel)
        {
            base.AfterShowSetting(viewModel);
            var component = viewModel as NumericCharViewModel;
            // Same type check as BeforeShowSetting: a view model of any other type throws instead
            // of being skipped, so FirstShow is never left set on a wrong type silently.
            if (component == null)
            {
                throw new ArgumentNullException("numericCharViewModel");
            }
            // 已经显示了设置窗口
            component.FirstShow = false;
        }

        #region  构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public NumericCharTool()
        {
            Initialize();
        }

        #endregion

        #region 成员函数

        #region 单例模式创建类

        /// <summary>
        /// 单例
        /// </summary>
        public static NumericCharTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Built on first read and reused afterwards, which is why OperationAttrib
                    // carries over between creations.
                    _instance = new NumericCharTool();
                }
                return _instance;
            }
        }

        #endregion

        #endregion
    }
}
