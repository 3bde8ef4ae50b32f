/*
 * Edits the ordered list of data items that belong to one recipe formula and keeps their register
 * layout consistent. Each item occupies a run of words that starts at its AdressNum offset:
 * StringLength words for a scalar, or GroupLength times StringLength for an array. Every add,
 * insert, remove, edit or move first shifts the offsets of the items that follow;
 * UpdateFormulaData then turns offsets into absolute addresses, names and index addresses, and
 * UpdateSerialNumber renumbers the items. A child-changed handler on the item collection pushes
 * type, place and limit changes from an array item into its sub-items and rebuilds sub-item lists.
 * Structural changes are first checked with OperationJudgment against the recipe log, and refused
 * with a warning when a screen component uses an affected item.
 */
using Torvoto;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IWindowManager = Caliburn.Micro.IWindowManager;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.Formula
{
    /// <summary>
    /// All state lives in Model, the property object passed to the constructor. Its
    /// FormulaDataInfos collection is the list every command reads and changes, and its
    /// CommandOperationAddress is the base that item offsets are added to.
    /// </summary>
    public class ReciptFunctionDataItemViewModel : ScreenBase<FormulaDataPropertyInfo>, IHandle<FormulaDataEnableInfo>
    {
        /// <summary>
        /// Clone of the item collection, taken as the constructor's last step after serial numbers
        /// have been assigned.
        /// </summary>
        private FormulaDataInfoCollection _formulaDataInfos;

        private FormulaDataInfo selectedItem;

        /// <summary>
        /// Sub-item of an expanded array item that the user picked. It is set by
        /// FormulaDataSubSelection and, when still empty, by Expanded.
        /// </summary>
        private object selectedItem2;

        /// <summary>
        /// Each command field is filled on the first read of its matching property and reused
        /// afterwards.
        /// </summary>
        private ICommand addCommand;

        private ICommand removeCommand;

        private ICommand editCommand;

        private ICommand initCommand;

        /// <summary>
        /// Stored recipe value rows for this formula. InitItem loads them, and replaces them with
        /// the dialog's result when that dialog returns true.
        /// </summary>
        private List<RecipeDataModel> _recipeDataModels;

        /// <summary>
        /// Copy of the item, taken by EditItem before it opens the edit dialog.
        /// </summary>
        private FormulaDataInfo _formulaDataInfo;


        private ICommand upCommand;

        private ICommand downCommand;

        private ICommand insertCommand;

        private ReciptFunctionDataItemView _view;

        /// <summary>
        /// Both lookup lists are fetched once, in the constructor.
        /// </summary>
        public DataGroupCollection DataGroups { get; set; }

        public DataTypeInfoCollection DataTypes { get; set; }

        /// <summary>
        /// Selecting an array item expands it and collapses every other top-level item, so at most
        /// that one array shows its sub-items. Selecting a scalar, or null, leaves the expansion
        /// states as they are. Items are compared by Id, not by reference.
        /// </summary>
        public FormulaDataInfo SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                if (selectedItem != null && selectedItem.IsDataGroup)
                {
                    selectedItem.IsExpanded = true;
                    Model.FormulaDataInfos.ForEach(x =>
                    {
                        if (x.Id != selectedItem.Id)
                        {
                            x.IsExpanded = false;
                        }
                    });
                }
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public object SelectedItem2
        {
            get => selectedItem2;
            set
            {
                selectedItem2 = value;
                NotifyOfPropertyChange(() => SelectedItem2);
            }
        }

        /// <summary>
        /// Model must be assigned before SelectedItem, because the SelectedItem setter reads
        /// Model.FormulaDataInfos. The first item becomes the selection, and its address hides the
        /// word-count and data-type fields.
        /// </summary>
        public ReciptFunctionDataItemViewModel(FormulaDataPropertyInfo model, FormulaNormalInfo formulaNormal, string formulaId)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataViewModel.DataInfo}");
            Model = model;
            SelectedItem = Model.FormulaDataInfos.ElementAtOrDefault(0);
            SelectedItem.Address.WordCountIsVisible = false;
            SelectedItem.Address.DataTypeIsVisible = false;
            DataTypes = DataTypeInfoCollection.Fetch();
            DataGroups = DataGroupCollection.Fetch();
            // Each handler is removed before it is added, so this instance never holds two
            // subscriptions to the same event.
            model.CommandOperationAddress.PropertyChanged -= CommandOperationAddress_PropertyChanged;
            model.CommandOperationAddress.PropertyChanged += CommandOperationAddress_PropertyChanged;
            // With DisContinNumber equal to 1, the command address also hides its word-count and
            // data-type fields. UpdateFormulaData repeats this check after every layout change.
            if (model.DisContinNumber == 1)
            {
                model.CommandOperationAddress.WordCountIsVisible = false;
                model.CommandOperationAddress.DataTypeIsVisible = false;
            }
            model.FormulaDataInfos.ChildChanged -= FormulaDataInfos_ChildChanged;
            model.FormulaDataInfos.ChildChanged += FormulaDataInfos_ChildChanged;
            model.PropertyChanged -= Model_PropertyChanged;
            model.PropertyChanged += Model_PropertyChanged;
            FormulaNormalInfo = formulaNormal;
            FormulaId = formulaId;
            Dg2Visibility = Visibility.Collapsed.ToString();
            // Serial numbers are assigned before the clone below is taken, so the clone carries
            // them.
            UpdateSerialNumber();
            _formulaDataInfos = model.FormulaDataInfos.Clone();
        }

        /// <summary>
        /// Reacts only when DisContinNumber changes to 1. Any other property or value leaves the
        /// model untouched.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisContinNumber")
            {
                if (Model.DisContinNumber == 1)
                {
                    if (Model.CommandOperationAddress.DeviceId == Guid.Empty)
                    {
                        IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    }
                    // The local device is used only when the command address has no device yet, so
                    // a device already chosen is kept. A null result from the manager changes
                    // nothing.
                    var xx = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();//当前本地地址机信息
                    if (xx != null)
                    {
                        var yy = Model.CommandOperationAddress.DeviceId;
                        if (Model.CommandOperationAddress.DeviceId == Guid.Empty)
                        {
                            Model.CommandOperationAddress.DeviceId = xx.DeviceId;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// One handler serves every property change raised by any item in the collection. Each
        /// branch matches a property name and acts on e.ChildObject. Events without
        /// PropertyChangedArgs, such as list changes, are ignored. The branches are separate if
        /// statements, so only the names tested below cause any work.
        /// </summary>
        private void FormulaDataInfos_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            if (e.PropertyChangedArgs != null)
            {
                // A renamed item changes its sub-item names and its index address, and
                // UpdateFormulaData rebuilds both.
                if (e.PropertyChangedArgs.PropertyName == "Name")
                {
                    UpdateFormulaData();
                }
                // Both address fields are hidden on every IsEnterAddress change. Turning the flag
                // on also fills an empty device id from the local device, while an address that
                // already has a device keeps it.
                if (e.PropertyChangedArgs.PropertyName == "IsEnterAddress")
                {
                    var xx = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();//当前本地地址机信息
                    if (e.ChildObject is FormulaDataInfo)
                    {
                        FormulaDataInfo formulaDataInfo = e.ChildObject as FormulaDataInfo;
                        formulaDataInfo.Address.WordCountIsVisible = false;
                        formulaDataInfo.Address.DataTypeIsVisible = false;
                        if (!formulaDataInfo.IsEnterAddress)
                        {
                            formulaDataInfo.Address.WordCountIsVisible = false;
                            formulaDataInfo.Address.DataTypeIsVisible = false;
                        }
                        else
                        {
                            if (formulaDataInfo.Address.DeviceId == Guid.Empty)
                            {
                                formulaDataInfo.Address.DeviceId = xx.DeviceId;
                                formulaDataInfo.Address.WordCountIsVisible = false;
                                formulaDataInfo.Address.DataTypeIsVisible = false;
                            }
                        }
                    }
                }
                // A type change on an array item is copied into every sub-item, with type-specific
                // defaults. A type change on a scalar only collapses it.
                if (e.PropertyChangedArgs.PropertyName == "DataType")
                {

                    if (e.ChildObject is FormulaDataInfo model)
                    {
                        if (model.IsDataGroup)
                        {
                            model.IsExpanded = true;
                            foreach (var item in model.GroupFormulaData)
                            {
                                item.DataType = model.DataType;
                                // Bool sub-items get limits 0 and 1, with one integer place and no
                                // decimals. String sub-items get zero limits and zero places,
                                // whatever the limit kinds are.
                                if (model.DataType == DataType.Bool)
                                {
                                    item.MaxLimit.Constant = 1;
                                    item.MinLimit.Constant = 0;

                                    item.IntergerPlace = 1;
                                    item.DecimalPlace = 0;
                                }
                                else if (model.DataType == DataType.String)
                                {
                                    item.MaxLimit.Constant = 0;
                                    item.MinLimit.Constant = 0;

                                    item.IntergerPlace = 0;
                                    item.DecimalPlace = 0;
                                }
                                else
                                {
                                    // Numeric sub-items copy the parent's places, lead-zero flag
                                    // and limit kinds. Only limits of kind Constant are then
                                    // overwritten with the type's range from UpperLowerUpdata and
                                    // formatted into the input strings. Limits bound to a variable
                                    // keep their binding.
                                    item.IntergerPlace = model.IntergerPlace;
                                    item.DecimalPlace = model.DecimalPlace;
                                    item.DataType = model.DataType;
                                    item.IsLeadZero = model.IsLeadZero;

                                    object max = 0, min = 0;
                                    item.MaxLimit.VariableType = model.MaxLimit.VariableType;
                                    item.MinLimit.VariableType = model.MinLimit.VariableType;
                                    UpperLowerUpdata(item.IntergerPlace, item.DecimalPlace, item.DataType, out max, out min);
                                    if (item.MaxLimit.VariableType == VariableType.Constant)
                                    {
                                        item.MaxLimit.Constant = max;
                                        item.InputMaxValue = InputValueChanged(item.MaxLimit.Constant, item.DecimalPlace, item.DataType);
                                    }
                                    if (item.MinLimit.VariableType == VariableType.Constant)
                                    {
                                        item.MinLimit.Constant = min;
                                        item.InputMinValue = InputValueChanged(item.MinLimit.Constant, item.DecimalPlace, item.DataType);
                                    }
                                }
                            }
                        }
                        else
                        {
                            model.IsExpanded = false;
                        }
                    }
                }
                // A place-count change first recomputes the item's own constant limits from its
                // new integer and decimal places and formats them into InputMaxValue and
                // InputMinValue.
                if (e.PropertyChangedArgs.PropertyName == "IntergerPlace" || e.PropertyChangedArgs.PropertyName == "DecimalPlace")
                {
                    if (e.ChildObject is FormulaDataInfo model)
                    {
                        object max = 0, min = 0;
                        UpperLowerUpdata(model.IntergerPlace, model.DecimalPlace, model.DataType, out max, out min);
                        if (model.MaxLimit.VariableType == VariableType.Constant)
                        {
                            model.MaxLimit.Constant = max;
                            model.InputMaxValue = InputValueChanged(model.MaxLimit.Constant, model.DecimalPlace, model.DataType);
                        }
                        if (model.MinLimit.VariableType == VariableType.Constant)
                        {
                            model.MinLimit.Constant = min;
                            model.InputMinValue = InputValueChanged(model.MinLimit.Constant, model.DecimalPlace, model.DataType);
                        }
                        if (model.IsDataGroup)
                        {
                            // For an array, places, type, lead-zero flag and limit kinds are
                            // copied into each sub-item, and its constant limits are recomputed
                            // the same way. The max and min values are reset before each
                            // sub-item's call.
                            foreach (var item in model.GroupFormulaData)
                            {
                                max = 0;
                                min = 0;
                                item.IntergerPlace = model.IntergerPlace;
                                item.DecimalPlace = model.DecimalPlace;
                                item.DataType = model.DataType;
                                item.IsLeadZero = model.IsLeadZero;
                                UpperLowerUpdata(item.IntergerPlace, item.DecimalPlace, item.DataType, out max, out min);

                                item.MaxLimit.VariableType = model.MaxLimit.VariableType;
                                item.MinLimit.VariableType = model.MinLimit.VariableType;
                                if (item.MaxLimit.VariableType == VariableType.Constant)
                                {
                                    item.MaxLimit.Constant = max;
                                    item.InputMaxValue = InputValueChanged(item.MaxLimit.Constant, item.DecimalPlace, item.DataType);
                                }
                                if (item.MinLimit.VariableType == VariableType.Constant)
                                {
                                    item.MinLimit.Constant = min;
                                    item.InputMinValue = InputValueChanged(item.MinLimit.Constant, item.DecimalPlace, item.DataType);
                                }
                            }
                        }
                    }
                }
                // Turning the array flag on, or changing GroupLength, rebuilds the sub-item list
                // with exactly GroupLength entries, reusing existing sub-items by position.
                if (e.PropertyChangedArgs.PropertyName == "IsDataGroup" || e.PropertyChangedArgs.PropertyName == "GroupLength")
                {
                    if (e.ChildObject is FormulaDataInfo formulaDataInfo)
                    {
                        /*先备份*/
                        if (formulaDataInfo.GroupFormulaDataBack == null)
                        {
                            formulaDataInfo.GroupFormulaDataBack = new ObservableCollection<ReciptGroupDataInfo>();
                        }
                        if (formulaDataInfo.GroupFormulaData == null)
                        {
                            formulaDataInfo.GroupFormulaData = new ObservableCollection<ReciptGroupDataInfo>();
                        }
                        // The backup is replaced with the current sub-items only when there are
                        // some. An empty current list keeps whatever backup was there before.
                        if (formulaDataInfo.GroupFormulaData.Count > 0)
                        {
                            formulaDataInfo.GroupFormulaDataBack = new ObservableCollection<ReciptGroupDataInfo>();
                            List<ReciptGroupDataInfoDto> formulaDataBackups = new List<ReciptGroupDataInfoDto>();
                            for (int i = 0; i < formulaDataInfo.GroupFormulaData.Count; i++)
                            {
                                formulaDataInfo.GroupFormulaDataBack.Add(formulaDataInfo.GroupFormulaData[i]);
                            }
                        }

                        if (formulaDataInfo.IsDataGroup)
                        {
                            formulaDataInfo.IsExpanded = true;
                            formulaDataInfo.GroupFormulaData = new ObservableCollection<ReciptGroupDataInfo>();
                            /*再赋值*/
                            for (int i = 0; i < formulaDataInfo.GroupLength; i++)
                            {
                                // Positions still covered by the backup reuse that object, which
                                // keeps its own data type, with a new serial number and name.
                                // Other positions get a new sub-item with the parent's data type.
                                // Example: GroupLength 3 to 5 on an array named "Temp " keeps the
                                // three objects, renamed Temp【1】 to Temp【3】, and adds Temp【4】 and
                                // Temp【5】. Shrinking from 5 to 2 keeps only the first two.
                                var newGroupDataModel = ReciptGroupDataInfo.CreateAsChild();
                                newGroupDataModel.DataType = formulaDataInfo.DataType;
                                if (formulaDataInfo.GroupFormulaDataBack.Count > i)
                                {
                                    formulaDataInfo.GroupFormulaDataBack[i].SerialNumber = i + 1;
                                    formulaDataInfo.GroupFormulaDataBack[i].Name = string.Format("{0}【{1}】", formulaDataInfo.Name.TrimEnd(), i + 1);
                                    formulaDataInfo.GroupFormulaData.Add(formulaDataInfo.GroupFormulaDataBack[i]);
                                }
                                else
                                {
                                    newGroupDataModel.SerialNumber = i + 1;
                                    newGroupDataModel.Name = string.Format("{0}【{1}】", formulaDataInfo.Name.TrimEnd(), i + 1);
                                    formulaDataInfo.GroupFormulaData.Add(newGroupDataModel);
                                }
                            }
                        }
                        else
                        {
                            // Turning the array flag off leaves the item with an empty sub-item
                            // list. The backup points at that same empty collection, so the
                            // earlier sub-items are dropped and a later rebuild starts from new
                            // objects.
                            formulaDataInfo.GroupFormulaData = new ObservableCollection<ReciptGroupDataInfo>();
                            formulaDataInfo.GroupFormulaDataBack = formulaDataInfo.GroupFormulaData;
                            formulaDataInfo.IsExpanded = false;
                        }
                    }
                }
                /*处理上下限*/
                if (e.PropertyChangedArgs.PropertyName == "IsNumericalLimit")
                {
                    // Only array items are handled. The entry is searched for among the selected
                    // item's sub-items by the changed item's Id, and when none matches, IsSub is
                    // cleared and the handler stops.
                    var value = e.ChildObject;
                    if (value is FormulaDataInfo formulaDataInfo)
                    {
                        if (formulaDataInfo.IsDataGroup && SelectedItem.GroupFormulaData != null)
                        {
                            var thisModel = SelectedItem.GroupFormulaData.FirstOrDefault(x => x.Id == formulaDataInfo.Id);
                            if (thisModel == null)
                            {
                                IsSub = false;
                                return;
                            }
                            // The verification result is stored on the property object reached
                            // through the selected item's parent collection. The formula id comes
                            // from that object's parent FormulaInfo.
                            FormulaDataPropertyInfo Property = ((SelectedItem.Parent as FormulaDataInfoCollection).Parent) as FormulaDataPropertyInfo;
                            FormulaInfo formulaInfo = Property.Parent as FormulaInfo;
                            var result = FormulaDataInfo.RecipeVerify(new FormulaDataInfo.RecipeVerifyModel() { IntergerPlace = thisModel.IntergerPlace, DecimalPlace = thisModel.DecimalPlace, FormulaId = formulaInfo.Id.ToString(), DataId = thisModel.Id, Name = thisModel.Name, DataType = thisModel.DataType, IsNumericalLimit = thisModel.IsNumericalLimit, MaxVariableType = thisModel.MaxLimit.VariableType, MaxVariable = thisModel.InputMaxValue, MinVariableType = thisModel.MinLimit.VariableType, MinVariable = thisModel.InputMinValue, StringLength = SelectedItem.StringLength });
                            Property.InitValidation = result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the type's range for the given integer and decimal places from DataTypeHelper, then
        /// converts each bound to the data type through VariableInit. max and min receive the
        /// converted objects.
        /// </summary>
        private void UpperLowerUpdata(int integerValue, int decimalValue, DataType dataType, out object max, out object min)
        {
            DataTypeHelper.GetMinMaxValue(out object minValue, out object maxValue, integerValue, decimalValue, dataType);
            max = VariableInit(maxValue, minValue, dataType, maxValue, decimalValue);
            min = VariableInit(maxValue, minValue, dataType, minValue, decimalValue);
        }

        /// <summary>
        /// The result depends only on constant and dataType. The value goes through
        /// DataTypeHelper.ConvertDataType, and max, min and decimalValue do not change it.
        /// </summary>
        public object VariableInit(object max, object min, DataType dataType, object constant, int decimalValue)
        {
            string formatString = "";
            if (dataType == DataType.LReal)
            {
                formatString = "F" + decimalValue;
            }
            object value = constant;
            return DataTypeHelper.ConvertDataType(value, dataType);
        }

        /// <summary>
        /// Turns a limit constant into the text shown for it, by way of SetDecimalBit.
        /// </summary>
        private string InputValueChanged(object constant, int DecimalPlace, DataType dataType)
        {
            object value = constant;
            return SetDecimalBit(value, DecimalPlace, dataType);
        }


        private string SetDecimalBit(object limitValue, int DecimalPlace, DataType dataType)
        {
            // A value that Convert.ToDecimal cannot convert, such as non-numeric text, throws here
            // before any formatting.
            string result = Convert.ToDecimal(limitValue).ToString();
            // Zero or negative places return the plain decimal text, so 12345 stays "12345".
            if (DecimalPlace <= 0)
            {
                return result;
            }

            // Real and LReal values are formatted with DecimalPlace fixed decimals. For example,
            // 1.5 with 2 places gives "1.50".
            if (dataType == DataType.LReal || dataType == DataType.Real)
            {
                return Convert.ToDecimal(limitValue).ToString("F" + DecimalPlace);
            }
            // Other types hold a scaled integer, so a point is inserted DecimalPlace digits from
            // the right, with zeros padded in when there are too few digits. For example, 12345
            // with 2 places gives "123.45" and 5 with 3 places gives "0.005". For -5 with 2
            // places, the sign is removed, "5" is padded to "005", the point makes "0.05", and the
            // sign is put back as "-0.05".
            if (result.Contains("-"))
            {
                result = result.Replace("-", "");
                if (result.Length <= DecimalPlace)
                {
                    result = result.PadLeft(DecimalPlace + 1, '0');
                }
                result = "-" + result.Insert(result.Length - DecimalPlace, ".");
            }
            else
            {
                if (result.Length <= DecimalPlace)
                {
                    result = result.PadLeft(DecimalPlace + 1, '0');
                }
                result = result.Insert(result.Length - DecimalPlace, ".");
            }
            return result;
        }

        /// <summary>
        /// Formula whose Name forms the middle part of every item's IndexAddress.
        /// </summary>
        private FormulaNormalInfo FormulaNormalInfo { get; set; }

        /// <summary>
        /// Id of the formula. It keys every recipe data access and every recipe log check in this
        /// class.
        /// </summary>
        private string FormulaId { get; set; }

        private string Dg2Visibility { get; set; }

        /// <summary>
        /// Only a change of the main address matters, since every item's absolute address is that
        /// address plus its offset.
        /// </summary>
        private void CommandOperationAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.MainAddressProperty.Name)
            {
                UpdateFormulaData();
            }
        }

        /// <summary>
        /// Numbers top-level items 1 to n in their current order. Sub-item numbers are set
        /// separately, in UpdateFormulaData and the child-changed handler.
        /// </summary>
        private void UpdateSerialNumber()
        {
            int i = 1;
            foreach (var item in Model.FormulaDataInfos)
            {
                item.SerialNumber = i++;
            }
        }

        /// <summary>
        /// Runs in two passes. The first resets StringLength to the type's word count for every
        /// non-string item, so only String items keep a user-set length, and renumbers and renames
        /// the sub-items of arrays. The second derives each item's register abbreviation, absolute
        /// MainAddress and IndexAddress from its AdressNum offset.
        /// </summary>
        private void UpdateFormulaData()
        {
            foreach (var item in Model.FormulaDataInfos)
            {

                if (item.DataType != DataType.String)
                {
                    item.StringLength = item.DataType.GetWordCount();
                    if (item.IsDataGroup)
                    {
                        int i = 0;
                        if (item.GroupFormulaData == null)
                        {
                            item.GroupFormulaData = new ObservableCollection<ReciptGroupDataInfo>();
                        }
                        foreach (var itemInfo in item.GroupFormulaData)
                        {
                            i++;
                            itemInfo.SerialNumber = i;
                            itemInfo.Name = string.Format("{0}【{1}】", item.Name.TrimEnd(), i);
                        }
                    }
                }
            }
            var listOfDataTypes = Model.FormulaDataInfos.Select(c => c.DataType).ToList();
            var listOfStringLength = Model.FormulaDataInfos.Select(c => c.StringLength).ToList();
            var bitCountList = new List<int>();
            var bitCountOffsetList = new List<uint>();
            if (Model.DisContinNumber == 1)
            {
                Model.CommandOperationAddress.WordCountIsVisible = false;
                Model.CommandOperationAddress.DataTypeIsVisible = false;
            }
            // Receives the types and lengths of all items in list order, after the first pass has
            // updated StringLength.
            Model.CommandOperationAddress.GetRegAbbreviation(listOfDataTypes, listOfStringLength, 1, 100, bitCountList, bitCountOffsetList);
            var dataItemCount = Model.FormulaDataInfos.Count;

            // Example: with a main address of 100, an item at offset 6 gets MainAddress 106 and an
            // IndexAddress made of RPWI_, the formula name, an underscore and the item name. A
            // negative AdressNum would make Convert.ToUInt32 throw.
            foreach (var item in Model.FormulaDataInfos)
            {
                var count = item.DataType.GetWordCount();
                var tempOffset = item.AdressNum;
                var regAbbres = Model.CommandOperationAddress.GetRegAbbreviation(Convert.ToUInt32(tempOffset));
                item.AddressName = regAbbres;
                item.MainAddress = 0;
                item.MainAddress = Model.CommandOperationAddress.MainAddress + Convert.ToUInt32(tempOffset);
                item.IndexAddress = "RPWI_" + FormulaNormalInfo.Name + "_" + item.Name;//索引地址
            }
        }

        /// <summary>
        /// The base check runs first, then the recipe titles are written. This happens each time
        /// CanClose is called.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
            AddItemData();
        }

        /// <summary>
        /// Deletes the title rows stored under FormulaId and inserts the recipe-name title with the
        /// fixed id "xxxxx-00-xx" and AdressNum -1, the same id InitItem uses for its recipe-name
        /// column. It then adds a title for each item that has none under its own Id. An item that
        /// already has a title keeps it as stored, because this method does not rewrite its name or
        /// offset.
        /// </summary>
        private void AddItemData()
        {
            //先删除 再添加
            RecipeFunctionDAL.DelRecipeTitleById(FormulaId.ToString());
            string name = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
            RecipeTitleModel recipeTitleModel = new RecipeTitleModel() { RecipeId = "xxxxx-00-xx", RecipeTitle = name, AdressNum = -1, FormulaId = (FormulaId).ToString() };
            RecipeFunctionDAL.InsertRecipeTitle(recipeTitleModel);
            foreach (var item in Model.FormulaDataInfos)
            {
                var listRecipeTitleModel = RecipeFunctionDAL.GetListRecipeTitleById(item.Id.ToString());
                var updataItem = listRecipeTitleModel.FirstOrDefault();
                if (updataItem == null)
                {
                    RecipeTitleModel newRecipeTitle = new RecipeTitleModel() { RecipeId = item.Id.ToString(), RecipeTitle = item.Name, AdressNum = item.AdressNum, FormulaId = (FormulaId).ToString() };
                    RecipeFunctionDAL.InsertRecipeTitle(newRecipeTitle);
                }
            }
        }

        #region Add

        /// <summary>
        /// Always enabled.
        /// </summary>
        public ICommand AddCommand => addCommand ?? (addCommand = new DelegateCommand(AddItem, () => true));

        /// <summary>
        /// Appends a new item directly after the last one.
        /// </summary>
        private void AddItem()
        {

            FormulaDataInfo formulaDataInfo = FormulaDataInfo.CreateAsChild();
            
            // The new offset is the last item's offset plus that item's width. With the last item
            // at 4, a scalar of 2 words gives 6, while an array of 3 entries of 2 words gives 10.
            // An empty list starts at 0.
            if (Model.FormulaDataInfos.Count > 0)
            {
                var id = Model.FormulaDataInfos[Model.FormulaDataInfos.Count -  1].AdressNum;
                if (Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].IsDataGroup)
                {
                    formulaDataInfo.AdressNum = Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].AdressNum + Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].GroupLength * Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].StringLength;
                }
                else
                {
                    formulaDataInfo.AdressNum = Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].AdressNum + Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].StringLength;
                }
            }
            else
            {
                formulaDataInfo.AdressNum = 0;
            }
            formulaDataInfo.Name = "";
            var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            formulaDataInfo.DisContinNumber = Model.DisContinNumber;
            var viewmodel = new ReciptFunctionDataSetViewModel(formulaDataInfo, Model.IsRecipe, Model.DisContinNumber, true);
            // The item joins the collection before the dialog opens, so the dialog edits an item
            // already in the list. Only the selection depends on the dialog result; addresses and
            // serial numbers are refreshed either way.
            Model.FormulaDataInfos.Add(formulaDataInfo);
            if (windowManager.ShowDialog(viewmodel) == true)
            {
                SelectedItem = formulaDataInfo;
            }
            UpdateFormulaData();
            UpdateSerialNumber();
        }

        #endregion

        #region Remove

        /// <summary>
        /// Enabled whenever an item is selected.
        /// </summary>
        public ICommand RemoveCommand => removeCommand ??
                    (removeCommand = new DelegateCommand(() => { RemoveItem(SelectedItem); },
                        () => SelectedItem != null && SelectedItem != null));

        /// <summary>
        /// Removal is refused when the item, or any item after it, is used by a screen component,
        /// because removing it shifts the offset of every later item. After the user confirms, the
        /// item is removed and the later items move down by its width.
        /// </summary>
        private void RemoveItem(FormulaDataInfo formulaDataInfo)
        {

            bool flag = false;
            string message = "";
            OperationJudgment(formulaDataInfo.Name, FormulaId, formulaDataInfo.Id.ToString(), out flag, out message);
            if (flag)
            {
                string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                MessageService.Show(message, title);
                return;
            }

            int index = Model.FormulaDataInfos.IndexOf(formulaDataInfo);
            if (index != -1)
            {
                flag = false;
                message = "";
                // The loop starts at the item itself and runs to the end of the list. It stops at
                // the first item in use, showing a warning that lists its components.
                for (int i = 0; i < Model.FormulaDataInfos.Count - index; i++)
                {
                    int indexVar = index + i;
                    FormulaDataInfo item = Model.FormulaDataInfos[indexVar];
                    OperationJudgment(item.Name, FormulaId, item.Id.ToString(), out flag, out message);
                    if (flag)
                    {
                        string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                        MessageService.Show(message, title);
                        return;
                    }
                }
            }

            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.AreyousureRemoveItem}"), StringParser.Parse("${res:FenviDor.HMI.Formula.FormulaDataSetViewModel.RemoveItem}"), MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                var removedIndex = Model.FormulaDataInfos.IndexOf(formulaDataInfo);
                try
                {
                    // When there are pending edits, the edit levels of an array item and of the
                    // model are applied and cancelled, and the array's sub-items are cleared,
                    // before the item leaves the list. Any exception in this block ends the method
                    // without a message, leaving offsets and selection unchanged.
                    if (Model.IsDirty)
                    {
                        if (formulaDataInfo.IsDataGroup && formulaDataInfo.GroupFormulaData != null)
                        {
                            formulaDataInfo.ApplyEdit();
                            formulaDataInfo.CancelEdit();
                            if (formulaDataInfo.GroupFormulaData != null && formulaDataInfo.GroupFormulaData.Count > 0)
                            {
                                formulaDataInfo.GroupFormulaData.Clear();
                            }
                        }
                        Model.ApplyEdit();
                        Model.CancelEdit();
                    }
                    Model.FormulaDataInfos.Remove(formulaDataInfo);
                }
                catch (Exception ex)
                {
                    return;
                }
                // After removal, the items from removedIndex on are the ones that followed it.
                // Example: removing a 2-word scalar at offset 4 moves items at 6 and 8 to 4 and 6.
                if (removedIndex != -1)
                {
                    for (int i = removedIndex; i < Model.FormulaDataInfos.Count; i++)
                    {
                        if (formulaDataInfo.IsDataGroup)
                        {
                            Model.FormulaDataInfos[i].AdressNum -= formulaDataInfo.GroupLength * formulaDataInfo.StringLength;
                        }
                        else
                        {
                            Model.FormulaDataInfos[i].AdressNum -= formulaDataInfo.StringLength;

                        }
                    }
                }
                // The selection moves to the item that took the removed item's place, to the new
                // last item when the last one was removed, or to the first item when the index was
                // not found. An emptied list keeps the old selection.
                if (Model.FormulaDataInfos.Count > 0)
                {
                    if (removedIndex == -1)
                    {
                        SelectedItem = Model.FormulaDataInfos.FirstOrDefault();
                    }
                    else if (removedIndex == Model.FormulaDataInfos.Count)
                    {
                        SelectedItem = Model.FormulaDataInfos[removedIndex - 1];
                    }
                    else
                    {
                        SelectedItem = Model.FormulaDataInfos[removedIndex];
                    }
                }
                UpdateFormulaData();
                UpdateSerialNumber();
            }
        }


        #endregion

        #region Edit

        /// <summary>
        /// Enabled whenever an item is selected.
        /// </summary>
        public ICommand EditCommand => editCommand ??
            (editCommand = new DelegateCommand(() => { EditItem(SelectedItem); }, () => SelectedItem != null));

        #endregion


        #region Init

        /// <summary>
        /// Always enabled.
        /// </summary>
        public ICommand InitCommand => initCommand ??
                                         (initCommand = new DelegateCommand(() => { InitItem(); }, () => true));

        public List<RecipeDataModel> RecipeDataModels
        {
            get => _recipeDataModels;
            set
            {
                _recipeDataModels = value;
                this.NotifyOfPropertyChange("RecipeDataModels");
            }
        }

        /// <summary>
        /// Builds a DataTable with a serial-number column, a recipe-name column and one column per
        /// scalar item or per array sub-item. It fills one row per stored recipe and opens the
        /// recipe value dialog with that table. dic maps each column name to the id its values are
        /// stored under, and dicType maps it to the column's type.
        /// </summary>
        private void InitItem()
        {
            try
            {
                string No = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Serial.No}");

                string Recipe = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");//配方名称

                List<RecipeTitleModel> recipeTitle = new List<RecipeTitleModel>();  //列集
                Dictionary<string, string> dic = new Dictionary<string, string>(); //获取配方数据项名称和ID的映射
                Dictionary<string, Type> dicType = new Dictionary<string, Type>();
                List<RecipeDataItemModel> recipeDataItemModels = new List<RecipeDataItemModel>();
                RecipeDataItemModel recipeDataItemModel = new RecipeDataItemModel();  //初始化添加两个初始的列名 
                recipeDataItemModel.Id = "serialNo";
                recipeDataItemModel.Name = No;
                recipeDataItemModel.IsDataGroup = false;
                recipeDataItemModel.FID = "";
                recipeDataItemModels.Add(recipeDataItemModel);
                recipeDataItemModel = new RecipeDataItemModel();
                recipeDataItemModel.Id = "xxxxx-00-xx";
                recipeDataItemModel.Name = Recipe;//配方名称
                recipeDataItemModel.IsDataGroup = false;
                recipeDataItemModel.FID = "";
                recipeDataItemModels.Add(recipeDataItemModel);
                DataTable _dt = new DataTable();     //列名
                _dt.Columns.Add(No, Type.GetType("System.String")); //不用转换类型，都用string的可以兼容所有datatype的值
                _dt.Columns.Add(Recipe, Type.GetType("System.String"));

                dic.Add(Recipe, "xxxxx-00-xx");

                // Passed to the dialog as Count. It is read from the parent FormulaInfo, so Model
                // must belong to one.
                var Count = (Model.Parent as FormulaInfo).NormalInfo.GroupCount;  //获取上限

                var flag = false;
                // A name containing a dot, bracket, parenthesis or underscore sets the flag, and
                // the dialog is refused after the loop with a message. A bad sub-item name only
                // leaves the sub-item loop, but the flag still blocks the dialog.
                foreach (var item in Model.FormulaDataInfos)  //获取配方数据项名称和ID的映射
                {
                    if (item.Name.Contains(".") || item.Name.Contains("[") || item.Name.Contains("]") || item.Name.Contains("(") || item.Name.Contains(")") || item.Name.Contains("_"))
                    {
                        flag = true;
                        break;
                    }
                    if (item.IsDataGroup)
                    {
                        foreach (var sub in item.GroupFormulaData)
                        {
                            if (sub.Name.Contains(".") || sub.Name.Contains("[") || sub.Name.Contains("]") || sub.Name.Contains("(") || sub.Name.Contains(")") || sub.Name.Contains("_"))
                            {
                                flag = true;
                                break;
                            }
                            if (!dic.ContainsKey(sub.Name))
                                dic.Add(sub.Name, sub.Id.ToString());
                            Type type = null;
                            // Bool becomes a bool column, String a string column, and every other
                            // type a decimal column. Sub-item columns take their type from the
                            // parent item, not from the sub-item.
                            switch (item.DataType)
                            {
                                case DataType.SByte:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Byte:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Int16:
                                    type = typeof(decimal);
                                    break;
                                case DataType.UInt16:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Int32:
                                    type = typeof(decimal);
                                    break;
                                case DataType.UInt32:
                                    type = typeof(decimal);
                                    break;
                                case DataType.LReal:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Real:
                                    type = typeof(decimal);
                                    break;
                                case DataType.String:
                                    type = typeof(string);
                                    break;
                                case DataType.UInt64:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Word:
                                    type = typeof(decimal);
                                    break;
                                case DataType.DWord:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Int64:
                                    type = typeof(decimal);
                                    break;
                                case DataType.Bool:
                                    type = typeof(bool);
                                    break;
                                default:
                                    type = typeof(decimal);
                                    break;
                            }
                            if (!dicType.ContainsKey(sub.Name))
                            {
                                dicType.Add(sub.Name, type);
                            }
                            // DataTable refuses a second column with the same name. That exception
                            // reaches the outer catch, which shows the special-character message,
                            // so duplicate item names also end there.
                            _dt.Columns.Add(sub.Name, type);
                            recipeDataItemModel = new RecipeDataItemModel();
                            recipeDataItemModel.Id = sub.Id.ToString();
                            recipeDataItemModel.Name = sub.Name;
                            recipeDataItemModel.IsDataGroup = true;
                            recipeDataItemModel.FID = item.Id.ToString();
                            recipeDataItemModels.Add(recipeDataItemModel);
                        }
                    }
                    else
                    {
                        if (!dic.ContainsKey(item.Name.TrimEnd()))
                            dic.Add(item.Name.TrimEnd(), item.Id.ToString());
                        Type type = null;
                        switch (item.DataType)
                        {
                            case DataType.SByte:
                                type = typeof(decimal);
                                break;
                            case DataType.Byte:
                                type = typeof(decimal);
                                break;
                            case DataType.Int16:
                                type = typeof(decimal);
                                break;
                            case DataType.UInt16:
                                type = typeof(decimal);
                                break;
                            case DataType.Int32:
                                type = typeof(decimal);
                                break;
                            case DataType.UInt32:
                                type = typeof(decimal);
                                break;
                            case DataType.LReal:
                                type = typeof(decimal);
                                break;
                            case DataType.Real:
                                type = typeof(decimal);
                                break;
                            case DataType.String:
                                type = typeof(string);
                                break;
                            case DataType.UInt64:
                                type = typeof(decimal);
                                break;
                            case DataType.Word:
                                type = typeof(decimal);
                                break;
                            case DataType.DWord:
                                type = typeof(decimal);
                                break;
                            case DataType.Int64:
                                type = typeof(decimal);
                                break;
                            case DataType.Bool:
                                type = typeof(bool);
                                break;
                            default:
                                type = typeof(decimal);
                                break;
                        }
                        // Scalar columns and their dictionary keys use the name with trailing
                        // spaces trimmed.
                        _dt.Columns.Add(item.Name.TrimEnd(), type);
                        if (!dicType.ContainsKey(item.Name.TrimEnd()))
                        {
                            dicType.Add(item.Name.TrimEnd(), type);
                        }
                        recipeDataItemModel = new RecipeDataItemModel();
                        recipeDataItemModel.Id = item.Id.ToString();
                        recipeDataItemModel.Name = item.Name;
                        recipeDataItemModel.IsDataGroup = false;
                        recipeDataItemModel.FID = "";
                        recipeDataItemModels.Add(recipeDataItemModel);
                    }
                }

                if (flag)
                {
                    MessageBox.Show(StringParser.Parse("${res:Please.do.not.use.special.characters.such.as.in.the.data.item.names}"));
                    return;
                }
                var xx = Model.FormulaDataInfos.FirstOrDefault();
                RecipeDataModels = RecipeFunctionDAL.GetListRecipeDataById(FormulaId);
                // Stored values are grouped by AdressNum, and each group becomes one row whose
                // serial-number column holds that AdressNum.
                if (RecipeDataModels != null && RecipeDataModels.Count > 0)
                {
                    var groupOwners = RecipeDataModels.GroupBy(x => new { x.AdressNum }).ToList();
                    foreach (var item in groupOwners)
                    {
                        var serialNo = item.Key.AdressNum;
                        var models = item.Select(c => c).ToList();
                        DataRow dr = _dt.NewRow();
                        foreach (var cols in recipeDataItemModels)
                        {
                            var colName = cols.Name;
                            var dataTypes = cols.Id;
                            var isDataGroup = cols.IsDataGroup;
                            if (cols.Id == "serialNo")
                                dr[No] = item.Key.AdressNum;
                            else
                            {
                                // A cell takes the value whose RecipeId equals the column's id. A
                                // missing value, or one the column type cannot hold, gets the
                                // default for the column type.
                                var recipeDataModel = models.FirstOrDefault(x => x.RecipeId.ToString() == cols.Id.ToString());
                                if (recipeDataModel != null)
                                {
                                    try
                                    {
                                        dr[colName] = recipeDataModel.Value;
                                    }
                                    catch (Exception ex)
                                    {

                                        dr[colName] = _dt.Columns[colName].DataType.DefaultValue();
                                    }

                                }
                                else
                                {
                                    dr[colName] = _dt.Columns[colName].DataType.DefaultValue();
                                }
                            }

                        }
                        _dt.Rows.Add(dr);
                    }
                }

                // On a true result, the dialog's rows and recipe-name flag are copied back and the
                // first item revalidates its values.
                var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                var viewmodel = new ReciptFunctionDataViewModel(_dt, dic, FormulaId, Model.IsSetRecipeName, Model.FormulaDataInfos, Count, dicType, recipeDataItemModels);
                if (windowManager.ShowDialog(viewmodel, null, WindowManagerSettings.DefaultShowDialogSettings) == true)
                {
                    RecipeDataModels = viewmodel.RecipeDataModels;
                    Model.IsSetRecipeName = viewmodel.IsSetRecipeName;
                    Model.FormulaDataInfos.FirstOrDefault().ValueValidation();
                }
            }
            catch (Exception ex)
            {
                // Every exception in this method, whatever its cause, ends with the
                // special-character message.
                MessageBox.Show(StringParser.Parse("${res:Please.do.not.use.special.characters.such.as.in.the.data.item.names}"));
            }
        }

        /// <summary>
        /// Opens the edit dialog for a top-level item. When the dialog returns true, every later
        /// item moves by the change in this item's width; for example, a 2-word scalar widened to 4
        /// words moves each later offset up by 2.
        /// </summary>
        private void EditItem(FormulaDataInfo formulaDataInfo)
        {
            // The limit texts are saved so that a cancelled dialog can put them back.
            var min = formulaDataInfo.InputMinValue;
            var max = formulaDataInfo.InputMaxValue;
            var isxx = formulaDataInfo.IsExpanded;
            formulaDataInfo.IsExpanded = !formulaDataInfo.IsExpanded;
            formulaDataInfo.IsExpanded = isxx;
            _formulaDataInfo = formulaDataInfo.Clone();

            // IsChild is set by the sub-item edit handlers. When it is set, this call only clears
            // it and returns without opening a dialog.
            if (IsChild)
            {
                IsChild = false;
                return;
            }

            bool flag = false;
            string message = "";
            OperationJudgment(formulaDataInfo.Name, FormulaId, formulaDataInfo.Id.ToString(), out flag, out message);

            // The item and every later item are checked. flag ends true as soon as one of them is
            // in use, and the dialog gets !flag, so its last argument is true only when none is in
            // use.
            var position = Model.FormulaDataInfos.IndexOf(formulaDataInfo);
            if (position != -1)
            {
                for (int i = 0; i < Model.FormulaDataInfos.Count - position; i++)
                {
                    int index = position + i;
                    FormulaDataInfo item = Model.FormulaDataInfos[index];
                    OperationJudgment(item.Name, FormulaId, item.Id.ToString(), out flag, out message);
                    if (flag)
                        break;
                }
            }

            formulaDataInfo.DisContinNumber = Model.DisContinNumber;
            IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            formulaDataInfo.ApplyEdit();
            // Count holds the width before editing, measured before the dialog can change
            // GroupLength or StringLength.
            int Count = 0;
            if (formulaDataInfo.IsDataGroup)
            {
                Count = formulaDataInfo.GroupLength * formulaDataInfo.StringLength;
            }
            else
            {
                Count = formulaDataInfo.StringLength;
            }
            ReciptFunctionDataSetViewModel reciptFunctionDataSetViewModel = new ReciptFunctionDataSetViewModel(formulaDataInfo, Model.IsRecipe, Model.DisContinNumber, !flag);
            // On a true result, later offsets are corrected by subtracting the old width and
            // adding the new one. On cancel, the saved limit texts are restored and the item's
            // edit is cancelled.
            if (windowManager.ShowDialog(reciptFunctionDataSetViewModel) == true)
            {
                for (int i = Model.FormulaDataInfos.IndexOf(formulaDataInfo) + 1; i < Model.FormulaDataInfos.Count; i++)
                {
                    if (formulaDataInfo.IsDataGroup)
                    {
                        Model.FormulaDataInfos[i].AdressNum -= Count;
                        Model.FormulaDataInfos[i].AdressNum += formulaDataInfo.GroupLength * formulaDataInfo.StringLength;
                    }
                    else
                    {
                        Model.FormulaDataInfos[i].AdressNum -= Count;
                        Model.FormulaDataInfos[i].AdressNum += formulaDataInfo.StringLength;
                    }
                }
                UpdateFormulaData();
                UpdateSerialNumber();
            }
            else
            {
                //编辑值限
                formulaDataInfo.InputMinValue = min;
                formulaDataInfo.InputMaxValue = max;
                formulaDataInfo.CancelEdit();
            }
        }

        #endregion

        #region Up

        /// <summary>
        /// Enabled when the selected item is not already first.
        /// </summary>
        public ICommand UpCommand => upCommand ??
            (upCommand = new DelegateCommand(() => { UpItem(SelectedItem); },
                () => SelectedItem != null && Model.FormulaDataInfos.IndexOf(SelectedItem) > 0));

        /// <summary>
        /// Refused when either the item or the one above it is in use.
        /// </summary>
        private void UpItem(FormulaDataInfo formulaDataInfo)
        {
            int index = Model.FormulaDataInfos.IndexOf(formulaDataInfo);
            if (index <= 0)
            {
                return;
            }
            bool flag = false;
            string message = "";
            OperationJudgment(formulaDataInfo.Name, FormulaId, formulaDataInfo.Id.ToString(), out flag, out message);
            if (flag)
            {
                string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                MessageService.Show(message, title);
                return;
            }
            var model = Model.FormulaDataInfos[index - 1];
            OperationJudgment(model.Name, FormulaId, model.Id.ToString(), out flag, out message);
            if (flag)
            {
                string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                MessageService.Show(message, title);
                return;
            }
            // After the swap, the moved item takes the upper slot's offset and the other item
            // starts right after it, so items further down keep their offsets. Example: with A at
            // 0 using 2 words and B at 2 using 4 words, moving B up gives B offset 0 and A offset
            // 4.
            Model.FormulaDataInfos.Move(index, index - 1);
            
            Model.FormulaDataInfos[index - 1].AdressNum = Model.FormulaDataInfos[index].AdressNum;
            if (Model.FormulaDataInfos[index - 1].IsDataGroup)
            {
                Model.FormulaDataInfos[index].AdressNum = Model.FormulaDataInfos[index - 1].AdressNum + Model.FormulaDataInfos[index - 1].GroupLength * Model.FormulaDataInfos[index - 1].StringLength;
            }
            else
            {
                Model.FormulaDataInfos[index].AdressNum = Model.FormulaDataInfos[index - 1].AdressNum + Model.FormulaDataInfos[index - 1].StringLength;
            }
            UpdateSerialNumber();
            UpdateFormulaData();
        }

        #endregion

        #region Down

        /// <summary>
        /// Enabled when the selected item is not last.
        /// </summary>
        public ICommand DownCommand => downCommand ??
                                (downCommand = new DelegateCommand(() => { DownItem(SelectedItem); },
                                    () => SelectedItem != null && Model.FormulaDataInfos.Count - 1 > Model.FormulaDataInfos.IndexOf(SelectedItem)));

        /// <summary>
        /// Mirror of UpItem: both the item and the one below it must be free, and only the two
        /// swapped offsets change.
        /// </summary>
        private void DownItem(FormulaDataInfo formulaDataInfo)
        {
            int index = Model.FormulaDataInfos.IndexOf(formulaDataInfo);
            if (index >= Model.FormulaDataInfos.Count - 1)
            {
                return;
            }

            bool flag = false;
            string message = "";
            OperationJudgment(formulaDataInfo.Name, FormulaId, formulaDataInfo.Id.ToString(), out flag, out message);
            if (flag)
            {
                string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                MessageService.Show(message, title);
                return;
            }
            var model = Model.FormulaDataInfos[index + 1];
            OperationJudgment(model.Name, FormulaId, model.Id.ToString(), out flag, out message);
            if (flag)
            {
                string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                MessageService.Show(message, title);
                return;
            }
            Model.FormulaDataInfos.Move(index, index + 1);

            // After the move, index holds the former next item, which takes the moved item's old
            // offset. Example: with A at 0 using 2 words and B at 2 using 4 words, moving A down
            // gives B offset 0 and A offset 4.
            Model.FormulaDataInfos[index].AdressNum = Model.FormulaDataInfos[index + 1].AdressNum;
            if (Model.FormulaDataInfos[index].IsDataGroup)
            {
                Model.FormulaDataInfos[index + 1].AdressNum = Model.FormulaDataInfos[index].AdressNum + Model.FormulaDataInfos[index].GroupLength * Model.FormulaDataInfos[index].StringLength;
            }
            else
            {
                Model.FormulaDataInfos[index + 1].AdressNum = Model.FormulaDataInfos[index].AdressNum + Model.FormulaDataInfos[index].StringLength;
            }
            UpdateSerialNumber();
            UpdateFormulaData();
        }

        #endregion

        #region Insert

        /// <summary>
        /// Enabled whenever an item is selected.
        /// </summary>
        public ICommand InsertCommand => insertCommand ??
            (insertCommand = new DelegateCommand(() => { InsertItem(SelectedItem); },
            () => SelectedItem != null));

        /// <summary>
        /// Puts a new item in front of the selected item and gives it the selected item's offset.
        /// The selected item and everything after it are checked first, since all of their offsets
        /// will move.
        /// </summary>
        private void InsertItem(FormulaDataInfo formulaDataInfo)
        {
            FormulaDataInfo newDataInfo = FormulaDataInfo.CreateAsChild();

            int index = Model.FormulaDataInfos.IndexOf(formulaDataInfo);
            if (index != -1)
            {
                bool flag = false;
                string message = "";
                for (int i = 0; i < Model.FormulaDataInfos.Count - index; i++)
                {
                    int indexVar = index + i;
                    FormulaDataInfo item = Model.FormulaDataInfos[indexVar];
                    OperationJudgment(item.Name, FormulaId, item.Id.ToString(), out flag, out message);
                    if (flag)
                    {
                        string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                        MessageService.Show(message, title);
                        return;
                    }
                }
            }
            // With no selection or an empty list, the new item gets offset 0 but is neither added
            // nor shown in a dialog; only the serial numbers are refreshed.
            if (formulaDataInfo == null || Model.FormulaDataInfos.Count == 0)
            {
                newDataInfo.AdressNum = 0;
            }
            else
            {
                int insertIndex = Model.FormulaDataInfos.IndexOf(formulaDataInfo);

                var Id = Model.FormulaDataInfos[Model.FormulaDataInfos.Count - 1].AdressNum;
                newDataInfo.AdressNum = formulaDataInfo.AdressNum;

                newDataInfo.Name = "";
                var windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                newDataInfo.DisContinNumber = Model.DisContinNumber;
                var viewmodel = new ReciptFunctionDataSetViewModel(newDataInfo, Model.IsRecipe, Model.DisContinNumber, true);
                // As in AddItem, the item is in the list before the dialog opens. The later
                // offsets move only on a true result.
                Model.FormulaDataInfos.Insert(insertIndex, newDataInfo);
                if (windowManager.ShowDialog(viewmodel) == true)
                {
                    // The shift starts at insertIndex + 1, the old selected item, and goes to the end.
                    // Example: inserting a 2-word scalar at offset 4 moves offsets 4 and 6 to 6
                    // and 8.
                    for (int i = insertIndex + 1; i < Model.FormulaDataInfos.Count; i++)
                    {
                        if (newDataInfo.IsDataGroup)
                        {
                            Model.FormulaDataInfos[i].AdressNum += newDataInfo.GroupLength * newDataInfo.StringLength;
                        }
                        else
                        {
                            Model.FormulaDataInfos[i].AdressNum += newDataInfo.StringLength;
                        }
                    }
                    SelectedItem = newDataInfo;
                }
                UpdateFormulaData();
            }
            UpdateSerialNumber();
        }

        #endregion

        #region Help

        public string HelpContextKey
        {
            get { return "FormulaData"; }
        }

        #endregion
        /// <summary>
        /// The view is created here and kept in _view.
        /// </summary>
        protected override object CreateView()
        {
            _view = new ReciptFunctionDataItemView();
            return _view;
        }

        public bool RecipeVerify(string formulaId, Guid dataId, DataType DataType, VariableData maxVariable, VariableData minVariable)
        {
            bool flag = false;
            if (dataId != Guid.Empty)
            {
                foreach (var item in RecipeFunctionDAL.GetListRecipeDataById(formulaId))
                {
                    if (item.RecipeId == dataId.ToString())
                    {
                        switch (DataType)
                        {
                            case DataType.Real:
                            case DataType.LReal:
                            case DataType.String:
                            case DataType.Bool:
                                break;
                            case DataType.SByte:
                            case DataType.Byte:
                            case DataType.Int16:
                            case DataType.UInt16:
                            case DataType.Int32:
                            case DataType.UInt32:
                            case DataType.UInt64:
                            case DataType.Word:
                            case DataType.DWord:
                            case DataType.Int64:
                            default:
                                {
                                    UInt64 num;
                                    if (UInt64.TryParse(item.Value, out num))
                                    {
                                        long value = Convert.ToInt64(item.Value);
                                        Convert.ToInt64(maxVariable.Constant);

                                        long value2 = Convert.ToInt64(item.Value);
                                        Convert.ToInt64(minVariable.Constant);
                                    }
                                }
                                break;
                        }

                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// flag becomes true when the recipe log for this formula and data id lists at least one
        /// component that resolves to a display name. message starts with a localized header
        /// formatted with Name and gets one "window:component" line per such component. Rows whose
        /// component cannot be found, or is of another kind, are left out. Callers pass FormulaId
        /// as RecipeId.
        /// </summary>
        public void OperationJudgment(string Name, string RecipeId, string RecipeDataId, out bool flag, out string message)
        {
            // Window lookups are cached here for one call and shared with GetComponentFullName.
            Dictionary<string, IHmiWindowModel> dicHmiWindowModel = new Dictionary<string, IHmiWindowModel>();
            flag = false;
            message = string.Format(StringParser.Parse("${res:Recipe.has.been.applied.to.the.following.components}"), Name) + "\n\r\r";
            var dt = RecipeFunctionDAL.GetRecipeLogByComId(RecipeId, RecipeDataId);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow item in dt.Rows)
                    {
                        string FullName = "";
                        GetComponentFullName(item["WindowsId"].ToString(), item["componentId"].ToString(), out FullName, dicHmiWindowModel);
                        if (!string.IsNullOrEmpty(FullName))
                        {
                            string windowName = "";
                            var Model = dicHmiWindowModel.FirstOrDefault(x => x.Key == item["WindowsId"].ToString());
                            if (Model.Value != null) windowName = Model.Value.Name;
                            message = message + windowName + ":" + FullName + "\n";
                            flag = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks each window up once per id, caching null results too, then finds the component by
        /// id. Only switches, numeric displays, switch-change components, single selectors, sliding
        /// components and recipe displays produce a name; anything else leaves FullName empty. Both
        /// ids must be valid GUID text, or new Guid throws.
        /// </summary>
        private void GetComponentFullName(string windowUniqueId, string componentId, out string FullName, Dictionary<string, IHmiWindowModel> dicHmiWindowModel)
        {
            FullName = "";
            IHmiWindowModel Model = null;
            if (!dicHmiWindowModel.ContainsKey(windowUniqueId))
            {
                // With no current project, the lookup yields null and that null is cached, so
                // later rows for the same window produce no name.
                Model = HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(new Guid(windowUniqueId));
                dicHmiWindowModel.Add(windowUniqueId, Model);
            }
            Model = dicHmiWindowModel[windowUniqueId];
            if (Model != null)
            {
                IGraphicModel graphicModel = Model.Find(new Guid(componentId));
                if (graphicModel != null)
                {
                    if (GraphicTypes.Switch.Equals(graphicModel.GraphicType) && graphicModel is SwitchModel)
                    {
                        SwitchModel switchModel = graphicModel as SwitchModel;
                        FullName = switchModel.GetDisplayName();
                    }
                    else if (GraphicTypes.NumericChar.Equals(graphicModel.GraphicType) && graphicModel is NumericCharModel)
                    {
                        NumericCharModel switchModel = graphicModel as NumericCharModel;
                        FullName = switchModel.GetDisplayName();
                    }
                    else if (GraphicTypes.SwitchChange.Equals(graphicModel.GraphicType) && graphicModel is SwitchChangeModel)
                    {
                        SwitchChangeModel switchModel = graphicModel as SwitchChangeModel;
                        FullName = switchModel.GetDisplayName();
                    }
                    else if (GraphicTypes.SingleSelector.Equals(graphicModel.GraphicType) && graphicModel is SingleSelectorModel)
                    {
                        SingleSelectorModel switchModel = graphicModel as SingleSelectorModel;
                        FullName = switchModel.GetDisplayName();
                    }
                    else if (GraphicTypes.Sliding.Equals(graphicModel.GraphicType) && graphicModel is SlidingModel)
                    {
                        SlidingModel switchModel = graphicModel as SlidingModel;
                        FullName = switchModel.GetDisplayName();
                    }
                    else if (GraphicTypes.RecipeDisplay.Equals(graphicModel.GraphicType) && graphicModel is RecipeDisplayModel)
                    {
                        RecipeDisplayModel switchModel = graphicModel as RecipeDisplayModel;
                        // The recipe display name is built from the graphic name and the component
                        // id, not from a display-name method.
                        FullName = ComponentBaseModel.GetComponentNameWithId(graphicModel.GraphicName, switchModel.ComponentId);
                    }
                }
            }
        }

        /// <summary>
        /// Expanding an item also collapses every other top-level item. When no sub-item is chosen
        /// yet, the first sub-item of an array becomes SelectedItem2.
        /// </summary>
        public void Expanded(object isExpanded, object dataContext)
        {
            if (dataContext is FormulaDataInfo item)
            {
                if (!item.IsExpanded)
                {
                    item.IsExpanded = true;
                }
                if (SelectedItem2 == null && item.IsDataGroup && item.GroupFormulaData.Count > 0)
                {
                    SelectedItem2 = item.GroupFormulaData.ElementAtOrDefault(0);
                }
                foreach (var items in Model.FormulaDataInfos)
                {
                    if (items.Id != item.Id)
                    {
                        items.IsExpanded = false;
                    }
                }
                NotifyOfPropertyChange(() => item.IsExpanded);
                NotifyOfPropertyChange(() => this.Model.FormulaDataInfos);
            }
        }

        /// <summary>
        /// Collapses the item and every other item, so none stays expanded.
        /// </summary>
        public void Collapsed(object isExpanded, object dataContext)
        {
            if (dataContext is FormulaDataInfo item)
            {
                item.IsExpanded = false;
                foreach (var items in Model.FormulaDataInfos)
                {
                    if (items.Id != item.Id)
                    {
                        items.IsExpanded = false;
                    }
                }
                NotifyOfPropertyChange(() => item.IsExpanded);
                NotifyOfPropertyChange(() => this.Model.FormulaDataInfos);
            }
        }

        public void FormulaDataSubSelection(object dataContext)
        {
            SelectedItem2 = dataContext;
        }

        /// <summary>
        /// Edits one sub-item of an array item. IsChild is set first, so the next EditItem call
        /// returns early. Bool sub-items are refused with a warning, and that early return leaves
        /// IsSub set.
        /// </summary>
        public void FormulaDataSubEdit(object PContext, object thisContext)
        {
            IsSub = true;
            IsChild = true;
            if (thisContext is ReciptGroupDataInfo thisData)
            {
                if (thisData.DataType == DataType.Bool)
                {
                    string message = string.Format(StringParser.Parse("${res:Array.does.not.need.to.be.modified}"));
                    string title = string.Format(StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"));
                    MessageService.Show(message, title);
                    return;
                }
                if (PContext is FormulaDataInfo ParentData)
                {
                    FormulaDataSubEditItem(ParentData, thisData);
                }
            }
            IsSub = false;
        }

        /// <summary>
        /// Snapshot of the sub-item, taken before its dialog opens. It is put back in the
        /// sub-item's place when the dialog is cancelled.
        /// </summary>
        private ReciptGroupDataInfo _reciptGroupDataInfo;

        /// <summary>
        /// Set to true while a sub-item is being edited or checked, and back to false afterwards.
        /// </summary>
        public bool IsSub { get; set; }

        /// <summary>
        /// Set by the sub-item edit code and cleared by the next EditItem call, which then returns
        /// without opening a dialog.
        /// </summary>
        public bool IsChild { get; set; }

        /// <summary>
        /// Opens the sub-item dialog for thisData under ParentData. On a true result, the object is
        /// written back to its slot in the parent's sub-item list, found by Id. On cancel, the
        /// snapshot taken before the dialog replaces it, which discards whatever was changed on
        /// thisData.
        /// </summary>
        private void FormulaDataSubEditItem(FormulaDataInfo ParentData, ReciptGroupDataInfo thisData)
        {
            var xx = ParentData.GroupFormulaData.FirstOrDefault(x => x.Id == thisData.Id);
            _reciptGroupDataInfo = thisData.Clone();
            bool isExpandedbool = ParentData.IsExpanded;
            ParentData.IsExpanded = !ParentData.IsExpanded;
            ParentData.IsExpanded = isExpandedbool;
            bool flag = false;
            ParentData.DisContinNumber = Model.DisContinNumber;
            IWindowManager windowManager = Caliburn.Micro.IoC.Get<IWindowManager>();
            ReciptFunctionGroupDataViewModel reciptFunctionDataSetViewModel = new ReciptFunctionGroupDataViewModel(ParentData, thisData, Model.IsRecipe, Model.DisContinNumber, !flag, FormulaId);
            if (windowManager.ShowDialog(reciptFunctionDataSetViewModel) == true)
            {
                // The chained assignment sets the dialog's ModelGroupDataInfo to thisData and
                // leaves thisData itself unchanged.
                thisData = reciptFunctionDataSetViewModel.ModelGroupDataInfo = thisData;
                // A new snapshot is taken of the accepted state.
                _reciptGroupDataInfo = thisData.Clone();
                var index = Model.FormulaDataInfos.IndexOf(ParentData);
                if (index != -1)
                {
                    var indexxx = Model.FormulaDataInfos[index].GroupFormulaData?.IndexOf(x => x.Id == thisData.Id);
                    if (indexxx != -1)
                        Model.FormulaDataInfos[index].GroupFormulaData[(int)indexxx] = thisData;
                }
            }
            else
            {
                // The pre-dialog snapshot becomes the object stored in the parent's list.
                thisData = _reciptGroupDataInfo;
                var xxx = thisData.Clone();
                var index = Model.FormulaDataInfos.IndexOf(ParentData);
                if (index != -1)
                {
                    var indexxx = Model.FormulaDataInfos[index].GroupFormulaData?.IndexOf(x => x.Id == thisData.Id);
                    if (indexxx != -1)
                        Model.FormulaDataInfos[index].GroupFormulaData[(int)indexxx] = thisData;
                }
            }
            // Left true so that the next EditItem call returns without opening the parent's
            // dialog.
            IsChild = true;
        }

        /// <summary>
        /// Runs when a sub-item's place field gets focus. With flag 1, the sub-item's limits are
        /// reset to the full range for its places and type, whatever their kind, and their texts
        /// are reformatted. The sub-item, found by Id under the selected item, is then verified and
        /// the result is stored on the owning property object.
        /// </summary>
        public void IntergerPlaceGotFocus(object thisContext, int flag)
        {

            try
            {
                IsSub = true;
                if (thisContext is ReciptGroupDataInfo model)
                {
                    if (model == null || model.MaxLimit == null)
                    {
                        return;
                    }
                    var modelx = model.MaxLimit.Constant;

                    if (flag == 1)
                    {
                        object max = 0, min = 0;
                        UpperLowerUpdata(model.IntergerPlace, model.DecimalPlace, model.DataType, out max, out min);

                        model.MaxLimit.Constant = max;
                        model.MinLimit.Constant = min;

                        model.InputMinValue = InputValueChanged(model.MinLimit.Constant, model.DecimalPlace, model.DataType);
                        model.InputMaxValue = InputValueChanged(model.MaxLimit.Constant, model.DecimalPlace, model.DataType);
                    }

                    // A sub-item that is not under the current selection clears IsSub and stops
                    // here.
                    var xx = SelectedItem.GroupFormulaData.FirstOrDefault(x => x.Id == model.Id);
                    if (xx == null)
                    {
                        IsSub = false;
                        return;
                    }
                    FormulaDataPropertyInfo Property = ((SelectedItem.Parent as FormulaDataInfoCollection).Parent) as FormulaDataPropertyInfo;
                    FormulaInfo formulaInfo = Property.Parent as FormulaInfo;

                    var result = FormulaDataInfo.RecipeVerify(new FormulaDataInfo.RecipeVerifyModel() { IntergerPlace = xx.IntergerPlace, DecimalPlace = xx.DecimalPlace, FormulaId = formulaInfo.Id.ToString(), DataId = xx.Id, Name = xx.Name, DataType = xx.DataType, IsNumericalLimit = xx.IsNumericalLimit, MaxVariableType = xx.MaxLimit.VariableType, MaxVariable = xx.InputMaxValue, MinVariableType = xx.MinLimit.VariableType, MinVariable = xx.InputMinValue, StringLength = SelectedItem.StringLength });
                    Property.InitValidation = result;
                }
                IsSub = false;
            }

            catch (Exception ex)
            {
                // Any exception is logged with its message and stack trace and is not rethrown;
                // IsSub then stays true.
                ICSharpCode.Core.LoggingService.Error("IntergerPlaceGotFocus===>" + ex.ToString());
                ICSharpCode.Core.LoggingService.Error("IntergerPlaceGotFocus StackTrace===>" + ex.StackTrace);
            }
        }

        public void IsExpandedClick(object obj)
        {

        }

        public void Handle(FormulaDataEnableInfo message)
        {

        }
    }
}
