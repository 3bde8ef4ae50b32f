using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Csla;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
	/// <summary>
	/// Реализация <see cref="IGraphicContainer"/>
	/// </summary>
	[Serializable]
	public abstract class GraphicContainerBase<T> : GraphicBase<T>, IGraphicContainer
		where T:GraphicContainerBase<T>
	{
		#region Локальные поля

		/// <summary>
		/// Графические объекты, содержащиеся в контейнере
		/// </summary>
		public static readonly PropertyInfo<GraphicsCollection> GraphicsesProperty = RegisterProperty<GraphicsCollection>(c => c.Graphicses, RelationshipTypes.Child);
		/// <summary>
		/// Графические объекты, содержащиеся в контейнере
		/// </summary>
		public GraphicsCollection Graphicses
		{
			get { return GetProperty(GraphicsesProperty); }
			private set { SetProperty(GraphicsesProperty, value); }
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Главный конструктор
		/// </summary>
		protected GraphicContainerBase()
		{

		}

		#endregion

		#region Child

		/// <summary>
		/// Создаёт дочерний объект
		/// </summary>
		protected override void Child_Create()
		{
			// Bypassing property checks lets the child collection be set during creation without
			// authorization or business rules running.
			using (BypassPropertyChecks)
			{
				// Registered with a child relationship, so this collection is saved and tracked as
				// part of the container.
				Graphicses = GraphicsCollection.CreateAsChild();
			}
			// The base class is created only after the collection exists.
			base.Child_Create();
		}

		#endregion

		#region IGraphic Members

		/// <summary>
		/// Генерирует Xaml отображения объекта
		/// </summary>
		/// <returns></returns>
		public override XElement GetViewXaml()
		{
			XElement result;

			result = base.GetViewXaml();

			// Children are added in collection order, and nested containers add their own children
			// recursively, so the markup mirrors the whole tree.
			foreach (IGraphic graphic in Graphicses)
				result.Add(graphic.GetViewXaml());

			return result;
		}

		#endregion

		/// <summary>
		/// Вернуть графический объект
		/// </summary>
		/// <param name="id">Идентификатор объекта</param>
		/// <param name="graphicsType">Тип объекта</param>
		/// <returns>Графический объект <see cref="IGraphic"/></returns>
		public IGraphic FindGraphics(Guid id, Type graphicsType)
		{
			return findInContainer(id, graphicsType, this);
		}

		/// <summary>
		/// Поиск графического объекта заданного типа
		/// </summary>
		/// <param name="id">Идентификатор</param>
		/// <param name="graphicsType">Тип графического объекта</param>
		/// <param name="graphicContainer">Контейнер для поиска</param>
		/// <returns></returns>
		private IGraphic findInContainer(Guid id, Type graphicsType, IGraphicContainer graphicContainer)
		{
			IGraphic result = null;
			// The type must match exactly; derived types are skipped. Containers always pass the
			// filter so the search can go into them.
			foreach (IGraphic graphic in graphicContainer.Graphicses.Where(t => t.GetType() == graphicsType || t is IGraphicContainer))
			{
				if (graphic is IGraphicContainer)
				{
					// The search is depth-first, so the first match in collection order wins. A
					// container itself is never returned, only searched.
					result = findInContainer(id, graphicsType, graphic as IGraphicContainer);
					if (result != null)
						return result;

					continue;
				}

				if (graphic.UniqueId == id)
					return graphic;
			}
			return null;
		}

		/// <summary>
		/// Вернуть объект по идентификатору
		/// </summary>
		/// <param name="componentId">Идентификатор</param>
		/// <returns>Возвращает объект <see cref="IGraphic"/>. В случае, если объект не существует - null</returns>
		[CanBeNull]
		public IGraphic Find(Guid componentId)
		{
			IdentifierConstraint.Component.CheckIdArgument(componentId, "componentId");
			return find(componentId, this);
		}

		/// <summary>
		/// Поиск графического объекта по идентификатору
		/// </summary>
		/// <param name="id">Идентификатор</param>
		/// <param name="graphicContainer">Контейнер для поиска</param>
		/// <returns></returns>
		private IGraphic find(Guid id, IGraphicContainer graphicContainer)
		{
			IGraphic result = null;
			IGraphic root = null;
			// An empty container yields null. As with the typed search, only non-container
			// elements can match the id.
			foreach (IGraphic graphic in graphicContainer.Graphicses)
			{
				if ((graphic is IGraphicContainer))
				{
					result = find(id, graphic as IGraphicContainer);

					if (result != null)
					{
						root = result;
						break;
					}
					continue;
				}

				if (graphic.UniqueId == id)
				{
					root = graphic;
					break;
				}
			}
			return root;
		}

		#region Fetch

		/// <summary>
		/// Загружает данные для объекта
		/// </summary>
		/// <param name="graphicsContainerBaseDto">Данные для загрузки объекта</param>
		protected void Child_Fetch(GraphicsContainerBaseDto graphicsContainerBaseDto)
		{
			if (graphicsContainerBaseDto == null)
				throw new ArgumentNullException("graphicsContainerBaseDto");

			using (BypassPropertyChecks)
			{
				// A DTO without a list leaves the current Graphicses as it is.
				if (graphicsContainerBaseDto.Graphicses != null)
					Graphicses = GraphicsCollection.FetchAsChild(graphicsContainerBaseDto.Graphicses);
			}

			// The base class loads after the children.
			base.Child_Fetch(graphicsContainerBaseDto);
		}

		#endregion

		#region Save

		/// <summary>
		/// Сохраняет данные
		/// </summary>
		/// <param name="graphicsContainerBaseDto">Объект для сохранения данных</param>
		public void Save(GraphicsContainerBaseDto graphicsContainerBaseDto)
		{
			if (graphicsContainerBaseDto == null)
				throw new ArgumentNullException("graphicsContainerBaseDto");

			if (Graphicses != null)
			{
				// The list is created only when the DTO has none, sized to the current count; an
				// existing list is handed on as is.
				if (graphicsContainerBaseDto.Graphicses == null)
					graphicsContainerBaseDto.Graphicses = new List<GraphicsBaseDto>(Graphicses.Count);
				Graphicses.Save(graphicsContainerBaseDto.Graphicses, UniqueId.ToString());
			}

			base.Save(graphicsContainerBaseDto);
		}

		#endregion

		/// <summary>
		/// Exposes the same collection through the model interface.
		/// </summary>
		IEnumerable<IGraphicModel> IGraphicContainerModel.Graphics
		{
			get { return Graphicses; }
		}
	}
}
