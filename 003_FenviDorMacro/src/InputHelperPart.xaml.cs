/*
 * Turns an InputHelperItem into a one-line code preview that is kept up to date as its argument
 * values are edited. Assigning Model wraps each argument in an ArgumentItemVM, starting from the
 * argument's DefaultType, and publishes the list through Arguments, which notifies listeners of
 * Arguments and of the derived Parameters view. The preview is then rebuilt, and it is rebuilt
 * again whenever a bound value is written back to its source. UpdateCodePreview reuses one
 * StringBuilder and stores its text in CodePreview. Macros, ActiveMacro and InsertCodeCommand are
 * only held as dependency properties for binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FenviDor.Macro
{
    /// <summary>
    /// InputHelperPart.xaml 的交互逻辑
    /// </summary>
    public partial class InputHelperPart : UserControl, INotifyPropertyChanged
    {
        public InputHelperPart()
        {
            // Assigned before InitializeComponent because the property raises no change notice, so
            // it must already hold the selector when bindings declared in the XAML read it.
            ItemTemplateSelector = new ParameterItemTemplateSelector();
            InitializeComponent();
        }

        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(InputHelperItem), typeof(InputHelperPart), new UIPropertyMetadata(null, OnModelPropertyChanged));

        public InputHelperItem Model
        {
            get { return (InputHelperItem)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        private static void OnModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) 
        {
            // A null Model, or one whose Arguments is null, returns early and leaves the previous
            // Arguments and CodePreview as they were.
            var item = e.NewValue as InputHelperItem;
            if (item == null || item.Arguments == null)
                return;

            ((InputHelperPart)d).Arguments = item.Arguments.Select(x => new ArgumentItemVM(x) { ConstOrVariable = x.DefaultType }).ToArray();

            ((InputHelperPart)d).UpdateCodePreview();
        }


        public static readonly DependencyProperty MacrosProperty =
            DependencyProperty.Register("Macros", typeof(IList<MacroInfo>), typeof(InputHelperPart), new UIPropertyMetadata(null, OnMacrosPropertyChanged));

        public IList<MacroInfo> Macros
        {
            get { return (IList<MacroInfo>)GetValue(MacrosProperty); }
            set { SetValue(MacrosProperty, value); }
        }

        private static void OnMacrosPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { }


        public static readonly DependencyProperty ActiveMacroProperty =
            DependencyProperty.Register("ActiveMacro", typeof(MacroInfo), typeof(InputHelperPart), new UIPropertyMetadata(null));

        public MacroInfo ActiveMacro
        {
            get { return (MacroInfo)GetValue(ActiveMacroProperty); }
            set { SetValue(ActiveMacroProperty, value); }
        }


        public static readonly DependencyProperty CodePreviewProperty =
            DependencyProperty.Register("CodePreview", typeof(string), typeof(InputHelperPart), new PropertyMetadata(null));

        public string CodePreview
        {
            get { return (string)GetValue(CodePreviewProperty); }
            set { SetValue(CodePreviewProperty, value); }
        }

        public DataTemplateSelector ItemTemplateSelector { get; private set; }

        private IList<ArgumentItemVM> arguments;
        /// <summary>
        /// The setter also raises a change for Parameters, because Parameters is computed from this
        /// list and has no setter of its own.
        /// </summary>
        public IList<ArgumentItemVM> Arguments
        {
            get { return arguments; }
            set
            {
                arguments = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Arguments"));
                OnPropertyChanged(new PropertyChangedEventArgs("Parameters"));
            }
        }

        public IEnumerable<ArgumentItemVM> Parameters
        {
            // This filter is evaluated on every read and is not cached, so it always matches the
            // current list.
            get { return arguments.Where(x => x.Argument.Type == ArgumentType.Parameters); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Runs when a bound value is pushed back to its source. The Model check is needed because
        /// UpdateCodePreview reads Model without testing it for null.
        /// </summary>
        private void OnAnySourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (Model == null)
                return;
            UpdateCodePreview();
        }

        /// <summary>
        /// One builder is shared by every rebuild, and each rebuild clears it first.
        /// </summary>
        private readonly StringBuilder codePreviewSb = new StringBuilder();
        /// <summary>
        /// A struct is written as "{" plus values plus "};", and a function as its name, "(", the
        /// values and ");". Only Parameters arguments are written as values. Any other argument
        /// whose Value is a non-blank string adds "DataType Value = " in front. For example,
        /// function F with Code-style parameters "a" and "b" gives "F(a,b);".
        /// </summary>
        private void UpdateCodePreview()
        {
            codePreviewSb.Clear();

            // A comma goes before every parameter except the first.
            bool isComma = false;

            if (Model.IsStruct)
            {
                codePreviewSb.Append("{");
            }
            else
            {
                codePreviewSb.Append(Model.Function);
                codePreviewSb.Append("(");
            }

            foreach (var argumentItem in Arguments)
            {
                if (argumentItem.Argument.Type == ArgumentType.Parameters)
                {
                    if (isComma)
                    {
                        codePreviewSb.Append(",");
                    }
                    
                    // The flag is set before the value is written, so a parameter whose value
                    // writes nothing still has its comma, as in "F(,b)".
                    isComma = true;
                    
                    // The "&" comes before the value of any style.
                    if (argumentItem.Argument.IsRefrence)
                        codePreviewSb.Append("&");

                    switch (argumentItem.Argument.ValueStyle)
                    {
                        case ValueStyle.MacroAddress:
                            // If the value is not a MacroAddressInfo, nothing is written for this
                            // parameter.
                            var macroAddrInfo = argumentItem.Value as MacroAddressInfo;
                            if (macroAddrInfo == null)
                                break;
                            codePreviewSb.Append(macroAddrInfo.MacroAliasString);
                            break;
                        case ValueStyle.List:
                            codePreviewSb.Append(argumentItem.Argument.FormatValueByDataType(argumentItem.Value));
                            break;
                        case ValueStyle.Code:
                            var code = argumentItem.Value as string;
                            if (code == null)
                                break;
                            codePreviewSb.Append(code);
                            break;
                        // A Const value is formatted by the argument's data type. A variable value
                        // is written as it stands, using its ToString.
                        case ValueStyle.DecimalConst:
                            if (argumentItem.ConstOrVariable == ConstOrVariable.Const)
                                codePreviewSb.Append(argumentItem.Argument.FormatValueByDataType(argumentItem.Value));
                            else
                                codePreviewSb.Append(argumentItem.Value);
                            break;
                        case ValueStyle.MacroName:
                            var macro = argumentItem.Value as MacroInfo;
                            if (macro == null)
                                break;
                            // The macro's name is written inside double quotes.
                            codePreviewSb.AppendFormat("\"{0}\"", macro.Name);
                            break;
                    }
                }
                else if (!String.IsNullOrWhiteSpace(argumentItem.Value as string))
                {
                    // Each insert goes at position 0, so with several such arguments the last one
                    // ends up leftmost.
                    codePreviewSb.Insert(0, String.Format("{0} {1} = ", argumentItem.Argument.DataType, argumentItem.Value)); 
                }
            }

            codePreviewSb.Append(Model.IsStruct ? "};" : ");");
            // CodePreview is assigned once, after the whole text is built.
            CodePreview = codePreviewSb.ToString();
        }

        public static readonly DependencyProperty InsertCodeCommandProperty =
            DependencyProperty.Register("InsertCodeCommand", typeof(ICommand), typeof(InputHelperPart), new PropertyMetadata(null));

        public ICommand InsertCodeCommand
        {
            get { return (ICommand)GetValue(InsertCodeCommandProperty); }
            set { SetValue(InsertCodeCommandProperty, value); }
        }
    }
}
