/*
 * Wraps a sliding part's scale properties in a single ScalePropertyModel and copies it to and from
 * a SlidingScaleInfoDto. Load builds a fresh model and fills it through LoadCore, and Save writes
 * into a DTO the caller passes.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart
{
	[Serializable]
	public class SlidingScaleModel : ModelBaseModel
	{
		/// <summary>
		/// 刻度属性
		/// </summary>
		public ScalePropertyModel ScalePropertyInfo { get; set; }

		/// <summary>
		/// 加载滑动刻度属性数据信息
		/// </summary>
		/// <param name="slidingScaleInfoDto">滑动刻度属性设置数据信息</param>
		/// <returns>滑动刻度属性模型</returns>
		[NotNull]
		public static SlidingScaleModel Load(SlidingScaleInfoDto slidingScaleInfoDto)
		{
			// Null is rejected because LoadCore reads the DTO without checking it.
			if (slidingScaleInfoDto == null)
			{
				throw new ArgumentNullException("slidingScaleInfoDto");
			}

			var result = new SlidingScaleModel();
			result.LoadCore(slidingScaleInfoDto);
			return result;
		}

		private void LoadCore(SlidingScaleInfoDto slidingScaleInfoDto)
		{
			// A DTO without scale properties leaves ScalePropertyInfo null.
			if (slidingScaleInfoDto.ScalePropertyInfo != null)
			{
				ScalePropertyInfo = ScalePropertyModel.Load(slidingScaleInfoDto.ScalePropertyInfo);
			}
		}

		/// <summary>
		/// 保存滑动刻度属性数据信息
		/// </summary>
		/// <param name="slidingScaleInfoDto">滑动刻度属性设置数据信息</param>
		public void Save(SlidingScaleInfoDto slidingScaleInfoDto)
		{
			if (slidingScaleInfoDto == null)
			{
				throw new ArgumentNullException("slidingScaleInfoDto");
			}
			// With no scale properties, Save changes nothing; otherwise a missing DTO child is
			// created first and then saved into in place.
			if (ScalePropertyInfo != null)
			{
				if (slidingScaleInfoDto.ScalePropertyInfo == null)
				{
					slidingScaleInfoDto.ScalePropertyInfo = new ScalePropertyInfoDto();
				}
				ScalePropertyInfo.Save(slidingScaleInfoDto.ScalePropertyInfo);
			}
		}
	}
}
