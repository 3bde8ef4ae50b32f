/*
 * Holds a table's drawing settings and converts them to and from a TableDrawingInfoDto. The
 * settings are colour strings, outline and split-line style, width and colour, row and column
 * split-line switches, parity colouring and printer settings. Load first upgrades older dto
 * versions in place, writing into the caller's dto, and then copies every value. Save writes
 * everything back, including the nested printer settings, and stamps Version 2. Reloading a saved
 * dto therefore skips both upgrade steps.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts
{
	[Serializable]
	public class TableDrawingModel
		: ModelBaseModel,
		ITableDrawingModel
	{
		#region [ITableDrawingModel メンバ]

		/// <summary>
		/// パリティ色    #RRGGBB or #AARRGGBB
		/// </summary>
		public string ParityColor { get; set; }

		/// <summary>
		/// パリティ色 使用設定
		/// </summary>
		public bool UseParityColor { get; set; }

		/// <summary>
		/// テーブル背景色    #RRGGBB or #AARRGGBB
		/// </summary>
		public string TableBackgroundColor { get; set; }

		/// <summary>
		/// タイトル背景色    #RRGGBB or #AARRGGBB
		/// </summary>
		public string TitleBackgroundColor { get; set; }

		/// <summary>
		/// 外枠線-形状
		/// </summary>
		public DashStyleType OutlineBorderDashStyle { get; set; }

		/// <summary>
		/// 外枠線-線幅
		/// </summary>
		public double OutlineBorderSize { get; set; }

		/// <summary>
		/// 外枠線-線色    #RRGGBB or #AARRGGBB
		/// </summary>
		public string OutlineBorderColor { get; set; }

		/// <summary>
		/// 分割線-形状
		/// </summary>
		public DashStyleType SplitlineDashStyle { get; set; }

		/// <summary>
		/// 分割線-線幅
		/// </summary>
		public double SplitlineSize { get; set; }

		/// <summary>
		/// 分割線-色
		/// </summary>
		public string SplitlineColor { get; set; }

		/// <summary>
		/// 行分割線使用
		/// </summary>
		public bool UseRowSplitLine { get; set; }

		/// <summary>
		/// 列分割線使用
		/// </summary>
		public bool UseColumnSplitLine { get; set; }

		/// <summary>
		/// 外枠線無効
		/// </summary>
		public bool DisableOutlineBorder { get; set; }

		/// <summary>
		/// プリンタ印刷設定
		/// </summary>
		public PrinttingSettingModel PrinttingSettingInfo { get; set; }
		/// <summary>
		/// Explicit interface member returning the same PrinttingSettingModel instance as the
		/// public property, typed as IPrinttingSettingModel.
		/// </summary>
		IPrinttingSettingModel ITableDrawingModel.PrinttingSettingInfo { get { return PrinttingSettingInfo; } } 

		#endregion [ITableDrawingModel メンバ]

		/// <summary>
		/// Throws ArgumentNullException for a null dto and always returns a new model.
		/// </summary>
		[NotNull]
		public static TableDrawingModel Load([NotNull] TableDrawingInfoDto tableDrawingInfoDto)
		{
			if (tableDrawingInfoDto == null) throw new ArgumentNullException("tableDrawingInfoDto");
			TableDrawingModel model = new TableDrawingModel();
			model.LoadCore(tableDrawingInfoDto);
			return model;
		}

		private void LoadCore(TableDrawingInfoDto tableDrawingInfoDto)
		{
			// For Version 0 data with no printer settings, it puts a default settings dto with a
			// bit trigger address into the caller's dto, so PrinttingSettingModel.Load below
			// receives a non-null argument.
			if (tableDrawingInfoDto.Version < 1 && tableDrawingInfoDto.PrinttingSettingInfo == null)
			{
				// バージョン0でプリンタ印刷設定がなかった場合があるため作成
				tableDrawingInfoDto.PrinttingSettingInfo =
					new PrinttingSettingInfoDto { TriggerAddress = AddressInfoDto.GetBitAddress() };
			}

			// Any dto below Version 2 has its DisableOutlineBorder forced to false, whatever was
			// stored. For example, a Version 1 dto holding true loads with the outline enabled.
			if (tableDrawingInfoDto.Version < 2)
			{
				tableDrawingInfoDto.DisableOutlineBorder = false;
			}

			TableBackgroundColor = tableDrawingInfoDto.TableBackgroundColor;
			TitleBackgroundColor = tableDrawingInfoDto.TitleBackgroundColor;
			// Dash styles are mapped from their dto enum form by FromDto; Save maps them back with
			// ToDto.
			OutlineBorderDashStyle = tableDrawingInfoDto.OutlineBorderDashStyle.FromDto();
			OutlineBorderSize = tableDrawingInfoDto.OutlineBorderSize;
			OutlineBorderColor = tableDrawingInfoDto.OutlineBorderColor;
			SplitlineDashStyle = tableDrawingInfoDto.SplitlineDashStyle.FromDto();
			SplitlineSize = tableDrawingInfoDto.SplitlineSize;
			SplitlineColor = tableDrawingInfoDto.SplitlineColor;
			UseRowSplitLine = tableDrawingInfoDto.UseRowSplitLine;
			UseColumnSplitLine = tableDrawingInfoDto.UseColumnSplitLine;
			PrinttingSettingInfo = PrinttingSettingModel.Load(tableDrawingInfoDto.PrinttingSettingInfo);
			DisableOutlineBorder = tableDrawingInfoDto.DisableOutlineBorder;
			ParityColor = tableDrawingInfoDto.ParityColor;
			UseParityColor = tableDrawingInfoDto.UseParityColor;
		}

		/// <summary>
		/// Throws ArgumentNullException for a null dto and overwrites its values in place.
		/// </summary>
		public void Save([NotNull] TableDrawingInfoDto tableDrawingInfoDto)
		{
			if (tableDrawingInfoDto == null) throw new ArgumentNullException("tableDrawingInfoDto");

			tableDrawingInfoDto.TableBackgroundColor = TableBackgroundColor;
			tableDrawingInfoDto.TitleBackgroundColor = TitleBackgroundColor;
			tableDrawingInfoDto.OutlineBorderDashStyle = OutlineBorderDashStyle.ToDto();
			tableDrawingInfoDto.OutlineBorderSize = OutlineBorderSize;
			tableDrawingInfoDto.OutlineBorderColor = OutlineBorderColor;
			tableDrawingInfoDto.SplitlineDashStyle = SplitlineDashStyle.ToDto();
			tableDrawingInfoDto.SplitlineSize = SplitlineSize;
			tableDrawingInfoDto.SplitlineColor = SplitlineColor;
			tableDrawingInfoDto.UseRowSplitLine = UseRowSplitLine;
			tableDrawingInfoDto.UseColumnSplitLine = UseColumnSplitLine;
			// Unlike the dto, the model's PrinttingSettingInfo is not null-checked here, so Save
			// requires it to be set, as it is after Load.
			if (tableDrawingInfoDto.PrinttingSettingInfo == null)
				tableDrawingInfoDto.PrinttingSettingInfo = new PrinttingSettingInfoDto();
			PrinttingSettingInfo.Save(tableDrawingInfoDto.PrinttingSettingInfo);
			tableDrawingInfoDto.DisableOutlineBorder = DisableOutlineBorder;
			// Stamping Version 2 marks the dto as already upgraded. A Version 0 dto goes through
			// Load (printer settings created, outline flag cleared) and then Save, and leaves at
			// Version 2.
			tableDrawingInfoDto.Version = 2;
			tableDrawingInfoDto.ParityColor = ParityColor;
			tableDrawingInfoDto.UseParityColor = UseParityColor;
		}
	}
}
