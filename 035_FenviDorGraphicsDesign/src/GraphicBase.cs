/*
 * Serves as the CSLA base for designer graphic elements: it holds an id, display name, z-order and
 * icon key as registered properties, and maps chosen model properties to WPF dependency properties
 * through UIPropertyRelation entries. New elements get their identity and name in Child_Create.
 * Stored elements are loaded from a GraphicsBaseDto in Child_Fetch and written back by Save. The
 * relation list is rebuilt after create, fetch and deserialization. While the list exists, changes
 * to a related model property, made directly or through a child, are re-raised on
 * UIPropertyChanged except during fetch or create. GetViewXaml turns the same relations into
 * attributes of a XAML element for the view type.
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
using FenviDor.Model;

namespace FenviDor.GraphicsDesign
{
	[Serializable]
	public abstract class GraphicBase<T> : XmlModelBase<T>, IGraphic 
		where T : GraphicBase<T>
	{
		public static readonly PropertyInfo<Guid> UniqueIdProperty = RegisterProperty<Guid>(c => c.UniqueId);

		/// <summary>
		/// 图形名称。
		/// </summary>
		public static readonly PropertyInfo<String> GraphicsNameProperty = RegisterProperty<String>(c => c.GraphicName);

		/// <summary>该属性集包含的其他胡属性关系。</summary>
		[NonSerialized] [NotUndoable] private Collection<UIPropertyRelation> _uiPropertyRelations;

		public abstract GraphicType GraphicType { get; }

		[NotNull]
		public abstract IEditableGraphicsPosition Position { get; }

		public static readonly PropertyInfo<int> ZIndexProperty = RegisterProperty<int>(c => c.ZIndex);

		/// <summary>This event is raised when a object's UI property changed.</summary>
		[field: NonSerialized]
		[field: NotUndoable]
		public event PropertyChangedEventHandler UIPropertyChanged;

		public abstract Type ViewType { get; }

		/// <summary>
		/// The private setter means the id is only assigned in Child_Create and Child_Fetch, or
		/// replaced by SetCloneData after deserialization.
		/// </summary>
		public Guid UniqueId
		{
			get { return GetProperty(UniqueIdProperty); }
			private set { LoadProperty(UniqueIdProperty, value); }
		}

		public String GraphicName
		{
			get { return GetProperty(GraphicsNameProperty); }
			protected set { SetProperty(GraphicsNameProperty, value); }
		}

		public int ZIndex
		{
			get { return GetProperty(ZIndexProperty); }
			set { SetProperty(ZIndexProperty, value); }
		}

		public String WindowId { get; set; }

		IGraphicPosition IGraphicModel.Position
		{
			get { return Position; }
		}

		/// <summary>
		/// 获取当前图元的图标资源键。
		/// </summary>
		public String IconKey
		{
			get { return GetProperty(GraphicBase<T>.IconKeyProperty); }
			protected set { SetProperty(GraphicBase<T>.IconKeyProperty, value); }
		}

		public static readonly PropertyInfo<string> IconKeyProperty = RegisterProperty<string>(c => c.IconKey);

		public void UpdateIconKey()
		{
			// While the object is being fetched, the icon key is left as it is.
			if (this.IsFetching) return;
			this.UpdateIconKeyCore();
		}

		protected virtual void UpdateIconKeyCore()
		{
		}

		protected virtual String GetGraphicsName()
		{
			String key = ResourceKeyAttribute.GetResourceKeyFromObject(this);
			if (String.IsNullOrEmpty(key))
				return String.Empty;
			// Builds a ${res:key} token and passes it to the string parser, so the name is the
			// resource text for the key read from this object. With no key, the name is an empty
			// string.
			return ICSharpCode.Core.StringParser.Parse(string.Format("${{res:{0}}}", key));
		}

		protected override void Child_Create()
		{
			// Bypassing property checks lets the restricted setters store values during creation
			// without CSLA's authorization and rule checks.
			using (BypassPropertyChecks)
			{
				this.UniqueId = Guid.NewGuid();
				this.GraphicName = GetGraphicsName();
				// The relations must exist before later edits are made, since OnPropertyChanged
				// forwards nothing while the list is null.
				this.InitializeUIPropertyRelations();
				this.UpdateIconKey();
			}
			base.Child_Create();
		}

		/// <summary>
		/// Completes the three-stage deserialization process.
		/// </summary>
		/// <param name="context"></param>
		protected override void OnDeserialized(StreamingContext context)
		{
			base.OnDeserialized(context);
			// By default a deserialized object, such as a clone, receives a new Guid, so the copy
			// does not keep its source's id.
			this.SetCloneData();
			// The relation field is NonSerialized, so after deserialization it is null and has to
			// be rebuilt.
			if (this._uiPropertyRelations == null)
				this.InitializeUIPropertyRelations();
		}

		#region Fetch

		/// <summary>
		/// Loads object fields from a <see cref="GraphicsBaseDto">GraphicsBaseDto</see>
		/// object previously obtained from a core object.
		/// </summary>
		/// <param name="graphicsBaseDto">The data to load into the child object.</param>
		protected void Child_Fetch([NotNull]GraphicsBaseDto graphicsBaseDto)
		{
			if (graphicsBaseDto == null) throw new ArgumentNullException("graphicsBaseDto");

			using (BypassPropertyChecks)
			{
				this.UniqueId = graphicsBaseDto.UniqueId;
				this.ZIndex = graphicsBaseDto.ZIndex;
				this.GraphicName = graphicsBaseDto.GraphicsName;
				this.IconKey = graphicsBaseDto.IconKey;
			}
			// OnFetched runs after the DTO values are loaded and outside the bypass block.
			this.OnFetched();
		}

		/// <summary>
		/// Called when the object can be modified after fetch or deserialization.
		/// </summary>
		protected sealed override void OnFetched()
		{
			base.OnFetched();
			// Replaces the name just read from the DTO with the resource-derived name.
			// LoadProperty is used so this raises no change notification and does not mark the
			// object dirty.
			this.LoadProperty(GraphicsNameProperty, GetGraphicsName());
			this.OnFetchedCore();
			// On a freshly fetched object the list is still null while OnFetchedCore runs, so
			// property changes made there raise no UIPropertyChanged.
			this.InitializeUIPropertyRelations();
		}

		protected virtual void OnFetchedCore()
		{
		}

		#endregion

		#region Save

		/// <summary>
		/// Writes back the same four values that Child_Fetch reads. The name stored is the
		/// resource-derived one.
		/// </summary>
		public void Save([NotNull]GraphicsBaseDto graphicsBaseDto)
		{
			if (graphicsBaseDto == null) throw new ArgumentNullException("graphicsBaseDto");

			graphicsBaseDto.UniqueId = this.UniqueId;
			graphicsBaseDto.ZIndex = this.ZIndex;
			graphicsBaseDto.GraphicsName = this.GraphicName;
			graphicsBaseDto.IconKey = this.IconKey;
		}

		#endregion

		public virtual XElement GetViewXaml()
		{
			XElement result = this.GetViewXamlNode();
			result.Add(this.GetUniqueIdAttribute());
			foreach (UIPropertyRelation relation in this.UIPropertyRelations)
			{
				// Each relation becomes one attribute whose value is the model property's current
				// value. For example, ZIndex 3 gives Panel.ZIndex set to 3 when that relation is
				// marked attached.
				result.Add(new XAttribute(this.GetXamlAttributeName(relation), this.GetUIPropertyValue(relation)));
			}
			return result;
		}

		protected virtual XElement GetViewXamlNode()
		{
			// The element name is the view type's simple name in the WPF presentation namespace,
			// so a view type named Ellipse yields an Ellipse element.
			return new XElement(XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation") + this.ViewType.Name);
		}

		protected virtual XName GetXamlAttributeName([NotNull]UIPropertyRelation relation)
		{
			if (relation == null) throw new ArgumentNullException("relation");
			if (relation.IsAttachedProperty)
			{
				// Attached properties are qualified with the owning type, as XAML requires. For
				// example, Panel.ZIndexProperty becomes the attribute name Panel.ZIndex.
				return relation.UIProperty.OwnerType.Name + "." + relation.UIProperty.Name;
			}
			return relation.UIProperty.Name;
		}

		private XAttribute GetUniqueIdAttribute()
		{
			// Stores this object's Guid as a namespaced attribute on the generated element,
			// identifying the model it came from.
			return new XAttribute(XNamespace.Get("http://schemas.designer.example/xaml/presentation") + "GrapiscModelExtension.Id", this.UniqueId.ToString());
		}

		/// <summary>
		/// Called when some UI property changed.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnUiPropertyChanged(PropertyChangedEventArgs args)
		{
			// Values change in bulk while loading or creating, so no UI notifications are sent
			// then.
			if (this.IsFetching || this.IsCreating)
				return;
			if (this.UIPropertyChanged != null)
				this.UIPropertyChanged(this, args);
		}

		public void NotifyAllUIPropertyChanged()
		{
			if (this._uiPropertyRelations == null)
				this.InitializeUIPropertyRelations();
			foreach (UIPropertyRelation relation in this.UIPropertyRelations)
			{
				// Raises one event per relation, named after its model property, so listeners can
				// refresh every mapped value.
				this.OnUiPropertyChanged(new PropertyChangedEventArgs(relation.ModelProperty.Name));
			}
		}

		#region Overrides of BusinessBase<T>

		/// <inheritdoc/>
		protected override void OnPropertyChanged(string propertyName)
		{
			string p = propertyName;
			base.OnPropertyChanged(p);

			if (this._uiPropertyRelations == null)
				return;
			// Only model properties that appear in a relation are forwarded to UIPropertyChanged.
			if (this._uiPropertyRelations.Any(t => t.ModelProperty.Name == p))
			{
				this.OnUiPropertyChanged(new PropertyChangedEventArgs(p));
			}
		}

		/// <inheritdoc/>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);

			if (this._uiPropertyRelations == null)
				return;
			// Child notifications that carry no property arguments, such as list changes, are not
			// forwarded.
			if (e.PropertyChangedArgs != null)
			{
				if (this._uiPropertyRelations.Any(t => t.ModelProperty.Name == e.PropertyChangedArgs.PropertyName))
				{
					this.OnUiPropertyChanged(e.PropertyChangedArgs);
				}
			}
		}

		#endregion

		#region Overrides of BusinessBase<T>

		/// <inheritdoc/>
		protected override void UndoChangesComplete()
		{
			base.UndoChangesComplete();
			// An undo may restore many values at once, so every related property is re-announced
			// to resync the view.
			this.NotifyAllUIPropertyChanged();
		}

		#endregion

		public IEnumerable<UIPropertyRelation> UIPropertyRelations
		{
			// Returns null until InitializeUIPropertyRelations has run.
			get { return this._uiPropertyRelations; }
		}

		private void InitializeUIPropertyRelations()
		{
			// Each call replaces the list with a new one, so relations are never duplicated across
			// repeated fetches.
			this._uiPropertyRelations = new Collection<UIPropertyRelation>();
			this.AddUiPropertiesRelation(this._uiPropertyRelations);
		}

		/// <summary>
		/// Overrides add their own relations. Calling base keeps the ZIndex mapping, which is
		/// otherwise missing.
		/// </summary>
		protected virtual void AddUiPropertiesRelation([NotNull]Collection<UIPropertyRelation> relations)
		{
			if (relations == null) throw new ArgumentNullException("relations");

			relations.Add(new UIPropertyRelation(GraphicBase<T>.ZIndexProperty, Panel.ZIndexProperty, true));
		}

		public virtual void SetUIPropertyValue([NotNull]UIPropertyRelation relation, object value)
		{
			if (relation == null) throw new ArgumentNullException("relation");

			IPropertyInfo p = relation.ModelProperty == GraphicBase<T>.ZIndexProperty ? GraphicBase<T>.ZIndexProperty : relation.ModelProperty;
			// Goes through SetProperty, so the write is checked and raises OnPropertyChanged,
			// which then forwards a UI notification.
			this.SetProperty(p, value);
		}

		public virtual object GetUIPropertyValue([NotNull]UIPropertyRelation relation)
		{
			if (relation == null) throw new ArgumentNullException("relation");

			if (relation.ModelProperty == GraphicBase<T>.ZIndexProperty)
				return this.GetProperty(GraphicBase<T>.ZIndexProperty);
			// Reads the model side of the relation, which GetViewXaml writes out as the attribute
			// value.
			return this.GetProperty(relation.ModelProperty);
		}

		/// <summary>
		/// 获取当前图元相对于其父级容器（例如虚拟画布）的矩形边界范围，不包含边框值（如果有边框）。
		/// </summary>
		/// <returns></returns>
		public virtual Rect GetBoundsRelativeToParentExcludeBorder()
		{
			// By default the bounds come straight from Position.
			return this.Position.GetBounds();
		}

		#region Clone

		protected virtual void SetCloneData()
		{
			// LoadProperty swaps the id without a change notification.
			this.LoadProperty(UniqueIdProperty, Guid.NewGuid());
		}

		#endregion

		#region ILocationDescriptor


		public virtual string Location
		{
			// Reports the element by its display name.
			get { return this.GraphicName; }
		}

		#endregion
	}
}
