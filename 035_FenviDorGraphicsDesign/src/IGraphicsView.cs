using System;
using System.ComponentModel;
using System.Xml.Linq;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形视图.
    /// </summary>
    public interface IGraphicsView: INotifyPropertyChanged
    {
        /// <summary>
        /// 获取视图的类型.
        /// </summary>
        Type ViewType
        {
            // Raised through INotifyPropertyChanged, so a view type that can change should notify
            // its listeners.
            get;
        }

        /// <summary>
        /// 获取视图的XAML代码.
        /// </summary>
        /// <returns>
        /// 返回要应用到视图Dataobject.Data上的XAML,需要将名字为This引用到视图对象上.
        /// </returns>
        XElement GetViewXaml();
    }
}
