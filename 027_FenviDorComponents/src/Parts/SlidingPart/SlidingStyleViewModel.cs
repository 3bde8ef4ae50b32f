/*
 * Dialog screen for picking a slider style. It wraps any IBusinessObject as its model and gives
 * the view a new SlidingStyleCollection to choose from. Its display name is taken from a resource
 * string, and its help key is fixed.
 */
using Csla.Core;
using ICSharpCode.Core;
using FenviDor.Components.DataSource;
using FenviDor.View;

namespace FenviDor.Components.Parts.SlidingPart
{
    /// <summary>
    /// 滑块样式ViewModel.
    /// </summary>
    public class SlidingStyleViewModel : FenviDor.View.DialogScreenBase<IBusinessObject>
    {
        #region 构造函数
        public SlidingStyleViewModel(IBusinessObject model)
        {
            DisplayName = StringParser.Parse("${res:滑动块风格选择}");
            // A new collection is created for each dialog instance instead of being fetched from a
            // shared source.
            SlidingStyleCollection = new SlidingStyleCollection();
            Model = model;
        }
        #endregion
        #region 属性
        public Components.DataSource.SlidingStyleCollection SlidingStyleCollection { get; set; }

        #endregion
        #region 方法
        protected override object CreateView()
        {
            return new SlidingStyleView();
        }

        #endregion
        #region 帮助
        public string HelpContextKey
        {
            get
            {
                return "SliderStyle";
            }
        }
        #endregion
    }
}
