/*
 * Manages the combination types of an MQTT data configuration screen and the checks that link them
 * to the publish and subscribe variable trees. Publish and subscribe variables form nested trees,
 * since each item holds a child collection, so most helpers recurse. They fill in combination type
 * names on DTOs, look for repeated MQTT names, flatten the trees into key/value lists tagged 1 for
 * publish and 2 for subscribe, and search for a type id before deletion. The public actions
 * (create, edit, copy, delete, select) change rows through IotMqttDAL. They then reload
 * Model.CombinationTypeDatas with BinationTypeInit and the combo-box lists with
 * GetCombinationTypes, pick a selected item, and raise change notices for the OK, delete and
 * update enable flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.DataConfig;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.DAL;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Newtonsoft.Json;

namespace FenviDor.Components.Parts.IOT.MQTT.DataView
{
    /// <summary>
    /// MQTT发布/订阅数据配置界面的后台逻辑
    /// </summary>
    public partial class DataConfigureViewModel : ScreenBase<DataConfigureInfo>, Torvoto.Services.IHandle<IotPublishMessage>
    {
        /// <summary>
        /// 初始化组合类型数据配置
        /// </summary>
        private void UpdateSetPublishBinTypeId(List<ConfigPublishVariableDto> configPublishVarDto)
        {
            // Walks one level of the publish DTO tree and recurses into children, so a single call
            // on the root list handles the whole tree.
            foreach (var item in configPublishVarDto)
            {
                // An item with an empty Guid is skipped together with its whole subtree, because
                // the recursive call below is never reached for it.
                if (item.Id == Guid.Empty)
                    continue;

                // The trimmed name is written back, so the DTO itself carries it afterwards.
                item.MQTTName = item.MQTTName.Trim();

                //更新组合类型
                var dt = IotMqttDAL.GetBinationTypeById(item.BinationTypeId);
                // The name comes from the first row returned for the id; when no row comes back
                // the existing BinationTypeName is left unchanged.
                if (dt.Rows.Count > 0)
                    item.BinationTypeName = dt.Rows[0]["Name"].ToString();

                //更新组合类型
                if (item.ConfigPublishArrarDataDto.Count > 0)
                    UpdateSetPublishBinTypeId(item.ConfigPublishArrarDataDto);
            }
        }

        /// <summary>
        /// 判断MQTT发布标签是否重复
        /// </summary>
        private void GetCheckPubData(ObservableCollection<ConfigPublishVariableInfo> configPublishVariables,
            ref string mqName)
        {
            // A new dictionary is made for each call, so a repeat is found only among siblings on
            // the same level; the same name under different parents, or in a parent and its child,
            // is not reported.
            Dictionary<string, string> repeatNum = new Dictionary<string, string>();
            if (configPublishVariables != null)
            {
                foreach (var data in configPublishVariables)
                {
                    if (repeatNum.ContainsKey(data.MQTTName.Trim()))
                    {
                        // On a repeat the name is handed back through the ref parameter and the
                        // shared mqBool flag is set, then this level stops scanning.
                        mqName = data.MQTTName.Trim();
                        mqBool = true;
                        break;
                    }
                    // The key is added only after the check, so the second occurrence of a name
                    // triggers the report; for example "temp" followed by " temp " both trim to
                    // "temp".
                    repeatNum.Add(data.MQTTName.Trim(), data.MQTTName.Trim());
                    if (data.ConfigPublishArrarData != null)
                    {
                        // Children are checked with their own dictionary; a repeat found there
                        // sets mqName and mqBool but does not stop the loop at this level, so a
                        // later repeat can replace mqName.
                        GetCheckPubData(data.ConfigPublishArrarData, ref mqName);
                    }
                }
            }
        }

        /// <summary>
        /// 判断MQTT订阅标签是否重复
        /// </summary>
        private void GetCheckSubData(ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariableData,
            ref string mqName)
        {
            // Runs the same per-level duplicate search as the publish version, over the subscribe
            // tree and its ConfigSubscribeArrarData children.
            Dictionary<string, string> repeatNum = new Dictionary<string, string>();
            if (configSubscribeVariableData != null)
            {
                foreach (var data in configSubscribeVariableData)
                {
                    if (repeatNum.ContainsKey(data.MQTTName.Trim()))
                    {
                        mqName = data.MQTTName.Trim();
                        mqBool = true;
                        break;
                    }
                    repeatNum.Add(data.MQTTName.Trim(), data.MQTTName.Trim());
                    if (data.ConfigSubscribeArrarData != null)
                    {
                        GetCheckSubData(data.ConfigSubscribeArrarData, ref mqName);
                    }
                }
            }
        }

        /// <summary>
        /// 获取发布组合类型ID
        /// </summary>
        private void GetPublishBinationTypeId(ObservableCollection<ConfigPublishVariableInfo> configPublishArrarData,
            List<MqttAttbultKeyValues> binTypeId, List<MqttAttbultKeyValues> varTagId, int pubId)
        {
            // Flattens a publish tree into two lists that share one pubId: one entry per item with
            // its combination type id, and one per monitor item with its variable id.
            foreach (var item in configPublishArrarData)
            {
                // An empty Guid skips the item and all of its children, so none of them reach
                // either list.
                if (item.Id == Guid.Empty)
                    continue;

                var mqttAttbult = new MqttAttbultKeyValues();
                mqttAttbult.PubsubId = pubId;
                // PubSubType 1 marks publish entries; the subscribe version fills the same lists
                // with 2.
                mqttAttbult.PubSubType = 1;
                mqttAttbult.ValueId = item.BinationTypeId.ToString();
                binTypeId.Add(mqttAttbult);
                if (item.MoniInterType == MonitorInternalType.Monitor)
                {
                    // A missing variable id is replaced by "0" on the item itself before it is
                    // copied, so the entry never holds an empty string and the item keeps the "0".
                    if (string.IsNullOrEmpty(item.VariableId))
                        item.VariableId = "0";
                    var attributeKeyValues = new MqttAttbultKeyValues();
                    attributeKeyValues.PubsubId = pubId;
                    attributeKeyValues.PubSubType = 1;
                    attributeKeyValues.ValueId = item.VariableId;
                    varTagId.Add(attributeKeyValues);
                }
                // Count is read directly, so the child collection must not be null at this point.
                if (item.ConfigPublishArrarData.Count > 0)
                    GetPublishBinationTypeId(item.ConfigPublishArrarData, binTypeId, varTagId, pubId);
            }
        }

        /// <summary>
        /// 获取订阅组合类型ID
        /// </summary>
        private void GetSubscribeBinationTypeId(ObservableCollection<ConfigSubscribeVariableInfo> configSubscribeVariableInfos,
            List<MqttAttbultKeyValues> binTypeId, List<MqttAttbultKeyValues> varTagId, int subId)
        {
            // Mirrors the publish flattening for subscribe items, tagging each entry with
            // PubSubType 2 and the given subId.
            foreach (var item in configSubscribeVariableInfos)
            {
                if (item.Id == Guid.Empty)
                    continue;

                var mqttAttbult = new MqttAttbultKeyValues();
                mqttAttbult.PubsubId = subId;
                mqttAttbult.PubSubType = 2;
                mqttAttbult.ValueId = item.BinationTypeId.ToString();
                binTypeId.Add(mqttAttbult);
                if (item.MoniInterType == MonitorInternalType.Monitor)
                {
                    // Empty variable ids become "0" on the subscribe item too, so the item changes
                    // along with the entry.
                    if (string.IsNullOrEmpty(item.VariableId))
                        item.VariableId = "0";
                    var attributeKeyValues = new MqttAttbultKeyValues();
                    attributeKeyValues.PubsubId = subId;
                    attributeKeyValues.PubSubType = 2;
                    attributeKeyValues.ValueId = item.VariableId;
                    varTagId.Add(attributeKeyValues);
                }
                if (item.ConfigSubscribeArrarData.Count > 0)
                    GetSubscribeBinationTypeId(item.ConfigSubscribeArrarData, binTypeId, varTagId, subId);
            }
        }

        /// <summary>
        /// 取消数据配置界面
        /// </summary>
        public void Cancel()
        {            
            // Closes the screen with a false result, which a dialog caller sees as cancelled.
            TryClose(false);
        }

        /// <summary>
        /// 创建组合类型
        /// </summary>
        public void CreateBinationType()
        {            
            // A new child model is edited in the dialog but is not added to any list here; the
            // lists are reloaded from the database afterwards instead.
            var combinationTypesModel = CombinationTypeInfo.CreateAsChild();
            var winManager = IoC.Get<IWindowManager>();
            var combinationTypesVm = new CombinationTypeViewModel(combinationTypesModel, Model.ConnId);

            // ShowDialog returns a nullable bool; only an explicit true rebuilds the combo-box
            // lists, while null or false leaves them as they were.
            var result = winManager.ShowDialog(combinationTypesVm, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                GetCombinationTypes();
            }
            // The grid list is reloaded whether or not the dialog was confirmed, and the last
            // loaded row becomes the selection.
            BinationTypeInit();
            this.CombinationTypeSelectedItem = this.Model.CombinationTypeDatas.LastOrDefault();
            // The three flags are raised again so that bound buttons re-evaluate against the new
            // list and selection.
            NotifyOfPropertyChange<bool>(() => this.IsOkEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsDelEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsUpdateEnabled);
        }

        /// <summary>
        /// 组合类型到数据集合
        /// </summary>
        private void GetCombinationTypes()
        {
            // Builds two lists from one query for ConnId: CombinationTypes holds the plain rows,
            // and ModifyCombination holds the same rows behind a prompt entry.
            CombinationTypes = new ObservableCollection<CombinationTypeInfo>();
            System.Data.DataTable data = IotMqttDAL.GetBinationType(ConnId);
            foreach (System.Data.DataRow row in data.Rows)
            {
                var combinationType = CombinationTypeInfo.CreateAsChild();
                // Id and IsSystem are converted from their string form, so a value that does not
                // parse, such as an empty IsSystem, makes Convert throw a FormatException.
                combinationType.Id = Convert.ToInt32(row["Id"].ToString());
                combinationType.Name = row["Name"].ToString();
                combinationType.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());
                CombinationTypes.Add(combinationType);
            }
            //发布
            if (dataConfigure != null)
            {
                // Setting ItemsSource to null first forces the grid to rebind even when the same
                // collection instance is assigned again, so it re-reads its rows.
                dataConfigure.DaPublish.ItemsSource = null;
                dataConfigure.DaPublish.ItemsSource = Model.ConfigPublishInfoData.ConfigPublishVariableData;
                //订阅
                dataConfigure.DaSubscribe.ItemsSource = null;
                dataConfigure.DaSubscribe.ItemsSource = Model.ConfigSubscribeData.ConfigSubscribeVariableData;
            }
            // The prompt entry with Id -1 is always added first, ahead of the database rows.
            ModifyCombination = new ObservableCollection<CombinationTypeInfo>();
            this.ModifyCombination.Add(new CombinationTypeInfo
            {
                Id = -1,
                Name = StringParser.Parse("${res:iotmqtt.data.configuration.Please.select.a.combination.type}"),
            });
            foreach (System.Data.DataRow row in data.Rows)
            {
                var combinationType = CombinationTypeInfo.CreateAsChild();
                combinationType.Id = Convert.ToInt32(row["Id"].ToString());
                combinationType.Name = row["Name"].ToString();
                combinationType.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());
                ModifyCombination.Add(combinationType);
            }

            // The prompt entry was just added, so the count is at least one and the first item is
            // always the prompt; both publish and subscribe type ids therefore reset to -1 on
            // every reload.
            if (ModifyCombination.Count > 0)
            {
                PublishBinationTypeId = this.ModifyCombination.FirstOrDefault().Id;
                SubscribeBinationTypeId = this.ModifyCombination.FirstOrDefault().Id;
            }
        }

        /// <summary>
        /// 组合类型全选
        /// </summary>
        public void BinationTypeSelectAll(bool selected)
        {
            // Sets the flag on every item in the grid list only; CombinationTypes and
            // ModifyCombination hold other instances and are not touched.
            Model.CombinationTypeDatas.ForEach(x => x.IsSelected = selected);
            NotifyOfPropertyChange<bool>(() => this.IsOkEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsDelEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsUpdateEnabled);
        }

        /// <summary>
        /// 删除组合类型
        /// </summary>
        public void DelBinationType()
        {
            var topmiddle = StringParser.Parse("${res:iotmqtt.data.configuration.Delete.combination.type}");
            var topcaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
            // Cancel is the default button, and any answer other than OK leaves every type in
            // place.
            if (Torvoto.Presentation.Services.MessageService.Show(topmiddle, topcaption,
                    MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, MessageBoxResult.Cancel, false)
                != MessageBoxResult.OK)
            {
                return;
            }
            // isDel marks a type that is still referenced and isProhibitDel marks a system type;
            // either one blocks the whole deletion, not only the type that failed.
            bool isDel = false;
            bool isProhibitDel = false;
            // Each return inside this lambda ends the check for the current type only; the scan
            // goes on with the next selected type, so one click can show several messages.
            this.Model.CombinationTypeDatas.Where(x => x.IsSelected).ForEach(x =>
            {
                if (x.IsSystem)
                {
                    isProhibitDel = true;
                    var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.Systemdefault.settings.cannotbedeleted}")
                        , caption);
                    return;
                }
                // A type counts as used when a top-level publish variable holds its id, or when
                // any nested child does, which the recursive helper finds.
                foreach (var item in this.Model.ConfigPublishInfoData.ConfigPublishVariableData)
                {
                    if (item.BinationTypeId == x.Id)
                    {
                        var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        isDel = true;
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.node.configurationis.in.use.and.cannot.be.deleted}")
                            , caption);
                        return;
                    }
                    if (IsDeletePublishCombinationType(x.Id, item.ConfigPublishArrarData))
                    {
                        isDel = true;
                        var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.node.configurationis.in.use.and.cannot.be.deleted}")
                            , caption);
                        return;
                    }
                }
                //订阅中是否用到 组合类型删除时判断
                foreach (var item in this.Model.ConfigSubscribeData.ConfigSubscribeVariableData)
                {
                    if (item.BinationTypeId == x.Id)
                    {
                        isDel = true;
                        var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.node.configurationis.in.use.and.cannot.be.deleted}")
                            , caption);
                        return;
                    }
                    if (IsDeleteSubscribeCombinationType(x.Id, item.ConfigSubscribeArrarData))
                    {
                        isDel = true;
                        var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.node.configurationis.in.use.and.cannot.be.deleted}")
                            , caption);
                        return;
                    }
                }
                //判断项目中是否用到
                var useBinTyep = IotMqttDAL.GetBinationTypeUse(x.Id);
                if (useBinTyep.Rows.Count > 0)
                {
                    isDel = true;
                    var caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.data.configuration.MQTT.node.configurationis.in.use.and.cannot.be.deleted}")
                        , caption);
                    return;
                }
            });
            // Rows are deleted only when every selected type passed all the checks; otherwise
            // nothing is deleted.
            if (!isProhibitDel && !isDel)
            {
                //删除表中的值。
                this.Model.CombinationTypeDatas.Where(x => x.IsSelected).ForEach(x =>
                {
                    // Each selected type is removed from the database first; the list handling
                    // that follows only trims the in-memory copy before both lists are rebuilt.
                    IotMqttDAL.DeleteBinationType(x.Id);
                    //删除组合类型集合
                    if (CombinationTypes != null)
                    {
                        var index = CombinationTypes.FindIndex(z => z.Id == x.Id);
                        if (index != -1)
                            CombinationTypes.Remove(Model.CombinationTypeDatas[index]);
                    }
                });
                // Reloads the grid list and the combo-box lists from the database, then selects
                // the last remaining row, or null when none is left.
                BinationTypeInit();
                GetCombinationTypes();
                this.CombinationTypeSelectedItem = this.Model.CombinationTypeDatas.LastOrDefault();
            }
            NotifyOfPropertyChange<bool>(() => this.IsOkEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsDelEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsUpdateEnabled);
        }

        /// <summary>
        /// 删除时判断已发布变量是否含有选中项
        /// </summary>
        private bool IsDeletePublishCombinationType(int id, ObservableCollection<ConfigPublishVariableInfo> ConfigPublishArrarData)
        {
            // Depth-first search that returns true as soon as an item at any depth carries the id,
            // checking each item before its own children.
            bool isDel = false;
            foreach (var item in ConfigPublishArrarData)
            {
                if (item.BinationTypeId == id)
                {
                    isDel = true;
                    break;
                }
                // The child result replaces isDel: true ends the loop at once, and false lets the
                // next sibling be checked. For example, id 5 held only by a grandchild returns
                // true up through both levels.
                isDel = IsDeletePublishCombinationType(id, item.ConfigPublishArrarData);
                if (isDel)
                {
                    isDel = true;
                    break;
                }
            }
            // An empty collection returns false.
            return isDel;
        }

        /// <summary>
        /// 删除时判断已订阅变量是否含有选中项
        /// </summary>
        private bool IsDeleteSubscribeCombinationType(int id, ObservableCollection<ConfigSubscribeVariableInfo> ConfigPublishArrarData)
        {
            // Performs the same depth-first search over subscribe items and their
            // ConfigSubscribeArrarData children; the parameter name matches the publish version
            // but holds subscribe items.
            bool isDel = false;
            foreach (var item in ConfigPublishArrarData)
            {
                if (item.BinationTypeId == id)
                {
                    isDel = true;
                    break;
                }
                isDel = IsDeleteSubscribeCombinationType(id, item.ConfigSubscribeArrarData);
                if (isDel)
                {
                    isDel = true;
                    break;
                }
            }
            return isDel;
        }

        /// <summary>
        /// 组合类型初始化
        /// </summary>
        private void BinationTypeInit()
        {
            // Model.CombinationTypeDatas is replaced with a new collection rather than cleared, so
            // checks on the old items are lost and any caller that needs them must save and
            // restore them.
            System.Data.DataTable data = IotMqttDAL.GetBinationType(ConnId);
            Model.CombinationTypeDatas = new ObservableCollection<CombinationTypeInfo>();
            foreach (System.Data.DataRow row in data.Rows)
            {
                var combinationType = CombinationTypeInfo.CreateAsChild();
                combinationType.Id = Convert.ToInt32(row["Id"].ToString());
                combinationType.Name = row["Name"].ToString();
                // Unlike the combo-box lists, the grid list also loads Describe and Format, which
                // copying reads from these items.
                combinationType.Describe = row["Describe"].ToString();
                combinationType.Format = row["Format"].ToString();
                combinationType.IsSystem = Convert.ToBoolean(row["IsSystem"].ToString());
                Model.CombinationTypeDatas.Add(combinationType);
            }
        }

        /// <summary>
        /// 组合类型选择
        /// </summary>
        public void BinationTypeSelectCheck(object obj, bool selected)
        {
            // Items are matched by Id so the flag is set on the instance held in
            // Model.CombinationTypeDatas; an obj of another type does nothing and raises no
            // notices.
            var current = obj as CombinationTypeInfo;
            if (current != null)
            {
                //查询是否含有类型
                var isBin = Model.CombinationTypeDatas.FirstOrDefault(x => x.Id == current.Id);
                if (isBin != null)
                {
                    Model.CombinationTypeDatas.FirstOrDefault(x => x.Id == current.Id).IsSelected = selected;
                }
                NotifyOfPropertyChange<bool>(() => this.IsOkEnabled);
                NotifyOfPropertyChange<bool>(() => this.IsDelEnabled);
                NotifyOfPropertyChange<bool>(() => this.IsUpdateEnabled);
            }
        }

        #region 编辑组合类型
        /// <summary>
        /// 组合类型编辑Command
        /// </summary>
        public System.Windows.Input.ICommand CombinTypeEditCommand
        {
            get
            {
                // The command is created on first access and reused, and it can execute only while
                // a type is selected.
                return combinTypeEditCommand ??
                    (combinTypeEditCommand = new Torvoto.Obdetor.Commons.Windows.Commands.DelegateCommand(
                        () =>
                        {
                            UpdateBinationType();
                        },
                        () =>
                        {
                            return this.CombinationTypeSelectedItem != null;
                        }));
            }
        }

        /// <summary>
        /// 组合类型编辑
        /// </summary>
        public void UpdateBinationType()
        {
            // Ids of checked rows are saved before the dialog opens, because BinationTypeInit
            // below rebuilds the list with new, unchecked objects.
            List<int> bintypeId = new List<int>();
            foreach (var item in Model.CombinationTypeDatas)
            {
                if (item.IsSelected)
                    bintypeId.Add(item.Id);
            }
            var combinationTypesDTO = new CombinationTypeDto();
            var combinationString = string.Empty;
            if (this.CombinationTypeSelectedItem != null)
            {
                this.CombinationTypeSelectedItem.Save(combinationTypesDTO);
                combinationString = JsonConvert.SerializeObject(combinationTypesDTO);
            }
            //编辑
            var combinationTypesModel = CombinationTypeSelectedItem;
            // Unlike creation, the dialog receives the currently selected item rather than a new
            // model.
            var winManager = IoC.Get<IWindowManager>();
            var combinationTypesVm = new CombinationTypeViewModel(combinationTypesModel, Model.ConnId);

            // Only a true result refreshes the combo-box lists; the grid list is reloaded either
            // way.
            var result = winManager.ShowDialog(combinationTypesVm, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                GetCombinationTypes();
            }
            BinationTypeInit();
            //查询当前集合
            this.CombinationTypeSelectedItem = this.Model.CombinationTypeDatas.LastOrDefault();

            // Restores checks by Id on the reloaded objects and ignores ids that are no longer
            // found. The last restored id becomes the selection: with checked ids 3 and 7, both
            // stay checked and 7 is selected. If nothing is restored, the last loaded row stays
            // selected.
            foreach (var item in bintypeId)
            {
                var nindex = Model.CombinationTypeDatas.FindIndex(x => x.Id == item);
                if (nindex != -1)
                {
                    Model.CombinationTypeDatas[nindex].IsSelected = true;
                    this.CombinationTypeSelectedItem = Model.CombinationTypeDatas[nindex];
                }
            }
            NotifyOfPropertyChange<bool>(() => this.IsOkEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsDelEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsUpdateEnabled);
        }

        #endregion

        #region 组合类型复制
        /// <summary>
        /// 组合类型复制
        /// </summary>
        public void CopyBinationType()
        {
            // Each selected type is copied under its name plus "_copy", with a number appended
            // when such names already exist for this connection.
            List<long> binNames = new List<long>();
            long maxNum = 0;
            bool isMatch = false;
            foreach (var item in Model.CombinationTypeDatas.Where(x => x.IsSelected))
            {
                // The list and flag are reset for each type, so numbering for one name does not
                // carry over to the next.
                binNames.Clear();
                isMatch = false;
                var bname = item.Name + "_copy";
                var bina = IotMqttDAL.GetMqttBinationTypeByNameExTent(bname, Model.ConnId);
                foreach (DataRow row in bina.Rows)
                {
                    var value = row["Name"].ToString();
                    // Any returned name containing the base adds 0, and a trailing number after
                    // "_copy" is added as well; the highest value plus one becomes the suffix.
                    if (value.Contains(bname))
                    {
                        isMatch = true;
                        binNames.Add(0);
                        // The pattern needs digits at the very end, right after "_copy", so
                        // "Temp_copy2_x" adds only 0.
                        Match match = Regex.Match(value, @"_copy(\d+)$");
                        if (match.Success)
                        {
                            //提取末尾数字
                            string numberPart = match.Groups[1].Value;
                            //输出结果
                            long nums; if (long.TryParse(numberPart, out nums))
                            {
                                binNames.Add(nums);
                            }
                        }
                    }
                }
                if (isMatch)
                {
                    // For "Temp", if "Temp_copy" and "Temp_copy2" exist, the list holds 0, 0 and
                    // 2, so maxNum is 3 and the copy is named "Temp_copy3". With only "Temp_copy"
                    // it becomes "Temp_copy1", and with no match the name stays "Temp_copy".
                    maxNum = binNames.Max() + 1;
                    bname = bname + string.Format("{0}", maxNum);
                }
                // Copies keep Format and Describe from the source and are stored as non-system
                // types, so the system-type check in deletion does not block them.
                IotMqttDAL.AddBinationType(Model.ConnId, bname, item.Format, item.Describe, false);
            }
            // Both lists are rebuilt once after all copies are added, and the last loaded row
            // becomes the selection.
            BinationTypeInit();
            GetCombinationTypes();
            this.CombinationTypeSelectedItem = this.Model.CombinationTypeDatas.LastOrDefault();
            NotifyOfPropertyChange<bool>(() => this.IsOkEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsDelEnabled);
            NotifyOfPropertyChange<bool>(() => this.IsUpdateEnabled);
        }
        #endregion
    }
}
