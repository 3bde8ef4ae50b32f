using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera
{
	/// <summary>
	/// 滑动部件的位置表
	/// </summary>
	public class SlidingGeneraLocationTable
	{
		/// <summary>
		/// 最小值的位置帧
		/// </summary>
		public static IdentityLocationFrame MinValue = new IdentityLocationFrame("MinValue");

		/// <summary>
		/// 最大值的位置帧
		/// </summary>
		public static IdentityLocationFrame MaxValue = new IdentityLocationFrame("MaxValue");

		/// <summary>
		/// 读写地址的位置帧
		/// </summary>
		public static IdentityLocationFrame ReadAddress = new IdentityLocationFrame("ReadAddress");
	}
}
