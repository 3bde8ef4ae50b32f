/*
 * Describes, as a serializable data contract, which character encoding text uses through five
 * independent boolean flags. Each flag is written only when true, because EmitDefaultValue is
 * false. The static Default factory supplies a starting configuration that selects ASCII only.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Encoding
{
	/// <summary>
	/// 字符编码设置项目
	/// </summary>
	[DataContract(
			Name = "EncodingDto",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class EncodingDto
	{
		/// <summary>
		/// Ascii(1bayte/字)
		/// </summary>
		[DataMember(Name = "IsOnlyAscii", EmitDefaultValue = false)]
		public bool IsOnlyAscii { get; set; }
		/// <summary>
		/// Unicode UTF-16(2bayte/字)
		/// </summary>
		[DataMember(Name = "IsUnicode", EmitDefaultValue = false)]
		public bool IsUnicode { get; set; }
		/// <summary>
		/// Unicode UTF-8(最大255bayte/字)
		/// </summary>
		[DataMember(Name = "IsUTF8", EmitDefaultValue = false)]
		public bool IsUTF8 { get; set; }
		/// <summary>
		/// 中国标准(GB2312)
		/// </summary>
		[DataMember(Name = "IsGbExchangedHighAndLowBit", EmitDefaultValue = false)]
		public bool IsGbExchangedHighAndLowBit { get; set; }
		/// <summary>
		/// 交换高低(HMI中需要交换高低字节时)
		/// </summary>
		[DataMember(Name = "IsExchangedHighAndLowBit", EmitDefaultValue = false)]
		public bool IsExchangedHighAndLowBit { get; set; }

		
		/// <summary>
		/// 默认文字编码配置
		/// </summary>
		/// <returns></returns>
		public static EncodingDto Default()
		{
			EncodingDto data = new EncodingDto ();
			// Every other flag keeps its false default from construction, so serializing this
			// instance writes IsOnlyAscii as its only member.
			data.IsOnlyAscii = true;
			return data;
		}
		
	}
}
