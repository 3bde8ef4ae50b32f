using System;
using System.Runtime.Serialization;
using FenviDor.Models.HMI;


namespace FenviDor.Components.Parts
{
    /// <summary>
    /// CSV出力情報
    /// </summary>
	[DataContract(Name = "ExportCSVInfo", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class ExportCSVInfoDto
	{
		
		/// <summary>
        /// CSV出力等を使用する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsExportCSV")]
		public bool IsExportCSV { get; set; }
		
		/// <summary>
        /// トリガーアドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TriggerRegisterAddress")]
		public AddressInfoDto TriggerRegisterAddress { get; set; }
		
		/// <summary>
        /// CSVの格納先のタイプ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CSVExportLocationType")]
		public CSVExportLocationTypeDto CSVExportLocationType { get; set; }
		
		/// <summary>
        /// 保存先
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SaveTarget")]
		public CSVSaveTargetTypeDto SaveTarget { get; set; }
		
		/// <summary>
        /// 格納先レジスタ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RegisterLocationAddress")]
		public AddressInfoDto RegisterLocationAddress { get; set; }
		
		/// <summary>
        /// CSVサブディレクトリ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubDirectory")]
		public string SubDirectory { get; set; }
		
		/// <summary>
        /// ファイル保存方式
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SaveMethod")]
		public HistoryDataSaveMethodDto SaveMethod { get; set; }
		
		/// <summary>
        /// ファイル名を指定する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsCustomFileName")]
		public bool IsCustomFileName { get; set; }
		
		/// <summary>
        /// ファイル名格納レジスタ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "CustomFileNameAddress")]
		public AddressInfoDto CustomFileNameAddress { get; set; }
		
		
		/// <summary>
        /// 進捗率を格納するレジスタを指定する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseProgressReg",Order=1)]
		public bool IsUseProgressReg { get; set; }
		
		/// <summary>
        /// 進捗率を格納するレジスタ
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ExportProgressAddress",Order=1)]
		public AddressInfoDto ExportProgressAddress { get; set; }
		
		/// <summary>
        /// バージョン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Version",Order=1)]
		public int Version { get; set; }
		
		/// <summary>
        /// CSVサブディレクトリ名格納アドレス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "SubDirectoryAddress",Order=1)]
		public AddressInfoDto SubDirectoryAddress { get; set; }
		
		
		/// <summary>
        /// CSVサブディレクトリ格納レジスタを指定する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "IsUseSubAddressDirectory",Order=1)]
		public bool IsUseSubAddressDirectory { get; set; }
		
		/// <summary>
        /// CSVのパスワードを指定する
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "UsePassword",Order=2)]
		public bool UsePassword { get; set; }
		
		/// <summary>
        /// CSVパスワード
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "Password",Order=2)]
		public string Password { get; set; }
		
	}
}
