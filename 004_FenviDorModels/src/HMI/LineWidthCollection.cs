/*
 * Supplies the line width choices: a new collection always starts with the values 1 through 8 in
 * ascending order, and as an observable collection it reports any later change to bound views.
 */
namespace FenviDor.Models.HMI
{
    #region using

    using System.Collections.ObjectModel;

    #endregion
    
    /// <summary>
    /// 线段宽度设置
    /// </summary>
    public class LineWidthCollection : ObservableCollection<double>
    {
        #region Constructors

        public LineWidthCollection()
        {
            Add(1);
            Add(2);
            Add(3);
            Add(4);
            Add(5);
            Add(6);
            Add(7);
            Add(8);
        }

        #endregion
    }
}
