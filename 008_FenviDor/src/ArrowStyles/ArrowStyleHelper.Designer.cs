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
				case (ArrowStyleType)0:
					return 1u;
				case (ArrowStyleType)1:
					return 16u;
				case (ArrowStyleType)2:
					return 17u;
				case (ArrowStyleType)3:
					return 2u;
				case (ArrowStyleType)4:
					return 32u;
				case (ArrowStyleType)5:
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
				case (ArrowStyleType)0:
					return 4194304u;
				case (ArrowStyleType)1:
					return 33554432u;
				case (ArrowStyleType)2:
					return 4194304u | 33554432u;
				case (ArrowStyleType)3:
					return 8388608u;
				case (ArrowStyleType)4:
					return 67108864u;
				case (ArrowStyleType)5:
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
