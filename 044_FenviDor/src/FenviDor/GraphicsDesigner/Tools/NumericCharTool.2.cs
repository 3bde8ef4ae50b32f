/*
 * Creates numeric character components whose behaviour comes from the OperationAttrib held on the
 * shared tool instance, so callers set that property before a model is created. CreateModel copies
 * the attribute into the new model, picks a rectangle font for the two analog variants and makes
 * the font monospaced. BeforeShowSetting marks the view model's first showing and picks a keyboard
 * setup and a default graph from the same attribute. AfterShowSetting clears the first-show flag.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesignPresentation.Models.Shape;
using FenviDor.GraphicsDesignPresentation.Presentation;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class NumericCharTool : SettingFirstCreateComponentTool<NumericChar>
    {
        static NumericCharTool _instance;
        /// <summary>
        /// Lives on the singleton, so the value last assigned carries over to every later created
        /// model and setting display.
        /// </summary>
        OperationAttrib _operationAttrib;
        public static NumericCharTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NumericCharTool();
                }
                return _instance;
            }
        }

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

        protected override GraphicsDesign.IGraphic CreateModel()
        {
            NumericCharInfo result;
            result = (NumericCharInfo)NumericCharInfo.CreateAsChild(this.GenerateComponentId(typeof(ComponentType.NumericChar)));
            result.NormalData.OperationAttrib = OperationAttrib;
            // Only the two analog variants switch to the rectangle font type; Display, for
            // example, keeps the font type CreateAsChild gave it.
            if (OperationAttrib == OperationAttrib.DisplayWithAnalogEx || OperationAttrib == OperationAttrib.SettingWithAnalogEx)
            {
                result.FontData.FontWithStyleData.Font.FontType = Hmi.Font.FontType.Rectangle;
            }
            result.FontData.FontWithStyle.Font.IsMonospaced = true;
            return result;
        }

        protected override void BeforeShowSetting(object viewModel)
        {
            base.BeforeShowSetting(viewModel);
            NumericCharViewModel numericCharViewModel = viewModel as NumericCharViewModel;
            if (numericCharViewModel != null)
            {
                numericCharViewModel.FirstShow = true;
                // The keyboard is set up before the default graph, and both read the tool's
                // OperationAttrib rather than the view model's.
                SetNumericCharKeyBoardViewModelAutoFloat(numericCharViewModel);
                SetNumericCharKeyBoardViewModel(numericCharViewModel);
                return;
            }
            throw new ArgumentNullException("numericCharViewModel");
        }

        void SetNumericCharKeyBoardViewModel(NumericCharViewModel numericCharViewModel)
        {
            OperationAttrib operationAttrib = OperationAttrib;
            // Display and DisplayWithAnalogEx get the display graph, and Setting and
            // SettingWithAnalogEx get the edit graph; any other value leaves the graph untouched.
            if (operationAttrib != OperationAttrib.Display && operationAttrib != OperationAttrib.DisplayWithAnalogEx)
            {
                if (operationAttrib == OperationAttrib.Setting || operationAttrib == OperationAttrib.SettingWithAnalogEx)
                {
                    numericCharViewModel.GraphPropertyViewModel.InitDefaultGraph("NumberOrTextEdit");
                    return;
                }
            }
            else
            {
                numericCharViewModel.GraphPropertyViewModel.InitDefaultGraph("NumberOrTextDisplay");
                return;
            }
        }
        void SetNumericCharKeyBoardViewModelAutoFloat(NumericCharViewModel numericCharViewModel)
        {
            OperationAttrib operationAttrib = OperationAttrib;

            if (operationAttrib == OperationAttrib.Setting)
            {
                numericCharViewModel.KeyBoardSetting.InitKeyboard(true);
                return;
            }
            // This branch is taken only for SettingWithAnalogEx, which gets InitKeyboard(false)
            // where plain Setting gets true. The display variants get no keyboard setup.
            if (operationAttrib != OperationAttrib.DisplayWithAnalogEx && operationAttrib == OperationAttrib.SettingWithAnalogEx)
            {
                numericCharViewModel.KeyBoardSetting.InitKeyboard(false);
            }
        }

        protected override void AfterShowSetting(object viewModel)
        {
            base.AfterShowSetting(viewModel);
            NumericCharViewModel numericCharViewModel = viewModel as NumericCharViewModel;
            if (!(viewModel is NumericCharViewModel)) throw new ArgumentNullException("numericCharViewModel");
            // Clearing the flag after the showing keeps it true only for this first setting
            // display.
            numericCharViewModel.FirstShow = false;
        }
    }
}
