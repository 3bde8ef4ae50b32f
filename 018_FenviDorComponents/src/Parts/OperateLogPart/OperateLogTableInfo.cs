/*
 * Models one operate-log table entry for a single operate-log type. It holds a use flag and a
 * title/description that comes from one of two sources: an inline localized collection, or a
 * text-library item referenced by Guid. CreateAsChild builds a new entry with defaults,
 * FetchAsChild loads one from a DTO, and Save writes it back. Validation switches on IsReferenced.
 * While referenced, the Guid must name an existing text-library item whose texts are at most 64
 * characters. While not referenced, the inline values are limited to 64 characters. Reference
 * hooks, IsUse changes and child edits each rerun the affected rules.
 */
namespace FenviDor.Components.Parts.OperateLogPart
{
    #region Using Directives

    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Obdetor;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Components.Parts.OperateLogPart;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Hmi.Services;
    using FenviDor.Model;
    using FenviDor.Reference;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Reflection;

    #endregion

    [Serializable]
    public class OperateLogTableInfo : XmlModelBase<OperateLogTableInfo>, IOperateLogTableModel
    {
        #region 属性

        /// <summary>
        /// Gates both title rules. While false, they add no errors, and TitleDescribeID stops being
        /// effective. New entries start as true.
        /// </summary>
        public bool IsUse
        {
            get
            {
                return GetProperty(IsUseProperty);
            }
            set
            {
                SetProperty(IsUseProperty, value);
            }
        }

