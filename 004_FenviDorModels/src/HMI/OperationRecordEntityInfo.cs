/*
 * Serves as the tree model for the operation-record view. Windows are the top level, and each
 * window's components are loaded on demand when the window is expanded. GetChildren with no parent
 * lists the windows. With a window as parent, it rebuilds that window's component list from
 * database rows and merges rows that share a component id. It also applies the window's enable
 * state, sets per-language descriptions, and works out missing full names. Missing full names are
 * written back to the database in one batch. GetChildren sets the window's stopEvent flag to hold
 * back OperationRecordWindow's enable syncing while the list is rebuilt. The static OriEnable is
 * shared by all instances.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Csla;
using System;
using System.Data;
using System.Collections;
using System.Linq;
using Csla.Core;
using Torvoto.Controls.TreeList;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 树形结构的画面信息
    /// </summary>
    public class OperationRecordEntityInfo : ModelListBase<OperationRecordEntityInfo, OperationRecordWindow>, ITreeModel
    {
        public bool IsChanged { get; set; }
        public static OperationRecordEntityInfo CreateAsChild()
        {
            return DataPortal.CreateChild<OperationRecordEntityInfo>();
        }

        //加载没有关键列的数据
        public static OperationRecordEntityInfo FetchAsChild(List<OperationRecordWindow> operationRecordWindowList)
        {
            return DataPortal.FetchChild<OperationRecordEntityInfo>(operationRecordWindowList);
        }

        /// <summary>
        /// IsChanged is reset after the bulk add, so the initial load is not reported as a user
        /// edit.
        /// </summary>
        protected void Child_Fetch(List<OperationRecordWindow> operationRecordWindowList)
        {
            if (operationRecordWindowList != null)
            {
                AddRange(operationRecordWindowList);
                IsChanged = false;
            }
        }

        /// <summary>
        /// Captures the text between braces. For example, "{Speed}" yields "Speed".
        /// </summary>
        Regex addressRegex = new Regex("{([^}]+)}", RegexOptions.Compiled);
        /// <summary>
        /// Holds the parent window's Enable in Item1 and EnableStatus in Item2, captured before the
        /// rebuild. It is static, so every tree model instance shares it.
        /// </summary>
        static Tuple<bool, bool> OriEnable { get; set; }
        //加载子节点（动态添加）
        public IEnumerable GetChildren(object parent)
        {
            OperationRecordWindow parentItem = parent as OperationRecordWindow;
            if (parentItem == null)
            {
                using (AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Fs.ShowDialog.LoadDataMessage}"), false, false))
                {
                    if (Items!=null)
                    {
                        foreach (OperationRecordWindow item in Items)
                        {
                            yield return item;
                        }
                    }
                }
            }
            else
            {
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Fs.ShowDialog.LoadDataMessage}"), false,
                                         false))
                {
                    OriEnable = Tuple.Create(parentItem.Enable, parentItem.EnableStatus);
                    #region 加载数据
                    List<string> descStrs = new List<string>();
                    int index = 0;
                    // Set before Clear so the list's Count change does not make the window
                    // recompute Enable from an empty list.
                    parentItem.stopEvent = true;
                    parentItem.OperationRecordComponentList.Clear();
                    Dictionary<string, IHmiWindowModel> dicHmiWindowModel = new Dictionary<string, IHmiWindowModel>();
                    DataTable dt = OperationRecordDAL.LoadChildNodes(parentItem.WindowId);
                    foreach (DataRow row in dt.Rows)
                    {
                        string componentId = row["ComponentId"] != null ? (row["ComponentId"].ToString()) : null;
                        // Rows repeat per language for one component. The first row creates the
                        // component, and later rows only add descriptions. For example, rows (C1,
                        // language 1) and (C1, language 2) give one component with two description
                        // entries.
                        var componentItem = parentItem.OperationRecordComponentList.FirstOrDefault(c => c.ComponentId == componentId);
                        index++;
                        // The cast to double comes before the division. On the 3rd of 4 rows, the
                        // progress is 3/4 = 0.75.
                        monitor.Progress = (double) index/dt.Rows.Count;

                        bool isAdd = componentItem == null;
                        if (componentItem == null)
                        {
                            //组件
                            int cId = row["CID"] != null ? (int.Parse(row["CID"].ToString())) : 0;
                            string componentName = row["ComponentName"] != null ? (row["ComponentName"].ToString()) : null;
                            string fullName = row["componentFullName"] != null ? (row["componentFullName"].ToString()) : null;
                            string windowtype = row["graphicType"] != null ? (row["graphicType"].ToString()) : null;
                            bool isrecordChanges = false;
                            componentItem = OperationRecordComponent.CreateAsChild(cId, componentId, componentName, fullName, windowtype, isrecordChanges);
                            // Once the window's Enable has been set directly (EnableStatus), new
                            // components take the window's value. Otherwise they take the Enable
                            // column from their row.
                            if (OriEnable.Item2)
                            {
                                componentItem.Enable = OriEnable.Item1 ? true : false;
                            }
                            else
                            {
                                componentItem.Enable = row["Enable"] != null ? (bool.Parse(row["Enable"].ToString())) : false;
                            }
                        }
                        //description
                        int languageSN;
                        if (row["LanguageSN"] != null && int.TryParse(row["LanguageSN"].ToString(), out languageSN))
                        {
                            // Only the first description per language is kept for a component.
                            // Later rows with the same LanguageSN are ignored.
                            if (!componentItem.DescriptionDict.ContainsKey(languageSN))
                            {
                                string description = row["Description"] != null ? (row["Description"].ToString()) : null;
                                componentItem.DescriptionDict.Add(languageSN, description);
                            }
                        }
                        if (componentItem.FullName.IsNullOrEmpty())
                        {
                            GetComponentFullName(parentItem.WindowId, componentItem, descStrs, dicHmiWindowModel);
                        }

                        //窗体id
                        componentItem.WindowId = parentItem.WindowId;

                        
                        // This recording flag from the row can be overridden just below for
                        // graphic types other than NumericChar.
                        componentItem.IsRecordChanges = Convert.ToBoolean(row["IsRecordChanges"]);


                        // Only NumericChar components can be recorded. Every other type is forced
                        // to be unrecordable and not recording changes.
                        switch (componentItem.GraphicType)
                        {
                            case "NumericChar":
                                componentItem.IsRecordEnabled = true;
                                break;
                            default:
                                componentItem.IsRecordEnabled = false;
                                componentItem.IsRecordChanges = false;
                                break;
                        }
                        if (isAdd)
                        {
                            parentItem.stopEvent = true;
                            parentItem.OperationRecordComponentList.Add(componentItem);
                        }
                    }
                    //生效描述，判空
                    parentItem.Enable = OriEnable.Item1;
                    parentItem.OperationRecordComponentList.ForEach(comItem =>
                    {
                        if (comItem.DescriptionDict.ContainsKey(parentItem.LanguageSN))
                        {
                            comItem.SetDescription(comItem.DescriptionDict[parentItem.LanguageSN]);
                            // Builds the selection-name lookup from the description text in the
                            // window's current language.
                            comItem.CompCollectionDic = GetDescriptionComponent(comItem.DescriptionDict[parentItem.LanguageSN], parentItem.LanguageSN, comItem.WindowId, comItem.ComponentId);
                        }
                        else
                        {
                            comItem.SetDescription(string.Empty);
                        }
                    });
                    // The UPDATE statements collected by GetComponentFullName are sent together,
                    // once per expansion.
                    if (descStrs.Count > 0)
                    {                        //更新数据库 fullname字段
                        OperationRecordDAL.UpdateOperationRecordFullName(descStrs);
                    }
                    #endregion
                    #region 
                    if (parentItem.OperationRecordComponentList != null)
                    {
                        foreach (OperationRecordComponent item in parentItem.OperationRecordComponentList)
                        {
                            // stopEvent is cleared as items are handed out, so enable syncing
                            // resumes once the caller starts reading the rebuilt list.
                            parentItem.stopEvent = false;
                            yield return item;
                        } 
                    }
                    #endregion
                }
            }
        }
        /// <summary>
        /// Looks for {name} placeholders in the description. When a placeholder names no watch
        /// address item, it loads the component's set data and groups SelectId to SelectName by
        /// LanguageSN. It returns an empty dictionary when there is no placeholder or when every
        /// placeholder matches a watch item.
        /// </summary>
        Dictionary<int, Dictionary<string, string>> GetDescriptionComponent(string Name, int SN, string WindowId, string ComponentId)
        {
            IEnumerable<FenviDor.Hmi.WatchAddressTable.IWatchAddressItemModel> watchAddressItems = HmiServices.ProjectService.CurrentProject.Services.WatchAddressTableService.WatchAddressItems;
            Dictionary<int, Dictionary<string, string>> dicComp = new Dictionary<int, Dictionary<string, string>>();
            // A cheap pre-check that skips the regex scan for text without braces.
            if (Name.Contains("{") && Name.Contains("}"))
            {
                foreach (Match match in addressRegex.Matches(Name))
                {
                    //{（w1）w2} w1
                    string itemName = match.Groups[1].Value;
                    if (watchAddressItems.FirstOrDefault(x => x.Name == itemName) == null)
                    {
                        // The query depends only on the window and the component, so it returns
                        // the same rows for every unmatched placeholder. The duplicate checks
                        // below keep the result unchanged.
                        DataTable dt = OperationRecordDAL.GetComponentSetDataInfo(WindowId, ComponentId);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // LanguageSN in each row must be numeric text, or Convert.ToInt32
                                // throws.
                                int LanguageSN = Convert.ToInt32(dr["LanguageSN"].ToString());
                                string SelectId = dr["SelectId"]?.ToString();
                                string SelectName = dr["SelectName"]?.ToString();
                                if (!dicComp.ContainsKey(LanguageSN))
                                {
                                    Dictionary<string, string> dicName = new Dictionary<string, string>();                                   
                                    dicName.Add(SelectId, SelectName);
                                    dicComp.Add(LanguageSN, dicName);
                                }
                                else
                                {
                                    // When a SelectId repeats within a language, the first name
                                    // kept wins.
                                    if (!dicComp[LanguageSN].ContainsKey(SelectId))
                                    {
                                        dicComp[LanguageSN].Add(SelectId, SelectName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dicComp;
        }
        //是否有子节点
        public bool HasChildren(object parent)
        {
            OperationRecordWindow parentItem = parent as OperationRecordWindow;
            // True only when the window's component list exists and holds at least one item.
            return parentItem != null && parentItem.OperationRecordComponentList != null && parentItem.OperationRecordComponentList.Count > 0;
        }

        //得到组件的FullName
        private void GetComponentFullName(string windowUniqueId, OperationRecordComponent component, List<string> strings, Dictionary<string, IHmiWindowModel> dicHmiWindowModel)
        {
            // The dictionary comes from GetChildren and caches window lookups for one expansion. A
            // null result is cached too, so a missing window or project is looked up only once.
            if (!dicHmiWindowModel.ContainsKey(windowUniqueId))
            {
                // windowUniqueId must be in GUID format, or the Guid constructor throws.
                IHmiWindowModel windowModel = HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(new Guid(windowUniqueId));
                dicHmiWindowModel.Add(windowUniqueId, windowModel);
            }
            IHmiWindowModel hmiWindow = dicHmiWindowModel[windowUniqueId];
            if (hmiWindow != null)
            {
                var componnet = hmiWindow.Find(new Guid(component.ComponentId));
                if (componnet != null)
                {
                    // Each branch needs both the GraphicType value and the matching model class
                    // before it casts.
                    if (GraphicTypes.Switch.Equals(componnet.GraphicType) && componnet is Hmi.Models.Components.Parts.SwitchPart.SwitchModel)
                    {
                        var sp = componnet as Hmi.Models.Components.Parts.SwitchPart.SwitchModel;
                        component.FullName = sp.GetDisplayName();
                    }
                    else if (GraphicTypes.NumericChar.Equals(componnet.GraphicType) && componnet is Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel)
                    {
                        var nc = componnet as Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel;
                        component.FullName = nc.GetDisplayName();
                    }
                    else if (GraphicTypes.SwitchChange.Equals(componnet.GraphicType) && componnet is Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeModel)
                    {
                        var sp = componnet as Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeModel;
                        component.FullName = sp.GetDisplayName();
                    }
                    else if (GraphicTypes.SingleSelector.Equals(componnet.GraphicType) && componnet is Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel)
                    {
                        var sp = componnet as Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel;
                        component.FullName = sp.GetDisplayName();
                    }
                    else if (GraphicTypes.Sliding.Equals(componnet.GraphicType) && componnet is Hmi.Models.Components.Parts.SlidingPart.SlidingModel)
                    {
                        var sp = componnet as Hmi.Models.Components.Parts.SlidingPart.SlidingModel;
                        component.FullName = sp.GetDisplayName();
                    }
                    else if (GraphicTypes.RecipeDisplay.Equals(componnet.GraphicType) && componnet is Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel)
                    {
                        var sp = componnet as Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel;
                        // Recipe displays build the name from the graphic name and the component
                        // id instead of a display-name method.
                        component.FullName = ComponentBaseModel.GetComponentNameWithId(sp.GraphicName, sp.ComponentId);
                    }
                    if (!string.IsNullOrEmpty(component.FullName))
                    {
                        // Single quotes are doubled inside the SQL literal. For example, O'Neil
                        // becomes O''Neil.
                        strings.Add("UPDATE OperationRecordComponent SET FullName ='" + component.FullName.Replace("'", "''") + "' WHERE ComponentId = '" + component.ComponentId + "';");
                    } 
                }
            }
        }
    }
}
