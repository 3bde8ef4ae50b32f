/*
 * Wraps one macro argument for an input form and validates its value through IDataErrorInfo. It
 * keeps a constant and a variable value side by side, and Value reads or writes whichever one
 * ConstOrVariable currently selects, so switching mode keeps each entry. The indexer checks only
 * the Value column. It chooses the rule from the argument's ValueStyle and, for constants, from
 * its DataType string, then returns a localized message or null.
 */
using System.ComponentModel;
using ICSharpCode.Core;

namespace FenviDor.Macro
{
    public class ArgumentItemVM:IDataErrorInfo
    {
        /// <summary>
        /// These are the backing stores for the two modes; only Value touches them, and one that
        /// was never set reads null.
        /// </summary>
        private object VarValue;
        private object ConstValue;
        public ArgumentItemVM(ArgumentItem argumentItem)
        {
            Argument = argumentItem;
            // A null default leaves ConstValue null, which every constant check below except bool
            // rejects until a value is entered.
            if (Argument.DefaultValue!=null)
            {
                ConstValue = Argument.DefaultValue;
            }
        }

        public ArgumentItem Argument
        {
            get; set;

        }

        public object Value
        {
            get
            {
                // Every ConstOrVariable value other than Const selects the variable slot.
                if(ConstOrVariable!=ConstOrVariable.Const)
                {
                    return VarValue;
                }
                else
                {
                    return ConstValue;
                }
            }
            set
            {
                if(ConstOrVariable==ConstOrVariable.Const)
                {
                    ConstValue = value;
                }
                else
                {
                    VarValue = value;
                }
            }
        }

        public ConstOrVariable ConstOrVariable
        {
            get; set;
        }
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    switch (Argument.ValueStyle)
                    {
                        case ValueStyle.Const:
                            // The type tests check the boxed runtime type, not the numeric value.
                            // For "unsigned int", a boxed int 5 passes, while a double 5.0 or the
                            // string "5" returns the error text.
                            switch (Argument.DataType)
                            {
                                case "unsigned short":
                                case "unsigned int":
                                case "unsigned long":
                                    if (!(Value is short || Value is int || Value is long || Value is ushort || Value is uint || Value is ulong))
                                    {
                                        return StringParser.Parse("${res:请输入正确的数据}");
                                    }
                                    break;
                                case "short":
                                case "int":
                                case "long":
                                    if (!(Value is short || Value is int || Value is long))
                                    {
                                        return StringParser.Parse("${res:请输入正确的数据}");
                                    }
                                    break;
                                case "float":
                                case "double":
                                    if (!(Value is double || Value is float))
                                    {
                                        return StringParser.Parse("${res:请输入正确的数据}");
                                    }
                                    break;
                                case  "bool":
                                    // For bool, an empty value counts as valid, and any boxed
                                    // integer type is accepted as the value.
                                    if(Value==null)
                                    {
                                        return null;
                                    }
                                    if(!(Value is short || Value is int || Value is long || Value is ushort || Value is uint || Value is ulong))
                                    {
                                        return StringParser.Parse("${res:请输入正确的数据}");
                                    }
                                    break;
                                default:
                                    // Any other DataType only needs a non-null value.
                                    if (Value == null)
                                    {
                                        return StringParser.Parse("${res:请输入正确的数据}");
                                    }
                                    break;
                            }
                            
                            break;
                        case ValueStyle.Variable:
                            // A variable must be a string with at least one non-whitespace
                            // character.
                            if (!(Value is string) || string.IsNullOrWhiteSpace((string) Value))
                            {
                                return StringParser.Parse("${res:请输入正确的变量名}");
                            }
                            break;
                        case ValueStyle.ConstAndMacroAddress:
                            // The mixed style defers to the variable or constant rule depending on
                            // the current mode; for example, in Const mode with DataType "int" a
                            // boxed long passes.
                            if (this.ConstOrVariable != ConstOrVariable.Const)
                            {
                                goto case ValueStyle.Variable;
                            }
                            goto case ValueStyle.Const;
                        case ValueStyle.MacroAddress:
                            if (!(Value is FenviDor.Macro.MacroAddressInfo))
                            {
                                return StringParser.Parse("${res:请选择一个地址声明}");
                            }
                            break;
                        case ValueStyle.Macro:
                            if (!(Value is MacroInfo))
                            {
                                return StringParser.Parse("${res:请选择一个宏}");
                            }
                            break;
                    }
                }
                // Other columns, other ValueStyle values and passing values all report no error.
                return null;
            }
        }

        public string Error
        {
            get; private set;
        }
    }
}
