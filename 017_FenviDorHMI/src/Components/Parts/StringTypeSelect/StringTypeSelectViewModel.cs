/*
 * A small dialog screen for choosing a StringType. It starts from the value passed in and exposes
 * it for binding. Confirming closes it with a true result, after which the caller reads
 * StringTypeSelect.
 */
using Caliburn.Micro;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.StringTypeSelect
{
    /// <summary>
    /// StringType选择
    /// </summary>
    public class StringTypeSelectViewModel : Screen
    {
        /// <summary>
        /// 获取或设置String类型
        /// </summary>
        public StringType StringTypeSelect
        {
            get => _stringTypeSelect;
            set
            {
                // Notification is raised only on an actual change, so selecting the same type
                // again is silent.
                if (_stringTypeSelect != value)
                {
                    _stringTypeSelect = value;
                    NotifyOfPropertyChange(() => StringTypeSelect);
                }
            }
        }

        /// <summary>
        /// String类型
        /// </summary>
        private StringType _stringTypeSelect;

        public StringTypeSelectViewModel(StringType _stringType)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Hmi.Components.Parts.StringTypeSelect.DisplayName}");
            // The field is set directly, so no change notification is raised for the starting
            // value.
            _stringTypeSelect = _stringType;
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void OK()
        {
            TryClose(true);
        }
    }
}
