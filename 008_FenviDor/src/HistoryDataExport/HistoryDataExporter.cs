/*
 * Keeps the history-data settings of each window in one shared cache entry, "HistoryDataDic",
 * which maps a window Guid to a list of HistoryDataXmlModel. ApplyHistoryData builds a model
 * through GetHistoryDataXmlModel from the designer's HistoryDataModel and the compiled TCmpDatLst
 * structure, and it replaces any model of that window with the same UniqueId. SetHistoryData
 * replaces the whole dictionary, and RemoveHistory drops one window's list. Export flattens every
 * list into DTOs and writes them to one XML file, and ClearAll hands the dictionary to
 * WindowMetadataManager. GetXmlVar turns compiled Var references into register parameters, looked
 * up through the register table service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.Models.Components.Parts.ExportCSV;
using FenviDor.Hmi.Models.Components.Parts.ExportPDF;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Utility;
using FenviDor.Cache;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using BuildContexts;
using WindowMetadata;

namespace HistoryDataExport
{	
	/// <summary>
	/// Holds no fields; all of its state lives in the CacheManager entry, so every method reads and
	/// writes that entry under the same key and generic type.
	/// </summary>
	internal class HistoryDataExporter : IHistoryDataService
	{
		/// <summary>
		/// Puts the given dictionary into the cache under the shared key, so later Apply, Remove,
		/// Export and ClearAll calls work on whatever this entry holds.
		/// </summary>
		public void SetHistoryData(Dictionary<Guid, List<HistoryDataXmlModel>> historyDataDic)
		{
			FenviDor.Cache.CacheManager.Instance.AddCache("HistoryDataDic", new FenviDor.Cache.CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>>(historyDataDic, false));
		}

		public void RemoveHistory(Guid windowId)
		{
			Dictionary<Guid, List<HistoryDataXmlModel>> dic;
			// When the entry is missing or holds a value of another type, dic becomes null and the
			// call does nothing.
			if (FenviDor.Cache.CacheManager.Instance.GetCache("HistoryDataDic") is FenviDor.Cache.CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>> cacheObj)
			{
				dic = cacheObj.GetCacheObject();
			}
			else
			{
				dic = null;
			}

			if (dic != null)
			{
				if (dic.ContainsKey(windowId))
				{
					dic.Remove(windowId);
				}
			}
		}

		/// <summary>
		/// Stores the model for one history part under the current window; calling it again for the
		/// same part replaces the earlier model instead of adding a duplicate.
		/// </summary>
		public void ApplyHistoryData(IBuildContext currentWindow, HistoryDataModel historyDataModel, TCmpDatLst xmlStruct)
		{
			Guid windowId = currentWindow.CurrentWindow;
			Dictionary<Guid, List<HistoryDataXmlModel>> dic;
			if (FenviDor.Cache.CacheManager.Instance.GetCache("HistoryDataDic") is FenviDor.Cache.CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>> cacheObj)
			{
				dic = cacheObj.GetCacheObject();
			}
			else
			{
				dic = null;
			}

			// With no usable cache entry yet, a new dictionary holding only this window's single
			// model is cached and the method returns.
			if (dic == null)
			{
				FenviDor.Cache.CacheManager.Instance.AddCache("HistoryDataDic",
					new FenviDor.Cache.CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>>(new Dictionary<Guid, List<HistoryDataXmlModel>>
				{
					{ windowId, new List<HistoryDataXmlModel>{ GetHistoryDataXmlModel(currentWindow, historyDataModel, xmlStruct) } }
				}, false));
				return;
			}

			if (!dic.ContainsKey(windowId))
			{
				dic.Add(windowId, new List<HistoryDataXmlModel> { GetHistoryDataXmlModel(currentWindow, historyDataModel, xmlStruct) });
				return;
			}

			// A window key that maps to a null list gets a fresh one-item list rather than being
			// appended to.
			if (dic[windowId] == null)
			{
				dic[windowId] = new List<HistoryDataXmlModel> { GetHistoryDataXmlModel(currentWindow, historyDataModel, xmlStruct) };
				return;
			}

			// Only the first model with a matching UniqueId is found and removed.
			var hisData = dic[windowId].FirstOrDefault(item => item.UniqueId == historyDataModel.UniqueId);

			if (hisData != null)
			{
				dic[windowId].Remove(hisData);
			}

			// The rebuilt model goes to the end of the list, so reapplying part U in a window
			// holding [U, V] leaves [V, U].
			dic[windowId].Add(GetHistoryDataXmlModel(currentWindow, historyDataModel, xmlStruct));
		}
		
		/// <summary>
		/// Passes the cached dictionary to SaveHistoryDataMetadata, or an empty dictionary when
		/// there is no entry or its value is null; the cache entry itself is not removed here.
		/// </summary>
		public void ClearAll()
		{
			if (FenviDor.Cache.CacheManager.Instance.GetCache("HistoryDataDic") is FenviDor.Cache.CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>> cacheObj)
			{
				WindowMetadataManager.GetInstance().SaveHistoryDataMetadata(cacheObj?.GetCacheObject() ?? new Dictionary<Guid, List<HistoryDataXmlModel>>());
			}
			else
			{
				WindowMetadataManager.GetInstance().SaveHistoryDataMetadata(new Dictionary<Guid, List<HistoryDataXmlModel>>());
			}
		}

		/// <summary>
		/// Writes nothing, and leaves any existing file alone, when the cache entry is missing,
		/// null or empty.
		/// </summary>
		public void Export(string xmlFilePath)
		{
			if (FenviDor.Cache.CacheManager.Instance.GetCache("HistoryDataDic") is FenviDor.Cache.CacheObject<Dictionary<Guid, List<HistoryDataXmlModel>>> cacheObj)
			{
				var dic = cacheObj.GetCacheObject();

				if (dic != null && dic.Count > 0)
				{
					var xmlList = new List<HistoryDataXmlDto>();
					
					// Windows whose list is null are skipped; order follows the dictionary's key
					// enumeration, then each list's order.
					foreach (Guid windowId in dic.Keys)
					{
						if (dic[windowId] != null)
						{
							foreach (HistoryDataXmlModel model in dic[windowId])
							{
								xmlList.Add(model.Save(new HistoryDataXmlDto()));
							}
						}
					}
					
					// The whole flattened list is written in one call to the given path.
					DataContractSerializerHelper.SaveDto(xmlList, xmlFilePath);
				}
			}
		}

		/// <summary>
		/// Returns null when either input is null; otherwise it copies the designer settings and
		/// resolves each register reference from the matching slot of xmlStruct through GetXmlVar.
		/// </summary>
		HistoryDataXmlModel GetHistoryDataXmlModel(IBuildContext currentWindow, HistoryDataModel historyDataModel, TCmpDatLst xmlStruct)
		{
			if (historyDataModel == null || xmlStruct == null)
			{
				return null;
			}

			var xmlModel = new HistoryDataXmlModel();

			//GraphicBase
			xmlModel.UniqueId = historyDataModel.UniqueId;
			xmlModel.GraphicsName = historyDataModel.GraphicName;

			//Component
			xmlModel.ComponentId = historyDataModel.ComponentId;

			//Data Sample
			xmlModel.DataSourceId = xmlStruct._id;
			// DataSourceId above comes from the compiled structure, while the display name is
			// looked up by the designer's data source id; without a match the name stays unset.
			DataSampleModel dataSampleModel = currentWindow.Services.DataSampleService().GetDataSampleById(historyDataModel.HistoryDataNormalInfo.DataSourceId);
			if (dataSampleModel != null)
			{
				xmlModel.DataSourceName = dataSampleModel.PropertyInfo.Description;
			}

			//Window
			xmlModel.WindowId = currentWindow.CurrentWindow;
			HmiWindowModel window = currentWindow.Services.WindowManager().GetWindow(currentWindow.CurrentWindow);
			if (window != null)
			{
				// The window number is the build id cast to int, set only when the window manager
				// finds the window.
				xmlModel.WindowNo = (int)currentWindow.Services.WindowManager().GetWindowBuildId(currentWindow.CurrentWindow);
				xmlModel.WindowName = window.Name;
			}

			//Data Query
			var historyDataQuery = historyDataModel.HistoryDataQueryInfo;
			if (historyDataQuery != null)
			{
				xmlModel.EnableSearch = historyDataQuery.EnableSearch;
				// Search type and both search addresses are written only when search is enabled.
				if (historyDataQuery.EnableSearch)
				{
					xmlModel.SearchType = (int)historyDataQuery.SearchType;
					xmlModel.SearchTriggerAddress = GetXmlVar(xmlStruct._lst._sch._trig, currentWindow);
					xmlModel.SearchRegisterAddress = GetXmlVar(xmlStruct._lst._sch._serch, currentWindow);
				}

				var csvInfo = historyDataQuery.ExportCSVInfo;
				if (csvInfo != null)
				{
					xmlModel.IsExportCSV = csvInfo.IsExportCSV;
					if (csvInfo.IsExportCSV)
					{
						xmlModel.TriggerRegisterAddress = GetXmlVar(xmlStruct._lst._loadCsv._trig, currentWindow);
						xmlModel.CSVExportLocationType = (int)csvInfo.CSVExportLocationType;
						// For ExportLocation the fixed save target is stored; any other location
						// type stores the register address that supplies the location instead.
						if (csvInfo.CSVExportLocationType == CSVExportLocationType.ExportLocation)
						{
							xmlModel.SaveTarget = (int)csvInfo.SaveTarget;
						}
						else
						{
							xmlModel.RegisterLocationAddress = GetXmlVar(xmlStruct._lst._loadCsv._target, currentWindow);
						}
					}
					// The subdirectory setting is written even when CSV export is off: either its
					// register address or the literal directory.
					xmlModel.IsUseSubAddressDirectory = csvInfo.IsUseSubAddressDirectory;
					if (csvInfo.IsUseSubAddressDirectory)
					{
						xmlModel.SubDirectoryAddress = GetXmlVar(xmlStruct._lst._loadCsv._subDir, currentWindow);
					}
					else
					{
						xmlModel.SubDirectory = csvInfo.SubDirectory;
					}
					xmlModel.IsUseProgressReg = csvInfo.IsUseProgressReg;
					// The progress address needs both the export flag and the progress flag, while
					// the progress flag itself is always copied.
					if (csvInfo.IsExportCSV && csvInfo.IsUseProgressReg)
					{
						xmlModel.ExportProgressAddress = GetXmlVar(xmlStruct._lst._loadCsv._percent, currentWindow);
					}
					xmlModel.SaveMethod = (int)csvInfo.SaveMethod;
					// The custom file name flag and address are written only for the EveryDay save
					// method.
					if (csvInfo.SaveMethod == HistoryDataSaveMethod.EveryDay)
					{
						xmlModel.IsCustomFileName = csvInfo.IsCustomFileName;
						if (csvInfo.IsCustomFileName)
						{
							xmlModel.CustomFileNameAddress = GetXmlVar(xmlStruct._lst._loadCsv._csvName, currentWindow);
						}
					}
					xmlModel.UsePassword = csvInfo.UsePassword;
					if (csvInfo.UsePassword)
					{
						xmlModel.Password = csvInfo.Password;
					}
				}

				var pdfInfo = historyDataQuery.ExportPDFInfo;
				if (pdfInfo != null)
				{
					xmlModel.IsExportPDF = pdfInfo.IsExportPDF;
					if (pdfInfo.IsExportPDF)
					{
						xmlModel.TriggerRegisterAddressPDF = GetXmlVar(xmlStruct._lst._loadPdf._trig, currentWindow);
						xmlModel.PDFExportLocationType = (int)pdfInfo.PDFExportLocationType;
						// The PDF location type is compared against the CSV enum's ExportLocation
						// value, so both exports share one set of location choices.
						if (pdfInfo.PDFExportLocationType == CSVExportLocationType.ExportLocation)
						{
							xmlModel.SaveTargetPDF = (int)pdfInfo.SaveTargetPDF;
						}
						else
						{
							xmlModel.RegisterLocationAddressPDF = GetXmlVar(xmlStruct._lst._loadPdf._target, currentWindow);
						}
					}
					xmlModel.IsUseSubAddressDirectoryPDF = pdfInfo.IsUseSubAddressDirectoryPDF;
					if (pdfInfo.IsUseSubAddressDirectoryPDF)
					{
						xmlModel.SubDirectoryAddressPDF = GetXmlVar(xmlStruct._lst._loadPdf._subDir, currentWindow);
					}
					else
					{
						xmlModel.SubDirectoryPDF = pdfInfo.SubDirectoryPDF;
					}
					xmlModel.IsUseProgressRegPDF = pdfInfo.IsUseProgressRegPDF;
					if (pdfInfo.IsExportPDF && pdfInfo.IsUseProgressRegPDF)
					{
						xmlModel.ExportProgressAddressPDF = GetXmlVar(xmlStruct._lst._loadPdf._percent, currentWindow);
					}
					xmlModel.SaveMethodPDF = (int)pdfInfo.SaveMethodPDF;
					// Unlike CSV, whose custom name applies only to EveryDay, the PDF custom file
					// name is written only for the SingleFile save method.
					if (pdfInfo.SaveMethodPDF == HistoryDataSaveMethod.SingleFile)
					{
						xmlModel.IsCustomFileNamePDF = pdfInfo.IsCustomFileNamePDF;
						if (pdfInfo.IsCustomFileNamePDF)
						{
							xmlModel.CustomFileNameAddressPDF = GetXmlVar(xmlStruct._lst._loadPdf._csvName, currentWindow);
						}
					}
					xmlModel.UsePasswordPDF = pdfInfo.UsePasswordPDF;
					if (pdfInfo.UsePasswordPDF)
					{
						xmlModel.PasswordPDF = pdfInfo.PasswordPDF;
					}
				}
			}

			//Normal - Table
			if (historyDataModel.HistoryDataNormalInfo != null && historyDataModel.HistoryDataNormalInfo.HistoryDataTableCollection != null)
			{
				// The column list is created only when the table collection exists; otherwise it
				// is not assigned.
				xmlModel.HistoryDataColumnInfoList = new List<HistoryDataColumnInfo>();

				var languageinfoService = currentWindow.Services.LanguageService();
				var textLibraryService = currentWindow.Services.TextLibraryService();
				var historyDataChannelInfo = historyDataModel.HistoryDataChannelDisplayInfo;
				// channelIndex counts only the channel tables in use, and it indexes
				// SimpleHistoryDataChannels, _title.References and _stat.References together. For
				// the tables [Time used, Channel used, Channel unused, Channel used], the two
				// channel tables in use get indexes 0 and 1.
				int channelIndex = 0;
				for (int i = 0; i < historyDataModel.HistoryDataNormalInfo.HistoryDataTableCollection.Count; i++)
				{
					var table = historyDataModel.HistoryDataNormalInfo.HistoryDataTableCollection[i];

					// Unused tables produce no column and do not advance channelIndex.
					if (table.IsUse == false)
					{
						continue;
					}

					#region HistoryDataColumnInfo
					var columnInfo = new HistoryDataColumnInfo();
					
					columnInfo.HistoryDataTableType = (int)table.HistoryDataTableType;
					columnInfo.TitleDescribeCollection = new Dictionary<string, string>();
					
					// Label titles are keyed by language Id and re-keyed by culture name; titles
					// whose language is no longer configured are dropped.
					if (table.IsUseLabel)
					{
						foreach (var titleItem in table.TitleDescribeCollection)
						{
							var lang = languageinfoService.Languages.FirstOrDefault(item => item.Id == titleItem.Key);
							if (lang != null)
							{
								columnInfo.TitleDescribeCollection.Add(lang.Culture.Name, titleItem.Value);
							}
						}
					}
					else
					{
						foreach (var lang in languageinfoService.Languages)
						{
							// With no text library id, every language is skipped and the title
							// dictionary stays empty.
							if (table.TitleTxtLibId.IsEmpty())
							{
								continue;
							}

							string titleItem = textLibraryService.TryGetText(table.TitleTxtLibId, 0, lang.Id);

							columnInfo.TitleDescribeCollection.Add(lang.Culture.Name, titleItem);
						}
					}

					columnInfo.FontColor = table.FontColor;

					columnInfo.DataType = table.DataType;
					columnInfo.Integer = table.Integer;
					columnInfo.Decimal = table.Decimal;
					columnInfo.IsUseLeadZero = table.IsUseLeadZero;
					#region Channel tables only
					// Channel settings are filled only while channels remain; if there are more
					// channel tables than channels, the extra columns get only the common fields
					// and channelIndex stops advancing.
					if (table.HistoryDataTableType == HistoryDataTableTypes.Channel
						&& historyDataChannelInfo != null
						&& historyDataChannelInfo.SimpleHistoryDataChannels != null
						&& historyDataChannelInfo.SimpleHistoryDataChannels.Count > channelIndex)
					{
						var channel = historyDataChannelInfo.SimpleHistoryDataChannels[channelIndex];
						columnInfo.ChannelId = channel.ChannelId;
						columnInfo.IsMinValueConstant = channel.MinValueType == NumericCharValueType.Constant;
						if (channel.MinValueType == NumericCharValueType.Constant)
						{
							columnInfo.MinValueConstant = channel.MinValueConstant;
						}
						else
						{
							// A non-constant minimum reads its register from the alarm lower slot
							// of this channel's title reference.
							columnInfo.MinValueAddress = GetXmlVar(xmlStruct._title.References[channelIndex]._alm._lower, currentWindow);
						}
						columnInfo.IsLowerLowerLimit = channel.IsLowerLowerLimit;
						if (channel.IsLowerLowerLimit)
						{
							columnInfo.LowerLimitColor = channel.LowerLimitColor;
						}
						columnInfo.IsMaxValueConstant = channel.MaxValueType == NumericCharValueType.Constant;
						if (channel.MaxValueType == NumericCharValueType.Constant)
						{
							columnInfo.MaxValueConstant = channel.MaxValueConstant;
						}
						else
						{
							columnInfo.MaxValueAddress = GetXmlVar(xmlStruct._title.References[channelIndex]._alm._upper, currentWindow);
						}
						columnInfo.IsExceedUpperLimit = channel.IsExceedUpperLimit;
						if (channel.IsExceedUpperLimit)
						{
							columnInfo.UpperLimitColor = channel.UpperLimitColor;
						}
						columnInfo.UseStatistics = channel.UseStatistics;
						if (channel.UseStatistics)
						{
							// The statistics addresses come from the separate _stat references at
							// the same channelIndex.
							columnInfo.MinAddress = GetXmlVar(xmlStruct._stat.References[channelIndex]._min, currentWindow);
							columnInfo.MaxAddress = GetXmlVar(xmlStruct._stat.References[channelIndex]._max, currentWindow);
							columnInfo.AvgAddress = GetXmlVar(xmlStruct._stat.References[channelIndex]._avg, currentWindow);
						}
						columnInfo.IsDisplayDataType = channel.IsDisplayDataType;
						if (channel.IsDisplayDataType)
						{
							columnInfo.DisplayDataType = (int)channel.DisplayDataType;
							columnInfo.IntgerValue = channel.IntgerValue;
						}
						columnInfo.UseCalculate = channel.UseCalculate;
						if (channel.UseCalculate)
						{
							columnInfo.IsZoomGainValueConstant = channel.ZoomGainValueType == NumericCharValueType.Constant;
							if (channel.ZoomGainValueType == NumericCharValueType.Constant)
							{
								columnInfo.ZoomGainConstant = channel.ZoomGainConstant;
							}
							else
							{
								// Gain uses calculation parameter slot 0 and offset uses slot 1 of
								// the channel's title reference.
								columnInfo.ZoomGainAddress = GetXmlVar(xmlStruct._title.References[channelIndex]._calc._prm[0], currentWindow);
							}
							columnInfo.IsZoomOffsetValueConstant = channel.ZoomOffsetValueType == NumericCharValueType.Constant;
							if (channel.ZoomOffsetValueType == NumericCharValueType.Constant)
							{
								columnInfo.ZoomOffsetValueConstant = channel.ZoomOffsetConstant;
							}
							else
							{
								columnInfo.ZoomOffsetValueAddress = GetXmlVar(xmlStruct._title.References[channelIndex]._calc._prm[1], currentWindow);
							}
						}
						// Advanced only after a channel was consumed, so the next channel table
						// reads the next channel and reference.
						channelIndex++;
					}
					#endregion
					// Every used table adds a column, whether or not it is a channel table.
					xmlModel.HistoryDataColumnInfoList.Add(columnInfo);
					#endregion
				}
			}

			return xmlModel;
		}

		/// <summary>
		/// Returns null for a null Var. Otherwise it copies the flag, and when _val has entries, it
		/// resolves entries 0 and 1 into RegisterParameter slots and stores entry 2 as Offset. For
		/// _val {a, b, 5}, VarArray has two slots for a and b and Offset is 5; for {a}, VarArray
		/// has one slot.
		/// </summary>
		XmlVar GetXmlVar(Var variable, IBuildContext currentWindow)
		{
			XmlVar xmlVar = null;

			if (variable != null)
			{
				xmlVar = new XmlVar();
				xmlVar.Flag = variable._flag;

				if (variable._val != null && variable._val.Length != 0)
				{
					// VarArray never has more than two slots, because index 2 holds the offset
					// rather than a register.
					xmlVar.VarArray = new RegisterParameter[variable._val.Length > 2 ? 2 : variable._val.Length];

					int i = 0;
					while (i < variable._val.Length)
					{
						if (i == 2)
						{
							xmlVar.Offset = (int)variable._val[i];
							i++;
							continue;
						}

						// Each value is cast to int and resolved through the ItemRegistry behind
						// the register table service; the service must be that type or the cast
						// throws.
						var regPrm = ((FenviDor.Build.Services.ItemRegistry)currentWindow.Services.RegisterTableService()).GetRegParam((int)variable._val[i], currentWindow);
						// If no register parameter is found, that slot of VarArray is left unset
						// while the loop goes on.
						if (regPrm != null)
						{
							RegisterParameter newRP = new RegisterParameter();
							newRP.Flag = regPrm._flag;
							newRP.Flag2 = regPrm.Flag2;
							newRP.ServerId = regPrm._serverId;
							newRP.PortNo = regPrm._portNo;
							newRP.PlcNo = regPrm._plcNo;
							newRP.RegType = regPrm._regType;
							newRP.RegId = regPrm._regId;
							newRP.Width = regPrm._width;
							newRP.Addr = regPrm._addr;
							newRP.SubRegId = regPrm._subRegId;
							newRP.SubAddr = regPrm._subAddr;

							xmlVar.VarArray[i] = newRP;
						}
						i++;
					}
				}
			}

			return xmlVar;
		}
	}
}
