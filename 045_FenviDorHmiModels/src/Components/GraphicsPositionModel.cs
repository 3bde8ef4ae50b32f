/*
 * Concrete position model. A static Load builds it from a GraphicsPositionDto, and Save writes it
 * back; both reject null and then defer to the base class copy code.
 */
using System;
using FenviDor.GraphicsDesign;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 表示图形位置数据模型。
	/// </summary>
	[Serializable]
	public class GraphicsPositionModel : GraphicsPositionBaseModel
	{
		/// <summary>
		/// 加载指定图元位置DTO的数据。
		/// </summary>
		/// <param name="graphicsPositionDto">图元位置DTO。</param>
		/// <returns>图形位置数据模型。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="graphicsPositionDto"/>为null。</exception>
		[NotNull]
		public static GraphicsPositionModel Load(GraphicsPositionDto graphicsPositionDto)
		{
			if (graphicsPositionDto == null)
				throw new ArgumentNullException("graphicsPositionDto");

			// Load is the way to build a filled instance; the private LoadCore below does the
			// copying.
			var model = new GraphicsPositionModel();
			model.LoadCore(graphicsPositionDto);
			return model;
		}

		/// <summary>
		/// Overload resolution prefers this derived-type method, so the explicit base call is what
		/// reaches the real copy code. A plain LoadCore call here would resolve back to this
		/// method.
		/// </summary>
		private void LoadCore(GraphicsPositionDto graphicsPositionDto)
		{
			base.LoadCore(graphicsPositionDto);
		}

		/// <summary>
		/// 保存数据到图形位置DTO。
		/// </summary>
		/// <param name="graphicsPositionDto">图元位置DTO。</param>
		/// <exception cref="ArgumentNullException"><paramref name="graphicsPositionDto"/>为null。</exception>
		public void Save(GraphicsPositionDto graphicsPositionDto)
		{
			if (graphicsPositionDto == null)
				throw new ArgumentNullException("graphicsPositionDto");

			// base is required for the same reason: an unqualified Save would pick this overload
			// again.
			base.Save(graphicsPositionDto);
		}
	}
}
