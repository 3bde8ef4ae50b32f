/*
 * Read-only CSLA name/value list that pairs each SwitchFunctionType with localized display text.
 * The private constructor forces creation through Fetch and the data portal. DataPortal_Fetch then
 * adds four entries in a fixed order: Keyboard, Macro, System, Print.
 */
using System;
using Csla;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    [Serializable]
    public class SwitchFunctionTypeCollection : NameValueListBase<SwitchFunctionType, string>
    {
        private SwitchFunctionTypeCollection()
        {
        }


        /// <summary>
        /// 创建新的SwitchFunctionTypeCollection对象。
        /// </summary>
        public static SwitchFunctionTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchFunctionTypeCollection>();
        }

        /// <summary>
        /// The data portal finds this private method by its name. Entry order here is the order the
        /// list presents.
        /// </summary>
        void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(SwitchFunctionType.Keyboard, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.keyBoardFunction}")));
            Items.Add(new NameValuePair(SwitchFunctionType.Macro, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.MacroAction}")));
            Items.Add(new NameValuePair(SwitchFunctionType.System, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchFKeyFunctionView.SystenOperation}")));
            Items.Add(new NameValuePair(SwitchFunctionType.Print, StringParser.Parse("${res:FenviDor.Components.Converter.SwitchFunctionTypeConverter.Print}")));
        }
    }
}
