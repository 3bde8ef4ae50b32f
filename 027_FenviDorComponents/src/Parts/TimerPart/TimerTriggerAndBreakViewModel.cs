/*
 * Backs the editing page for a timer's trigger and break settings. On construction it adjusts the
 * bound model, and when the model's parent is a DataTransmissionItemInfo it runs ChangeRegisterId.
 * That method writes a temporary value into each address id and then writes the original back. It
 * covers the trigger bit and word addresses, the status register address, every trigger and close
 * condition, and the repeat frequency variable. While the page is active, a property-change
 * handler keeps the close condition consistent with the trigger condition. Locate and CreateView
 * share one lazily created view, so a location request can hand the model's condition collections
 * to the view's editors before passing the request on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using Microsoft.Windows.Controls;
using FenviDor.View;
using FenviDor.Asynchronous;
using NumberType = FenviDor.Hmi.NumberType;

namespace FenviDor.Components.Parts.TimerPart
{
    /// <summary>
    /// The model passed to the constructor is the object that is edited. Model_PropertyChanged is
    /// attached in OnActivate and detached in OnDeactivate. TriggerModeIncludeTextList is one
    /// static list shared by every instance of this class.
    /// </summary>
    public class TimerTriggerAndBreakViewModel : ScreenBase<TimerTriggerAndBreakInfo>
    {
        /// <summary>
        /// Created lazily by Locate or CreateView, whichever runs first, so a location request
        /// reaches the child editors of the displayed view.
        /// </summary>
        private TimerTriggerAndBreakView _view;

        /// <summary>
        /// Cache behind TriggerModeIncludeTextList. Because it is static, the first instance that
        /// reads the property builds it, and every later instance reuses the same list and the same
        /// item objects.
        /// </summary>
        private static IList<TriggerModeIncludeText> _triggerModeIncludeTextList;

        /// <summary>
        /// Returns the view Locate already built, otherwise creates and keeps a new one, so
        /// locating and normal display share one view.
        /// </summary>
        protected override Object CreateView()
        {
            return _view ?? (_view = new TimerTriggerAndBreakView());
        }

        /// <summary>
        /// The caller's model is changed in place before it is stored, so the trigger bit address
        /// type change is visible to anything else holding the same TimerTriggerAndBreakInfo, not
        /// just to this screen.
        /// </summary>
        public TimerTriggerAndBreakViewModel(TimerTriggerAndBreakInfo model)
        {
            #region 如果触发位当前选择的是临时地址，则使用间接位地址

            // This check runs before Model is assigned, so nothing in this screen ever reads a
            // trigger bit address still set to the temporary storage register type.
            if (model.TriggerBitAddress.AddressType == AddressType.TemporaryStorageRegister)
            {
                model.TriggerBitAddress.AddressType = AddressType.IndirectBitAddress;
            }

            #endregion

            Model = model;
            // IsTimerStransfrom must be set to Visible before ChangeRegisterId runs, because
            // ChangeRegisterId refreshes StatusRegisterAddress only when that flag is Visible.
            // Swapping these two lines would leave the status register address out of the refresh.
            if (Model != null && Model.Parent is DataTransmissionItemInfo)
            {
                Model.IsTimerStransfrom = Visibility.Visible;
                ChangeRegisterId();
            }
            else {
                // Any other parent, including a null Parent, collapses the flag, and no address id
                // is rewritten for that model.
                Model.IsTimerStransfrom = Visibility.Collapsed;
            }
            // The page title is resolved through the resource string parser, so it follows the
            // loaded language resources rather than a fixed text.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak}");
        }

        /// <summary>
        /// 触发模式包含的文字列表
        /// </summary>
        public IList<TriggerModeIncludeText> TriggerModeIncludeTextList
        {
            get
            {
                // Built on the first read: one entry per TriggerMode value, in the order
                // Enum.GetValues returns them, which is sorted by underlying value. Later reads
                // skip the whole block and return the cached list.
                if (_triggerModeIncludeTextList == null)
                {
                    _triggerModeIncludeTextList = new List<TriggerModeIncludeText>();

                    var modeList = Enum.GetValues(typeof(TriggerMode));

                    foreach (var item in modeList)
                    {
                        var temp = new TriggerModeIncludeText();
                        var mode = (TriggerMode)item;

                        // A TriggerMode value with no case here is still added with its Mode set,
                        // but its Text stays null, so its ToString also returns null.
                        switch (mode)
                        {
                            case TriggerMode.OffToOn:
                                temp.Text = "OFF -> ON";
                                break;
                            case TriggerMode.OnToOff:
                                temp.Text = "ON -> OFF";
                                break;
                            case TriggerMode.OnOff:
                                temp.Text = "ON <-> OFF";
                                break;
                        }

                        temp.Mode = mode;

                        _triggerModeIncludeTextList.Add(temp);
                    }
                }

                // The same list instance is returned on every call, so every combo box fed through
                // ComboBoxLoaded shares these items.
                return _triggerModeIncludeTextList;
            }
        }

        /// <summary>
        /// 触发模式下拉框的选择改变
        /// </summary>
        /// <param name="item"></param>
        public void TriggerModeSelectedItemChanged(Object item)
        {
            // item must be a non-null TriggerModeIncludeText, such as an element of
            // TriggerModeIncludeTextList. The cast throws for any other type, and a null item
            // fails when Mode is read.
            Model.TriggerMode = ((TriggerModeIncludeText)item).Mode;
        }

        /// <summary>
        /// 触发模式下拉框Loaded事件
        /// </summary>
        /// <param name="item"></param>
        public void ComboBoxLoaded(Object item)
        {
            // item must be the ComboBox itself. The method binds the shared mode list, then marks
            // as selected the entry whose Mode equals the model's current TriggerMode.
            ComboBox comboBox = (ComboBox)item;

            comboBox.ItemsSource = TriggerModeIncludeTextList;

            // The scan goes by index because SelectedIndex is what gets set. The first matching
            // entry wins and the method returns at once. If no entry matches, no index is set by
            // this method.
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                var modeIncludeText = (TriggerModeIncludeText)comboBox.Items[i];

                if (modeIncludeText.Mode == Model.TriggerMode)
                {
                    comboBox.SelectedIndex = i;

                    return;
                }
            }
        }

        /// <summary>
        /// 如果数据框为空值,填入默认值
        /// </summary>
        /// <param name="updown"></param>
        public void ExecutionCycleIntegerUpDownLostFocus(IntegerUpDown updown)
        {
            // Only an empty box is filled. Any value already present, whatever its size, is kept.
            // Example: clearing the box and tabbing away puts Model.ExecutionCycleDefaultValue
            // back into it.
            if (!updown.Value.HasValue)
            {
                updown.Value = Model.ExecutionCycleDefaultValue;
            }
        }

        /// <summary>
        /// 如果数据框为空值,填入默认值
        /// </summary>
        /// <param name="updown"></param>
        public void RepeatConstantIntegerUpDownLostFocus(IntegerUpDown updown)
        {
            // Same rule for the repeat count box, but an empty value falls back to
            // Model.RepeatConstantMinimumAndDefaultValue.
            if (!updown.Value.HasValue)
            {
                updown.Value = Model.RepeatConstantMinimumAndDefaultValue;
            }
        }

        /// <summary>
        /// 如果数据框为空值,填入默认值
        /// </summary>
        /// <param name="updown"></param>
        public void DelayExecutionCycleIntegerUpDownLostFocus(IntegerUpDown updown)
        {
            // Same rule for the delay box, falling back to
            // Model.DelayExecutionCycleMinimumAndDefaultValue when it is left empty.
            if (!updown.Value.HasValue)
            {
                updown.Value = Model.DelayExecutionCycleMinimumAndDefaultValue;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Subscribing here and unsubscribing in OnDeactivate means the close-condition rule
            // below applies only while the page is active. As long as each activation is paired
            // with a deactivation, handlers do not pile up on the model.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts only to a change of TriggerCondition. When it becomes BitStatus while
            // CloseCondition is ExceedFrequency, the close condition is moved to
            // InsufficientCondition. Every other close condition is left alone, and a change to
            // CloseCondition itself is not checked here.
            if (e.PropertyName == TimerTriggerAndBreakInfo.TriggerConditionProperty.Name)
            {
                if (Model.TriggerCondition == TriggerCondition.BitStatus)
                {
                    if (Model.CloseCondition == CloseCondition.ExceedFrequency)
                    {
                        Model.CloseCondition = CloseCondition.InsufficientCondition;
                    }
                }
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // The handler is removed on every deactivation, not only when closing, to match the
            // subscription made in OnActivate.
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        /// <summary>
        /// 输入时间
        /// </summary>
        public bool CanSetRepeatFrequency
        {
            // Every trigger of this model lets the repeat count be set.
            get { return true; }
        }


        public string HelpContextKey
        {
            get
            {
                // Parent is the conductor holding this screen. Under a
                // DataTransmissionDetailsViewModel the data-transfer help topic key is returned;
                // under any other parent, or none, the general timer key is returned.
                if (Parent is DataTransmissionDetailsViewModel)
                {
                    return "TimerTriggersForDataTransfer";
                }
                return "TimerTriggers";
            }
        }

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="locatingContext"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // Builds the view if CreateView has not already done so, so the condition editors
            // exist even when a location request arrives before the page was displayed. CreateView
            // later returns this same instance.
            if (_view == null)
            {
                _view = new TimerTriggerAndBreakView();
            }

            // Peek reads the next frame without consuming it. The frame is dequeued only when one
            // of the two branches below handles it, so an unmatched frame is still at the head of
            // the context when base.Locate receives it.
            var locationFrame = locatingContext.Peek<IdentityLocationFrame>();

            if (locationFrame == TriggerAndBreakLocationTable.TriggerCondition)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();

                // The editor is given the model's trigger condition collection before its Locate
                // is called, so the search runs over the collection this model actually holds.
                _view.TriggerCondition.GraphicsVisibilityConditionCollection = Model.TriggerConditionCollection;

                return _view.TriggerCondition.Locate(locatingContext, token, errorCallback);
            }
            if (locationFrame == TriggerAndBreakLocationTable.TriggerConditionCollection)
            {
                locatingContext.Dequeue<IdentityLocationFrame>();

                // For this frame, the TriggerConditionCollection editor is given
                // Model.CloseConditionCollection. When that collection is null, the assignment is
                // skipped and the editor keeps whatever collection it already had before locating.
                if (Model.CloseConditionCollection != null)
                {
                    _view.TriggerConditionCollection.GraphicsVisibilityConditionCollection = Model.CloseConditionCollection;
                }

                return _view.TriggerConditionCollection.Locate(locatingContext, token, errorCallback);
            }

            // Neither frame matched, so the whole context, with its head frame still in place,
            // goes to the base implementation along with the token and error callback.
            return base.Locate(locatingContext, token, errorCallback);
        }

        /// <summary>
        /// 寄存器改变时，调整寄存器位置，重新定位编辑框
        /// </summary>
        private void ChangeRegisterId()
        {
            // Every address below gets the same round trip: its id is set to some other value and
            // then straight back. The stored id ends as it started, while its setter receives two
            // different values in a row. Label addresses use a fresh Guid as the other value;
            // register addresses use another register's id or the 0/255 fallback.
            if (Model.TriggerBitAddress.IsLabelAddress)
            {
                var id = Model.TriggerBitAddress.AddressLabelId;
                Model.TriggerBitAddress.AddressLabelId = Guid.NewGuid();
                Model.TriggerBitAddress.AddressLabelId = id;
            }
            else
            {
                var id = Model.TriggerBitAddress.RegisterId;
                // With several registers, another register's id is used as the temporary value;
                // with one or none, 0 is used (255 when the id is 0).
                if (Model.TriggerBitAddress.RegisterCollection.Count > 1)
                {
                    // Picks the first register whose Id differs from the current one. If every
                    // register in the collection has that same Id, no temporary value is written
                    // and RegisterId is not touched at all.
                    foreach (var register in Model.TriggerBitAddress.RegisterCollection)
                    {
                        if (register.Id != id)
                        {
                            Model.TriggerBitAddress.RegisterId = register.Id;
                            // Writing id back right away leaves RegisterId as it was. Example:
                            // with registers 1, 2 and 5 and a current id of 2, register 1 is
                            // written first, then 2 again.
                            Model.TriggerBitAddress.RegisterId = id;

                            break;
                        }
                    }
                }
                else
                {
                    // If the stored id is already 0, 255 is used as the temporary id so the restore
                    // is still a change.
                    Model.TriggerBitAddress.RegisterId = id == 0 ? 255u : 0u;
                    Model.TriggerBitAddress.RegisterId = id;
                }
            }
            // When the trigger bit uses an address reference, that reference gets the same label
            // or register round trip, after the address itself.
            if (Model.TriggerBitAddress.UseAddressReference)
            {
                if (Model.TriggerBitAddress.AddressReference.IsLabelAddress)
                {
                    var id = Model.TriggerBitAddress.AddressReference.AddressLabelId;
                    Model.TriggerBitAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.TriggerBitAddress.AddressReference.AddressLabelId = id;
                }
                else
                {
                    var id = Model.TriggerBitAddress.AddressReference.RegisterId;
                    if (Model.TriggerBitAddress.AddressReference.RegisterCollection.Count > 1)
                    {
                        foreach (var register in Model.TriggerBitAddress.AddressReference.RegisterCollection)
                        {
                            // This compares against the reference's current RegisterId. Nothing
                            // has been written to the reference yet, so that value still equals id
                            // and the test is the same as comparing with id.
                            if (register.Id != Model.TriggerBitAddress.AddressReference.RegisterId)
                            {
                                Model.TriggerBitAddress.AddressReference.RegisterId = register.Id;
                                Model.TriggerBitAddress.AddressReference.RegisterId = id;

                                break;
                            }
                        }
                    }
                    else
                    {
                        // Example: id 4 becomes 0, then 4; id 0 becomes 255, then 0. Either way
                        // the temporary value differs from the one written back.
                        Model.TriggerBitAddress.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                        Model.TriggerBitAddress.AddressReference.RegisterId = id;
                    }
                }
            }
            // The trigger word address is always refreshed, whatever trigger condition is
            // selected, using the same label or register branches as the bit address above.
            if (Model.TriggerWordAddress.IsLabelAddress)
            {
                var id = Model.TriggerWordAddress.AddressLabelId;
                Model.TriggerWordAddress.AddressLabelId = Guid.NewGuid();
                Model.TriggerWordAddress.AddressLabelId = id;
            }
            else
            {
                var id = Model.TriggerWordAddress.RegisterId;
                if (Model.TriggerWordAddress.RegisterCollection.Count > 1)
                {
                    foreach (var register in Model.TriggerWordAddress.RegisterCollection)
                    {
                        if (register.Id != id)
                        {
                            Model.TriggerWordAddress.RegisterId = register.Id;
                            Model.TriggerWordAddress.RegisterId = id;

                            break;
                        }
                    }
                }
                else
                {
                    Model.TriggerWordAddress.RegisterId = id == 0 ? 255u : 0u;
                    Model.TriggerWordAddress.RegisterId = id;
                }
            }
            // The word address reference, when used, has only the 0/255 pair in its register
            // branch. It does not search its register collection for another id, even when that
            // collection holds several registers.
            if (Model.TriggerWordAddress.UseAddressReference)
            {
                if (Model.TriggerWordAddress.AddressReference.IsLabelAddress)
                {
                    var id = Model.TriggerWordAddress.AddressReference.AddressLabelId;
                    Model.TriggerWordAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.TriggerWordAddress.AddressReference.AddressLabelId = id;
                }
                else
                {
                    var id = Model.TriggerWordAddress.AddressReference.RegisterId;
                    Model.TriggerWordAddress.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                    Model.TriggerWordAddress.AddressReference.RegisterId = id;
                }
            }
            // The status register address is refreshed only when IsTimerStransfrom is Visible. The
            // constructor sets that flag before calling this method whenever the model's parent is
            // a DataTransmissionItemInfo.
            if (Model.IsTimerStransfrom == Visibility.Visible)
            {
                if (Model.StatusRegisterAddress.IsLabelAddress)
                {
                    var id = Model.StatusRegisterAddress.AddressLabelId;
                    Model.StatusRegisterAddress.AddressLabelId = Guid.NewGuid();
                    Model.StatusRegisterAddress.AddressLabelId = id;
                }
                else
                {
                    var id = Model.StatusRegisterAddress.RegisterId;
                    // As with the trigger addresses, a collection of two or more registers
                    // supplies another register's id as the temporary value; otherwise the 0/255
                    // pair is used.
                    if (Model.StatusRegisterAddress.RegisterCollection.Count > 1)
                    {
                        foreach (var register in Model.StatusRegisterAddress.RegisterCollection)
                        {
                            if (register.Id != id)
                            {
                                Model.StatusRegisterAddress.RegisterId = register.Id;
                                Model.StatusRegisterAddress.RegisterId = id;

                                break;
                            }
                        }
                    }
                    else
                    {
                        Model.StatusRegisterAddress.RegisterId = id == 0 ? 255u : 0u;
                        Model.StatusRegisterAddress.RegisterId = id;
                    }
                }
                // The status register's own reference, when used, follows the same pattern as the
                // other references: a new Guid for a label address, or 0 or 255 and then the
                // original register id.
                if (Model.StatusRegisterAddress.UseAddressReference)
                {
                    if (Model.StatusRegisterAddress.AddressReference.IsLabelAddress)
                    {
                        var id = Model.StatusRegisterAddress.AddressReference.AddressLabelId;
                        Model.StatusRegisterAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                        Model.StatusRegisterAddress.AddressReference.AddressLabelId = id;
                    }
                    else
                    {
                        var id = Model.StatusRegisterAddress.AddressReference.RegisterId;
                        Model.StatusRegisterAddress.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                        Model.StatusRegisterAddress.AddressReference.RegisterId = id;
                    }
                }
            }
            // Each trigger condition gets four addresses refreshed in order: bit address, word
            // address, the A value variable and the B value variable. Each is followed by its
            // address reference when that reference is used.
            if (Model.TriggerConditionCollection.Count > 0)
            {
                foreach (var item in Model.TriggerConditionCollection)
                {
                    if (item.BitAddressInfo.IsLabelAddress)
                    {
                        var id = item.BitAddressInfo.AddressLabelId;
                        item.BitAddressInfo.AddressLabelId = Guid.NewGuid();
                        item.BitAddressInfo.AddressLabelId = id;
                    }
                    else
                    {
                        // The register search for a condition runs over that condition's own
                        // bit-address register collection, not over the trigger bit address
                        // handled above.
                        var id = item.BitAddressInfo.RegisterId;
                        if (item.BitAddressInfo.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.BitAddressInfo.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.BitAddressInfo.RegisterId = register.Id;
                                    item.BitAddressInfo.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Example: a condition whose bit register collection holds a single
                            // register with id 7 has its id go 7, then 0, then 7.
                            item.BitAddressInfo.RegisterId = id == 0 ? 255u : 0u;
                            item.BitAddressInfo.RegisterId = id;
                        }
                    }
                    // The condition's bit address reference uses the fixed 0/255 pair in its
                    // register branch, like every other reference in this method.
                    if (item.BitAddressInfo.UseAddressReference)
                    {
                        if (item.BitAddressInfo.AddressReference.IsLabelAddress)
                        {
                            var id = item.BitAddressInfo.AddressReference.AddressLabelId;
                            item.BitAddressInfo.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.BitAddressInfo.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.BitAddressInfo.AddressReference.RegisterId;
                            item.BitAddressInfo.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.BitAddressInfo.AddressReference.RegisterId = id;
                        }
                    }
                    // The condition's word address is refreshed even when the condition only uses
                    // its bit address; no branch checks which of the two is in use.
                    if (item.WordAddressInfo.IsLabelAddress)
                    {
                        var id = item.WordAddressInfo.AddressLabelId;
                        item.WordAddressInfo.AddressLabelId = Guid.NewGuid();
                        item.WordAddressInfo.AddressLabelId = id;
                    }
                    else
                    {
                        var id = item.WordAddressInfo.RegisterId;
                        if (item.WordAddressInfo.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.WordAddressInfo.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.WordAddressInfo.RegisterId = register.Id;
                                    item.WordAddressInfo.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.WordAddressInfo.RegisterId = id == 0 ? 255u : 0u;
                            item.WordAddressInfo.RegisterId = id;
                        }
                    }
                    // The word address reference of a condition follows the same two-step write,
                    // ending on its original label or register id.
                    if (item.WordAddressInfo.UseAddressReference)
                    {
                        if (item.WordAddressInfo.AddressReference.IsLabelAddress)
                        {
                            var id = item.WordAddressInfo.AddressReference.AddressLabelId;
                            item.WordAddressInfo.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.WordAddressInfo.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.WordAddressInfo.AddressReference.RegisterId;
                            item.WordAddressInfo.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.WordAddressInfo.AddressReference.RegisterId = id;
                        }
                    }
                    // The A operand of the condition value is refreshed through its Variable
                    // address, with the same label check and register search as the addresses
                    // above.
                    if (item.ConditionValue.AValue.Variable.IsLabelAddress)
                    {
                        var id = item.ConditionValue.AValue.Variable.AddressLabelId;
                        item.ConditionValue.AValue.Variable.AddressLabelId = Guid.NewGuid();
                        item.ConditionValue.AValue.Variable.AddressLabelId = id;
                    }
                    else
                    {
                        var id = item.ConditionValue.AValue.Variable.RegisterId;
                        if (item.ConditionValue.AValue.Variable.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.ConditionValue.AValue.Variable.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.ConditionValue.AValue.Variable.RegisterId = register.Id;
                                    item.ConditionValue.AValue.Variable.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.ConditionValue.AValue.Variable.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.AValue.Variable.RegisterId = id;
                        }
                    }
                    // The A variable's reference, when used, is rewritten to a new Guid or to 0 or
                    // 255, then restored.
                    if (item.ConditionValue.AValue.Variable.UseAddressReference)
                    {
                        if (item.ConditionValue.AValue.Variable.AddressReference.IsLabelAddress)
                        {
                            var id = item.ConditionValue.AValue.Variable.AddressReference.AddressLabelId;
                            item.ConditionValue.AValue.Variable.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.ConditionValue.AValue.Variable.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.ConditionValue.AValue.Variable.AddressReference.RegisterId;
                            item.ConditionValue.AValue.Variable.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.AValue.Variable.AddressReference.RegisterId = id;
                        }
                    }
                    // The B operand's variable goes through the same steps as the A operand's.
                    // Both operands are always visited for every condition in the collection.
                    if (item.ConditionValue.BValue.Variable.IsLabelAddress)
                    {
                        var id = item.ConditionValue.BValue.Variable.AddressLabelId;
                        item.ConditionValue.BValue.Variable.AddressLabelId = Guid.NewGuid();
                        item.ConditionValue.BValue.Variable.AddressLabelId = id;
                    }
                    else
                    {
                        var id = item.ConditionValue.BValue.Variable.RegisterId;
                        if (item.ConditionValue.BValue.Variable.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.ConditionValue.BValue.Variable.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.ConditionValue.BValue.Variable.RegisterId = register.Id;
                                    item.ConditionValue.BValue.Variable.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.ConditionValue.BValue.Variable.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.BValue.Variable.RegisterId = id;
                        }
                    }
                    // The B variable's reference is the last address visited for a trigger
                    // condition before the loop moves on to the next item.
                    if (item.ConditionValue.BValue.Variable.UseAddressReference)
                    {
                        if (item.ConditionValue.BValue.Variable.AddressReference.IsLabelAddress)
                        {
                            var id = item.ConditionValue.BValue.Variable.AddressReference.AddressLabelId;
                            item.ConditionValue.BValue.Variable.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.ConditionValue.BValue.Variable.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.ConditionValue.BValue.Variable.AddressReference.RegisterId;
                            item.ConditionValue.BValue.Variable.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.BValue.Variable.AddressReference.RegisterId = id;
                        }
                    }
                }
            }
            // Close conditions go through the same per-item sequence as the trigger conditions
            // above, with the addresses in the same order: bit, word, A variable and B variable,
            // each followed by its reference.
            if (Model.CloseConditionCollection.Count > 0)
            {
                foreach (var item in Model.CloseConditionCollection)
                {
                    if (item.BitAddressInfo.IsLabelAddress)
                    {
                        var id = item.BitAddressInfo.AddressLabelId;
                        item.BitAddressInfo.AddressLabelId = Guid.NewGuid();
                        item.BitAddressInfo.AddressLabelId = id;
                    }
                    else
                    {
                        // As in the trigger-condition loop, a collection of two or more registers
                        // takes the first id different from the current one. If all of them share
                        // it, nothing is written.
                        var id = item.BitAddressInfo.RegisterId;
                        if (item.BitAddressInfo.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.BitAddressInfo.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.BitAddressInfo.RegisterId = register.Id;
                                    item.BitAddressInfo.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.BitAddressInfo.RegisterId = id == 0 ? 255u : 0u;
                            item.BitAddressInfo.RegisterId = id;
                        }
                    }
                    if (item.BitAddressInfo.UseAddressReference)
                    {
                        if (item.BitAddressInfo.AddressReference.IsLabelAddress)
                        {
                            var id = item.BitAddressInfo.AddressReference.AddressLabelId;
                            item.BitAddressInfo.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.BitAddressInfo.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.BitAddressInfo.AddressReference.RegisterId;
                            item.BitAddressInfo.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.BitAddressInfo.AddressReference.RegisterId = id;
                        }
                    }
                    // The close condition's word address is refreshed whatever close condition
                    // type is selected.
                    if (item.WordAddressInfo.IsLabelAddress)
                    {
                        var id = item.WordAddressInfo.AddressLabelId;
                        item.WordAddressInfo.AddressLabelId = Guid.NewGuid();
                        item.WordAddressInfo.AddressLabelId = id;
                    }
                    else
                    {
                        var id = item.WordAddressInfo.RegisterId;
                        if (item.WordAddressInfo.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.WordAddressInfo.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.WordAddressInfo.RegisterId = register.Id;
                                    item.WordAddressInfo.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.WordAddressInfo.RegisterId = id == 0 ? 255u : 0u;
                            item.WordAddressInfo.RegisterId = id;
                        }
                    }
                    if (item.WordAddressInfo.UseAddressReference)
                    {
                        if (item.WordAddressInfo.AddressReference.IsLabelAddress)
                        {
                            var id = item.WordAddressInfo.AddressReference.AddressLabelId;
                            item.WordAddressInfo.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.WordAddressInfo.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.WordAddressInfo.AddressReference.RegisterId;
                            item.WordAddressInfo.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.WordAddressInfo.AddressReference.RegisterId = id;
                        }
                    }
                    // The close condition's A value variable uses the label or register branch
                    // that matches its current address kind.
                    if (item.ConditionValue.AValue.Variable.IsLabelAddress)
                    {
                        var id = item.ConditionValue.AValue.Variable.AddressLabelId;
                        item.ConditionValue.AValue.Variable.AddressLabelId = Guid.NewGuid();
                        item.ConditionValue.AValue.Variable.AddressLabelId = id;
                    }
                    else
                    {
                        var id = item.ConditionValue.AValue.Variable.RegisterId;
                        if (item.ConditionValue.AValue.Variable.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.ConditionValue.AValue.Variable.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.ConditionValue.AValue.Variable.RegisterId = register.Id;
                                    item.ConditionValue.AValue.Variable.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.ConditionValue.AValue.Variable.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.AValue.Variable.RegisterId = id;
                        }
                    }
                    if (item.ConditionValue.AValue.Variable.UseAddressReference)
                    {
                        if (item.ConditionValue.AValue.Variable.AddressReference.IsLabelAddress)
                        {
                            var id = item.ConditionValue.AValue.Variable.AddressReference.AddressLabelId;
                            item.ConditionValue.AValue.Variable.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.ConditionValue.AValue.Variable.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.ConditionValue.AValue.Variable.AddressReference.RegisterId;
                            item.ConditionValue.AValue.Variable.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.AValue.Variable.AddressReference.RegisterId = id;
                        }
                    }
                    // The close condition's B value variable and then its reference finish each
                    // close condition item.
                    if (item.ConditionValue.BValue.Variable.IsLabelAddress)
                    {
                        var id = item.ConditionValue.BValue.Variable.AddressLabelId;
                        item.ConditionValue.BValue.Variable.AddressLabelId = Guid.NewGuid();
                        item.ConditionValue.BValue.Variable.AddressLabelId = id;
                    }
                    else
                    {
                        var id = item.ConditionValue.BValue.Variable.RegisterId;
                        if (item.ConditionValue.BValue.Variable.RegisterCollection.Count > 1)
                        {
                            foreach (var register in item.ConditionValue.BValue.Variable.RegisterCollection)
                            {
                                if (register.Id != id)
                                {
                                    item.ConditionValue.BValue.Variable.RegisterId = register.Id;
                                    item.ConditionValue.BValue.Variable.RegisterId = id;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            item.ConditionValue.BValue.Variable.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.BValue.Variable.RegisterId = id;
                        }
                    }
                    if (item.ConditionValue.BValue.Variable.UseAddressReference)
                    {
                        if (item.ConditionValue.BValue.Variable.AddressReference.IsLabelAddress)
                        {
                            var id = item.ConditionValue.BValue.Variable.AddressReference.AddressLabelId;
                            item.ConditionValue.BValue.Variable.AddressReference.AddressLabelId = Guid.NewGuid();
                            item.ConditionValue.BValue.Variable.AddressReference.AddressLabelId = id;
                        }
                        else
                        {
                            var id = item.ConditionValue.BValue.Variable.AddressReference.RegisterId;
                            item.ConditionValue.BValue.Variable.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                            item.ConditionValue.BValue.Variable.AddressReference.RegisterId = id;
                        }
                    }
                }
            }
            // Last comes the repeat frequency's variable address and its reference. Once this
            // block finishes, every id this method touched holds its original value again.
            if (Model.RepeatFrequency.Variable.IsLabelAddress)
            {
                var id = Model.RepeatFrequency.Variable.AddressLabelId;
                Model.RepeatFrequency.Variable.AddressLabelId = Guid.NewGuid();
                Model.RepeatFrequency.Variable.AddressLabelId = id;
            }
            else
            {
                var id = Model.RepeatFrequency.Variable.RegisterId;
                // A single register, or an empty collection, takes the 0/255 path instead.
                // Example: id 0 is written as 255 and then 0.
                if (Model.RepeatFrequency.Variable.RegisterCollection.Count > 1)
                {
                    foreach (var register in Model.RepeatFrequency.Variable.RegisterCollection)
                    {
                        if (register.Id != id)
                        {
                            Model.RepeatFrequency.Variable.RegisterId = register.Id;
                            Model.RepeatFrequency.Variable.RegisterId = id;

                            break;
                        }
                    }
                }
                else
                {
                    Model.RepeatFrequency.Variable.RegisterId = id == 0 ? 255u : 0u;
                    Model.RepeatFrequency.Variable.RegisterId = id;
                }
            }
            // The repeat frequency reference, when used, is handled like every other reference in
            // this method, which makes it the final write of the refresh.
            if (Model.RepeatFrequency.Variable.UseAddressReference)
            {
                if (Model.RepeatFrequency.Variable.AddressReference.IsLabelAddress)
                {
                    var id = Model.RepeatFrequency.Variable.AddressReference.AddressLabelId;
                    Model.RepeatFrequency.Variable.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.RepeatFrequency.Variable.AddressReference.AddressLabelId = id;
                }
                else
                {
                    var id = Model.RepeatFrequency.Variable.AddressReference.RegisterId;
                    Model.RepeatFrequency.Variable.AddressReference.RegisterId = id == 0 ? 255u : 0u;
                    Model.RepeatFrequency.Variable.AddressReference.RegisterId = id;
                }
            }
        }
    }
}
