/*
 * Base for HMI graphic components built on CSLA properties: a component id, a name built from the
 * graphic name plus that id, a display name that is refreshed lazily, and a comment. A change to
 * the id or graphic name passes through PropertyHasChanged into ComponentNameWithId, and that
 * change marks the display name stale. The next read of DisplayName then recomputes it through
 * UpdateDisplayNameCore, and each display-name change notice also raises a location change.
 * Creation and fetch rebuild both names explicitly at their end. Save writes the id and comment to
 * the DTO and, for four control types inside a window, updates operation-record tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Torvoto.Annotations;
using Annotations = Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Reference;
using FenviDor.Locating;
using FenviDor.Reference;
using FenviDor.Services.Fs;
using FenviDor.HMI;

namespace FenviDor.Components
{
    /// <summary> 所有HMI图形组件的基类。</summary>
    [Serializable]
    public abstract class ComponentBase<T> :
        GraphicBase<T>,
        IUpdatableComponent,
        IGraphicModel,
        IHasDisplayName,
        IHasComment
        where T : ComponentBase<T>
    {
        /// <summary>组件编号。</summary>
        public static readonly Csla.PropertyInfo<int> ComponentIdProperty =
            RegisterProperty<int>(c => c.ComponentId);

        /// <summary>组件编号。</summary>
        public int ComponentId
        {
            get { return GetProperty(ComponentIdProperty); }
            // Writes go through SetProperty, so outside a bypassed block a new id reaches
            // PropertyHasChanged and rebuilds ComponentNameWithId.
            protected set { SetProperty(ComponentIdProperty, value); }
        }

        public static readonly Csla.PropertyInfo<string> DisplayNameProperty = RegisterProperty<string>(c => c.DisplayName);

        public string DisplayName
        {
            get
            {
                return GetProperty(DisplayNameProperty);
            }
            protected set
            {
                // LoadProperty stores the value without running rules or raising PropertyChanged,
                // so callers such as UpdateDisplayNameImmediately raise the notice themselves.
                LoadProperty(DisplayNameProperty, value);
            }
        }

        /// <summary>获取带有控件编号的控件名称。</summary>
        public static readonly Csla.PropertyInfo<string> ComponentNameWithIdProperty = RegisterProperty<string>(c => c.ComponentNameWithId);

        /// <summary>获取带有控件编号的控件名称。</summary>
        public string ComponentNameWithId
        {
            get { return GetProperty(ComponentNameWithIdProperty); }

            // Only UpdateComponentNameWithId assigns this value, and being a SetProperty write it
            // is what lets PropertyHasChanged mark the display name stale.
            private set { SetProperty(ComponentNameWithIdProperty, value); }
        }

        /// <summary>InitializeReferenceRelations。</summary>
        protected override void InitializeReferenceRelations([Annotations.NotNull] IList<ReferenceRelationInfo> referenceRelations)
        {
            if (referenceRelations == null) { throw new ArgumentNullException(nameof(referenceRelations)); }

            base.InitializeReferenceRelations(referenceRelations);

            // Added after the base relations, registering Comment as a text-label reference.
            referenceRelations.Add(new ReferenceRelationInfo(CommentProperty, ReferenceTypes.TextLabel));
        }

        /// <summary>
        /// False means DisplayName must be recomputed before its next read. The flag is excluded
        /// from undo and serialization, so it is false after deserialization and the first read
        /// refreshes the name.
        /// </summary>
        [Csla.NotUndoable]
        [NonSerialized]
        private bool isDisplayNameUpToDate;

        public override bool CanReadProperty([Annotations.NotNull] Csla.Core.IPropertyInfo property)
        {
            if (property == null) { throw new ArgumentNullException(nameof(property)); }

            // Reading DisplayName passes through this check, so the first read after the flag is
            // cleared rebuilds the value. Setting the flag before UpdateDisplayNameCore keeps a
            // nested read of DisplayName from starting the refresh again.
            if (property == DisplayNameProperty && !isDisplayNameUpToDate)
            {
                isDisplayNameUpToDate = true;
                UpdateDisplayNameCore();
            }

            return base.CanReadProperty(property);
        }

        /// <summary>更新组件名只包含了编号的属性。</summary>
        protected void UpdateComponentNameWithId()
        {
            // The exact format comes from ComponentBaseModel.GetComponentNameWithId, fed with the
            // current GraphicName and ComponentId.
            ComponentNameWithId = ComponentBaseModel.GetComponentNameWithId(GraphicName, ComponentId);
        }

        /// <summary>创建新组件。</summary>
        protected void Child_Create(int componentId)
        {
            // LoadProperty sets the id without change handling, so the name built from it comes
            // from the parameterless Child_Create that follows.
            LoadProperty(ComponentIdProperty, componentId);

            Child_Create();
        }

        /// <summary>Child_Create。</summary>
        protected override void Child_Create()
        {
            base.Child_Create();

            // Property checks are bypassed here, so both names are refreshed by direct calls
            // instead of through PropertyHasChanged, which would also skip the display-name step
            // while creating.
            using (BypassPropertyChecks)
            {
                UpdateComponentNameWithId();
                UpdateDisplayName();
            }
        }
        /// <summary>OnFetchedCore。</summary>
        protected override void OnFetchedCore()
        {
            base.OnFetchedCore();

            // Fetched values were loaded with checks bypassed, so the derived name and display
            // name are rebuilt once, after the whole fetch.
            using (BypassPropertyChecks)
            {
                UpdateComponentNameWithId();
                UpdateDisplayName();
            }
        }

        /// <summary>UndoChangesComplete。</summary>
        protected override void UndoChangesComplete()
        {
            base.UndoChangesComplete();

            // The flag is not part of the undo state, so it is cleared here to force a recompute
            // on the next read of DisplayName.
            isDisplayNameUpToDate = false;
        }

        #region 注释

        /// <summary>注释。</summary>
        public static readonly Csla.PropertyInfo<string> CommentProperty = RegisterProperty<string>(c => c.Comment);
        
        /// <summary> 注释。</summary>
        public string Comment
        {
            get { return GetProperty(CommentProperty); }
            set { SetProperty(CommentProperty, value); }
        }

        #endregion 注释

        #region IUpdatableComponent 成员

        void IUpdatableComponent.SetComponentId(int id)
        {
            // Goes through the protected setter, so the new id reaches PropertyHasChanged and
            // rebuilds ComponentNameWithId.
            ComponentId = id;
        }

        #endregion IUpdatableComponent 成员
        
        /// <summary>更新显示名称。</summary>
        public void UpdateDisplayName()
        {
            // Only marks the value stale and notifies listeners; the new value is computed when
            // DisplayName is next read.
            isDisplayNameUpToDate = false;
            OnPropertyChanged(DisplayNameProperty);
        }

        /// <summary>立刻更新显示名称。</summary>
        public virtual void UpdateDisplayNameImmediately()
        {
            // Unlike UpdateDisplayName this recomputes at once, and it leaves the up-to-date flag
            // as it is.
            UpdateDisplayNameCore();

            OnPropertyChanged(DisplayNameProperty);
        }

        /// <summary>更新显示名称的方法。</summary>
        protected virtual void UpdateDisplayNameCore()
        {
            // The default display name is the id-qualified name; subclasses override this to build
            // another value.
            DisplayName = ComponentNameWithId;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // A display-name change also raises the location property change, so anything bound to
            // the location is notified with it.
            if (propertyName == DisplayNameProperty.Name) { OnPropertyChanged(LocationService.LocationPropertyName); }
        }

        #region ILocationDescriptor

        public override string Location
        {
            // Location reports ComponentNameWithId, not DisplayName.
            get { return ComponentNameWithId; }
        }

        #endregion ILocationDescriptor
        
        protected override void PropertyHasChanged([Annotations.NotNull] Csla.Core.IPropertyInfo property)
        {
            if (property == null) { throw new ArgumentNullException(nameof(property)); }
            base.PropertyHasChanged(property);

            // Example chain: setting ComponentId to 3 rebuilds ComponentNameWithId, and that
            // change then meets the second test and marks DisplayName stale. During create or
            // fetch the second step is skipped, and Child_Create or OnFetchedCore does it instead.
            if (property == ComponentIdProperty || property == GraphicsNameProperty) { UpdateComponentNameWithId(); }
            if (!IsCreating && !IsFetching && property == ComponentNameWithIdProperty) { UpdateDisplayName(); }
        }

        #region DTO 交互


        /// <summary>
        /// Own fields are loaded before base.Child_Fetch, with checks bypassed so no name rebuild
        /// happens in the middle of the fetch.
        /// </summary>
        [System.Reflection.Obfuscation]
        protected void Child_Fetch([Annotations.NotNull] ComponentBaseDto componentBaseDto)
        {
            if (componentBaseDto == null) { throw new ArgumentNullException(nameof(componentBaseDto)); }

            using (BypassPropertyChecks)
            {
                ComponentId = componentBaseDto.ComponentId;
                Comment = componentBaseDto.Comment;
            }
            base.Child_Fetch(componentBaseDto);
        }

        public void Save([Annotations.NotNull] ComponentBaseDto componentBaseDto)
        {
            if (componentBaseDto == null) { throw new ArgumentNullException(nameof(componentBaseDto)); }

            componentBaseDto.ComponentId = ComponentId;
            componentBaseDto.Comment = Comment;

            base.Save(componentBaseDto);

            // Operation records are kept only for components that have a WindowId and are a switch
            // change, single selector, sliding or recipe display graphic.
            if (!string.IsNullOrEmpty(WindowId))
            {
                if (GraphicTypes.SwitchChange.Equals(GraphicType) || GraphicTypes.SingleSelector.Equals(GraphicType) || GraphicTypes.Sliding.Equals(GraphicType) || GraphicTypes.RecipeDisplay.Equals(GraphicType))
                {
                    // Empty when ProjectContext is null; otherwise DisplayName, an underscore and
                    // the id, so "Valve" with id 3 gives "Valve_3". Reading DisplayName here runs
                    // the lazy refresh if it is stale.
                    var controlName = ProjectContext == null ? string.Empty : DisplayName + "_" + ComponentId;
                    //自动插入或更新数据配方变更操作记录
                    OperationRecordDAL.InsertOperationRecordComponent(UniqueId.ToString(), Location, controlName, GraphicType.ToString(), WindowId, false, false);
                    // Text-library rows are keyed by the component's UniqueId and the current
                    // language's SN.
                    var languageInfo = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                    var textTable = OperationRecordDAL.GetRecordTextLibForSN(UniqueId.ToString(), languageInfo.SN);
                    // When a row already exists, its own Description is written back, leaving the
                    // stored text as it was; otherwise Comment becomes the text for this language.
                    if (textTable.Rows.Count > 0)
                    {
                        OperationRecordDAL.UpdateOperationRecordTextLib(UniqueId.ToString(), languageInfo.SN, textTable.Rows[0]["Description"].ToString());
                    }
                    else
                    {
                        var text = Comment;
                        OperationRecordDAL.UpdateOperationRecordTextLib(UniqueId.ToString(), languageInfo.SN, text);
                    }
                }
            }


        }

        #endregion DTO 交互
    }
}
