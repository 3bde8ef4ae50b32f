/*
 * Builds a PDF export options record from an ExportPDFModel. It packs the save target, save
 * method, progress and password choices into bit fields of _flag, and resolves register addresses
 * through RegisterAddressBuilder.GetMemAdr using the passed service objects. It also updates
 * shared BuildLog state across calls, and returns null when export is off for the model.
 */
using Converters3;
using VarConversion;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using System;
using VariableFactories;

namespace PdfExport
{
	internal static class PdfExportBuilder
	{
		/// <exception cref="T:System.InvalidOperationException"><paramref name="newModel" />.<see cref="P:FenviDor.Hmi.Models.Components.Parts.ExportPDF.ExportPDFModel.SaveTargetPDF" /> 的值不正确。- 或 -<paramref name="newModel" />.<see cref="P:FenviDor.Hmi.Models.Components.Parts.ExportPDF.ExportPDFModel.SaveMethodPDF" /> 的值不正确。</exception>
		public static Db2Csv BuildExportOptions(this object newModel, object exportLibService, object macroService, object getMemVal,
			object getWord, object getWordStr)
		{
			ExportPDFModel model = (ExportPDFModel)newModel;
			if (!model.IsExportPDF)
			{
				// PdfExportUsed acts as a latch: once any model enables export, a later model with
				// export off leaves PdfExportEnabled true.
				if (!BuildLog.PdfExportUsed)
				{
					BuildLog.PdfExportEnabled = false;
				}

				return null;
			}

			BuildLog.PdfExportEnabled = true;
			BuildLog.PdfExportUsed = true;
			Db2Csv result = new Db2Csv();
			// Bits 0-3 encode the target only for the default location. Local writes nothing
			// there, while a custom location is instead resolved into _target below.
			if (model.PDFExportLocationType == CSVExportLocationType.Default)
			{
				switch (model.SaveTargetPDF)
				{
					case CSVSaveTargetType.Local:
						break;
					case CSVSaveTargetType.Directory:
						BitHelper.SetBits(ref result._flag, 0, 4, 1);
						break;
					case CSVSaveTargetType.Disc:
						BitHelper.SetBits(ref result._flag, 0, 4, 2);
						break;
					case CSVSaveTargetType.Oss:
						BitHelper.SetBits(ref result._flag, 0, 4, 3);
						break;
					default:
						throw new InvalidOperationException("未知的SaveTarget类型:" + model.SaveTargetPDF);
				}
			}

			// Bits 4-5 are set to 1 for every enabled export.
			BitHelper.SetBits(ref result._flag, 4, 2, 1);
			// Bits 8-10 hold the save method. Any other value throws, which discards the partly
			// filled record.
			switch (model.SaveMethodPDF)
			{
				case HistoryDataSaveMethod.Overwrite:
					BitHelper.SetBits(ref result._flag, 8, 3, 0);
					break;
				case HistoryDataSaveMethod.Append:
					BitHelper.SetBits(ref result._flag, 8, 3, 1);
					break;
				default:
					throw new InvalidOperationException("未知的SaveMethod类型:" + model.SaveMethodPDF);
			}

			if (model.IsUseProgressRegPDF)
			{
				// Bit 12 marks that progress is written to the resolved _percent register.
				BitHelper.SetBits(ref result._flag, 12, 1, 1);
				result._percent = RegisterAddressBuilder.GetMemAdr(model.ExportProgressAddressPDF, exportLibService,
					macroService, getMemVal, getWord, getWordStr);
			}

			if (model.UsePasswordPDF)
			{
				// Bits 13 and 14 are both set when a password is used.
				BitHelper.SetBits(ref result._flag, 13, 1, 1);
				BitHelper.SetBits(ref result._flag, 14, 1, 1);
				// The length includes the appended terminator, so "abc" gives 4 and is stored as
				// "abc\0".
				result._pswdLen = Convert.ToUInt32(model.PasswordPDF.Length + 1 /*追加'\0'*/);
				result._pswdStr = model.PasswordPDF + "\0";
			}
			else
			{
				result._pswdLen = 0;
				result._pswdStr = string.Empty;
			}

			result._trig = RegisterAddressBuilder.GetMemAdr(model.TriggerRegisterAddressPDF, exportLibService, macroService,
				getMemVal, getWord, getWordStr);
			// _target is resolved only for a custom location and is null otherwise.
			result._target = (model.PDFExportLocationType == CSVExportLocationType.Custom)
				? RegisterAddressBuilder.GetMemAdr(model.RegisterLocationAddressPDF, exportLibService, macroService,
					getMemVal, getWord, getWordStr)
				: null;
			// The subdirectory comes either from a register or from the trimmed literal text
			// converted by ValueConverter2.ToVarFromText.
			result._subDir = (model.IsUseSubAddressDirectoryPDF
				? RegisterAddressBuilder.GetMemAdr(model.SubDirectoryAddressPDF, exportLibService, macroService,
					getMemVal, getWord, getWordStr)
				: ValueConverter2.ToVarFromText(model.SubDirectoryPDF.Trim(), false, false));
			// A file-name register is resolved only when Append and a custom file name are both
			// chosen; otherwise _csvName is null.
			result._csvName = (model.SaveMethodPDF == HistoryDataSaveMethod.Append && model.IsCustomFileNamePDF
				? RegisterAddressBuilder.GetMemAdr(model.CustomFileNameAddressPDF, exportLibService, macroService,
					getMemVal, getWord, getWordStr)
				: null);
			return result;
		}
	}
}
