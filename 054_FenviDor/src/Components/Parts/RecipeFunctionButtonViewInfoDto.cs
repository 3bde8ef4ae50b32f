using System;
using System.Runtime.Serialization;
using FenviDor.Components.Common.GuiImport;
using FenviDor.Components.Common.GuiExport;
using FenviDor.Font;


namespace FenviDor.Components.Parts
{
    /// <summary>
    /// レシピ機能ボタン編集情報
    /// </summary>
	[DataContract(Name = "RecipeFunctionButtonViewInfoDto", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class RecipeFunctionButtonViewInfoDto
	{
		/// <summary>
        /// 新規登録ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonAdd")]
		public bool ButtonAdd { get; set; }
		
		/// <summary>
        /// PLCから復帰ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonDownload")]
		public bool ButtonDownload { get; set; }
		
		/// <summary>
        /// 削除ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonDelete")]
		public bool ButtonDelete { get; set; }
		
		/// <summary>
        /// PLCへ転送ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonUpload")]
		public bool ButtonUpload { get; set; }
		
		/// <summary>
        /// 変更登録ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonModify")]
		public bool ButtonModify { get; set; }
		
		/// <summary>
        /// タイトル名
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "TitleName")]
		public bool TitleName { get; set; }
		
		/// <summary>
        /// 照会ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonQuery")]
		public bool ButtonQuery { get; set; }
		
		/// <summary>
        /// ステータス表示
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "StatusPrompt")]
		public bool StatusPrompt { get; set; }
		
		/// <summary>
        /// 保存ボタン
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonSave")]
		public bool ButtonSave { get; set; }
		
		/// <summary>
        /// インポート
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ImportRecipe")]
		public bool ImportRecipe { get; set; }
		
		/// <summary>
        /// インポートパス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ImportPath")]
		public GuiImportDto ImportPath { get; set; }
		
		/// <summary>
        /// レシピ機能ボタンコピー
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ButtonCopy")]
		public bool ButtonCopy { get; set; }
		
		/// <summary>
        /// エクスポート
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ExportRecipe")]
		public bool ExportRecipe { get; set; }
		
		/// <summary>
        /// エクスポートパス
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "ExportPath")]
		public GuiExportDto ExportPath { get; set; }
		
		/// <summary>
        /// レシピID
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "RecipeId")]
		public Nullable<Guid> RecipeId { get; set; }
		
		/// <summary>
        /// フォント情報
        /// </summary>
		[DataMember(EmitDefaultValue = false, Name = "FontData")]
		public NewFontWithPostionDto FontData { get; set; }
		
		
	}
}
