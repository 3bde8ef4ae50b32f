/*
 * CSLA business object for one window in the operation-record tree, holding its child list of
 * components. It keeps the window's Enable flag and its components' Enable flags in step in both
 * directions. Setting Enable on the window pushes the value down to every component and marks
 * EnableStatus. Any change to a component's Enable, or to the list count, sets the window's Enable
 * to true only when all components are enabled. The public stopEvent flag stops these two paths
 * from setting off each other. OperationRecordEntityInfo also sets that flag while it rebuilds the
 * list.
 */
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.DAL;
using FenviDor.Model;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 画面
    /// </summary>
    public class OperationRecordWindow : ModelBase<OperationRecordWindow>
    {
        /// <summary>
        /// While true, both syncing handlers below do nothing.
        /// OperationRecordEntityInfo.GetChildren sets and clears it directly.
        /// </summary>
        public bool stopEvent;
        private static readonly PropertyInfo<OperationRecordComponentCollection> OperationRecordComponentListProperty = RegisterProperty<OperationRecordComponentCollection>(c => c.OperationRecordComponentList);
        public OperationRecordComponentCollection OperationRecordComponentList
        {
            get { return GetProperty(OperationRecordComponentListProperty); }
            set { SetProperty(OperationRecordComponentListProperty, value); }
        }

        //是否关联
        public static readonly PropertyInfo<bool> EnableProperty = RegisterProperty<bool>(c => c.Enable);
        public bool Enable
        {
            get { return GetProperty(EnableProperty); }
            set { SetProperty(EnableProperty, value); }
        }
        //是否关联
        public bool EnableStatus { get; private set; }

        public int Id { get; private set; }
        public string WindowId { get; private set; }      //窗体Id

        public string Name { get; private set; }          //窗体名称
        public string FullName { get; private set; }      //窗口全名
        public string WindowType { get; private set; }      //窗口类型
        public bool IsComponent { get; private set; }      //是否是组件

        public int LanguageSN { get; set; }      //语言

        public static OperationRecordWindow CreateAsChild(int id, string windowId, string name, string fullName, string windowType)
        {
            return DataPortal.CreateChild<OperationRecordWindow>(id, windowId, name, fullName, windowType);
        }

        #region 初始化（构造函数）
        protected void Child_Create(int id, string windowId, string name, string fullName, string windowType)
        {
            // Assigns the private-set fields without running property rules or sending change
            // notices.
            using (BypassPropertyChecks)
            {
                Id = id;
                WindowId = windowId;
                Name = name;
                FullName = fullName;
                WindowType = windowType;
                OperationRecordComponentList = OperationRecordComponentCollection.CreateAsChild();
                IsComponent = false;
            }
            base.Child_Create();
        }
        #endregion

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            // A direct change to the window's Enable cascades to every component. stopEvent is
            // held during the loop so each component's change does not trigger OnChildChanged's
            // recomputation of the window.
            if (!stopEvent && property.Name == EnableProperty.Name && OperationRecordComponentList != null )
            {
                stopEvent = true;
                OperationRecordComponentList.ForEach(item =>
                {
                    item.Enable = Enable;
                });
                stopEvent = false;
                EnableStatus = true;

            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (!stopEvent)
            {
                // Reacts to a component's Enable change or to items being added or removed, which
                // is reported as Count.
                if (e.PropertyChangedArgs?.PropertyName == OperationRecordComponent.EnableProperty.Name || e.PropertyChangedArgs?.PropertyName == "Count")
                {
                    stopEvent = true;
                    // An empty list leaves flag true. For example, three components with one
                    // disabled give Enable false.
                    bool flag = true;
                    foreach (var item in OperationRecordComponentList) {
                        if (item.Enable == false) {
                            flag = false;
                            break;
                        }
                    }
                    // stopEvent is already true here, so this assignment does not cascade back to
                    // the components or set EnableStatus.
                    Enable = flag;
                    stopEvent = false;
                }
            }
        }

        public OperationRecordWindow()
        {

        }
    }
}