        public OperateLogTypes OperateLogType
        {
            get
            {
                return GetProperty(OperateLogTypeProperty);
            }
            set
            {
                SetProperty(OperateLogTypeProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置本地化的标题与描述列表。
        /// </summary>
        public LocalizedTitleDescriptionCollection TitleDescribeCollection
        {
            get
            {
                return GetProperty(TitleDescribeCollectionProperty);
            }
            set
            {
                SetProperty(TitleDescribeCollectionProperty, value);
            }
        }

        /// <summary>
        /// Validated only while the entry is referenced and IsUse is true. An empty Guid then
        /// produces a "choose an entry" error.
        /// </summary>
        public Guid TitleDescribeID
        {
            get
            {
                return GetProperty(TitleDescribeIDProperty);
            }
            set
            {
                SetProperty(TitleDescribeIDProperty, value);
            }
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// DataPortal passes the argument on to the private Child_Create(OperateLogTypes) overload.
        /// For example, CreateAsChild(someType) yields an entry with OperateLogType = someType,
        /// IsUse = true and an empty localized collection.
        /// </summary>
        public static OperateLogTableInfo CreateAsChild(OperateLogTypes operateLogTypes)
        {
            return DataPortal.CreateChild<OperateLogTableInfo>(operateLogTypes);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Create(OperateLogTypes operateLogTypes)
        {
            // Sets the type with property checks bypassed, so no rules run and no rule errors
            // appear while the object is only half built.
            using (BypassPropertyChecks)
            {
                OperateLogType = operateLogTypes;
            }

            // Runs the parameterless override below, which fills in the remaining defaults after
            // the type is set.
            Child_Create();
        }

        #endregion

        #region 复写

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Assigned under bypass, so this default does not trigger the IsUse-dependent
                // rules during creation.
                IsUse = true;
                TitleDescribeCollection = LocalizedTitleDescriptionCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        #endregion

        #region 基类重写

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Whenever IsUse changes, the TitleDescribeID rule reruns. Turning IsUse off therefore
            // clears any error the ID had, because the rule below returns early.
            BusinessRules.AddRule(new Dependency(IsUseProperty, TitleDescribeIDProperty));
            BusinessRules.AddRule(new Lambda(TitleDescribeIDProperty, c =>
            {
                var info = c.Target as OperateLogTableInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                // Returns without a result unless the entry is both referenced and in use, so an
                // unreferenced entry never reports ID errors.
                if (!info.IsReferenced)
                {
                    return;
                }

                if (!info.IsUse)
                {
                    return;
                }

                if (info.TitleDescribeID.IsEmpty())
                {
                    c.AddErrorResult(TitleDescribeIDProperty, StringParser.Parse("${res:请选择一个文本库条目。}"));

                    return;
                }

                // With no ProjectContext, a non-empty ID passes without an existence or length
                // check.
                if (info.ProjectContext != null)
                {
                    if (info.ProjectContext.Services.TextLibService.TextItemExists(info.TitleDescribeID))
                    {
                        var textItem = info.ProjectContext.Services.TextLibService.GetTextLibItem(info.TitleDescribeID);
                        foreach (var statefulTextCollection in textItem.StateTextCollection)
                        {
                            foreach (var localizedText in statefulTextCollection.Text)
                            {
                                // Walks every localized text of every state in the item. Each text
                                // longer than 64 characters adds its own error on the primary
                                // property (TitleDescribeID). For example, two over-long texts
                                // give two results.
                                if (localizedText != null && localizedText.Text != null && localizedText.Text.Length > 64)
                                {
                                    c.AddErrorResult(StringParser.Parse("${res:TitleDescribeIsTooLong}"));
                                }
                            }
                        }
                    }
                    else
                    {
                        c.AddErrorResult(TitleDescribeIDProperty, StringParser.Parse("${res:引用的文本库条目不存在。}"));
                    }
                }
            }));
            // This is the counterpart of the ID rule. It checks the inline collection only while
            // in use and not referenced, adding one error per value longer than 64 characters. A
            // null or empty collection passes.
            BusinessRules.AddRule(new Lambda(TitleDescribeCollectionProperty, c =>
            {
                var info = c.Target as OperateLogTableInfo;
                if (info != null && info.IsUse && !info.IsReferenced
                    && info.TitleDescribeCollection != null && info.TitleDescribeCollection.Count > 0)
                {
                    foreach (var item in info.TitleDescribeCollection)
                    {
                        if (item != null && item.Value != null && item.Value.Length > 64)
                        {
                            c.AddErrorResult(StringParser.Parse("${res:TitleDescribeIsTooLong}"));
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Once the entry becomes referenced, both rules are rerun against the new state. The ID
        /// rule goes through the PropertyHasChanged override below. The collection rule is rerun so
        /// that any errors it added while unreferenced are replaced by a result under the new
        /// IsReferenced value.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            PropertyHasChanged(TitleDescribeIDProperty);
            BusinessRules.CheckRules(TitleDescribeCollectionProperty);
        }

        /// <summary>
        /// Reruns both rules after unreferencing, so the ID rule's early return clears its errors
        /// and the inline collection rule becomes active again.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            BusinessRules.CheckRules(TitleDescribeIDProperty);
            BusinessRules.CheckRules(TitleDescribeCollectionProperty);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Records TitleDescribeID as a text-library reference tied to IsUse, the same flag
            // that IsPropertyEffective uses for this property.
            referenceRelations.Add(new ReferenceRelationInfo(TitleDescribeIDProperty, IsUseProperty, ReferenceTypes.TextLib));
        }

        /// <summary>
        /// TitleDescribeID counts as effective only while IsUse is true. Every other property falls
        /// back to the base decision.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TitleDescribeIDProperty)
            {
                return IsUse;
            }
            return base.IsPropertyEffective(property);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Any child change whose property name is "Value" reruns the inline length rule, so
            // editing a localized value updates its error right away.
            if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == "Value")
            {
                BusinessRules.CheckRules(TitleDescribeCollectionProperty);
            }
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // The collection rule has no Dependency on IsUse (only the ID rule does). It is
            // therefore rerun here whenever IsUse changes.
            if (property == IsUseProperty)
            {
                BusinessRules.CheckRules(TitleDescribeCollectionProperty);
            }
        }

        #endregion

        #region 数据导入导出

        public static OperateLogTableInfo FetchAsChild(OperateLogTableInfoDto operateLogTableInfoDto)
        {
            return DataPortal.FetchChild<OperateLogTableInfo>(operateLogTableInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(OperateLogTableInfoDto operateLogTableInfoDto)
        {
            // A null DTO throws instead of producing an empty entry.
            if (operateLogTableInfoDto == null)
            {
                throw new ArgumentNullException("operateLogTableInfoDto");
            }

            // All fields are loaded with checks bypassed, so the order of assignment does not
            // matter to the rules and none of them run during the load.
            using (BypassPropertyChecks)
            {
                IsUse = operateLogTableInfoDto.IsUse;

                // FromDto converts the DTO's log type to the model enum; Save uses ToDto for the
                // reverse direction.
                OperateLogType = operateLogTableInfoDto.OperateLogType.FromDto();

                // Fetch does not run Child_Create. When the DTO has no collection,
                // TitleDescribeCollection therefore stays unset, and Save later skips writing it.
                if (operateLogTableInfoDto.TitleDescribeCollection != null)
                {
                    TitleDescribeCollection = LocalizedTitleDescriptionCollection.FetchAsChild(operateLogTableInfoDto.TitleDescribeCollection);
                }

                TitleDescribeID = operateLogTableInfoDto.TitleDescribeID;
            }
        }

        public void Save(OperateLogTableInfoDto operateLogTableInfoDto)
        {
            if (operateLogTableInfoDto == null)
            {
                throw new ArgumentNullException("operateLogTableInfoDto");
            }

            operateLogTableInfoDto.IsUse = IsUse;

            operateLogTableInfoDto.OperateLogType = OperateLogType.ToDto();

            if (TitleDescribeCollection != null)
            {
                // A dictionary sized to the current item count is created only when the DTO has
                // none. An existing dictionary is handed to the collection's Save as it is.
                if (operateLogTableInfoDto.TitleDescribeCollection == null)
                {
                    operateLogTableInfoDto.TitleDescribeCollection = new Dictionary<int, string>(TitleDescribeCollection.Count);
                }

                TitleDescribeCollection.Save(operateLogTableInfoDto.TitleDescribeCollection);
            }

            operateLogTableInfoDto.TitleDescribeID = TitleDescribeID;
        }

        #endregion

        #region 属性注册

        public static readonly PropertyInfo<bool> IsUseProperty =
            RegisterProperty<bool>(c => c.IsUse);

        public static readonly PropertyInfo<OperateLogTypes> OperateLogTypeProperty =
            RegisterProperty<OperateLogTypes>(c => c.OperateLogType);

        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> TitleDescribeCollectionProperty =
            RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.TitleDescribeCollection);

        public static readonly PropertyInfo<Guid> TitleDescribeIDProperty =
            RegisterProperty<Guid>(c => c.TitleDescribeID);

        #endregion
    }
}
