namespace ArrowStyles {
	using System;
	using FenviDor.Components;
	using FenviDor.GraphicsDesigner.Presentation.Media;
	using FenviDor.Hmi.Models.Components;

	internal static class ArrowStyleHelper {
		public static uint GetModelArrowFlags(this object a) {
			if (!IsModelArrowUsed(a)) {
				return 0u;
			}
			ArrowStyleType s = GetModelArrowStyle(a);
			switch (s) {
				case ArrowStyleType.CommonLeft:
					return 1u;
				case ArrowStyleType.CommonRight:
					return 16u;
				case ArrowStyleType.CommonBoth:
					return 17u;
				case ArrowStyleType.SolidLeft:
					return 2u;
				case ArrowStyleType.SolidRight:
					return 32u;
				case ArrowStyleType.SolidBoth:
					return 34u;
			}
			throw new InvalidOperationException("未知的数据类型：" + s.ToString());
		}

		public static uint GetArrowFlags(this object a) {
			if (!IsArrowUsed(a)) {
				return 0u;
			}
			ArrowStyleType s = GetArrowStyle(a);
			switch (s) {
				case ArrowStyleType.CommonLeft:
					return 4194304u;
				case ArrowStyleType.CommonRight:
					return 33554432u;
				case ArrowStyleType.CommonBoth:
					return 4194304u | 33554432u;
				case ArrowStyleType.SolidLeft:
					return 8388608u;
				case ArrowStyleType.SolidRight:
					return 67108864u;
				case ArrowStyleType.SolidBoth:
					return 8388608u | 67108864u;
			}
			throw new InvalidOperationException("未知的数据类型：" + s.ToString());
		}

		internal static bool IsModelArrowUsed(object a) {
			return ((GraphicsArrowModel)a).UseArrow;
		}

		internal static ArrowStyleType GetModelArrowStyle(object a) {
			return ((GraphicsArrowModel)a).ArrowStyle;
		}

		internal static bool IsArrowUsed(object a) {
			return ((GraphicsArrow)a).UseArrow;
		}

		internal static ArrowStyleType GetArrowStyle(object a) {
			return ((GraphicsArrow)a).ArrowStyle;
		}
	}
}
