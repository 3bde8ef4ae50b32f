/*
 * Abstract base for graphic element models, holding the identity, name, stacking order and icon
 * key that it copies to and from a GraphicsBaseDto. Derived types supply the graphic type and the
 * position model, and chain down to LoadCore and Save from their own load and save code. CanLocate
 * answers false unless a subclass overrides it.
 */
using System;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 表示图像元素数据模型基类。
	/// </summary>
	[Serializable]
	public abstract class GraphicBaseModel : ModelBaseModel, IGraphicModel
	{
		/// <summary>
		/// 获取图元类型。
		/// </summary>
		/// <value>图元类型。</value>
		public abstract GraphicType GraphicType { get; }

		#region 从 IGraphicModel 继承的成员

		/// <summary>
		/// 获取或设置图形唯一标识。
		/// </summary>
		/// <value>图形唯一标识，὎默认值为<c>default(Guid)</c>。</value>
		public Guid UniqueId { get; set; }

		/// <summary>
		/// 获取或设置图形名称。
		/// </summary>
		/// <value>图形名称，὎默认值为<c>null</c>。</value>
		public string GraphicName { get; set; }

		/// <summary>
		/// 获取或设置在页面中的图形的排列顺序。
		/// </summary>
		/// <value>图形的排列顺序，὎默认值为<c>default(int)</c>。</value>
		public int ZIndex { get; set; }

		/// <summary>
		/// 获取或设置图标键。
		/// </summary>
		/// <value>图标键，὎默认值为<c>null</c>。</value>
		public string IconKey { get; set; }

		#endregion

		#region 从 IGraphicCommonModel 继承的成员

		/// <summary>
		/// 获取位置模型。
		/// </summary>
		/// <value>位置模型。</value>
		public abstract IGraphicPosition Position { get; }

		#endregion

		/// <summary>
		/// Copies the four shared fields from the DTO; the DTO's GraphicsName feeds GraphicName.
		/// There is no null check here, so callers check first, as the container and group load
		/// paths shown do before reaching this method.
		/// </summary>
		protected void LoadCore([NotNull] GraphicsBaseDto graphicsBaseDto)
		{
			UniqueId = graphicsBaseDto.UniqueId;
			GraphicName = graphicsBaseDto.GraphicsName;
			ZIndex = graphicsBaseDto.ZIndex;
			IconKey = graphicsBaseDto.IconKey;
		}

		/// <summary>
		/// Overwrites the same four fields in the given DTO with this model's values; a null DTO
		/// raises ArgumentNullException.
		/// </summary>
		protected void Save([NotNull] GraphicsBaseDto graphicsBaseDto)
		{
			if (graphicsBaseDto == null)
				throw new ArgumentNullException("graphicsBaseDto");

			graphicsBaseDto.UniqueId = UniqueId;
			graphicsBaseDto.GraphicsName = GraphicName;
			graphicsBaseDto.ZIndex = ZIndex;
			graphicsBaseDto.IconKey = IconKey;
		}

		/// <summary>
		/// 检查“元素，设备及变量定位”命令是否可执行。
		/// </summary>
		/// <param name="locatingContext">定位上下文。</param>
		/// <returns>可执行则为<c>true</c>，否则为<c>false</c>。</returns>
		public virtual bool CanLocate([NotNull] LocatingContext locatingContext)
		{
			// Base answer is "cannot locate"; a subclass must override this for the locating
			// command to become available on its graphics.
			return false;
		}
	}
}
