using System.ComponentModel;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 拥有图标key的接口.
    /// </summary>
    public interface IHasIconKey : INotifyPropertyChanged
    {
        /// <summary>
        /// 获取图标key.
        /// </summary>
        string IconKey
        {
            // A key that names an icon, not the image itself; raises PropertyChanged when it
            // changes.
            get;
        }
    }
}
