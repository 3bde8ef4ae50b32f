/*
 * Caches and maintains the structure-tag CSV files kept per port under the project's
 * HMI\System\StructTags folder. "drv_{port}.csv" holds tag rows and "drv_{port}_ui.csv" holds
 * per-element detail rows. The singleton dictionary caches the tag lists built by LoadStructTags,
 * while a separate static dictionary caches the detail rows built by LoadStructTagDetails and
 * edited by the save and revert calls. Import runs an external converter, merges its output with
 * the previous files, then drops both cache entries for the port so the next load rereads disk.
 * The folder path comes from the project-load handler or Reload, so file work depends on one of
 * them having run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.DeviceTag;
using ICSharpCode.SharpDevelop.Project;
using ICSharpCode.SharpDevelop;
using FenviDor.Services.Fs;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Device.Configuration;
using Csla;
using Microsoft.Win32;
using DirectoryName = Torvoto.DirectoryName;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMIWizard.Configurations
{
	/// <summary>
	/// Keyed by port id. Each value is the tag list LoadStructTags built for that port, and later
	/// calls hand the same list object back.
	/// </summary>
	public class StructTagCollection : Dictionary<int, List<DeviceStructTagItemUIData>>
	{
		/// <summary>
		/// Folder holding the per-port CSV files. It stays null until the project-load handler or
		/// Reload assigns it, and every path built below starts from it.
		/// </summary>
		static string structTagsDir;

		public StructTagCollection()
		{
			// The handlers are only subscribed once Instance has been touched. They update static
			// fields, so their effect is shared by all callers.
			HmiServices.ProjectService.ProjectLoaded += ProjectServiceOnProjectLoaded;
			HmiServices.ProjectService.ProjectClosed += ProjectServiceOnProjectClosed;
		}

		private void ProjectServiceOnProjectLoaded(object sender, HmiProjectEventArgs e)
		{
			// Replaces the project captured at type initialization, since later service calls all
			// go through currentProject.
			currentProject = HmiServices.ProjectService.CurrentProject;
			structTagsDir = Path.Combine(currentProject.ProjectInformation.ProjectDirectory, @"HMI\System\StructTags");
		}

		private void ProjectServiceOnProjectClosed(object sender, HmiProjectEventArgs e)
		{
			// Both the tag cache and the detail cache are cleared here.
			Instance.Clear();
			_uiInstance.Clear();
		}

		/// <summary>
		/// Points the folder at another project directory and drops only the tag cache. Detail rows
		/// in _uiInstance are not cleared here.
		/// </summary>
		public static void Reload(DirectoryName directoryName)
		{
			Instance.Clear();
			structTagsDir = Path.Combine(directoryName, @"HMI\System\StructTags");
		}

		/// <summary>
		/// Lazily created on first access. Creation also subscribes the project load and close
		/// handlers.
		/// </summary>
		public static StructTagCollection Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new StructTagCollection();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Returns the cached list when the port is present. Otherwise it reads the ui CSV as tag
		/// rows, removes duplicates with the item comparer and builds UI items. A missing or empty
		/// file yields an empty list that is not cached, so the file is checked again on the next
		/// call.
		/// </summary>
		public static List<DeviceStructTagItemUIData> LoadStructTags(int port)
		{
			var tags = new List<IDeviceStructTagItemData>();
			var uiTags = new List<DeviceStructTagItemUIData>();

			try
			{
				if(Instance.ContainsKey(port))
				{
					uiTags = Instance[port];
				}
				else
				{
					var csvFile = Path.Combine(structTagsDir, string.Format("drv_{0}_ui.csv", port));
					if(File.Exists(csvFile))
					{
						var fileData = ReadCsvFileRows<DeviceStructTagItemData>(csvFile)
							?.Distinct(new DeviceStructTagItemDataComparer());
						if(fileData != null && fileData.Count() > 0)
						{
							fileData.ForEach(row =>
							{
								// Array types get a bracket suffix. For example, INT with Start 0
								// and End 9 becomes "INT[0,9]", and End 0 gives "INT[0]". A
								// negative End leaves the type unchanged.
								if(row.IsArray)
								{
									if(row.End > 0)
									{
										row.DataType = string.Format("{0}[{1},{2}]", row.DataType, row.Start,
											row.End);
									}
									else if(row.End == 0)
									{
										row.DataType = string.Format("{0}[0]", row.DataType);
									}
								}
								tags.Add(row);
							});
						}
					}
				}

				if(tags != null && tags.Count > 0)
				{
					tags.ForEach(t =>
					{
						var uiTag = new DeviceStructTagItemUIData();
						// Ids above 65535 carry two values: the remainder by 65536 goes to UIId
						// and the quotient to SubId. For example, 131077 gives UIId 5 and SubId 2,
						// and 65536 gives UIId 0 and SubId 1.
						var originalId = t.Id;
						uiTag.Id = originalId;
						if(originalId > 65535)
						{
							uiTag.UIId = originalId % 65536;
							uiTag.SubId = originalId / 65536;
						}
						else
						{
							uiTag.UIId = originalId;
							uiTag.SubId = 0;
						}
						uiTag.Name = t.Name;
						uiTag.IsArray = t.IsArray;
						uiTag.DataType = t.DataType;
						uiTag.Start = t.Start;
						uiTag.End = t.End;
						uiTag.Maxvalue = t.Maxvalue;
						uiTag.Minvalue = t.Minvalue;
						uiTag.StationNo = t.StationNo;
						uiTag.Comments = t.Comments;
						uiTags.Add(uiTag);
					});
					// Reached only after a file read, because the cached branch leaves tags empty.
					if(!Instance.ContainsKey(port))
					{
						_instance.Add(port, uiTags);
					}
					else
					{
						Instance[port] = uiTags;
					}					
				}
			}
			catch(Exception ex)
			{
				// On any failure a warning is shown, and whatever uiTags holds so far is returned
				// without being cached.
				ICSharpCode.Core.MessageService.ShowWarning(ex.Message);
			}

			return uiTags;
		}

		/// <summary>
		/// Caches every detail row of the port's ui CSV, then filters by tag Id. It returns null
		/// when no rows are loaded (no file, an empty file or a read error), but an empty list when
		/// rows exist and none match tagId.
		/// </summary>
		public static List<DeviceStructTagArrayItemData> LoadStructTagDetails(int port, int tagId)
		{
			var tagDetails = new List<DeviceStructTagArrayItemData>();
			try
			{
				if(_uiInstance.ContainsKey(port))
				{
					tagDetails = _uiInstance[port];
				}
				else
				{
					var csvFile = Path.Combine(structTagsDir, string.Format("drv_{0}_ui.csv", port));
					if(File.Exists(csvFile))
					{
						var fileData = ReadCsvFileRows<DeviceStructTagArrayItemData>(csvFile);
						if(fileData != null && fileData.Count > 0)
						{
							fileData.ForEach(row =>
							{
								tagDetails.Add(row);
							});
							if(!_uiInstance.ContainsKey(port))
							{
								_uiInstance.Add(port, tagDetails);
							}
							else
							{
								_uiInstance[port] = tagDetails;
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				ICSharpCode.Core.MessageService.ShowWarning(ex.Message);
			}

			if(tagDetails != null && tagDetails.Count > 0)
			{
				// Where and ToList build a new list, so callers get the cached row objects but not
				// the cached list itself.
				return tagDetails.Where(x => x.Id == tagId).ToList();
			}

			return null;
		}

		/// <summary>
		/// Asks for a source file and runs the converter into the port's files. When a tag CSV
		/// already existed, it merges old and new rows so existing Ids and comments survive.
		/// Returns false on a cancelled dialog or any exception, and true otherwise, including
		/// after a converter status message.
		/// </summary>
		public static bool Import(Guid deviceId)
		{
			var openDialog = new OpenFileDialog()
			{
				AddExtension = true,
				CheckPathExists = true
			};

			if(openDialog.ShowDialog() != true || string.IsNullOrEmpty(openDialog.FileName) || !File.Exists(openDialog.FileName))
			{
				return false;
			}

			string currCsv = null;
			string currUICsv = null;
			string bakCsv = null;
			string bakUICsv = null;

			try
			{
				// ccIsId is the port id used in both file names and as the key in both caches.
				var ccIsId = currentProject.Services.DeviceService.GetPortId(deviceId);
				currCsv = Path.Combine(structTagsDir, string.Format("drv_{0}.csv", ccIsId));
				currUICsv = Path.Combine(structTagsDir, string.Format("drv_{0}_ui.csv", ccIsId));

				var isExistsCsvFile = false;
				// Stays 0 when the device is not found or its configuration is not a PLCConfig.
				var plcId = 0;
				var device = currentProject.Services.DeviceService.GetDeviceByDeviceId(deviceId);

				if(device != null)
				{
					var deviceConfig = device.GetConfiguration();
					if(deviceConfig != null && deviceConfig is PLCConfig)
					{
						plcId = (deviceConfig as PLCConfig).ID;
					}
				}						

				if(!Directory.Exists(structTagsDir))
				{
					Directory.CreateDirectory(structTagsDir);
				}

				// Existing files are moved to .bak copies before conversion. The converter then
				// writes fresh files, and the catch block can restore the old ones.
				if(File.Exists(currCsv))
				{
					bakCsv = currCsv + ".bak";
					File.Copy(currCsv, bakCsv, true);
					File.Delete(currCsv);
					isExistsCsvFile = true;
				}

				if(File.Exists(currUICsv))
				{
					bakUICsv = currUICsv + ".bak";
					File.Copy(currUICsv, bakUICsv, true);
					File.Delete(currUICsv);
				}
				
				using(var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:VariableTagImport_Importing}"), false))
				{					
					StructTagHelper.Convert(openDialog.FileName.ToCharArray(), plcId, ccIsId, structTagsDir.ToCharArray());
					// Polls until the status reaches 100 or more. Values below 100 are a
					// percentage, so status 40 sets Progress to 0.4; values 101 to 104 also end
					// the loop.
					while (StructTagHelper.QueryStatus(ccIsId) < 100)
					{
						monitor.Progress = (Convert.ToDouble(StructTagHelper.QueryStatus(ccIsId)) / 100);					
					}

					// The merge runs only when a tag CSV existed. Otherwise the converter output
					// stays as written.
					if (isExistsCsvFile)
					{
						monitor.TaskName = StringParser.Parse("${res:VariableTagImport_MergeFiles}");

						var newFileData = ReadCsvFileRows<DeviceStructTagItemData>(currCsv);
						var bakFileData = ReadCsvFileRows<DeviceStructTagItemData>(bakCsv);
						var uiFileData = ReadCsvFileRows<DeviceStructTagArrayItemData>(currUICsv);

						// The merged list starts as the old file's rows. Old rows whose name is
						// absent from the new output are dropped from it.
						var deletedTags = bakFileData.Except(newFileData, new DeviceStructTagItemDataNameComparer()).ToList();
						if (deletedTags.Count > 0)
						{
							foreach (var deletedTag in deletedTags)
							{
								bakFileData.Remove(deletedTag);
							}
						}

						// Matching old rows take the type, array bounds, limits and station from
						// the new row, while keeping their own Id and Comments.
						var updateTags = newFileData.Intersect(bakFileData, new DeviceStructTagItemDataPropertyChangeComparer()).ToList();
						if (updateTags.Count > 0)
						{
							foreach (var updateTag in updateTags)
							{
								var tag = bakFileData.Where(x => x.Name == updateTag.Name).FirstOrDefault();
								if (tag != null)
								{
									tag.DataType = updateTag.DataType;
									tag.IsArray = updateTag.IsArray;
									tag.Start = updateTag.Start;
									tag.End = updateTag.End;
									tag.Maxvalue = updateTag.Maxvalue;
									tag.Minvalue = updateTag.Minvalue;
									tag.StationNo = updateTag.StationNo;
								}
							}
						}

						// Names absent from the old list get Ids after the current maximum. With a
						// maximum Id of 12, two new tags get 13 and 14; an empty list starts them
						// at 1.
						var newTags = newFileData.Except(bakFileData, new DeviceStructTagItemDataNameComparer()).ToList();
						if (newTags.Count > 0)
						{
							var tagId = bakFileData.Count == 0 ? 0 : bakFileData.Max(tag => tag.Id);
							foreach (var newTag in newTags)
							{
								bakFileData.Add(new DeviceStructTagItemData()
								{
									Id = ++tagId,
									Name = newTag.Name,
									DataType = newTag.DataType,
									IsArray = newTag.IsArray,
									Start = newTag.Start,
									End = newTag.End,
									Maxvalue = newTag.Maxvalue,
									Minvalue = newTag.Minvalue,
									StationNo = newTag.StationNo
								});
							}
						}

						// Comments come from the ui file at currUICsv after conversion. The name
						// comparer's Distinct runs first because ToDictionary throws on a repeated
						// key.
						var commentsList = uiFileData.Where(uiTag => !string.IsNullOrEmpty(uiTag.Comments)).Distinct(new DeviceStructTagArrayItemDataNameComparer()).ToDictionary(uiTag => uiTag.Name, uiTag => uiTag.Comments);
						// Any change rewrites both files from the merged list. With no change, the
						// old tag file is copied back instead.
						if (deletedTags.Count > 0 || updateTags.Count > 0 || newTags.Count > 0)
						{
							GenerateCsvFile(currCsv, bakFileData);
							GenerateUiCsvFile(currUICsv, bakFileData, commentsList);
						}
						else
						{
							File.Copy(bakCsv, currCsv, true);

							//Generate ui_csv
							var isReverted = false;
							// The ui file is regenerated only when a cached detail row's comment
							// differs from the converted comment for the same name. Otherwise the
							// backup ui file is restored.
							if(_uiInstance.ContainsKey(ccIsId))
							{
								isReverted = _uiInstance[ccIsId].Any(uiTag => commentsList.ContainsKey(uiTag.Name) && commentsList[uiTag.Name] != uiTag.Comments);
							}
							if(isReverted)
							{
								GenerateUiCsvFile(currUICsv, bakFileData, commentsList);
							}
							else	
							{
								File.Copy(bakUICsv, currUICsv, true);							
							}
						}

						// This file is removed after every merge, whether or not the CSV files
						// were rewritten.
						var fileMetadataPath = Path.Combine(currentProject.ProjectInformation.ProjectDirectory, @"temp\Metadatas\FilesMetadata.dat");
						if(File.Exists(fileMetadataPath))
						{
							File.Delete(fileMetadataPath);	
						}
					}
				}

				// The status is read again after the dialog closes. Codes 101 to 104 show a
				// message, but the method still goes on to return true.
				switch(StructTagHelper.QueryStatus(ccIsId))
				{
					case 101:
						MessageService.ShowMessage("${res:VariableTagImport_OpenSourceFileFailed}");
						break;
					case 102:
						MessageService.ShowMessage("${res:VariableTagImport_CreateOutputFileFailed}");
						break;
					case 103:
						MessageService.ShowMessage("${res:VariableTagImport_InvalidFileFormat}");
						break;
					case 104:
						MessageService.ShowMessage("${res:VariableTagImport_DriverNotSupport}");
						break;
					case 100:
					default:
						break;
				}

				// Backups are removed and both cache entries dropped, so the next load rereads the
				// new files.
				if(bakCsv != null)
				{
					File.Delete(bakCsv);
				}
				if(bakUICsv != null)
				{
					File.Delete(bakUICsv);
				}
				if(Instance.ContainsKey(ccIsId))
				{
					Instance.Remove(ccIsId);
				}

				if(_uiInstance.ContainsKey(ccIsId))
				{
					_uiInstance.Remove(ccIsId);
				}

				return true;
			}
			catch(Exception ex)
			{				
				// Restores each backup over its current file. Only an IOException is shown to the
				// user.
				if(bakCsv != null && File.Exists(bakCsv) && currCsv != null)
				{
					File.Copy(bakCsv, currCsv, true);
					File.Delete(bakCsv);
				}
				if(bakUICsv != null && File.Exists(bakUICsv) && currUICsv != null)
				{
					File.Copy(bakUICsv, currUICsv, true);
					File.Delete(bakUICsv);
				}
				if(ex is IOException)
				{
					MessageService.ShowMessage(ex.Message);
				}

				return false;
			}
		}

		/// <summary>
		/// Deletes both CSV files of a struct-tag device along with their cache entries. Each
		/// IOException shows a message and retries with one fewer attempt, so the default of 5
		/// allows five attempts. Nothing happens without a device id, or when the device has no PLC
		/// id or is not a struct-tag device.
		/// </summary>
		public static void DeleteTagCsv(Guid? deviceId, bool isInternetPLC = false, int retryTime = 5)
		{
			if(deviceId.HasValue && retryTime > 0)
			{
				var plcId = currentProject.Services.DeviceService.GetPLCIdByDeviceId(deviceId.Value);
				var portId = currentProject.Services.DeviceService.GetPortId(deviceId.Value);
				if(plcId.HasValue && currentProject.Services.DeviceStructTagLibraryService.IsStructTagDevice(plcId.Value))
				{
					var csv = string.Empty;
					try
					{
						// The tag CSV is deleted before the ui CSV. A retry attempts both again,
						// and File.Delete does not throw for a file that is already gone.
						csv = Path.Combine(structTagsDir, string.Format("drv_{0}.csv", portId));
						FileDelete(csv, portId, isInternetPLC);
						csv = Path.Combine(structTagsDir, string.Format("drv_{0}_ui.csv", portId));
						FileDelete(csv, portId, isInternetPLC, true);
					}
					catch(IOException)
					{
						MessageService.ShowMessageFormatted("${res:VariableTagImport_DeleteFileFailed}", null, csv);
						DeleteTagCsv(deviceId, isInternetPLC, --retryTime);
					}
				}
			}
		}

		/// <summary>
		/// Writes the ui CSV only when a change matches a cached detail row by Id and Index but has
		/// different comments; otherwise it returns true without touching disk. The file is
		/// rewritten from the cached detail rows, not from uiTagChanges, with the tag columns taken
		/// from the tag cache.
		/// </summary>
		public static bool SaveStructTagDetails(int portId, List<DeviceStructTagArrayItemData> uiTagChanges)
		{
			var orginalTagDetails = new List<DeviceStructTagArrayItemData>();
			bool isUpdated = false;
			if(_uiInstance.ContainsKey(portId))
			{
				orginalTagDetails = _uiInstance[portId];
                if(orginalTagDetails != null && orginalTagDetails.Count > 0 && uiTagChanges != null && uiTagChanges.Count > 0)
                {
                    foreach(var uiTagDetail in uiTagChanges)
                    {
                        var index = orginalTagDetails.FindIndex(detail => detail.Id == uiTagDetail.Id && detail.Index == uiTagDetail.Index);
                        if(index >= 0 && !string.Equals(orginalTagDetails[index].Comments, uiTagDetail.Comments))
                        {
                            isUpdated = true;
                            break;
                        }
                    }
                }
			}

			if (!isUpdated)
			{
				return true;
			}

			string csv = null;
			string backUpCsv = null;
			
			try
			{
				csv = Path.Combine(structTagsDir, string.Format("drv_{0}_ui.csv", portId));
				if(File.Exists(csv))
				{
					backUpCsv = csv + ".bak";
					File.Copy(csv, backUpCsv);
					File.Delete(csv);
				}

				using(StreamWriter textWriter = new StreamWriter(csv, false, System.Text.Encoding.UTF8))
				{
					var csvWriter = new CsvWriter(textWriter);
					csvWriter.WriteHeader(typeof(StructTagItem)); csvWriter.NextRecord();
					// Needs LoadStructTags to have cached this port. A missing key throws, and the
					// catch then restores the backup.
					var currentTags = Instance[portId];
					foreach(var item in orginalTagDetails)
					{
						// Rows with no matching tag are written with an empty type and zero
						// numeric columns.
						var tag = currentTags.Where(tagId => tagId.Id == item.Id).FirstOrDefault();

						csvWriter.WriteField(item.Id);
						csvWriter.WriteField(item.Name);
						// The cached DataType carries the bracket suffix added in LoadStructTags
						// ("[Start,End]", or "[0]" when End is 0); it is cut off before the type
						// column is written.
						string dataType = tag == null ? string.Empty
							: tag.IsArray && tag.End >= 0 ? tag.DataType.Substring(0, tag.DataType.LastIndexOf('[')) : tag.DataType;
						csvWriter.WriteField(dataType);
						csvWriter.WriteField(tag == null || !tag.IsArray ? 0 : 1);
						csvWriter.WriteField(tag == null ? 0 : tag.Start);
						csvWriter.WriteField(tag == null ? 0 : tag.End);
						csvWriter.WriteField(item.Index);
						csvWriter.WriteField(tag == null ? 0 : tag.Maxvalue);
						csvWriter.WriteField(tag == null ? 0 : tag.Minvalue);
						csvWriter.WriteField(tag == null ? 0 : tag.StationNo);
						csvWriter.WriteField(item.Comments);
						csvWriter.NextRecord();
					}
				}

				if(backUpCsv != null)
				{
					File.Delete(backUpCsv);
				}

				return true;
			}
			catch(Exception)
			{
				// On failure the backup replaces the partly written file and false is returned.
				if(backUpCsv != null && File.Exists(backUpCsv) && csv != null)
				{
					File.Copy(backUpCsv, csv, true);
					File.Delete(backUpCsv);
				}
				return false;
			}
		}

		/// <summary>
		/// Changes only the cached detail rows: for each change matched by Id and Index, the cached
		/// comment is overwritten. No file is written.
		/// </summary>
		public static void RevertStructTagDetailsChanges(int portId, List<DeviceStructTagArrayItemData> revertChanges)
		{
			if(_uiInstance.ContainsKey(portId))
			{
				var orginalTagDetails = _uiInstance[portId];
				if(orginalTagDetails != null && orginalTagDetails.Count > 0 && revertChanges != null && revertChanges.Count > 0)
				{
					foreach(var revertTagDetail in revertChanges)
					{
						var index = orginalTagDetails.FindIndex(detail => detail.Id == revertTagDetail.Id && detail.Index == revertTagDetail.Index);
						if(index >= 0 && !string.Equals(orginalTagDetails[index].Comments, revertTagDetail.Comments))
						{
							orginalTagDetails[index].Comments = revertTagDetail.Comments;
						}
					}
				}
			}
		}

		/// <summary>
		/// A port id removes that port from both caches, while null clears both caches entirely.
		/// </summary>
		public static void CleanCache(int? portId)
		{
			if(portId != null)
			{
				if(_instance.ContainsKey(portId.Value))
				{
					_instance.Remove(portId.Value);
				}
				if(_uiInstance.ContainsKey(portId.Value))
				{
					_uiInstance.Remove(portId.Value);
				}
			}
			else
			{
				_instance.Clear();
				_uiInstance.Clear();
			}
		}

        /// <summary>
        /// Deletes the file and its cache entry. For an internet PLC, same-kind files whose port id
        /// is 4096 or more and above the deleted port are renamed one lower, and their cache
        /// entries move with them.
        /// </summary>
        private static void FileDelete(string file, int portId, bool isInternetPLC, bool isUICsv = false)
		{
			File.Delete(file);

			string fileNameFormat;
			if(isUICsv)
			{
				if(_uiInstance.ContainsKey(portId))
				{
					_uiInstance.Remove(portId);
				}
				fileNameFormat = "drv_{0}_ui.csv";
			}
			else
			{
				if(Instance.ContainsKey(portId))
				{
					Instance.Remove(portId);
					currentProject.Services.AddressLabelService.CleanDeviceStructTagCache(portId);
				}
				fileNameFormat = "drv_{0}.csv";
			}

			if(isInternetPLC)
			{
				var csvs = Directory.GetFiles(structTagsDir);
				var internetPlcCsv = new Dictionary<int, string>();

				csvs.ForEach(csv =>
				{
					var csvName = Path.GetFileNameWithoutExtension(csv);
					// Only files of the same kind are renumbered (ui files when isUICsv, the
					// others otherwise), told apart by the "_ui" suffix.
					if((isUICsv && !csvName.EndsWith("_ui")) || (!isUICsv && csvName.EndsWith("_ui")))
					{
						return;
					}
					int ccIsID;
					// "drv_4098_ui" splits into drv, 4098 and ui, so the second part is the port
					// id.
					var strArray = csvName.Split('_');
					if(int.TryParse(strArray.Length >= 2 ? strArray[1] : null, out ccIsID) && ccIsID >= 4096)
					{
						internetPlcCsv.Add(ccIsID, csv);
					}
				});

				// Ascending order moves 4098 into the freed 4097 before 4099 moves into 4098. No
				// file is therefore overwritten before it has been moved.
				internetPlcCsv = internetPlcCsv.OrderBy(t => t.Key).ToDictionary(t => t.Key, o => o.Value);
								
				internetPlcCsv.ForEach(kv =>
				{
					if(kv.Key > portId)
					{
						var newFileName = Path.Combine(Path.GetDirectoryName(kv.Value), string.Format(fileNameFormat, kv.Key - 1));
						File.Copy(kv.Value, newFileName, true);
						File.Delete(kv.Value);
						// A cache entry moves down with its file. When the higher port had no
						// entry, any entry at the lower port is removed, so it cannot describe the
						// renamed file.
						if(isUICsv)
						{
							if(_uiInstance.ContainsKey(kv.Key))
							{
								if(_uiInstance.ContainsKey(kv.Key - 1))
								{
									_uiInstance[kv.Key - 1] = _uiInstance[kv.Key];
								}
								else
								{
									_uiInstance.Add(kv.Key - 1, _uiInstance[kv.Key]);
								}
								_uiInstance.Remove(kv.Key);
							}
							else if(_uiInstance.ContainsKey(kv.Key - 1))
							{
								_uiInstance.Remove(kv.Key - 1);
							}
						}
						else
						{
							if(Instance.ContainsKey(kv.Key))
							{
								if(Instance.ContainsKey(kv.Key - 1))
								{
									Instance[kv.Key - 1] = Instance[kv.Key];
									// The address-label cache is cleaned for each port whose
									// struct-tag list changed.
									currentProject.Services.AddressLabelService.CleanDeviceStructTagCache(kv.Key - 1);
								}
								else
								{
									Instance.Add(kv.Key - 1, Instance[kv.Key]);
								}
								Instance.Remove(kv.Key);
								currentProject.Services.AddressLabelService.CleanDeviceStructTagCache(kv.Key);
							}
							else if(Instance.ContainsKey(kv.Key - 1))
							{
								Instance.Remove(kv.Key - 1);
								currentProject.Services.AddressLabelService.CleanDeviceStructTagCache(kv.Key - 1);
							}
						}
					}
				});
			}
		}

		/// <summary>
		/// Header names pass through ToLowerInvariant before being matched to members. Reading
		/// stops at the first null record.
		/// </summary>
		private static IList<T> ReadCsvFileRows<T>(string file) where T : class
		{
			var list = new List<T>();
			using(StreamReader textReader = new StreamReader(file))
			{
				CsvReader csvReader = new CsvReader(textReader);
				csvReader.Configuration.PrepareHeaderForMatch = h => h.ToLowerInvariant();
				while(csvReader.Read())
				{
					var record = csvReader.GetRecord<T>();
					if(record == null)
					{
						break;
					}
					list.Add(record);
				}
				return list;
			}
		}

        /// <summary>
        /// Writes one row per tag in the order Id, Name, DataType, IsArray as 1 or 0, Start, End,
        /// Maxvalue, Minvalue, StationNo and Comments. A write failure only shows a message, so
        /// Import still returns true.
        /// </summary>
        private static void GenerateCsvFile(string csvFileName, IList<DeviceStructTagItemData> fileData)
        {
            try
            {
                using (StreamWriter textWriter = new StreamWriter(csvFileName, false))
                {
                    var csvWriter = new CsvWriter(textWriter);
                    csvWriter.WriteHeader(typeof(DeviceStructTagItemData)); csvWriter.NextRecord();
                    foreach (var item in fileData)
                    {
                        csvWriter.WriteField(item.Id);
                        csvWriter.WriteField(item.Name);
                        csvWriter.WriteField(item.DataType);
                        csvWriter.WriteField(item.IsArray ? 1 : 0);
                        csvWriter.WriteField(item.Start);
                        csvWriter.WriteField(item.End);
						csvWriter.WriteField(item.Maxvalue);
						csvWriter.WriteField(item.Minvalue);
						csvWriter.WriteField(item.StationNo);
                        csvWriter.WriteField(item.Comments);
                        csvWriter.NextRecord();
                    }
                }
            }
            catch
            {
                MessageService.ShowMessage("${res:VariableTagImport_CreateOutputFileFailed}");
            }
        }

        /// <summary>
        /// Arrays with End above 0 expand into End + 1 rows indexed 0 to End, whatever Start is;
        /// End 3 writes indexes 0, 1, 2 and 3. Array rows take their comment from commentList by
        /// name, falling back to the tag's own comment. Other tags get one row with index 0 and the
        /// tag's own comment.
        /// </summary>
        private static void GenerateUiCsvFile(string uiCsvFileName, IList<DeviceStructTagItemData> fileData, Dictionary<string, string> commentList)
        {
            try
            {
                using (StreamWriter textWriter = new StreamWriter(uiCsvFileName, false))
                {
                    var csvWriter = new CsvWriter(textWriter);
                    csvWriter.WriteHeader(typeof(StructTagItem)); csvWriter.NextRecord();
                    foreach (var item in fileData)
                    {
						if(item.IsArray && item.End > 0)
						{
							for(int i = 0; i <= item.End; i++)
							{
								csvWriter.WriteField(item.Id);
								csvWriter.WriteField(item.Name);
								csvWriter.WriteField(item.DataType);
								csvWriter.WriteField(item.IsArray ? 1 : 0);
								csvWriter.WriteField(item.Start);
								csvWriter.WriteField(item.End);
								csvWriter.WriteField(i);
								csvWriter.WriteField(item.Maxvalue);
								csvWriter.WriteField(item.Minvalue);
								csvWriter.WriteField(item.StationNo);
								string comment;
                                if(!commentList.TryGetValue(item.Name, out comment))
                                {
                                    comment = item.Comments;
                                }
								csvWriter.WriteField(comment);
								csvWriter.NextRecord();
							}
						}
						else
						{
							csvWriter.WriteField(item.Id);
							csvWriter.WriteField(item.Name);
							csvWriter.WriteField(item.DataType);
							csvWriter.WriteField(item.IsArray ? 1 : 0);
							csvWriter.WriteField(item.Start);
							csvWriter.WriteField(item.End);
							csvWriter.WriteField(0);
							csvWriter.WriteField(item.Maxvalue);
							csvWriter.WriteField(item.Minvalue);
							csvWriter.WriteField(item.StationNo);
							csvWriter.WriteField(item.Comments);
							csvWriter.NextRecord();
						}  
                    }
                }
            }
            catch
            {
                MessageService.ShowMessage("${res:VariableTagImport_CreateOutputFileFailed}");
            }
        }

		/// <summary>
		/// Created on first use of Instance.
		/// </summary>
		static StructTagCollection _instance = null;
		/// <summary>
		/// Detail-row cache keyed by port id. LoadStructTagDetails fills it, and
		/// RevertStructTagDetailsChanges edits it in place.
		/// </summary>
		static Dictionary<int,List<DeviceStructTagArrayItemData>> _uiInstance = new Dictionary<int, List<DeviceStructTagArrayItemData>>();
		/// <summary>
		/// Captured at type initialization and replaced by the ProjectLoaded handler.
		/// </summary>
		static IHmiProject currentProject = HmiServices.ProjectService.CurrentProject;
	}
}
