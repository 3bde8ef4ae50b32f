/*
 * Fills an observable list with the five whole numbers 0 to 4, in ascending order, when it is
 * constructed.
 */
using System.Collections.ObjectModel;

namespace FenviDor.HMI
{
    /// <summary>
    /// 退出级别集合，只用于生成退出密码设置时使用的选择列表
    /// </summary>
    public class QuitPwdLevelCollection : ObservableCollection<int>
    {
        public QuitPwdLevelCollection()
        {
            Add(0);
            Add(1);
            Add(2);
            Add(3);
            Add(4);
        }
    }
}
