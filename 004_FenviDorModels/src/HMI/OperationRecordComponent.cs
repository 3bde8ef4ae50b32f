/*
 * Holds one component's entry for operation recording as a CSLA child object. Identity fields are
 * plain properties set only at creation, while the flags, description text and dictionaries are
 * CSLA-managed properties backed by the registered PropertyInfo fields. CreateAsChild hands its
 * six arguments to the data portal, which calls Child_Create with them. That method fills every
 * field except Description, WindowId and CompCollectionDic, then runs the base creation step.
 * SetDescription is the separate path for loading Description afterwards.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Csla;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    public class OperationRecordComponent : ModelBase<OperationRecordComponent>
    {
        /// <summary>
        /// 数据库中记录的Id号
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 组件Id，文件中的id
        /// </summary>
        public string ComponentId { get; private set; }

        /// <summary>
        /// 组件短名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 组件全名称
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// 组件类型
        /// </summary>
        public string GraphicType { get; private set; }

        /// <summary>
        /// 是否记录该组件
        /// </summary>
        public bool Enable
        {
            // Enable and the other managed properties go through GetProperty/SetProperty, so CSLA
            // can apply its property checks and raise change notifications; the plain
            // auto-properties above skip all of that.
            get { return GetProperty(EnableProperty); }
            set { SetProperty(EnableProperty, value); }
        }

        /// <summary>
        /// 是否属于图元类型
        /// </summary>
        public bool IsComponent { get; private set; }

        /// <summary>
        /// 窗口名称，窗口当前语言作为键值
        /// 用于保存，不作为UI显示
        /// </summary>
        public string WindowId { get; set; }

        /// <summary>
        /// 记录属性值变更
        /// </summary>
        public bool IsRecordChanges
        {
            get { return GetProperty(IsRecordChangesProperty); }
            set { SetProperty(IsRecordChangesProperty, value); }
        }

        /// <summary>
        /// 子组件复选框是否可以勾选
        /// </summary>
        public bool IsRecordEnabled
        {
            get { return GetProperty(IsRecordEnabledProperty); }
            set { SetProperty(IsRecordEnabledProperty, value); }
        }

        /// <summary>
        /// 记录设置描述，语言表里的Id，根据Id在文件中查找描述文本
        /// </summary>
        public Dictionary<int, string> DescriptionDict
        {
            get { return GetProperty(DescriptionDictProperty); }
            set { SetProperty(DescriptionDictProperty, value); }
        }

        /// <summary>
        /// 描述文本，用于保存窗口的所有设置
        /// </summary>
        public string Description
        {
            get { return GetProperty(DescriptionProperty); }
            set { SetProperty(DescriptionProperty, value); }
        }

        public static readonly PropertyInfo<bool> EnableProperty =
            RegisterProperty<bool>(c => c.Enable);

        public static readonly PropertyInfo<bool> IsRecordChangesProperty =
            RegisterProperty<bool>(c => c.IsRecordChanges);

        public static readonly PropertyInfo<bool> IsRecordEnabledProperty =
            RegisterProperty<bool>(c => c.IsRecordEnabled);

        /// <summary>
        /// Unlike its neighbours this PropertyInfo is private, so code outside the class reaches
        /// the dictionary only through the DescriptionDict property.
        /// </summary>
        private static readonly PropertyInfo<Dictionary<int, string>> DescriptionDictProperty =
            RegisterProperty<Dictionary<int, string>>(c => c.DescriptionDict);

        public static readonly PropertyInfo<string> DescriptionProperty =
            RegisterProperty<string>(c => c.Description);

        /// <summary>
        /// 组件属性列表，键为组件ID，值为属性名及属性值的集合，属性只读
        /// </summary>
        public Dictionary<int, Dictionary<string, string>> CompCollectionDic
        {
            get { return GetProperty(CompCollectionDicProperty); }
            set { SetProperty(CompCollectionDicProperty, value); }
        }

        public static readonly PropertyInfo<Dictionary<int, Dictionary<string, string>>> CompCollectionDicProperty =
            RegisterProperty<Dictionary<int, Dictionary<string, string>>>(c => c.CompCollectionDic);

        /// <summary>
        /// Create an Child object
        /// </summary>
        /// <returns></returns>
        public static OperationRecordComponent CreateAsChild(int id, string componentId, string name, string fullName,
            string graphicType, bool enable)
        {
            // The data portal matches these six arguments to the Child_Create method below, so its
            // parameter list must keep the same order and types.
            return DataPortal.CreateChild<OperationRecordComponent>(id, componentId, name, fullName, graphicType,
                enable);
        }

        protected void Child_Create(int id, string componentId, string name, string fullName, string graphicType,
            bool enable)
        {
            // BypassPropertyChecks lets the private setters and the managed properties be assigned
            // during initialization without CSLA's per-property authorization and rule checks.
            using (BypassPropertyChecks)
            {
                Id = id;
                ComponentId = componentId;
                Name = name;
                FullName = fullName;
                GraphicType = graphicType;
                Enable = enable;
                // Every new instance gets its own empty description dictionary; CompCollectionDic
                // is left unset here, so readers must allow for its default value.
                DescriptionDict = new Dictionary<int, string>();
                IsComponent = true;
                IsRecordChanges = false;
                IsRecordEnabled = false;
            }
            // Runs only after all values are in place, so the base creation step sees the
            // initialized state rather than defaults.
            base.Child_Create();
        }

        public void SetDescription(string description)
        {
            // LoadProperty stores the value directly, without the rule checks and change
            // notification that the Description setter goes through.
            LoadProperty(DescriptionProperty, description);
        }
    }
}
