/*
 * Opens the settings for one design item through SettingOperation.ShowSetting, but does nothing
 * for group items.
 */
using System.Windows;

using ICSharpCode.SharpDevelop;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Models;


namespace FenviDor.GraphicsDesigner.Operations
{
    /// <summary>
    /// 处理设置性能。
    /// </summary>
    public class HandleSetProperties : IHandleSetProperties
    {
        /// <summary>
        /// 设置属性。
        /// </summary>
        /// <param name="designItem">设计师项目。</param>
        public virtual void SetProperties(DesignItem designItem)
        {
            // Group items return here, so only non-group items reach ShowSetting, which gets null
            // as its second argument.
            if (designItem.IsGroupItem()) return;//[Note:不允许配置组件]
            SettingOperation.ShowSetting(designItem, null);
        }
    }
}
