/*
 * Converts the picture-origin enum members None, File and GraphicsLibrary to the model DTO enum
 * and back, matching member by name. Any other value, such as an integer cast to the enum, throws
 * InvalidCastException whose message holds the type name and value. ToDto and FromDto are
 * therefore inverses for the three listed members.
 */
using System;

namespace FenviDor.Hmi.Components.Graphicses.StaticPicture
{
	/// <summary>
	/// 表示静态图片的类型的转换方法
	/// </summary>
	public static class PictureOriginTypeExtension
	{
		#region 方法

		/// <summary>
		/// 从静态图片类型转换成<see cref="FenviDor.Models.HMI.PictureOriginTypeDto"/>
		/// </summary>
		/// <param name="pictureOriginType"></param>
		/// <returns></returns>
		public static FenviDor.Models.HMI.PictureOriginTypeDto ToDto (this PictureOriginType pictureOriginType)
		{
			switch (pictureOriginType) {
				// None has its own case rather than falling to default, so an unset origin still
				// converts.
				case PictureOriginType.None:
					return FenviDor.Models.HMI.PictureOriginTypeDto.None;

				case PictureOriginType.File:
					return FenviDor.Models.HMI.PictureOriginTypeDto.File;

				case PictureOriginType.GraphicsLibrary:
					return FenviDor.Models.HMI.PictureOriginTypeDto.GraphicsLibrary;

				default:
					throw new InvalidCastException ("unknown type:" + pictureOriginType.GetType () + "." + pictureOriginType.ToString ());
			}
		}

		/// <summary>
		/// 从<see cref="FenviDor.Models.HMI.PictureOriginTypeDto"/>转换成静态图片类型
		/// </summary>
		/// <param name="pictureOriginTypeDto"></param>
		/// <returns></returns>
		public static PictureOriginType FromDto (this FenviDor.Models.HMI.PictureOriginTypeDto pictureOriginTypeDto)
		{
			// This switch lists the same three members in reverse; a new member in either enum
			// needs a case in both methods, or conversion will throw.
			switch (pictureOriginTypeDto) {
				case FenviDor.Models.HMI.PictureOriginTypeDto.None:
					return PictureOriginType.None;

				case FenviDor.Models.HMI.PictureOriginTypeDto.File:
					return PictureOriginType.File;

				case FenviDor.Models.HMI.PictureOriginTypeDto.GraphicsLibrary:
					return PictureOriginType.GraphicsLibrary;

				default:
					// An undefined value prints as its number, so 7 gives a message ending in
					// "PictureOriginTypeDto.7".
					throw new InvalidCastException ("unknown type:" + pictureOriginTypeDto.GetType () + "." + pictureOriginTypeDto.ToString ());
			}
		}
		#endregion
	}
}
