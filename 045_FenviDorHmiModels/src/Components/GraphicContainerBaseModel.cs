/*
 * Adds a list of child graphics to a graphic model, plus recursive search and visiting over nested
 * containers. Children are mapped to and from DTOs through an IGraphicModelMapper resolved from
 * IoC. The children are converted first, and then the base LoadCore or Save handles the
 * container's own identity fields. Find and Foreach descend into any child that is itself a
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.GraphicsDesign;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 表示图形容器模型基类。
	/// </summary>
	[Serializable]
	public abstract class GraphicContainerBaseModel : GraphicBaseModel, IGraphicContainerModel
	{
		/// <summary>
		/// 获取或设置图形集合。
		/// </summary>
		/// <value>图形集合，὎默认值为<c>null</c>。</value>
		public List<GraphicBaseModel> Graphics { get; set; }

		#region 从 IGraphicContainerModel 继承的成员

		/// <summary>
		/// Exposes the same list through the interface; if Graphics is null, this returns null too.
		/// </summary>
		IEnumerable<IGraphicModel> IGraphicContainerModel.Graphics
		{ get { return Graphics; } }

		#endregion

		protected void LoadCore([NotNull] GraphicsContainerBaseDto graphicsContainerBaseDto)
		{
			if (graphicsContainerBaseDto == null)
				throw new ArgumentNullException("graphicsContainerBaseDto");

			// When the DTO has no child list, Graphics is left untouched, which is null on a fresh
			// instance. The mapper is resolved once per load, when the MapToModel method group
			// becomes a delegate, and is then reused for every child.
			if (graphicsContainerBaseDto.Graphicses != null)
				Graphics = graphicsContainerBaseDto.Graphicses.Select(IoC.Resolve<IGraphicModelMapper>().MapToModel).ToList();

			base.LoadCore(graphicsContainerBaseDto);
		}

		protected void Save(GraphicsContainerBaseDto graphicsContainerBaseDto)
		{
			if (graphicsContainerBaseDto == null)
				throw new ArgumentNullException("graphicsContainerBaseDto");

			// When Graphics is null, the DTO's Graphicses keeps whatever it already held.
			// Otherwise it is replaced by a new list mapped with one resolved mapper.
			if (Graphics != null)
				graphicsContainerBaseDto.Graphicses = Graphics.Select(IoC.Resolve<IGraphicModelMapper>().MapToDto).ToList();

			base.Save(graphicsContainerBaseDto);
		}

		/// <summary>
		/// 通过唯一标识查找图形（包含嵌套查找）。
		/// </summary>
		/// <param name="graphicId">图形标识。</param>
		/// <returns>查找到的图形模型，὎默认值为<c>default</c>。</returns>
		/// <exception cref="EmptyIdentifierException"><paramref name="graphicId"/>为<see cref="Guid.Empty"/>。</exception>
		[CanBeNull]
		public GraphicBaseModel Find(Guid graphicId)
		{
			// The identifier is validated before the recursive walk starts, so an empty id never
			// reaches FindGraphics.
			IdentifierConstraint.Component.CheckIdArgument(graphicId, "graphicId");

			return FindGraphics(graphicId, this);
		}

		/// <summary>
		/// Depth-first search in list order. A child that is a container is only searched inside
		/// and is never compared against its own UniqueId; the loop continues past it. Example: for
		/// [A, G{B, C}] and C's id, A is compared, then G is searched (B, then C), and C is
		/// returned. With no match at any level, null is returned.
		/// </summary>
		private static GraphicBaseModel FindGraphics(Guid id, GraphicContainerBaseModel container)
		{
			foreach (GraphicBaseModel graphic in container.Graphics)
			{
				var graphicContainer = graphic as GraphicContainerBaseModel;
				if (graphicContainer != null)
				{
					GraphicBaseModel result = FindGraphics(id, graphicContainer);
					if (result != null)
						return result;
					else
						continue;
				}

				if (graphic.UniqueId == id)
					return graphic;
			}

			return default(GraphicBaseModel);
		}

		/// <summary>
		/// 替代<see cref="IEnumerable{T}"/>的Foreach方法。该方法包含了嵌套的图形容器。
		/// </summary>
		/// <param name="action">针对所选图形的操作委托。</param>
		/// <exception cref="ArgumentNullException"><paramref name="action"/>为null。</exception>
		public void Foreach([NotNull] Action<GraphicBaseModel> action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			ForeachCore(Graphics, action);
		}

		/// <summary>
		/// Post-order walk, where a container's children are visited before the container itself.
		/// Example: for [A, G{B}] the action runs on A, then B, then G.
		/// </summary>
		private static void ForeachCore(IEnumerable<GraphicBaseModel> graphics, Action<GraphicBaseModel> action)
		{
			foreach (GraphicBaseModel graphic in graphics)
			{
				var graphicContainer = graphic as GraphicContainerBaseModel;
				if (graphicContainer != null)
					ForeachCore(graphicContainer.Graphics, action);

				action(graphic);
			}
		}
	}
}
