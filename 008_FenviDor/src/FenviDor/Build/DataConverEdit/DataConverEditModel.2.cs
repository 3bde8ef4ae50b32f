/*
 * Defines three data holders: an empty edit model, a formula record with three properties, and a
 * plain index/file-path pair. The formula record's static constructor registers Id, Name and
 * IsDisplayGroup once per type, storing the results in the static readonly property fields. Each
 * public accessor then reads or writes its value through the base class's GetProperty/SetProperty,
 * keyed by the matching field. FormulaPathInfo holds its two values in ordinary fields and does no
 * checking.
 */
using Csla;
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace FenviDor.Build.DataConverEdit
{
    /// <summary>
    /// 数据转换编辑模型
    /// </summary>
    public class DataConverEditModel
    {
    }

    /// <summary>
    /// 数据转换公式模型
    /// </summary>
    public class DataConverFormulaInfo : FenviDor.Model.XmlModelBase<DataConverFormulaInfo>
    {
        #region 静态构造函数

        /// <summary>
        /// 初始化 DataConverFormulaInfo 类的静态成员
        /// </summary>
        static DataConverFormulaInfo()
        {
            // One parameter expression is shared by all three lambdas, so each becomes a `c =>
            // c.Property` selector for RegisterProperty.
            ParameterExpression c = Expression.Parameter(typeof(DataConverFormulaInfo), "c");
            // The int getter result is wrapped in Expression.Convert because the lambda must
            // return object; a value type needs that boxing step. If the getter name no longer
            // matches, GetMethod returns null, Expression.Property throws, and the type fails to
            // initialize.
            IdProperty = RegisterProperty<int>(Expression.Lambda<Func<DataConverFormulaInfo, object>>(Expression.Convert(Expression.Property(c, typeof(DataConverFormulaInfo).GetMethod("get_Id", new Type[] { })), typeof(object)), c));
            // Name is a string, already a reference type, so no Convert to object is needed here.
            NameProperty = RegisterProperty<string>(Expression.Lambda<Func<DataConverFormulaInfo, object>>(Expression.Property(c, typeof(DataConverFormulaInfo).GetMethod("get_Name", new Type[] { })), c));
            // The bool result needs the same boxing Convert as Id.
            IsDisplayGroupProperty = RegisterProperty<bool>(Expression.Lambda<Func<DataConverFormulaInfo, object>>(Expression.Convert(Expression.Property(c, typeof(DataConverFormulaInfo).GetMethod("get_IsDisplayGroup", new Type[] { })), typeof(object)), c));
        }
        #endregion
        #region Csla操作属性ID
        /// <summary>
        /// This field is assigned only in the static constructor, so it is set before any accessor
        /// can use it.
        /// </summary>
        public static readonly Csla.PropertyInfo<int> IdProperty;
        #endregion
        #region Csla操作属性Name
        public static readonly Csla.PropertyInfo<string> NameProperty;
        #endregion
        #region Csla操作属性IsDisplayGroup
        public static readonly Csla.PropertyInfo<bool> IsDisplayGroupProperty;
        #endregion        
        #region Csla操作属性存取器
        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get
            {
                // The value comes from the base class's storage keyed by IdProperty, not from a
                // backing field in this class.
                return GetProperty<int>(IdProperty);
            }
            set
            {
                SetProperty<int>(IdProperty, value);
            }
        }
        /// <summary>
        /// 属性
        /// </summary>
        public string Name
        {
            get
            {
                return GetProperty<string>(NameProperty);
            }
            set
            {
                SetProperty<string>(NameProperty, value);
            }
        }

        /// <summary>
        /// 是否是分组
        /// </summary>
        public bool IsDisplayGroup
        {
            get
            {
                return GetProperty<bool>(IsDisplayGroupProperty);
            }
            set
            {
                SetProperty<bool>(IsDisplayGroupProperty, value);
            }
        }
        #endregion
    }
    /// <summary>
    /// 公式管理中的文件列表暂存类
    /// </summary>
    public class FormulaPathInfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        private int _index;

        /// <summary>
        /// Plain field-backed property; any int, including negative, is accepted.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
        /// <summary>
        /// 文件路径
        /// </summary>
        private string _filePath;

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
    }
}
