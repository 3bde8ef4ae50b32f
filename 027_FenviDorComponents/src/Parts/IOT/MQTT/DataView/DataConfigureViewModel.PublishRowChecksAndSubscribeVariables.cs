/*
 * Handles the edit actions on the two variable trees of an MQTT data configuration: the publish
 * rows and the subscribe rows, where each row holds a child collection of its own type. Row
 * commands find a row by its Guid Id, first among the top-level rows and then by recursive
 * descent, and then add a default child row or remove the row. Each change is followed by a
 * recount of rows with a non-empty Id into VariablesCount and a property-change notice for the
 * delete button state. The subscribe JSON action builds a name/attribute tree and serializes it,
 * takes a snapshot of the current rows and opens a modal editor. On confirmation it copies the
 * snapshot's values back onto the returned rows, matched by MQTTName. Handle receives
 * IotPublishMessage events and refreshes the publish or subscribe combination type description.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using FenviDor.View;
using Newtonsoft.Json;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// 具体编辑界面的数据类
    /// </summary>
    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>, Torvoto.Services.IHandle<IotPublishMessage>
    {
        #region 发布变量处理

        /// <summary>
        /// 删除勾选的变量或者行
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="thisObj"></param>
        public void PublishDelteRowCheck(object obj, object thisObj)
        {
            ConfigPublishVariableInfo selectItem = obj as ConfigPublishVariableInfo;
            // Anything that is not a ConfigPublishVariableInfo makes the whole call do nothing,
            // including the recount and the notification.
            if (selectItem != null)
            {
                // Only a top-level match ends this loop. For each top-level row before the match,
                // the id is searched inside that row's child tree. A nested hit is removed there,
                // and the loop goes on through the remaining top-level rows.
                for (int i = 0; i < Model.ConfigPublishInfoData.ConfigPublishVariableData.Count; i++)
                {
                    if (selectItem.Id == Model.ConfigPublishInfoData.ConfigPublishVariableData[i].Id)
                    {
                        Model.ConfigPublishInfoData.ConfigPublishVariableData.RemoveAt(i);
                        break;
                    }
                    DeletePublishRowIdItems(selectItem.Id,
                                           Model.ConfigPublishInfoData.ConfigPublishVariableData[i].ConfigPublishArrarData);
                }
                // The count is rebuilt from the whole tree rather than decremented, so removing a
                // row with children lowers it by the size of the removed subtree.
                Model.ConfigPublishInfoData.VariablesCount = PublishNumberReleases();
                // After a removal the selection moves to the last top-level row, or to null when
                // no rows remain.
                this.SelectItemPublishItem = Model.ConfigPublishInfoData.ConfigPublishVariableData.LastOrDefault();

                NotifyOfPropertyChange(() => IsPubDelEnabled);
            }
        }

        /// <summary>
        /// Searches one level from the last row back to the first, so RemoveAt never shifts a row
        /// that has not been visited yet. The first match at a level ends that level. The rows
        /// after it at higher indexes have already been searched in depth.
        /// </summary>
        private void DeletePublishRowIdItems(Guid delId, ObservableCollection<ConfigPublishVariableInfo> configPublishArrarData)
        {
            for (int i = configPublishArrarData.Count - 1; i >= 0; i--)
            {
                if (configPublishArrarData[i].Id == delId)
                {
                    configPublishArrarData.RemoveAt(i);
                    break;
                }
                // A row that does not match is searched through its own children before the index
                // moves on.
                DeletePublishRowIdItems(delId, configPublishArrarData[i].ConfigPublishArrarData);
                // When a row's children end up empty, a new empty collection is assigned through
                // the property setter in place of the emptied instance.
                if (configPublishArrarData[i].ConfigPublishArrarData.Count == 0)
                {
                    configPublishArrarData[i].ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                }
            }
        }
        /// <summary>
        /// 添加一行变量
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="thisObj"></param>
        public void PublishAddRowCheck(object obj, object thisObj)
        {
            // Like the delete command, a cast failure skips everything, including the recount.
            ConfigPublishVariableInfo selectItem = obj as ConfigPublishVariableInfo;
            if (selectItem != null)
            {
                for (int i = 0; i < Model.ConfigPublishInfoData.ConfigPublishVariableData.Count; i++)
                {
                    // A top-level match gets the new child and ends the loop. Otherwise the id is
                    // searched for in that row's subtree by AddPublishRowIdItems.
                    if (selectItem.Id == Model.ConfigPublishInfoData.ConfigPublishVariableData[i].Id)
                    {
                        // A new child starts with a fresh Guid, the current connection id, the
                        // Internal monitor type, 4 integer places and 0 decimal places.
                        var info = ConfigPublishVariableInfo.CreateAsChild();
                        info.Id = Guid.NewGuid();
                        info.ConnId = connId;
                        info.MoniInterType = MonitorInternalType.Internal;
                        if (CombinationTypes.Any())
                        {
                            info.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                        }
                        info.IntergerPlace = "4";
                        info.DecimalPlace = "0";
                        // The id taken from the first combination type is overwritten here by the
                        // system type named KV, so the row ends up with the KV entry's id and
                        // name.
                        var kv = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                        info.BinationTypeId = kv.Id;
                        info.BinationTypeName = kv.Name;
                        // A row that has never had children gets a collection before the add, so
                        // the first child can be attached to any row.
                        if (Model.ConfigPublishInfoData.ConfigPublishVariableData[i].ConfigPublishArrarData == null)
                        {
                            Model.ConfigPublishInfoData.ConfigPublishVariableData[i].ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                        }
                        Model.ConfigPublishInfoData.ConfigPublishVariableData[i].ConfigPublishArrarData.Add(info);

                        break;
                    }
                    AddPublishRowIdItems(selectItem.Id, Model.ConfigPublishInfoData.ConfigPublishVariableData[i].ConfigPublishArrarData);
                }
                // The recount includes the new child, because it has a non-empty Id.
                Model.ConfigPublishInfoData.VariablesCount = PublishNumberReleases();
                NotifyOfPropertyChange(() => IsPubDelEnabled);
            }
        }

        /// <summary>
        /// This mirrors DeletePublishRowIdItems but adds instead of removing. The parameter is
        /// named delId, but it holds the parent id. A null child list has no rows, so that level
        /// ends at once.
        /// </summary>
        private void AddPublishRowIdItems(Guid delId, ObservableCollection<ConfigPublishVariableInfo> configPublishArrarData)
        {
            if (configPublishArrarData == null)
            {
                return;
            }
            // Walks from the last child back to the first. A match stops only this level, and rows
            // already passed have been searched in depth.
            for (int i = configPublishArrarData.Count - 1; i >= 0; i--)
            {
                if (configPublishArrarData[i].Id == delId)
                {
                    // Same defaults as a child added at the top level, including the KV override
                    // of the combination type.
                    var info = ConfigPublishVariableInfo.CreateAsChild();
                    info.Id = Guid.NewGuid();
                    info.ConnId = connId;
                    info.MoniInterType = MonitorInternalType.Internal;
                    if (CombinationTypes.Any())
                    {
                        info.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
                    }
                    info.IntergerPlace = "4";
                    info.DecimalPlace = "0";
                    var kv = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
                    info.BinationTypeId = kv.Id;
                    info.BinationTypeName = kv.Name;
                    if (configPublishArrarData[i].ConfigPublishArrarData == null)
                    {
                        configPublishArrarData[i].ConfigPublishArrarData = new ObservableCollection<ConfigPublishVariableInfo>();
                    }
                    configPublishArrarData[i].ConfigPublishArrarData.Add(info);

                    break;
                }
                // Each non-matching row is searched through its children. A null child list there
                // is caught by the check at the start.
                AddPublishRowIdItems(delId, configPublishArrarData[i].ConfigPublishArrarData);
            }
        }

        /// <summary>
        /// Counts each row reachable from the top through rows whose Id is not Guid.Empty. A row
        /// with an empty Id is not counted, and its subtree is skipped. Example: top rows A
        /// (children B, and C with child D) plus E with an empty Id give A, B, C, D = 4.
        /// </summary>
        private int PublishNumberReleases()
        {
            int number = 0;
            foreach (ConfigPublishVariableInfo configPublishVariableInfo in Model.ConfigPublishInfoData.ConfigPublishVariableData)
            {
                if (configPublishVariableInfo.Id != Guid.Empty)
                {
                    number++;
                    GetPubMoodelCount(ref number, configPublishVariableInfo.ConfigPublishArrarData);
                }
            }
            return number;
        }

        /// <summary>
        /// Adds one for each non-empty-Id row to the caller's running total. The total is passed by
        /// ref so every depth increments the same counter.
        /// </summary>
        private void GetPubMoodelCount(ref int number,
                                       ObservableCollection<ConfigPublishVariableInfo> configPublishVariableInfos)
        {
            foreach (ConfigPublishVariableInfo configPublishVariableInfo in configPublishVariableInfos)
            {
                if (configPublishVariableInfo.Id != Guid.Empty)
                {
                    number++;
                    GetPubMoodelCount(ref number, configPublishVariableInfo.ConfigPublishArrarData);
                }
            }
        }

        /// <summary>
        /// 获取通讯id 刷新组合方式
        /// </summary>
        /// <param name="message"></param>
        public void Handle(IotPublishMessage message)
        {
            // IsOkEnabled is refreshed for every message, even a null one, before any other check.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (message != null)
            {
                // PubSub 0 selects the publish description; any other value selects the subscribe
                // description.
                if (message.PubSub == 0)
                {
                    if (combinationTypes.Any())
                    {
                        // When no combination type has the message's id, the previous description
                        // stays as it was.
                        var publishItem = combinationTypes.FirstOrDefault(x => x.Id == message.BinationTypeId);
                        if (publishItem != null)
                        {
                            this.BinationTypePublishDescribe = publishItem.Name;
                        }
                    }
                }
                else
                {
                    if (combinationTypes.Any())
                    {
                        // Same lookup as the publish branch, writing the subscribe description
                        // instead.
                        var subscribeItem = combinationTypes.FirstOrDefault(x => x.Id == message.BinationTypeId);
                        if (subscribeItem != null)
                        {
                            this.BinationTypeSubscribeDescribe = subscribeItem.Name;
                        }
                    }
                }
            }

        }
        #endregion

        #region 订阅变量处理

        /// <summary>
        /// 构建订阅Json树的--成功只需要返回JSON对象
        /// </summary>
        public void SubscribeJsonConfig()
        {
            List<PublishSubscribJsonData> configPublishes = new List<PublishSubscribJsonData>();
            // The tree built here is serialized next, and the text is then unwrapped: quotes
            // around an embedded array or object are dropped and every backslash is removed. So a
            // value held as the text "[1,2]" appears as the bare array [1,2].
            this.BuildSubscribeJsonData(configPublishes, Model.ConfigSubscribeData.ConfigSubscribeVariableData);
            //生成json
            string treeToJson = tree_to_json_object_converter(configPublishes);
            //去掉数组中前一个前双引号和最后一个后双引号
            Model.ConfigSubscribeData.JsonConfig = treeToJson.Replace("\"[", "[").Replace("]\"", "]").Replace("\\", "")
                .Replace("\"{", "{").Replace("}\"", "}");
            var windowManager = IoC.Get<IWindowManager>();
            List<ConfigVariableInfoHelpModel> configVariableInfoHelps =
                new List<ConfigVariableInfoHelpModel>();

            // A null row collection becomes an empty one before the snapshot, because the snapshot
            // enumerates the rows.
            if (Model.ConfigSubscribeData.ConfigSubscribeVariableData == null)
            {
                Model.ConfigSubscribeData.ConfigSubscribeVariableData = new ObservableCollection<ConfigSubscribeVariableInfo>();
            }
            // The snapshot is a set of separate helper objects filled from the rows before the
            // dialog opens, so those values can be written back after the dialog returns.
            configVariableInfoHelps = SavePreviousSubscribeData(Model.ConfigSubscribeData.ConfigSubscribeVariableData);
            var jsonConfigSubscribeViewModel = new JsonConfigSubscribeViewModel(Model.ConfigSubscribeData, CombinationTypes, ConnId);
            // Only a true dialog result applies changes. Otherwise the model keeps the JsonConfig
            // set above and its current rows.
            if (windowManager.ShowDialog(jsonConfigSubscribeViewModel, null, WindowManagerSettings.DefaultShowDialogSettings) ==
                true)
            {
                // Snapshot values are written onto the dialog's rows before those rows replace the
                // model's collection.
                UpdateConfigSubscribeVariableData(configVariableInfoHelps,
                                                  jsonConfigSubscribeViewModel.ConfigSubscribeVariableData);

                Model.ConfigSubscribeData.JsonConfig = jsonConfigSubscribeViewModel.Model.JsonConfig;
                Model.ConfigSubscribeData.ConfigSubscribeVariableData = jsonConfigSubscribeViewModel.ConfigSubscribeVariableData;

                // ItemsSource is cleared before it is reassigned, so the grid rebinds even when
                // the same collection instance is set again.
                dataConfigure.DaSubscribe.ItemsSource = null;
                dataConfigure.DaSubscribe.ItemsSource = Model.ConfigSubscribeData.ConfigSubscribeVariableData;
            }

            // The count is recomputed on both the confirmed path and the cancelled path.
            Model.ConfigSubscribeData.VariablesCount = SubscribeNumberReleases();
        }

        private List<ConfigVariableInfoHelpModel> SavePreviousSubscribeData(ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariableInfos)
        {
            List<ConfigVariableInfoHelpModel> configVariableInfoHelps =
                new List<ConfigVariableInfoHelpModel>();
            // Builds one helper for each top-level row; each helper carries its children
            // recursively.
            foreach (ConfigSubscribeVariableInfo item in configSubscribeVariableInfos)
            {
                ConfigVariableInfoHelpModel configVariableInfoHelpModel =
                    GetConfigVariableInfoHelpSubscribeModel(item);
                configVariableInfoHelps.Add(configVariableInfoHelpModel);
            }
            return configVariableInfoHelps;
        }

        /// <summary>
        /// 解析成订阅帮助的model
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private ConfigVariableInfoHelpModel GetConfigVariableInfoHelpSubscribeModel(ConfigSubscribeVariableInfo item)
        {
            // Copies nine fields of the row. Id, ConnId and BinationTypeName are not part of the
            // snapshot.
            ConfigVariableInfoHelpModel configVariableInfoHelpModel = new ConfigVariableInfoHelpModel();
            configVariableInfoHelpModel.MQTTName = item.MQTTName;
            configVariableInfoHelpModel.AttributeData = item.AttributeData;
            configVariableInfoHelpModel.BinationTypeId = item.BinationTypeId;
            configVariableInfoHelpModel.IntergerPlace = item.IntergerPlace;
            configVariableInfoHelpModel.DecimalPlace = item.DecimalPlace;
            configVariableInfoHelpModel.VariableName = item.VariableName;
            configVariableInfoHelpModel.DefaultValue = item.DefaultValue;
            configVariableInfoHelpModel.MoniInterType = item.MoniInterType;
            configVariableInfoHelpModel.VariableId = item.VariableId;
            // Children are collected into the helper's ConfigPublishArrarData list. A null child
            // list adds nothing.
            if (item.ConfigSubscribeArrarData != null)
            {
                foreach (var configSubscribe in item.ConfigSubscribeArrarData)
                {
                    // Recursion gives the helper tree the same shape as the row tree, which the
                    // update step relies on when it matches level by level.
                    ConfigVariableInfoHelpModel ConfigVariableInfoHelpModel = GetConfigVariableInfoHelpSubscribeModel(configSubscribe);
                    configVariableInfoHelpModel.ConfigPublishArrarData.Add(ConfigVariableInfoHelpModel);
                }
            }
            return configVariableInfoHelpModel;
        }
        private void UpdateConfigSubscribeVariableData(List<ConfigVariableInfoHelpModel> configVariableInfoHelps, ObservableCollection<ConfigSubscribeVariableInfo> ConfigSubscribeVariableData)
        {
            // Each top-level dialog row is matched only against the top-level snapshot entries.
            foreach (ConfigSubscribeVariableInfo configSubscribeVariableInfo in
                                ConfigSubscribeVariableData)
            {
                UpdateConfigSubscribeVariableDataRecursive(configVariableInfoHelps,
                                                      configSubscribeVariableInfo);

            }
        }
        /// <summary>
        /// Matching is against the snapshot entries at the same level, found by MQTTName. A nested
        /// row takes its values from the children of its parent's matched entry. The first match wins when
        /// names repeat, and rows with no match keep their dialog values and are not descended
        /// into.
        /// </summary>
        private void UpdateConfigSubscribeVariableDataRecursive(List<ConfigVariableInfoHelpModel> configVariableInfoHelps, ConfigSubscribeVariableInfo item)
        {
            ConfigVariableInfoHelpModel configVariableInfoHelpModel =
                                    configVariableInfoHelps.FirstOrDefault(x => x.MQTTName == item.MQTTName);

            // A row with no snapshot entry keeps its dialog values.
            if (configVariableInfoHelpModel != null)
            {
                // MQTTName is the match key and is not assigned. Only BinationTypeId is restored;
                // BinationTypeName keeps the dialog's value.
                item.AttributeData = configVariableInfoHelpModel.AttributeData;
                item.BinationTypeId = configVariableInfoHelpModel.BinationTypeId;
                item.IntergerPlace = configVariableInfoHelpModel.IntergerPlace;
                item.DecimalPlace = configVariableInfoHelpModel.DecimalPlace;
                item.VariableName = configVariableInfoHelpModel.VariableName;
                item.DefaultValue = configVariableInfoHelpModel.DefaultValue;
                item.MoniInterType = configVariableInfoHelpModel.MoniInterType;
                item.VariableId = configVariableInfoHelpModel.VariableId;
                // Children of a matched row are each matched against the matched entry's children.
                foreach (ConfigSubscribeVariableInfo publishInfo in item.ConfigSubscribeArrarData)
                {
                    UpdateConfigSubscribeVariableDataRecursive(configVariableInfoHelpModel.ConfigPublishArrarData, publishInfo);
                }
            }
        }
        private void BuildSubscribeJsonData(List<PublishSubscribJsonData> configPublishes, ObservableCollection<ConfigSubscribeVariableInfo> variableData)
        {
            // A null list is handled as an empty one, so this level adds nothing.
            if (variableData == null)
            {
                variableData = new ObservableCollection<ConfigSubscribeVariableInfo>();
            }

            foreach (ConfigSubscribeVariableInfo configSubscribeVariableInfo in variableData)
            {
                // Rows with an empty Id are left out of the JSON together with their whole
                // subtree, the same rule the row counts use.
                if (configSubscribeVariableInfo.Id != Guid.Empty)
                {
                    // Each node carries only the row's MQTTName and AttributeData; the other row
                    // fields do not appear in the built JSON.
                    PublishSubscribJsonData publish = new PublishSubscribJsonData();
                    publish.MQTTName = configSubscribeVariableInfo.MQTTName;
                    publish.AttributeData = configSubscribeVariableInfo.AttributeData;
                    // Every node gets a child list, so a leaf carries an empty list rather than
                    // null.
                    publish.PublishJsonDatas = new List<PublishSubscribJsonData>();
                    if (configSubscribeVariableInfo.ConfigSubscribeArrarData != null
                        && configSubscribeVariableInfo.ConfigSubscribeArrarData.Count > 0)
                    {
                        BuildSubscribeJsonData(publish.PublishJsonDatas,
                                                     configSubscribeVariableInfo.ConfigSubscribeArrarData);
                    }

                    // A node is added to its parent's list after its own children are filled, so
                    // siblings keep the order of the rows.
                    configPublishes.Add(publish);
                }
            }
        }

        /// <summary>
        /// 添加一行
        /// </summary>
        public void SubscribeCreate()
        {
            // A new top-level subscribe row gets the same defaults as an added publish child:
            // fresh Guid, Internal type, 4 and 0 places, and KV replacing the first type's id.
            var info = ConfigSubscribeVariableInfo.CreateAsChild();
            info.Id = Guid.NewGuid();
            info.MoniInterType = MonitorInternalType.Internal;
            info.ConnId = ConnId;
            if (CombinationTypes.Any())
            {
                info.BinationTypeId = CombinationTypes.FirstOrDefault().Id;
            }
            info.IntergerPlace = "4";
            info.DecimalPlace = "0";

            var kv = CombinationTypes.FirstOrDefault(x => x.IsSystem && x.Name == "KV");
            info.BinationTypeId = kv.Id;
            info.BinationTypeName = kv.Name;
            // The row is added at the top level only; nested subscribe rows come from the JSON
            // dialog.
            Model.ConfigSubscribeData.ConfigSubscribeVariableData.Add(info);
            Model.ConfigSubscribeData.VariablesCount = SubscribeNumberReleases();
            NotifyOfPropertyChange(() => IsSubDelEnabled);
        }

        /// <summary>
        /// Same counting rule as the publish count, applied to the subscribe rows: an empty Id
        /// excludes the row and its subtree.
        /// </summary>
        private int SubscribeNumberReleases()
        {
            int number = 0;
            foreach (ConfigSubscribeVariableInfo configPublishVariableInfo in Model.ConfigSubscribeData.ConfigSubscribeVariableData)
            {
                if (configPublishVariableInfo.Id != Guid.Empty)
                {
                    number++;
                    GetSubMoodelCount(ref number, configPublishVariableInfo.ConfigSubscribeArrarData);
                }
            }
            return number;
        }

        /// <summary>
        /// Adds to the shared counter through ref, one for each non-empty-Id row at any depth.
        /// </summary>
        private void GetSubMoodelCount(ref int number,
                                       ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariableInfos)
        {
            foreach (ConfigSubscribeVariableInfo configPublishVariableInfo in configSubscribeVariableInfos)
            {
                if (configPublishVariableInfo.Id != Guid.Empty)
                {
                    number++;
                    GetSubMoodelCount(ref number, configPublishVariableInfo.ConfigSubscribeArrarData);
                }
            }
        }
        /// <summary>
        /// checkBox事件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="selected"></param>
        public void SubscribeSelectCheck(object obj, bool selected)
        {
            // The checkbox handler reacts only to subscribe rows; anything else is ignored.
            ConfigSubscribeVariableInfo selectItem = obj as ConfigSubscribeVariableInfo;
            if (selectItem != null)
            {
                // IsSubDelEnabled is refreshed for every subscribe row, checked or unchecked.
                NotifyOfPropertyChange(() => IsSubDelEnabled);
                // The description is cleared first, so no earlier name remains when the lookup
                // below finds nothing.
                this.BinationTypeSubscribeDescribe = "";
                // The lookup runs only while selectItemSubscribeItem is set, but the name comes
                // from the checked row's BinationTypeId.
                if (selectItemSubscribeItem != null && combinationTypes.Any())
                {
                    var subscribeItem = combinationTypes.FirstOrDefault(x => x.Id == selectItem.BinationTypeId);
                    if (subscribeItem != null)
                    {
                        this.BinationTypeSubscribeDescribe = subscribeItem.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Removes every checked subscribe row at any depth, then recounts and refreshes the delete
        /// button state.
        /// </summary>
        public void SubscribeDelete()
        {
            DeleteSubscribeSelectedItems(Model.ConfigSubscribeData.ConfigSubscribeVariableData);
            Model.ConfigSubscribeData.VariablesCount = SubscribeNumberReleases();
            NotifyOfPropertyChange(() => IsSubDelEnabled);
        }

        private void DeleteSubscribeSelectedItems(ObservableCollection<ConfigSubscribeVariableInfo> variableData)
        {
            // Walks from the end so RemoveAt leaves unvisited indexes in place. continue rather
            // than break lets several checked siblings go in one pass. A removed row's subtree is
            // dropped without being visited, so checked rows inside it need no separate removal.
            for (int i = variableData.Count - 1; i >= 0; i--)
            {
                if (variableData[i].IsSelected)
                {
                    variableData.RemoveAt(i);
                    continue;
                }

                DeleteSubscribeSelectedItems(variableData[i].ConfigSubscribeArrarData);

                // A row whose children are all gone gets a new empty collection through the
                // setter.
                if (variableData[i].ConfigSubscribeArrarData.Count == 0)
                {
                    variableData[i].ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                }
            }
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="thisObj"></param>
        public void SubscribeDelteRowCheck(object obj, object thisObj)
        {
            // Mirrors the publish row delete for subscribe rows, without moving the selection
            // afterwards.
            ConfigSubscribeVariableInfo selectItem = obj as ConfigSubscribeVariableInfo;
            if (selectItem != null)
            {
                // Only a top-level match ends the loop. Before that, each top-level row's subtree
                // is searched by DeleteSubscribeRowIdItems.
                for (int i = 0; i < Model.ConfigSubscribeData.ConfigSubscribeVariableData.Count; i++)
                {
                    if (selectItem.Id == Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].Id)
                    {
                        Model.ConfigSubscribeData.ConfigSubscribeVariableData.RemoveAt(i);
                        break;
                    }
                    DeleteSubscribeRowIdItems(selectItem.Id,
                                           Model.ConfigSubscribeData.ConfigSubscribeVariableData[i].ConfigSubscribeArrarData);
                }
                // The recount covers the whole tree, so removing a parent also drops its
                // descendants from the count.
                Model.ConfigSubscribeData.VariablesCount = SubscribeNumberReleases();
                NotifyOfPropertyChange(() => IsSubDelEnabled);
            }
        }

        /// <summary>
        /// Same backward walk as the publish version: the first match ends a level, and
        /// non-matching rows are searched in depth.
        /// </summary>
        private void DeleteSubscribeRowIdItems(Guid delId, ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeArrarData)
        {
            for (int i = configSubscribeArrarData.Count - 1; i >= 0; i--)
            {
                if (configSubscribeArrarData[i].Id == delId)
                {
                    configSubscribeArrarData.RemoveAt(i);
                    break;
                }
                DeleteSubscribeRowIdItems(delId, configSubscribeArrarData[i].ConfigSubscribeArrarData);
                // An emptied child list is replaced by a new empty collection through the property
                // setter.
                if (configSubscribeArrarData[i].ConfigSubscribeArrarData.Count == 0)
                {
                    configSubscribeArrarData[i].ConfigSubscribeArrarData = new ObservableCollection<ConfigSubscribeVariableInfo>();
                }
            }
        }

        #endregion 订阅
    }
}
