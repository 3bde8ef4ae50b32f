/*
 * Observable list of ints that starts holding 1, 2 and 4, in that order.
 */
namespace FenviDor.Models.HMI
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// 字次数集合
    /// </summary>
    public class WordCountCollection : ObservableCollection<int>
    {
        public WordCountCollection()
        {
            Add(1);
            Add(2);
            Add(4);
        }
    }
}
