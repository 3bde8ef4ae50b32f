/*
 * Keeps each graphic's model properties and its design-time item in two-way sync. BindAll and
 * BindGraphic first let the injected model binder do its setup, then subscribe to change events on
 * both the graphic and the design item. Each handler finds the matching property relation and
 * copies the new value to the other side. Two flags stop a copied value from echoing back, and
 * EnableBinding can pause syncing without unsubscribing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
namespace GraphicBinding
{
	sealed class GraphicBinder : IGraphicBinder
	{
		public GraphicBinder(IGraphicsProvider graphicsProvider,
			[NotNull] IGraphicModelBinder graphicModelBinder)
		{
			if (graphicsProvider == null)
				throw new ArgumentNullException("graphicsProvider");
			if (graphicModelBinder == null)
				throw new ArgumentNullException("graphicModelBinder");
			this.graphicsProvider = graphicsProvider;
			this.graphicModelBinder = graphicModelBinder;
			enableBinding = true;
		}

		public bool EnableBinding
		{
			get { return enableBinding; }
			set { enableBinding = value; }
		}

		public void BindAll()
		{
			foreach (IGraphic graphic in graphicsProvider.Graphics)
			{
				BindGraphic(graphic, graphicsProvider.GetDesignItem(graphic));
			}
		}

		public void UnbindAll()
		{
			foreach (IGraphic graphic in graphicsProvider.Graphics)
			{
				UnbindGraphic(graphic, graphicsProvider.GetDesignItem(graphic));
			}
		}

		/// <summary>
		/// The model binder runs before the handlers are attached, so any changes it makes during
		/// setup are not relayed by this class.
		/// </summary>
		public void BindGraphic(IGraphic graphic, DesignItem designItem)
		{
			AfterBind(graphic, designItem);


			graphic.UIPropertyChanged += GraphicPropertyChanged;
			designItem.PropertyChanged += DesignItemPropertyChanged;
		}

		public void UnbindGraphic(IGraphic graphic, DesignItem designItem)
		{
			PreUnbind(graphic, designItem);


			graphic.UIPropertyChanged -= GraphicPropertyChanged;
			designItem.PropertyChanged -= DesignItemPropertyChanged;
		}

		/// <summary>
		/// Copies a design-item change onto the graphic, unless this instance is itself writing to
		/// the design item from GraphicPropertyChanged.
		/// </summary>
		void DesignItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!EnableBinding)
				return;
			if (isSettingUIPropertyValue)
				return;
			var designItem = sender as DesignItem;
			if (designItem == null)
				return;
			var graphic = graphicsProvider.GetGraphic(designItem);
			if (graphic == null)
				return;
			// The event's property name is matched against the UI side of the relations. Only the
			// first match is used, and unmatched names are ignored.
			var relation = graphic.UIPropertyRelations.FirstOrDefault(t => t.UIProperty.Name == e.PropertyName);
			if (relation == null)
				return;
			var designItemProperty = GetDesignItemProperty(designItem.Properties,
				relation.UIProperty,
				relation.IsAttachedProperty);
			// The flag makes GraphicPropertyChanged ignore the UIPropertyChanged event raised by
			// this write. The finally block clears it even if the write throws.
			isSettingDesignItemValue = true;
			try
			{
				graphic.SetUIPropertyValue(relation, designItemProperty.ValueOnInstance);
			}
			finally
			{
				isSettingDesignItemValue = false;
			}
		}

		static DesignItemProperty GetDesignItemProperty(DesignItemPropertyCollection propertyCollection,
			DependencyProperty dependencyProperty,
			bool isAttachedProperty)
		{
			var result = isAttachedProperty
				? propertyCollection.GetAttachedProperty(dependencyProperty)
				: propertyCollection.GetProperty(dependencyProperty);
			// A relation whose property is absent from the design item fails loudly instead of
			// being skipped.
			if (result == null)
				throw new InvalidOperationException("未找到UI属性：" + dependencyProperty.Name);
			return result;
		}

		void GraphicPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!EnableBinding)
				return;
			if (isSettingDesignItemValue)
				return;
			var graphic = sender as IGraphic;
			if (graphic == null)
				return;
			var designItem = graphicsProvider.GetDesignItem(graphic);
			if (designItem == null)
				return;

			// Graphic events carry model property names, so matching here uses ModelProperty
			// rather than UIProperty.
			var relation = graphic.UIPropertyRelations.FirstOrDefault(t => t.ModelProperty.Name == e.PropertyName);
			if (relation == null)
				return;

			var value = graphic.GetUIPropertyValue(relation);
			var designItemProperty = GetDesignItemProperty(designItem.Properties,
				relation.UIProperty,
				relation.IsAttachedProperty);
			isSettingUIPropertyValue = true;
			try
			{
				designItemProperty.SetValue(value);
			}
			finally
			{
				isSettingUIPropertyValue = false;
			}
		}

		void AfterBind (IGraphic graphic, DesignItem designItem)
		{
			graphicModelBinder.Bind (graphic, designItem);
		}

		void PreUnbind (IGraphic graphic, DesignItem designItem)
		{
			graphicModelBinder.UnBind (graphic, designItem);
		}

		readonly IGraphicsProvider graphicsProvider;
		readonly IGraphicModelBinder graphicModelBinder;
		bool isSettingDesignItemValue;
		bool isSettingUIPropertyValue;
		/// <summary>
		/// Starts true in the constructor. Setting it to false makes both handlers drop changes
		/// while the event subscriptions stay in place.
		/// </summary>
		bool enableBinding;
	}
}
