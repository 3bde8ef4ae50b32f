/*
 * Screen for the table's general settings. It wraps a TableNormalInfo as Model, keeps the parent
 * TableSettingViewModel as MainVM, and creates a TableSettingNormalView as its view.
 */
using FenviDor.View;
using ICSharpCode.Core;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// easy属性框
    /// </summary>
    public class TableSettingNormalViewModel : ScreenBase<TableNormalInfo>
    {
       
        /// <summary>
        /// TableSettingViewModel
        /// </summary>
        public TableSettingViewModel MainVM { get; private set; }

        /// <summary>
        /// TableSettingNormalViewModel
        /// </summary>
        public TableSettingNormalViewModel(TableNormalInfo info, TableSettingViewModel mainViewModel)
        {
            
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.EasyPropery}");
            this.Model = info;
            this.MainVM = mainViewModel;

            // The choice list is fetched once here. Its setter is public, so another collection
            // can be assigned later.
            this.TableSelectedTypeCollection = TableSelectedTypeCollection.Fetch();
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        protected override object CreateView()
        {
            return new TableSettingNormalView();
        }

        #region 属性

        /// <summary>
        /// 列表方式
        /// </summary>
        public TableSelectedTypeCollection TableSelectedTypeCollection { get; set; }

        /// <summary>
        /// 帮助标识
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                // A fixed key that identifies this page as "Table".
                return "Table";
            }
        }

        #endregion        
    }
}
