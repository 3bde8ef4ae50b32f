using System.ComponentModel;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 拥有显示名字的接口.
    /// </summary>
    public interface IHasDisplayName : INotifyPropertyChanged
    {
        /// <summary>
        /// 获取显示名字.
        /// </summary>
        string DisplayName
        {
            // Change notification comes from INotifyPropertyChanged, so bound labels refresh when
            // the name changes.
            get;
        }
    }
}
