using System;

using Csla;

using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
	/// <summary>
	/// Позиционирование объектов в графическом редакторе(canvas)
	/// </summary>
	[Serializable]
	public class GraphicsPosition : GraphicsPositionBase<GraphicsPosition>
	{
		#region Ctor

		/// <summary>
		/// Главный конструктор
		/// </summary>
		private GraphicsPosition()
		{
			// Every instance is marked as a child, so it is created, loaded and saved through its
			// parent rather than on its own.
			MarkAsChild();
		}

		#endregion

		#region Factiry methods

		/// <summary>
		/// Создаёт новый дочерний объект
		/// </summary>
		public static GraphicsPosition CreateAsChild()
		{
			// CSLA runs Child_Create locally, with no data portal round trip.
			return DataPortal.CreateChild<GraphicsPosition>();
		}

		/// <summary>
		/// Создаёт объект на основе данных
		/// </summary>
		/// <param name="graphicsPositionDto">Данные, из которых создаётся графический объект</param>
		/// <returns></returns>
		public static GraphicsPosition FetchAsChild(GraphicsPositionDto graphicsPositionDto)
		{
			// CSLA picks the Child_Fetch whose parameter type matches the DTO, which is why the
			// private method is marked as used implicitly.
			return DataPortal.FetchChild<GraphicsPosition>(graphicsPositionDto);
		}

		#endregion

		#region Fetch

		/// <summary>
		/// Загружает данные для объекта
		/// </summary>
		/// <param name="graphicsPositionDto">Данные для загрузки объекта</param>
		[UsedImplicitly]
		private new void Child_Fetch(GraphicsPositionDto graphicsPositionDto)
		{
			// A null DTO throws before the base class sees it.
			if (graphicsPositionDto == null)
				throw new ArgumentNullException("graphicsPositionDto");

			using (BypassPropertyChecks)
			{
			}

			base.Child_Fetch(graphicsPositionDto);
		}

		#endregion

		#region Save

		/// <summary>
		/// Сохраняет данные
		/// </summary>
		/// <param name="graphicsPositionDto">Объект для сохранения данных</param>
		public void Save(GraphicsPositionDto graphicsPositionDto)
		{
			if (graphicsPositionDto == null)
				throw new ArgumentNullException("graphicsPositionDto");

			base.Save(graphicsPositionDto);
		}

		#endregion
	}
}
