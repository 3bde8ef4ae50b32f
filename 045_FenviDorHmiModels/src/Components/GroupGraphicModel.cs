/*
 * Group graphic model that nests child graphics and adds a component number and a position model.
 * The graphic type is always GraphicTypes.Group. The static Load builds an instance from a
 * GroupGraphicsInfoDto: it fills the component number and position first, then the container layer
 * loads the children and identity fields. Save follows the same order and returns the DTO it was
 * given.
 */
using System;

using FenviDor.Hmi.Locating;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components
{
	/// <summary>
	/// 表示组图模型。
	/// </summary>
	[Serializable]
	public class GroupGraphicModel : GraphicContainerBaseModel, IGroupGraphicModel
	{
		/// <summary>
		/// 获取图元类型。
		/// </summary>
		/// <value>组图。</value>
		public override GraphicType GraphicType { get { return GraphicTypes.Group; } }

		#region  IGroupGraphicModel 的成员

		/// <summary>
		/// 获取或设置组件编号。
		/// </summary>
		/// <value>组件编号，὎默认值为<c>default(int)</c>。</value>
		public int ComponentId { get; set; }

		/// <summary>
		/// 获取或设置显示名称。
		/// </summary>
		/// <value>显示名称，὎默认值为<c>default(string)</c>。</value>
		/// <remarks>因为把GraphicsBaseModel类中的属性GraphicName移动到IGraphicModel接口中，且GraphicName不能为空，因此新添DisplayName属性，与GraphicName含意相同。</remarks>
		public string DisplayName { get; set; }

		/// <summary>
		/// 获取或设置带有组件编号的构件类名。
		/// </summary>
		/// <value>带有组件编号的构件类名。</value>
		public string ComponentNameWithId { get; set; }

		/// <summary>
		/// 获取或设置图形位置模型
		/// </summary>
		/// <value>图形位置模型</value>
		public GraphicsPositionModel GraphicsPosition { get; set; }

		/// <summary>
		/// 获取位置模型。
		/// </summary>
		/// <value>位置模型。</value>
		public override IGraphicPosition Position { get { return GraphicsPosition; } }

		#endregion

		/// <summary>
		/// 加载指定组图信息DTO的数据。
		/// </summary>
		/// <param name="groupGraphicsInfoDto">组图信息DTO。</param>
		/// <returns>组图模型。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="groupGraphicsInfoDto"/>为null。</exception>
		[NotNull]
		public static GroupGraphicModel Load(GroupGraphicsInfoDto groupGraphicsInfoDto)
		{
			if (groupGraphicsInfoDto == null)
				throw new ArgumentNullException("groupGraphicsInfoDto");

			var model = new GroupGraphicModel();
			// The instance is filled through the private LoadCore, which in turn chains into the
			// container and graphic base loads.
			model.LoadCore(groupGraphicsInfoDto);
			return model;
		}

		private void LoadCore(GroupGraphicsInfoDto groupGraphicsInfoDto)
		{
			// A position model is created only when the DTO carries one; otherwise
			// GraphicsPosition stays null, and Position returns null too.
			ComponentId = groupGraphicsInfoDto.ComponentId;
			if (groupGraphicsInfoDto.GraphicsPosition != null)
				GraphicsPosition = GraphicsPositionModel.Load(groupGraphicsInfoDto.GraphicsPosition);

			// Resolves to the container's LoadCore, which maps the children and then copies the
			// UniqueId, name, ZIndex and icon key.
			base.LoadCore(groupGraphicsInfoDto);
		}

		/// <summary>
		/// 保存数据到组图信息DTO。
		/// </summary>
		/// <param name="groupGraphicsInfoDto">组图信息DTO。</param>
		/// <returns>组图信息DTO。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="groupGraphicsInfoDto"/>为null。</exception>
		public GroupGraphicsInfoDto Save(GroupGraphicsInfoDto groupGraphicsInfoDto)
		{
			if (groupGraphicsInfoDto == null)
				throw new ArgumentNullException("groupGraphicsInfoDto");

			groupGraphicsInfoDto.ComponentId = ComponentId;
			// Position returns GraphicsPosition, so this checks whether a position model exists.
			// If the DTO has no position object yet, a new one is created; an existing one is
			// overwritten in place.
			if (Position != null)
			{
				if (groupGraphicsInfoDto.GraphicsPosition == null)
					groupGraphicsInfoDto.GraphicsPosition = new GraphicsPositionDto();
				GraphicsPosition.Save(groupGraphicsInfoDto.GraphicsPosition);
			}

			// Writes the child list and the shared identity fields through the container and
			// graphic base Save methods.
			base.Save(groupGraphicsInfoDto);

			// The same DTO instance is returned, so the caller can chain calls on it.
			return groupGraphicsInfoDto;
		}
	}
}
