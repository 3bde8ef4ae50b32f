using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;

namespace FenviDor.GraphicsDesign
{
	/// <summary>
	/// Перетаскивание
	/// </summary>
	public class DragDropMoveData
	{
		/// <summary>
		/// Данные о перетаскиваемых объектах
		/// </summary>
		public IEnumerable<DesignItem> Data { get; private set; }
		/// <summary>
		/// Точка с которой началось перетаскивание
		/// </summary>
		public Point MousePoint { get; private set; }
		/// <summary>
		/// Установка призрака
		/// </summary>
		public bool UseGhostMove { get; private set; }
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="data"></param>
		/// <param name="mousePoint"></param>
		/// <param name="useGhostMove"></param>
		public DragDropMoveData(IEnumerable<DesignItem> data, Point mousePoint, bool useGhostMove = false)
		{
			// All values are fixed here, and the sequence is kept as passed, not copied.
			MousePoint = mousePoint;
			Data = data;
			UseGhostMove = useGhostMove;
		}
	}

}
