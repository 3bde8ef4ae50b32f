/*
 * Describes one data-conversion edit function as a CSLA-style model with three registered
 * properties: a numeric identifier, a display name, and a flag for whether the edit screen shows a
 * group. Each static PropertyInfo is built by RegisterProperty from a lambda naming its instance
 * property. Every accessor reads and writes only through that PropertyInfo via GetProperty and
 * SetProperty, with no backing field.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Build.DataConverEdit
{
    /// <summary>
    /// 数据转化编辑函数信息
    /// </summary>
    public class DataConverFormulaInfo : XmlModelBase<DataConverFormulaInfo>
    {
        /// <summary>
        /// 函数标识符
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        /// <summary>
        /// 函数标识符
        /// </summary>
        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 函数名称
        /// </summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <summary>
        /// 函数名称
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// 编辑界面是否显示组
        /// </summary>
        public static readonly PropertyInfo<bool> IsDisplayGroupProperty = RegisterProperty<bool>(c => c.IsDisplayGroup);

        /// <summary>
        /// 编辑界面是否显示组
        /// </summary>
        public bool IsDisplayGroup
        {
            get { return GetProperty(IsDisplayGroupProperty); }
            set { SetProperty(IsDisplayGroupProperty, value); }
        }
    }
}
