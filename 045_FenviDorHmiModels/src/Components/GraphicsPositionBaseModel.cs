/*
 * Holds the placement state of a graphic element: X/Y coordinates, width and height with their min
 * and max bounds, and a lock flag. LoadCore copies all nine values from a GraphicsPositionBaseDto,
 * and Save writes them back. Values are copied as they are, so width and height are not checked
 * against their bounds in either direction.
 */
using System;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 提供图元的位置和状态的基本信息。
	/// </summary>
	[Serializable]
	public abstract class GraphicsPositionBaseModel : ModelBaseModel, IGraphicPosition
	{
		/// <summary>
		/// 获取或设置位置坐标的X轴数值。
		/// </summary>
		/// <value>位置坐标的X轴数值，὎默认值为<c>default(double)</c>。</value>
		public double X { get; set; }

		/// <summary>
		/// 获取或设置位置坐标的Y轴数值。
		/// </summary>
		/// <value>位置坐标的Y轴数值，὎默认值为<c>default(double)</c>。</value>
		public double Y { get; set; }

		/// <summary>
		/// 获取或设置图元的宽度。
		/// </summary>
		/// <value>图元的宽度，὎默认值为<c>default(double)</c>。</value>
		public double Width { get; set; }

		/// <summary>
		/// 获取或设置图元的最小宽度。
		/// </summary>
		/// <value>图元的最小宽度，὎默认值为<c>default(double)</c>。</value>
		public double MinWidth { get; set; }

		/// <summary>
		/// 获取或设置图元的最大宽度。
		/// </summary>
		/// <value>图元的最大宽度，὎默认值为<c>default(double)</c>。</value>
		public double MaxWidth { get; set; }

		/// <summary>
		/// 获取或设置图元的高度。
		/// </summary>
		/// <value>图元的高度，὎默认值为<c>default(double)</c>。</value>
		public double Height { get; set; }

		/// <summary>
		/// 获取或设置图元的最小高度。
		/// </summary>
		/// <value>图元的最小高度，὎默认值为<c>default(double)</c>。</value>
		public double MinHeight { get; set; }

		/// <summary>
		/// 获取或设置图元的最大高度。
		/// </summary>
		/// <value>图元的最大高度，὎默认值为<c>default(double)</c>。</value>
		public double MaxHeight { get; set; }

		/// <summary>
		/// 获取或设置锁定图元编辑状态。
		/// </summary>
		/// <value>true锁定图元编辑状态，否则解除图元编辑状态的锁定，὎默认值为<c>default(bool)</c>。</value>
		public bool IsLocked { get; set; }

		/// <summary>
		/// Protected and without a null check. GraphicsPositionModel.Load rejects null before it
		/// reaches this method.
		/// </summary>
		protected void LoadCore(GraphicsPositionBaseDto graphicsPositionBaseDto)
		{
			X = graphicsPositionBaseDto.X;
			Y = graphicsPositionBaseDto.Y;
			Width = graphicsPositionBaseDto.Width;
			Height = graphicsPositionBaseDto.Height;
			MinWidth = graphicsPositionBaseDto.MinWidth;
			MinHeight = graphicsPositionBaseDto.MinHeight;
			MaxWidth = graphicsPositionBaseDto.MaxWidth;
			MaxHeight = graphicsPositionBaseDto.MaxHeight;
			IsLocked = graphicsPositionBaseDto.IsLocked;
		}

		/// <summary>
		/// Public, unlike LoadCore, and it rejects a null DTO. It overwrites all nine position
		/// fields in the DTO with this model's values.
		/// </summary>
		public void Save(GraphicsPositionBaseDto graphicsPositionBaseDto)
		{
			if (graphicsPositionBaseDto == null)
				throw new ArgumentNullException("graphicsPositionBaseDto");

			graphicsPositionBaseDto.X = X;
			graphicsPositionBaseDto.Y = Y;
			graphicsPositionBaseDto.Width = Width;
			graphicsPositionBaseDto.Height = Height;
			graphicsPositionBaseDto.MinWidth = MinWidth;
			graphicsPositionBaseDto.MinHeight = MinHeight;
			graphicsPositionBaseDto.MaxWidth = MaxWidth;
			graphicsPositionBaseDto.MaxHeight = MaxHeight;
			graphicsPositionBaseDto.IsLocked = IsLocked;
		}
	}
}
