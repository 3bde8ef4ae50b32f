using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Common.Sound
{
	/// <summary>
	/// 声音设定
	/// </summary>
	[DataContract(
			Name = "SoundSettings",
			Namespace = "http://schemas.hmi-studio.example/fs/model/1")]
	public class SoundSettingsDto
	{
		/// <summary>
		/// 蜂鸣器
		/// </summary>
		[DataMember(Name = "UseBuzzer", EmitDefaultValue = false)]
		public bool UseBuzzer { get; set; }
		/// <summary>
		/// 是否使用时间
		/// </summary>
		[DataMember(Name = "UseTimeOut", EmitDefaultValue = false)]
		public bool UseTimeOut { get; set; }
		/// <summary>
		/// 超时秒
		/// </summary>
		[DataMember(Name = "TimeOutSeconds", EmitDefaultValue = false)]
		public int TimeOutSeconds { get; set; }
		/// <summary>
		/// 发声
		/// </summary>
		[DataMember(Name = "UseSound", EmitDefaultValue = false)]
		public bool UseSound { get; set; }
		/// <summary>
		/// HMI中指定的音频
		/// </summary>
		[DataMember(Name = "Audio", EmitDefaultValue = false)]
		public Guid Audio { get; set; }
		/// <summary>
		/// 循环播放
		/// </summary>
		[DataMember(Name = "IsLoopPlay", EmitDefaultValue = false)]
		public bool IsLoopPlay { get; set; }
	}
}
