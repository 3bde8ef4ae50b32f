/*
 * Base class for design-surface graphic models. It keeps an id, a display name, a z-order and an
 * icon key as registered CSLA properties, plus a list of relations that pair model properties with
 * WPF dependency properties. That relation list drives two things: the attributes written by
 * GetViewXaml, and which model changes are re-raised as UIPropertyChanged for the view. The list
 * is built on create, on fetch and after deserialization; until then, property changes reach no UI
 * listener. Child_Fetch copies a DTO into the object and then runs OnFetched, and Save copies the
 * same four values back out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Locating;
using FenviDor.Model;
using ICSharpCode.Core;
using NotUndoableAttribute = Csla.NotUndoableAttribute;

namespace FenviDor.GraphicsDesign
{
	/// <summary>
	/// T is the concrete derived type, so the RegisterProperty lambdas below bind to members of
	/// that type.
	/// </summary>
	[Serializable]
	public abstract class GraphicBase<T> : XmlModelBase<T>, IGraphic where T : GraphicBase<T>
	{
		#region 属性

		public abstract GraphicType GraphicType { get; }

        [NotNull]
        public abstract IEditableGraphicsPosition Position { get; }

        public static readonly PropertyInfo<Guid> UniqueIdProperty = RegisterProperty<Guid>(c => c.UniqueId);
        public Guid UniqueId
        {
            get { return GetProperty(UniqueIdProperty); }
            // The private setter uses LoadProperty, so assigning the id runs no rules and raises
            // no change notification.
            private set { LoadProperty(UniqueIdProperty, value); }
        }

        public static readonly PropertyInfo<string> GraphicsNameProperty = RegisterProperty<string>(c => c.GraphicName);
        public string GraphicName
        {
            get { return GetProperty(GraphicsNameProperty); }
            protected set { SetProperty(GraphicsNameProperty, value); }
        }

        public static readonly PropertyInfo<int> ZIndexProperty = RegisterProperty<int>(c => c.ZIndex);
        public int ZIndex
        {
            get { return GetProperty(ZIndexProperty); }
            set { SetProperty(ZIndexProperty, value); }
        }

	    /// <summary>
	    /// A plain field rather than a registered property, so setting it raises no
	    /// PropertyChanged.
	    /// </summary>
	    private string _windowId;

	    public string WindowId
	    {
	        get { return _windowId; }
	        set { _windowId = value; }
	    }

	    /// <summary>
	    /// Exposes the abstract editable Position through the read-only interface view.
	    /// </summary>
	    IGraphicPosition IGraphicModel.Position
		{
            get { return Position; }
		}

		#endregion

		#region 视图类型和视图

		/// <summary>
		/// 图形对应的视图类型
		/// </summary>
		public abstract Type ViewType { get; }

		/// <summary>
		/// 获取用于 XAML/XML 视图的值
		/// </summary>
		public virtual XElement GetViewXaml()
		{
			// The element is named after ViewType, then gets the id attribute and one attribute
			// per relation. The relation list must already be built, which happens on create,
			// fetch or deserialization.
			var node = GetViewXamlNode();

			node.Add(GetUniqueIdXamlAttribute());

			foreach (var relation in UIPropertyRelations)
			{
				node.Add(new XAttribute(GetXamlAttributeName(relation), GetUIPropertyValue(relation)));
			}

			return node;
		}

		/// <summary>
		/// 返回用于 XAML/XML 视图的节点，此节点中将包含指定的特性。
		/// </summary>
		protected virtual XElement GetViewXamlNode()
		{
			return new XElement(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation") + ViewType.Name);
		}

		/// <summary>
		/// 获取指定关系所对应的 XAML 特性的名称。
		/// </summary>
		protected virtual XName GetXamlAttributeName([NotNull]UIPropertyRelation relation)
		{
			if (relation == null)
			{
				throw new ArgumentNullException("relation");
			}

			// An attached property gets an owner-qualified name such as Panel.ZIndex; any other
			// property uses its bare name.
			if (relation.IsAttachedProperty)
			{
				return relation.UIProperty.OwnerType.Name + "." + relation.UIProperty.Name;
			}

			return relation.UIProperty.Name;
		}

		private XAttribute GetUniqueIdXamlAttribute()
		{
			// The id goes in a namespace separate from the presentation namespace, as the Guid's
			// string form.
			return new XAttribute(XNamespace.Get("http://schemas.hmi-designer.example/xaml/presentation") + "GrapiscModelExtension.Id", UniqueId.ToString());
		}

		#endregion
		
		#region UI属性更改

		/// <summary>
		/// Marked non-serialized and not-undoable so that subscribers are neither persisted nor
		/// captured in undo snapshots.
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		private PropertyChangedEventHandler _uiPropertyChanged;

		/// <summary>
		/// 当图形对应的视图的依赖项属性发生更改时将引发此事件。
		/// </summary>
		public event PropertyChangedEventHandler UIPropertyChanged
		{
			add { _uiPropertyChanged += value; }
			remove { _uiPropertyChanged -= value; }
		}

		/// <summary>
		/// 触发依赖项属性更改时将调用此方法。
		/// </summary>
		protected virtual void OnUiPropertyChanged(PropertyChangedEventArgs args)
		{
            // While the object is being created or fetched, its values are being filled in, so
            // views are not told about each assignment.
            if (IsCreating || IsFetching)
            {
                return;
            }

		    if (_uiPropertyChanged != null)
			{
				_uiPropertyChanged(this, args);
			}
		}

        /// <summary>
        /// 通知 <see cref="IGraphic"/> 所有属性已更改。
        /// </summary>
        public void NotifyAllUIPropertyChanged()
        {
            // Builds the relations if they are missing, then raises one event per relation, named
            // by the model property (for example "ZIndex").
            if (_uiPropertyChangeRelations == null)
            {
                EnsureRelations();
            }

            foreach (var value in UIPropertyRelations)
            {
                OnUiPropertyChanged(new PropertyChangedEventArgs(value.ModelProperty.Name));
            }
        }

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);

            // Only properties listed in the relations are forwarded. If the relations are not
            // built yet, nothing is forwarded.
            if (_uiPropertyChangeRelations != null && _uiPropertyChangeRelations.Any(t=>t.ModelProperty.Name == propertyName))
			{
				OnUiPropertyChanged(new PropertyChangedEventArgs(propertyName));
			}
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);

            // A child change is forwarded with the child's own event args, but only when its
            // property name matches a related model property.
            if (_uiPropertyChangeRelations != null && e.PropertyChangedArgs != null && _uiPropertyChangeRelations.Any(t => t.ModelProperty.Name == e.PropertyChangedArgs.PropertyName))
			{
				OnUiPropertyChanged(e.PropertyChangedArgs);
			}
		}

		#endregion

		#region 用户界面属性关系

	    protected override void UndoChangesComplete()
	    {
	        base.UndoChangesComplete();
            // Undo restores field values without per-property UI events, so every related property
            // is re-announced to bring the view back in step.
            NotifyAllUIPropertyChanged();
	    }

	    [NonSerialized]
		[NotUndoable]
		private Collection<UIPropertyRelation> _uiPropertyChangeRelations;

		/// <summary>
		/// 获取属性与UI属性的映射关系
		/// </summary>
		public IEnumerable<UIPropertyRelation> UIPropertyRelations
		{
			get { return _uiPropertyChangeRelations; }
		}
		
        private void EnsureRelations()
        {
            // Each call replaces the list rather than appending to it, so calling it again never
            // duplicates entries.
            _uiPropertyChangeRelations = new Collection<UIPropertyRelation>();
            AddUiPropertiesRelation(_uiPropertyChangeRelations);
        }

		/// <summary>
		/// 调用此方法添加属性与UI属性的映射关系
		/// </summary>
		protected virtual void AddUiPropertiesRelation([NotNull]Collection<UIPropertyRelation> relations)
		{
			if (relations == null)
			{
				throw new ArgumentNullException("relations");
			}

		    // Overrides should call base so that the ZIndex-to-Panel.ZIndex attached mapping stays
		    // in the list.
		    relations.Add(new UIPropertyRelation(ZIndexProperty, Panel.ZIndexProperty, true));
		}

        /// <summary>
        /// 根据 <see cref="UIPropertyRelation"/> 设置 Model 属性的值。
        /// </summary>
        public virtual void SetUIPropertyValue([NotNull]UIPropertyRelation relation, object value)
		{
            if (relation == null)
            {
                throw new ArgumentNullException("relation");
            }

            // Both branches yield relation.ModelProperty. SetProperty runs rules and
            // OnPropertyChanged, which then reaches UIPropertyChanged.
            var propertyInfo = relation.ModelProperty == ZIndexProperty ? ZIndexProperty : relation.ModelProperty;
            SetProperty(propertyInfo, value);
		}

        public virtual object GetUIPropertyValue([NotNull]UIPropertyRelation relation)
        {
            if (relation == null)
            {
                throw new ArgumentNullException("relation");
            }

            // ZIndex is read through its typed getter; every other property is read through
            // GetProperty with the relation's PropertyInfo.
            return relation.ModelProperty == ZIndexProperty ? ZIndex : GetProperty(relation.ModelProperty);
        }

	    #endregion

		#region 图形操作（获取矩形范围）

        /// <summary>
        /// 获取图形相对于父母窗口的边界范围。
        /// </summary>
		public virtual Rect GetBoundsRelativeToParentExcludeBorder()
		{
		    // Delegates entirely to Position, so derived classes that exclude a border must
		    // override this.
		    return Position.GetBounds();
        }

		#endregion

        #region 序列化、反序列化相关操作
        protected virtual void SetCloneData()
        {
            // Gives the object a fresh id, so a deserialized copy does not share the id of its
            // source.
            LoadProperty(UniqueIdProperty, Guid.NewGuid());
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            SetCloneData();
            // The relations field is non-serialized, so it comes back null and is rebuilt here.
            if (_uiPropertyChangeRelations == null)
            {
                EnsureRelations();
            }
        }
        #endregion

        #region ILocationDescriptor members

        public virtual string Location
        {
            get { return GraphicName; }
        }

        #endregion

        public static readonly PropertyInfo<string> IconKeyProperty = RegisterProperty<string>(c => c.IconKey);
        public string IconKey
        {
            get { return GetProperty(IconKeyProperty); }
            protected set { SetProperty(IconKeyProperty, value); }
        }

        public void UpdateIconKey()
        {
            // Skipped during fetch; OnFetchedCore is the hook for that path.
            if(IsFetching)
                return;

            UpdateIconKeyCore();
        }

        protected virtual void UpdateIconKeyCore()
        {
        }

        protected virtual string GetGraphicsName()
        {
            // With no resource key the name is empty. Otherwise a key such as Button becomes
            // "${res:Button}" (the doubled braces escape the format braces), and StringParser
            // resolves that text.
            string resourceKey = ResourceKeyAttribute.GetResourceKeyFromObject(this);
            if (string.IsNullOrEmpty(resourceKey))
            {
                return string.Empty;
            }

            return StringParser.Parse(string.Format("${{res:{0}}}", resourceKey));
        }

		#region Child Data Portal methods

        protected override void Child_Create()
        {
            // BypassPropertyChecks suppresses rules and notifications for these assignments. The
            // relations are built before UpdateIconKey, so the icon logic can rely on them.
            using (BypassPropertyChecks)
            {
                UniqueId = Guid.NewGuid();
                GraphicName = GetGraphicsName();
                EnsureRelations();
                UpdateIconKey();
            }
            base.Child_Create();
        }

        protected sealed override void OnFetched()
        {
            // Sealed so that this order always holds: the name is taken from resources, then the
            // derived hook runs, then the relations are built.
            base.OnFetched();

            // Replaces the name copied from the DTO with the resource-derived one, so a stored
            // name does not survive a fetch.
            LoadProperty(GraphicsNameProperty, GetGraphicsName());

            OnFetchedCore();

            EnsureRelations();
        }

        protected virtual void OnFetchedCore()
        {
        }

        protected void Child_Fetch([NotNull]GraphicsBaseDto graphicsBaseDto)
        {
            if (graphicsBaseDto == null)
            {
                throw new ArgumentNullException("graphicsBaseDto");
            }

            using (BypassPropertyChecks)
            {
                UniqueId = graphicsBaseDto.UniqueId;
                GraphicName = graphicsBaseDto.GraphicsName;
                ZIndex = graphicsBaseDto.ZIndex;
                IconKey = graphicsBaseDto.IconKey;
            }

            // Called explicitly, so the name refresh, the derived hook and the relation setup all
            // follow the DTO copy.
            OnFetched();
        }

        public void Save([NotNull]GraphicsBaseDto graphicsBaseDto)
        {
            if (graphicsBaseDto == null)
            {
                throw new ArgumentNullException("graphicsBaseDto");
            }

            // Only these four values are written. WindowId and any derived-class state are not
            // part of this DTO.
            graphicsBaseDto.UniqueId = UniqueId;
            graphicsBaseDto.GraphicsName = GraphicName;
            graphicsBaseDto.ZIndex = ZIndex;
            graphicsBaseDto.IconKey = IconKey;
        }

		#endregion
	}
}
