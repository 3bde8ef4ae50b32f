/*
 * Provides a CSLA name–value list of the timer's preset-value operations, Add, Minus and Constant,
 * each shown with text resolved from a resource key.
 */
using Csla;

using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.TimerPart.DataSource
{
    /// <summary>
    /// 计时器中对预设值（默认设置）赋值的类型集合
    /// </summary>
    public class TimerFunctionSettingCollection : NameValueListBase<TimerFunctionSettingType, string>
    {
        public static TimerFunctionSettingCollection Fetch()
        {
            return DataPortal.Fetch<TimerFunctionSettingCollection>();
        }

        /// <summary>
        /// Run by the data portal during Fetch. It adds the entries in the order Add, Minus,
        /// Constant, and the Minus entry uses the Subtract resource key.
        /// </summary>
        void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TimerFunctionSettingType.Add, FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TimerFunctionSettingCollection.Add}")));
            Items.Add(new NameValuePair(TimerFunctionSettingType.Minus, FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TimerFunctionSettingCollection.Subtract}")));
            Items.Add(new NameValuePair(TimerFunctionSettingType.Constant, FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.TimerFunctionSettingCollection.Constant}")));
        }
    }
}
