/*
 * Holds a graphic's visibility settings: a master Enabled flag, three switches (user level, user
 * permission, configured logic), the value each switch governs, and the logic conditions as a
 * child collection. Each switch has a lambda rule on its governed value that reports an error only
 * while Enabled and that switch are both on. Dependency rules make a change to Enabled or to a
 * switch recheck the governed value. Undo and accept first bring every condition's edit level down
 * to this object's level. Child_Fetch and Save copy all fields to and from a DTO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using CommonRules = Csla.Rules.CommonRules;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using System.Xml.Serialization;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using VisibilityConditionChecker = FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting.GraphiceVisibibiltyConditionCheker;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    [Serializable]
    public class GraphicsVisibilityInfo : XmlModelBase<GraphicsVisibilityInfo>, IGraphicsVisibilityModel
    {
        #region Properties

        /// <summary>
        /// Switch for the level check: while false, or while Enabled is false, the MinEnableLevel
        /// rule returns without adding an error.
        /// </summary>
        public static readonly PropertyInfo<bool> IsControlUserLevelProperty = RegisterProperty<bool>(c => c.IsControlUserLevel);
        /// <summary>
        /// 获取并设置 是否控根据用户权限层级控制可见性
        /// </summary>
        public bool IsControlUserLevel
        {
            get { return GetProperty<bool>(IsControlUserLevelProperty); }
            set { SetProperty<bool>(IsControlUserLevelProperty, value); }
        }

        /// <summary>
        /// While true and Enabled, a SelectedPermission of 0 fails validation. PropertyHasChanged
        /// rechecks SelectedPermission whenever this switch changes.
        /// </summary>
        public static readonly PropertyInfo<bool> IsControlUserPermissionProperty = RegisterProperty<bool>(c => c.IsControlUserPermission);
        /// <summary>
        /// 获取并设置 是否控制用户权限
        /// </summary>
        public bool IsControlUserPermission
        {
            get { return GetProperty<bool>(IsControlUserPermissionProperty); }
            set { SetProperty<bool>(IsControlUserPermissionProperty, value); }
        }

        /// <summary>
        /// While true and Enabled, an empty ConditionCollection fails validation. It also decides
        /// whether IsPropertyEffective reports the collection as effective.
        /// </summary>
        public static readonly PropertyInfo<bool> IsControlLogicProperty = RegisterProperty<bool>(c => c.IsControlLogic);
        /// <summary>
        /// 获取并设置 是否控制组态逻辑
        /// </summary>
        public bool IsControlLogic
        {
            get { return GetProperty<bool>(IsControlLogicProperty); }
            set { SetProperty<bool>(IsControlLogicProperty, value); }
        }


        /// <summary>
        /// Validated only while Enabled and IsControlUserLevel are on. A negative value gives one
        /// error, and any other value must exist in the current project's user level service. For
        /// example, 3 passes only if that service knows level 3.
        /// </summary>
        public static readonly PropertyInfo<int> MinEnableLevelProperty = RegisterProperty<int>(c => c.MinEnableLevel);
        /// <summary>
        /// 获取并设置 权限层级
        /// </summary>
        public int MinEnableLevel
        {
            get { return GetProperty<int>(MinEnableLevelProperty); }
            set { SetProperty<int>(MinEnableLevelProperty, value); }
        }

        /// <summary>
        /// Zero means no permission chosen. The permission rule rejects it while Enabled and
        /// IsControlUserPermission are on.
        /// </summary>
        public static readonly PropertyInfo<int> SelectedPermissionProperty = RegisterProperty<int>(c => c.SelectedPermission);
        /// <summary>
        /// 获取并设置 选定权限
        /// </summary>
        public int SelectedPermission
        {
            get { return GetProperty<int>(SelectedPermissionProperty); }
            set { SetProperty<int>(SelectedPermissionProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so the collection is managed as a child of this
        /// object, and its changes arrive through OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityConditionCollection> ConditionCollectionProperty = RegisterProperty<GraphicsVisibilityConditionCollection>(c => c.ConditionCollection, RelationshipTypes.Child);
        /// <summary>
        /// 获取并设置 可见性信息
        /// </summary>
        public GraphicsVisibilityConditionCollection ConditionCollection
        {
            get { return GetProperty<GraphicsVisibilityConditionCollection>(ConditionCollectionProperty); }
            set { SetProperty<GraphicsVisibilityConditionCollection>(ConditionCollectionProperty, value); }
        }

        /// <summary>
        /// Explicit IGraphicsVisibilityModel member that returns the same collection instance,
        /// typed as a sequence of condition models.
        /// </summary>
        IEnumerable<IGraphicsConditionModel> IGraphicsVisibilityModel.ConditionCollection
        {
            get { return ConditionCollection; }
        }

        /// <summary>
        /// Master switch: while false, none of the three lambda rules adds an error. New objects
        /// start with it set to true.
        /// </summary>
        public static readonly PropertyInfo<bool> EnabledProperty = RegisterProperty<bool>(c => c.Enabled);
        /// <summary>
        /// 获取并设置 启用
        /// </summary>
        public bool Enabled
        {
            get { return GetProperty<bool>(EnabledProperty); }
            set { SetProperty<bool>(EnabledProperty, value); }
        }

        /// <summary>
        /// Fixed bounds exposed to callers: user level 1 to 32 and enable level 0 to 15. The rules
        /// in this class check MinEnableLevel only against zero and the project's level list, not
        /// against these numbers.
        /// </summary>
        public int DefaultAndMiniialUserLevelValue
        {
            get { return 1; }
        }

        public int MaximialUserLevelValue
        {
            get { return 32; }
        }

        public int DefaultAndMinimialEnableLevel
        {
            get { return 0; }
        }

        public int MaximalEnableLevel
        {
            get { return 15; }
        }

        #endregion

        #region Factory Methods

        private GraphicsVisibilityInfo()
        {
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="GraphicsVisibilityInfo"/> object, that is a child of its parent.
        /// </summary>
        /// <returns>A reference to the created <see cref="GraphicsVisibilityInfo"/> object.</returns>
        public static GraphicsVisibilityInfo CreateAsChild()
        {
            return DataPortal.CreateChild<GraphicsVisibilityInfo>();
        }

        protected override void Child_Create()
        {
            // Bypassing property checks lets the defaults be assigned without running rules or
            // authorization on each assignment.
            using (BypassPropertyChecks)
            {
                ConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();
                Enabled = true;
            }

            base.Child_Create();
        }

        /// <summary>
        /// Only an Add or Remove on ConditionCollection reruns the collection's rules and raises a
        /// change for it. Adding the first condition therefore clears the "at least one condition"
        /// error, while edits inside an existing condition do not recheck it.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (e.ChildObject == ConditionCollection && e.CollectionChangedArgs != null)
            {
                if (e.CollectionChangedArgs.Action == NotifyCollectionChangedAction.Add || e.CollectionChangedArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    CheckRules(ConditionCollectionProperty);
                    OnPropertyChanged(ConditionCollectionProperty);
                }
            }
        }

        /// <summary>
        /// Before the base undo runs, each condition whose edit level is above this object's is
        /// cancelled once per extra level. For example, parent level 1 and child level 3 make the
        /// loop run for i = 1 and 2, so there are two CancelEdit calls.
        /// </summary>
        protected override void UndoingChanges()
        {
            int editLevel = ((IUndoableObject)this).EditLevel;
            foreach (GraphicsVisibilityConditionInfo info in ConditionCollection)
            {
                int childEditLevel = ((IUndoableObject)info).EditLevel;
                if (childEditLevel > editLevel)
                {
                    for (int i = editLevel; i < childEditLevel; i++)
                        info.CancelEdit();
                }
            }

            base.UndoingChanges();
        }

        /// <summary>
        /// Mirror of UndoingChanges: each condition deeper than this object gets one ApplyEdit per
        /// extra edit level before the base accept runs.
        /// </summary>
        protected override void AcceptingChanges()
        {
            int editLevel = ((IUndoableObject)this).EditLevel;
            foreach (GraphicsVisibilityConditionInfo info in ConditionCollection)
            {
                int childEditLevel = ((IUndoableObject)info).EditLevel;
                if (childEditLevel > editLevel)
                {
                    for (int i = editLevel; i < childEditLevel; i++)
                        info.ApplyEdit();
                }
            }
            base.AcceptingChanges();
        }

        /// <summary>
        /// Public wrappers that let outside code rerun all rules, or the rules of one property.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// Each Dependency makes a change to its first property rerun the rules of the second.
        /// Enabled and the matching switch are therefore both wired to ConditionCollection,
        /// SelectedPermission and MinEnableLevel before the lambda rule for that value is added.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new CommonRules.Dependency(EnabledProperty, ConditionCollectionProperty));
            BusinessRules.AddRule(new CommonRules.Dependency(IsControlLogicProperty, ConditionCollectionProperty));
            AddConditionAddressValidation();

            BusinessRules.AddRule(new CommonRules.Dependency(EnabledProperty, SelectedPermissionProperty));
            BusinessRules.AddRule(new CommonRules.Dependency(IsControlUserPermissionProperty, SelectedPermissionProperty));
            AddSelectedPermissionValidation();

            BusinessRules.AddRule(new CommonRules.Dependency(EnabledProperty, MinEnableLevelProperty));
            // The level rule depends on IsControlUserLevel, which its lambda reads, so toggling
            // that switch rechecks it.
            BusinessRules.AddRule(new CommonRules.Dependency(IsControlUserLevelProperty, MinEnableLevelProperty));
            AddUserLevelValidation();
        }

        private void AddUserLevelValidation()
        {
            CommonRules.Lambda validUserLevel = new CommonRules.Lambda(MinEnableLevelProperty, t =>
            {
                // Hard cast: the rule only runs against this type, so a wrong target would throw
                // here.
                GraphicsVisibilityInfo target = (GraphicsVisibilityInfo)t.Target;

                if (!target.Enabled || !target.IsControlUserLevel) 
                    return;

                if (target.MinEnableLevel < 0)
                {
                    t.AddErrorResult(VisibilityConditionChecker.GetUserLevelMessage().Parse());
                }
                else if (!HmiServices.ProjectService.CurrentProject.Services.UserLevelService.IsUserLevelExists(target.MinEnableLevel))
                {
                    t.AddErrorResult(VisibilityConditionChecker.GetUserLevelExistsMessage().Parse());
                }
            });
            BusinessRules.AddRule(validUserLevel);
        }

        private void AddSelectedPermissionValidation()
        {
            CommonRules.Lambda validSelectedPermission = new CommonRules.Lambda(SelectedPermissionProperty, t =>
            {
                GraphicsVisibilityInfo target = t.Target as GraphicsVisibilityInfo;

                // An error is added only when all three conditions hold. Turning off Enabled or
                // the switch leaves a 0 selection valid.
                if (target.Enabled && target.IsControlUserPermission && target.SelectedPermission == 0)
                {
                    t.AddErrorResult(DisplaySettingChecker.GetAtLeastOneContorlConditionError().Parse());
                }
            });
            BusinessRules.AddRule(validSelectedPermission);
        }

        private void AddConditionAddressValidation()
        {
            CommonRules.Lambda validCondition = new CommonRules.Lambda(ConditionCollectionProperty, t =>
            {
                GraphicsVisibilityInfo target = t.Target as GraphicsVisibilityInfo;

                // With Enabled and IsControlLogic on, Count 0 fails. Any non-empty collection
                // passes this rule, whatever its items contain.
                if (target.Enabled && target.IsControlLogic && target.ConditionCollection.Count == 0)
                {
                    t.AddErrorResult(DisplaySettingChecker.GetAtLeastOneContorlConditionError().Parse());
                }
            });
            BusinessRules.AddRule(validCondition);
        }

        /// <summary>
        /// Toggling IsControlUserPermission explicitly rechecks SelectedPermission before the base
        /// handling, so its error appears or clears at once.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == IsControlUserPermissionProperty)
            {
                BusinessRules.CheckRules(SelectedPermissionProperty);
            }
            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// Adds a relation from ConditionCollection to IsControlLogic to the list gathered by the
        /// base class.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(ConditionCollectionProperty, IsControlLogicProperty));
        }

        /// <summary>
        /// The condition collection counts as effective only while IsControlLogic is true. Every
        /// other property is decided by the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ConditionCollectionProperty)
                return IsControlLogic;

            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="GraphicsVisibilityInfo"/> object with the supplied dto.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="GraphicsVisibilityInfo"/> object.</returns>
        public static GraphicsVisibilityInfo FetchAsChild(GraphicsVisibilityInfoDto graphicsVisibilityInfoDto)
        {
            return DataPortal.FetchChild<GraphicsVisibilityInfo>(graphicsVisibilityInfoDto);
        }

        /// <summary>
        /// Load <see cref="GraphicsVisibilityInfo"/> object properties from the supplied dto.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(GraphicsVisibilityInfoDto graphicsVisibilityInfoDto)
        {
            if (graphicsVisibilityInfoDto == null)
            {
                throw new ArgumentNullException("graphicsVisibilityInfoDto");
            }

            // Assignments are made with checks bypassed, so loading a stored record runs no rules
            // per field.
            using (BypassPropertyChecks)
            {
                IsControlUserLevel = graphicsVisibilityInfoDto.IsControlUserLevel;
                IsControlUserPermission = graphicsVisibilityInfoDto.IsControlUserPermission;
                IsControlLogic = graphicsVisibilityInfoDto.IsControlLogic;
                MinEnableLevel = graphicsVisibilityInfoDto.MinEnableLevel;
                SelectedPermission = graphicsVisibilityInfoDto.SelectedPermission;

                // A record without conditions gets a new empty collection.
                if (graphicsVisibilityInfoDto.ConditionCollection != null)
                {
                    ConditionCollection = GraphicsVisibilityConditionCollection.FetchAsChild(graphicsVisibilityInfoDto.ConditionCollection);
                }
                else
                {
                    ConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();
                }
                // Enabled is copied from the DTO as stored, so a loaded object can start disabled
                // even though new objects default to true.
                Enabled = graphicsVisibilityInfoDto.Enabled;
            }
        }

        /// <summary>
        /// Save <see cref="GraphicsVisibilityInfo"/> object properties to the supplied dto.
        /// </summary>
        public void Save(GraphicsVisibilityInfoDto graphicsVisibilityInfoDto)
        {
            if (graphicsVisibilityInfoDto == null)
            {
                throw new ArgumentNullException("graphicsVisibilityInfoDto");
            }

            graphicsVisibilityInfoDto.IsControlUserLevel = IsControlUserLevel;
            graphicsVisibilityInfoDto.IsControlUserPermission = IsControlUserPermission;
            graphicsVisibilityInfoDto.IsControlLogic = IsControlLogic;
            
            graphicsVisibilityInfoDto.MinEnableLevel = MinEnableLevel;
            graphicsVisibilityInfoDto.SelectedPermission = SelectedPermission;

            // A null collection writes nothing for conditions. When the DTO has no list yet, one
            // is created with capacity equal to the condition count, and the collection then saves
            // into it.
            if (ConditionCollection != null)
            {
                if (graphicsVisibilityInfoDto.ConditionCollection == null)
                {
                    graphicsVisibilityInfoDto.ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>(ConditionCollection.Count);
                }
                ConditionCollection.Save(graphicsVisibilityInfoDto.ConditionCollection);
            }

            // Enabled is written last. Every other field is already copied by this point.
            graphicsVisibilityInfoDto.Enabled = Enabled;
        }

        #endregion
    }
}
