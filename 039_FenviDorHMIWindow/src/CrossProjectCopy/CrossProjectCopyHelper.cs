/*
 * Copies HMI content from another project folder into the currently open project: its common
 * (public) window, a chosen range of numbered basic windows, and formula library data. Window
 * copies run through the shared CrossProjectCopyConverter in a fixed order. PrepareConvertWindow
 * comes first, then ConvertSrcWindowToLocal for each model, then FinishConvertWindow, and only
 * after that are local files deleted and the converted models written. Source window UniqueIds are
 * swapped for fresh Guids recorded in dicWinIdMapping, so the copies and their cascade links do
 * not reuse the source identities. Formula copying reads recipe rows from the source SQLite file,
 * rewrites the formula files under the current project directory and syncs the library's
 * NextIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torvoto;
using FenviDor.DAL;
using FenviDor.HMI.Formula;
using FenviDor.HMI.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor;
using ICSharpCode.Core;
using DirectoryName = ICSharpCode.Core.DirectoryName;
using ICSharpCode.Core.Presentation;
using Torvoto.Presentation.Services;
using Torvoto.Infrastructure;
using System.Xml;
using FileName = Torvoto.FileName;
using Torvoto.Obdetor.Commons.Collections;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Window.CrossProjectCopy
{
    public class CrossProjectCopyHelper
    {
        /// <summary>
        /// Root folder of the project being copied from; every "source" lookup in this class is
        /// resolved against it.
        /// </summary>
        private DirectoryName _srcProjectPath;
        /// <summary>
        /// Built once per helper from the source path and reused by every copy operation, so its
        /// Prepare/Finish calls bracket each batch.
        /// </summary>
        private CrossProjectCopyConverter converter;
        /// <summary>
        /// Maps a source window UniqueId to the new Guid its copy will carry. Entries live for the
        /// helper's lifetime and are added with Dictionary.Add, so mapping the same source window a
        /// second time on one instance throws.
        /// </summary>
        private Dictionary<Guid, Guid> dicWinIdMapping = new Dictionary<Guid, Guid>();

        public CrossProjectCopyHelper(DirectoryName srcProjectPath)
        {
            _srcProjectPath = srcProjectPath;
            converter = new CrossProjectCopyConverter(_srcProjectPath);
        }

        /// <summary>
        /// Replaces the local common window with the source one. The source model is converted
        /// against the basic-window mapping, the local common window file is deleted, and the model
        /// is then written using its own Id as the window number. If the source has no public
        /// window, nothing happens.
        /// </summary>
        public void StartCopyCommonWindowToLocal()
        {
            try
            {
                HmiWindowModel commonWindowModel = GetSrcCommonWindowModel();
                if (commonWindowModel != null)
                {
                    converter.PrepareConvertWindow();
                    converter.ConvertSrcWindowToLocal(commonWindowModel, GetAllBasicWindowsIdMapping());
                    converter.FinishConvertWindow();
                    DeleteLocalCommonWindow();
                    CopyWindowToLocal(commonWindowModel, commonWindowModel.Id);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and then rethrown to the caller.
                IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Copy Source Window To Local.", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Loads only the first public window file listed for the source project, and returns null
        /// when the listing is null or empty.
        /// </summary>
        private HmiWindowModel GetSrcCommonWindowModel()
        {
            HmiWindowModel windowModel = null;
            var windowFileNames = HmiPathManager.Windows.GetWindowFileNames(_srcProjectPath,WindowType.Public);
            if (windowFileNames != null)
            {
                IList<FileName> windowFileNameList = windowFileNames.ToList();
                if (windowFileNameList.Count > 0)
                {
                    windowModel = HmiWindowModel.NoCacheLoadFile(windowFileNameList[0]);
                }
            }

            return windowModel;
        }

        /// <summary>
        /// Deletes only the first public window file found in the current project. An empty or null
        /// listing leaves the project untouched.
        /// </summary>
        private void DeleteLocalCommonWindow()
        {
            var windowFileNames = HmiPathManager.Windows.GetWindowFileNames(FsProjectService.CurrentProject.ProjectDirectory, WindowType.Public);
            if (windowFileNames != null)
            {
                IList<FileName> windowFileNameList = windowFileNames.ToList();
                if (windowFileNameList.Count > 0)
                {
                    DeleteLocalWindow(windowFileNameList[0]);
                }
            }
        }

        /// <summary>
        /// Pairs source basic windows with local ones that have the same window number (Id). For
        /// example, if source window 5 has UniqueId A and local window 5 has UniqueId B, the result
        /// holds A→B. Source windows with no local counterpart get no entry. Only the settings
        /// files are read, not full models.
        /// </summary>
        private Dictionary<Guid, Guid> GetAllBasicWindowsIdMapping()
        {
            Dictionary<Guid, Guid> basicWinIdMapping = new Dictionary<Guid, Guid>();
            try
            {
                var windowFileNames_Src = HmiPathManager.Windows.GetWindowFileNames(_srcProjectPath, WindowType.Basic);
                if (windowFileNames_Src != null)
                {
                    List<WindowSettingsFromFile> srcSettingList = new List<WindowSettingsFromFile>();
                    foreach (FileName windowFileName in windowFileNames_Src)
                    {
                        srcSettingList.Add(new WindowSettingsFromFile(windowFileName));
                    }

                    var windowFileNames_Dest = HmiPathManager.Windows.GetWindowFileNames(FsProjectService.CurrentProject.ProjectDirectory, WindowType.Basic);
                    List<WindowSettingsFromFile> destSettingList = new List<WindowSettingsFromFile>();
                    if (windowFileNames_Dest != null)
                    {
                        foreach (FileName windowFileName in windowFileNames_Dest)
                        {
                            destSettingList.Add(new WindowSettingsFromFile(windowFileName));
                        }
                    }

                    srcSettingList.ForEach(srcSetting => {
                        WindowSettingsFromFile destSetting = destSettingList.FirstOrDefault(x => x.Id == srcSetting.Id);
                        if (destSetting != null)
                        {
                            // Add throws if two source settings share a UniqueId. The catch below
                            // then logs the error and returns whatever pairs were built up to that
                            // point.
                            basicWinIdMapping.Add(srcSetting.UniqueId, destSetting.UniqueId);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Failed To Get All Basic Windows Id Mapping.", ex);
            }

            return basicWinIdMapping;
        }

        /// <summary>
        /// Copies source basic windows numbered startWinNo to startWinNo+count-1, optionally with
        /// the windows they cascade to, and shifts them to start at destWinNo. Returns false only
        /// when the user declines to overwrite existing local windows; in that case nothing is
        /// copied. Per-window results are appended to sucessedList and failedList.
        /// </summary>
        public bool StartCopyBasicWindows(bool copyCascadedWindow, int startWinNo, int count, int destWinNo, List<int> sucessedList, List<int> failedList)
        {
            bool success = true;
            try
            {
                Dictionary<int, HmiWindowModel> srcWinModelDic = new Dictionary<int, HmiWindowModel>();
                Dictionary<int, HmiWindowModel> destWinIdDic = new Dictionary<int, HmiWindowModel>();
                Dictionary<int, HmiWindowModel> overlapWinDic = new Dictionary<int, HmiWindowModel>();
                var windowFileNames_Src = HmiPathManager.Windows.GetWindowFileNames(_srcProjectPath, WindowType.Basic);
                if (windowFileNames_Src != null)
                {
                    foreach (FileName windowFileName in windowFileNames_Src)
                    {
                        HmiWindowModel windowModel = HmiWindowModel.NoCacheLoadFile(windowFileName);
                        // Windows are keyed by number. If two files share an Id, the first one
                        // loaded wins and later ones are ignored.
                        if (windowModel != null && !srcWinModelDic.ContainsKey(windowModel.Id))
                        {
                            srcWinModelDic.Add(windowModel.Id, windowModel);
                        }
                    }
                }

                var windowFileNames_Dest = HmiPathManager.Windows.GetWindowFileNames(FsProjectService.CurrentProject.ProjectDirectory, WindowType.Basic);
                if (windowFileNames_Dest != null)
                {
                    foreach (FileName windowFileName in windowFileNames_Dest)
                    {
                        HmiWindowModel windowModel = HmiWindowModel.NoCacheLoadFile(windowFileName);
                        if (windowModel != null && !destWinIdDic.ContainsKey(windowModel.Id))
                        {
                            destWinIdDic.Add(windowModel.Id, windowModel);
                        }
                    }
                }

                // Every copied window keeps its distance from the range start. With startWinNo 10
                // and destWinNo 50, the offset is -40, so source window 12 lands at 12-(-40)=52.
                // Cascaded windows outside the range move by the same offset.
                int winNoOffSet = startWinNo - destWinNo;
                List<int> needCopyWinIds = GetPrepareCopyWindowIds(srcWinModelDic, startWinNo, count,copyCascadedWindow);
                // Sorting makes cascaded windows, which were appended after their referrers, get
                // copied in plain number order.
                needCopyWinIds.Sort();
                needCopyWinIds.ForEach(x => {
                    if (srcWinModelDic.ContainsKey(x))
                    {
                        // A new identity is reserved for every window that will be copied before
                        // any conversion starts. That lets cascade references between copied
                        // windows be rewritten to the new Guids. The entries stay even if the user
                        // later declines the overwrite.
                        dicWinIdMapping.Add(srcWinModelDic[x].UniqueId, Guid.NewGuid());
                    }

                    int destWinId = x - winNoOffSet;
                    if (destWinIdDic.ContainsKey(destWinId))
                    {
                        // Collects the local windows that would be overwritten, keyed by
                        // destination number, so they can be listed in the prompt and deleted
                        // during the copy.
                        overlapWinDic.Add(destWinId, destWinIdDic[destWinId]);
                    }
                });

                if (overlapWinDic.Count > 0)
                {
                    if (MessageService.Show(string.Format(StringParser.Parse("${res:FenviDor.HMI.Window.OverrideExistWindows}"), string.Join(",", overlapWinDic.Keys)), "", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.No, true) == System.Windows.MessageBoxResult.Yes)
                    {
                        CopySourceWindowToLocal(srcWinModelDic, needCopyWinIds, overlapWinDic, winNoOffSet, copyCascadedWindow, sucessedList, failedList);
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    CopySourceWindowToLocal(srcWinModelDic, needCopyWinIds, overlapWinDic, winNoOffSet, copyCascadedWindow, sucessedList, failedList);
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Prepare Copy Source Windows Failed.", ex);
                throw ex;
            }

            return success;
        }

        /// <summary>
        /// Walks the numbers startWinNo to startWinNo+count-1 and keeps those that exist in the
        /// source. With startWinNo 10 and count 3, numbers 10, 11 and 12 are checked, and a missing
        /// 11 is simply skipped. A count of zero or less yields an empty list.
        /// </summary>
        private List<int> GetPrepareCopyWindowIds(Dictionary<int, HmiWindowModel> srcWinModelDic, int startWinNo, int count, bool copyCascadedWindow)
        {
            List<int> needCopyWinIds = new List<int>();
            for (int i = 0; i < count; i++)
            {
                int winId = startWinNo + i;
                if (srcWinModelDic.ContainsKey(winId) && !needCopyWinIds.Contains(winId))
                {
                    needCopyWinIds.Add(winId);
                    if (copyCascadedWindow)
                    {
                        GetCascadedWindowIds(srcWinModelDic[winId], srcWinModelDic.Values.ToList(), needCopyWinIds);
                    }
                }
            }

            return needCopyWinIds;
        }

        /// <summary>
        /// Depth-first walk over the top, middle and bottom cascade references, matched by UniqueId
        /// among the source windows. Because the Contains check runs before recursing, each window
        /// is added once, and a cycle of references stops instead of recursing forever. References
        /// to windows not present in the source are ignored.
        /// </summary>
        private void GetCascadedWindowIds(HmiWindowModel srcWinModel, List<HmiWindowModel> srcWinModelList, List<int> winIds)
        {
            if (srcWinModel.TopCascadedWindow != Guid.Empty)
            {
                HmiWindowModel topCascadedWin = srcWinModelList.FirstOrDefault(x => x.UniqueId == srcWinModel.TopCascadedWindow);
                if (topCascadedWin != null && !winIds.Contains(topCascadedWin.Id))
                {
                    winIds.Add(topCascadedWin.Id);
                    GetCascadedWindowIds(topCascadedWin, srcWinModelList, winIds);
                }
            }

            if (srcWinModel.MiddleCascadedWindow != Guid.Empty)
            {
                HmiWindowModel middleCascadedWin = srcWinModelList.FirstOrDefault(x => x.UniqueId == srcWinModel.MiddleCascadedWindow);
                if (middleCascadedWin != null && !winIds.Contains(middleCascadedWin.Id))
                {
                    winIds.Add(middleCascadedWin.Id);
                    GetCascadedWindowIds(middleCascadedWin, srcWinModelList, winIds);
                }
            }

            if (srcWinModel.BottomCascadedWindow != Guid.Empty)
            {
                HmiWindowModel bottomCascadedWin = srcWinModelList.FirstOrDefault(x => x.UniqueId == srcWinModel.BottomCascadedWindow);
                if (bottomCascadedWin != null && !winIds.Contains(bottomCascadedWin.Id))
                {
                    winIds.Add(bottomCascadedWin.Id);
                    GetCascadedWindowIds(bottomCascadedWin, srcWinModelList, winIds);
                }
            }
        }

        /// <summary>
        /// Converts and writes each selected window. Each window is handled inside its own try, so
        /// one failure lands that number in failedList and the loop moves on. Prepare and Finish
        /// run once around the whole batch.
        /// </summary>
        private void CopySourceWindowToLocal(Dictionary<int, HmiWindowModel> srcWinModelDic, List<int> needCopyWinIds, Dictionary<int, HmiWindowModel> overlapWinDic, int winNoOffSet, bool copyCascadedWindow, List<int> sucessedList, List<int> failedList)
        {
            if (needCopyWinIds != null && needCopyWinIds.Count > 0)
            {
                try
                {
                    converter.PrepareConvertWindow();
                    needCopyWinIds.ForEach(oriWinNo =>
                    {
                        try
                        {
                            if (srcWinModelDic.ContainsKey(oriWinNo))
                            {
                                int destWinNo = oriWinNo - winNoOffSet;
                                // This mutates the in-memory source model, giving the copy the
                                // fresh Guid reserved in StartCopyBasicWindows.
                                srcWinModelDic[oriWinNo].UniqueId = dicWinIdMapping[srcWinModelDic[oriWinNo].UniqueId];
                                if (copyCascadedWindow)
                                {
                                    // Cascade targets are only remapped when cascaded windows were
                                    // collected, because only then are those targets sure to be in
                                    // the mapping.
                                    ReplaceCascadedWindowUniqueId(srcWinModelDic[oriWinNo]);
                                }

                                converter.ConvertSrcWindowToLocal(srcWinModelDic[oriWinNo], dicWinIdMapping);
                                if (overlapWinDic.ContainsKey(destWinNo))
                                {
                                    // The existing local window is deleted, along with its
                                    // operation record, before the copy is written to the same
                                    // number.
                                    DeleteLocalWindow(overlapWinDic[destWinNo].FileName);
                                    OperationRecordDAL.DeleteOperationRecordWindow(overlapWinDic[destWinNo].UniqueId.ToString());
                                }

                                CopyWindowToLocal(srcWinModelDic[oriWinNo], destWinNo);
                                sucessedList.Add(oriWinNo);
                            }
                        }
                        catch (Exception ex)
                        {
                            failedList.Add(oriWinNo);
                            IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Copy Source Window To Local Failed, Source Window No:" + oriWinNo, ex);
                        }
                    });

                    converter.FinishConvertWindow();
                }
                catch (Exception ex)
                {
                    IoC.Resolve<Torvoto.Services.ILoggingService>().Error("Copy Source Window To Local.", ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Rewrites each cascade reference that points at a window in this copy batch to that
        /// window's new Guid. References to windows outside the mapping keep their original value.
        /// </summary>
        private void ReplaceCascadedWindowUniqueId(HmiWindowModel winModel)
        {
            if (winModel.TopCascadedWindow != Guid.Empty && dicWinIdMapping.ContainsKey(winModel.TopCascadedWindow))
            {
                winModel.TopCascadedWindow = dicWinIdMapping[winModel.TopCascadedWindow];
            }

            if (winModel.MiddleCascadedWindow != Guid.Empty && dicWinIdMapping.ContainsKey(winModel.MiddleCascadedWindow))
            {
                winModel.MiddleCascadedWindow = dicWinIdMapping[winModel.MiddleCascadedWindow];
            }

            if (winModel.BottomCascadedWindow != Guid.Empty && dicWinIdMapping.ContainsKey(winModel.BottomCascadedWindow))
            {
                winModel.BottomCascadedWindow = dicWinIdMapping[winModel.BottomCascadedWindow];
            }
        }

        /// <summary>
        /// Serializes the model, reloads it as a window under the config folder for its type,
        /// stamps the destination number as Id, saves the file, and then registers the copy with
        /// HMIWindowService.
        /// </summary>
        private void CopyWindowToLocal(HmiWindowModel srcWinModel, int destWinNo)
        {
            HMIWindowInfo copiedWinRoot = HMIWindowInfo.FetchAsChild(srcWinModel.SaveTo(), HMIWindowService.GetConfigDir(srcWinModel.Type));
            copiedWinRoot.Id = destWinNo;
            copiedWinRoot.SaveToFile();
            HMIWindowService.CopyWindow(copiedWinRoot, false);
        }

        /// <summary>
        /// Removes a local window file. If the file does not load as a window model, nothing is
        /// deleted. An open editor for the window is closed first, with false passed as the save
        /// flag.
        /// </summary>
        private void DeleteLocalWindow(string fileName)
        {
            HmiWindowModel windowModel = HmiWindowModel.NoCacheLoadFile(new FileName(fileName));
            if (windowModel != null)
            {
                var winService = HmiServices.ProjectService.CurrentProject.Services.WindowService;

               if (winService.IsWindowOpened(windowModel.UniqueId))
                {
                    winService.CloseAndSaveWindow(windowModel.UniqueId, false);
                }

                WindowInformation winInfo = new WindowInformation();
                // The settings are read from the file before it is deleted, so the deletion
                // notification can still receive them.
                winInfo.Settings = new WindowSettingsFromFile(new FileName(fileName));
                System.IO.File.Delete(fileName);
                HMIWindowService.DeleteWindowTriggered(winInfo.Settings);
            }
        }

        /// <summary>
        /// Copies the source formula library into the current project. If any formula Ids already
        /// exist locally, the user is asked once with the names of those formulas, and answering No
        /// returns before anything is changed. If the source library is missing or has no formulas,
        /// the method does nothing.
        /// </summary>
        public void StartCopyFormularData()
        {
            List<String> overlapList = new List<String>();
            List<Guid> formulaIds = new List<Guid>();
            // 加载源配方信息
            var srcFormulaLibInfo = FormulaLibInfo.Load(_srcProjectPath);
            var destFormulaLibInfo = FormulaLibInfo.Load(FsProjectService.CurrentProject.ProjectDirectory);
            if (srcFormulaLibInfo?.Formulas != null && srcFormulaLibInfo.Formulas.Count > 0)
            {
                srcFormulaLibInfo?.Formulas.ForEach(srcInfo =>
                {
                     FormulaInfo destFormula = destFormulaLibInfo.Formulas.FirstOrDefault(x => x.Id == srcInfo.Id);
                    if (destFormula != null)
                    {
                        overlapList.Add(destFormula.NormalInfo.Name);
                    }
                    formulaIds.Add(srcInfo.Id);
                });

                if (overlapList.Count > 0)
                {
                    if (MessageService.Show(string.Format(StringParser.Parse("${res:FenviDor.HMI.Window.OverrideFormulaData}"), string.Join(", ", overlapList)), "", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.No, true) == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                }
                //删除所有配方
                string sqlFileName = SQLiteHelper.FileName(_srcProjectPath);
                string source = $"Data Source=\"{sqlFileName}\"";
                // For each source formula, its RecipeDataInfo rows are read from the source
                // project's SQLite file. DelRecipeDataById is called with the formula Id, and then
                // one INSERT statement is built per row.
                for (int i = 0; i < formulaIds.Count; i++)
                {
                    Guid guid = formulaIds[i];

                    //执行复制数据
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("SELECT*FROM RecipeDataInfo WHERE FormulaId='"+guid.ToString()+"'" );                       
                    System.Data.DataTable dt = SQLiteHelper.GetDataTable(strSql.ToString(), source);
                    RecipeFunctionDAL.DelRecipeDataById(guid.ToString());
                    List<string> listSql = new List<string>();
                    foreach (System.Data.DataRow dataRow in dt.Rows)
                    {
                        // Doubling single quotes keeps values valid inside the quoted SQL
                        // literals. For example, O'Neil becomes O''Neil.
                        string recipeId = dataRow["RecipeId"].ToString().Replace("'", "''");
                        string name = dataRow["Name"].ToString().Replace("'", "''");
                        string value = dataRow["Value"].ToString().Replace("'", "''");
                        string adrNum = dataRow["adressNum"].ToString().Replace("'", "''");
                        listSql.Add("INSERT INTO RecipeDataInfo(RecipeId,Name,Value,AdressNum,FormulaId) VALUES " + string.Format("('{0}','{1}','{2}','{3}','{4}');",recipeId,name,value,adrNum,guid));                 
                    }
                    // The INSERT statements are passed on only when the source formula had at
                    // least one row.
                    if (listSql.Count > 0)
                    {        
                        OperationRecordDAL.UpdateOperationRecordFullName(listSql);
                    }
                }



                converter.ConvertSrcFormulaDataToLocal(srcFormulaLibInfo);
                srcFormulaLibInfo?.Formulas.ForEach(srcInfo =>
                {
                    // For formulas that already exist locally, the local entry takes the source
                    // name and the library is saved. Any exception thrown while assigning
                    // FormulaDataInfo is ignored.
                    if (destFormulaLibInfo.Formulas.FirstOrDefault(x => x.Id == srcInfo.Id) != null)
                    {
                        destFormulaLibInfo.Formulas.FirstOrDefault(x => x.Id == srcInfo.Id).NormalInfo.Name = srcInfo.Normal.Name;
                        destFormulaLibInfo.Save();
                        if (destFormulaLibInfo.Formulas.FirstOrDefault(x => x.Id == srcInfo.Id).FormulaDataInfo!=null)
                        {
                            try
                            {
                                destFormulaLibInfo.Formulas.FirstOrDefault(x => x.Id == srcInfo.Id).FormulaDataInfo = srcInfo.FormulaDataInfo;
                            }
                            catch (Exception)
                            {
                                // no need handle here
                            }
                        }
                        
                    }

                    // Moves each source formula file under the current project by replacing the
                    // source directory prefix in its path. The formula is then saved at that new
                    // path.
                    string newFileName = srcInfo.FileName.Replace(_srcProjectPath, FsProjectService.CurrentProject.ProjectDirectory);
                    srcInfo.UpdateFileName(newFileName);
                    srcInfo.SaveToFile(newFileName);
                });

                destFormulaLibInfo.Formulas.Clear();

                //update nextIndex 
                FormulaLibInfoDto srcFormulaLibInfoDto = DataContractSerializerHelper.LoadDto<FormulaLibInfoDto>(HmiPathManager.Formula.GetFormulaLibraryConfigFileName(_srcProjectPath));
                var destFile = HmiPathManager.Formula.GetFormulaLibraryConfigFileName(FsProjectService.CurrentProject.ProjectDirectory);
                FormulaLibInfoDto destFormulaLibInfoDto = DataContractSerializerHelper.LoadDto<FormulaLibInfoDto>(destFile);
                // Makes the local library's NextIndex equal the source value when both config
                // files loaded and the values differ. For example, source 7 and local 3 makes
                // local 7.
                if(srcFormulaLibInfoDto!=null && destFormulaLibInfoDto!=null && destFormulaLibInfoDto.NextIndex!= srcFormulaLibInfoDto.NextIndex)
                {
                    destFormulaLibInfoDto.NextIndex = srcFormulaLibInfoDto.NextIndex;
                   DataContractSerializerHelper.SaveDto<FormulaLibInfoDto>(destFormulaLibInfoDto, destFile);
                }


                srcFormulaLibInfo?.Formulas.ForEach(destFormula =>
                {
                    var f = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
                    IFormulaInfo newFormula = f.GetFormula(Guid.Parse(destFormula.Id.ToString()));
                    if (newFormula != null && newFormula.DataProperty is FormulaDataPropertyInfo fd)
                    {

                    }


                });
               
            }
        }
    }
}
