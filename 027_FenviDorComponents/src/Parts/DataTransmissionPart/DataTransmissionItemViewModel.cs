/*
 * Drives the editor for one data transmission entry: it builds localized choice lists, creates a
 * DataTransmissionItemView, and tracks the model while that view is open. The constructor stores
 * the DataTransmissionSetInfo as Model and runs ChangeRegisterId. For each of the five addresses
 * with a non-empty abbreviation, and each address reference in use, that method writes a different
 * register id or label id and then writes the original back. Between OnViewOpened and
 * OnViewClosed, changes to the two-way type and to the direction control address set
 * IsTxtVisibility and BitAddress.
 */
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Components.Parts.DataTransmissionPart.DataSource;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public class DataTransmissionItemViewModel : ScreenBase<DataTransmissionSetInfo>
    {
        /// <summary>
        /// Built once in the constructor with three entries, Int, LongInt and Float, each mapped to
        /// text resolved from a resource tag; the private setter keeps outside code from replacing
        /// the dictionary.
        /// </summary>
        public ObservableDictionary<TransferDataType, string> TransferDataTypes { get; private set; }
        private Dictionary<DataTransmissionDirectionType, string> _directionTypes;
        public Dictionary<DataTransmissionDirectionType, string> DirectionTypes
        {
            get { return _directionTypes; }
            // The check compares references, so assigning the same instance is ignored, while a
            // new dictionary with equal contents still raises a change notification.
            set
            {
                if (value == _directionTypes)
                    return;

                _directionTypes = value;
                NotifyOfPropertyChange(() => DirectionTypes);
            }
        }
        /// <summary>
        /// Model has to be set before ChangeRegisterId runs, because that method reads every
        /// address from it. No handler of this class is attached yet, since subscriptions start
        /// only in OnViewOpened.
        /// </summary>
        public DataTransmissionItemViewModel(DataTransmissionSetInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.TitleName}");
            Model = info;
            ChangeRegisterId();
            // Holds two entries, OneWay and TwoWay; assigning through the property raises a change
            // notification for DirectionTypes.
            DirectionTypes = new Dictionary<DataTransmissionDirectionType, string>
            {
                { DataTransmissionDirectionType.OneWay, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.DirectionType.OneWay}") },
                { DataTransmissionDirectionType.TwoWay, StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.List.DirectionType.TwoWay}") }
            };

            TransferDataTypes = new ObservableDictionary<TransferDataType, string>
            {
                { TransferDataType.Int, ICSharpCode.Core.StringParser.Parse("${res:HMI_PLCSetting_Ints}")},
                { TransferDataType.LongInt, ICSharpCode.Core.StringParser.Parse("${res:HMI_PLCSetting_LongInts}")},
                { TransferDataType.Float, ICSharpCode.Core.StringParser.Parse("${res:HMI_PLCSetting_Floats}")},
            };
        }
        /// <summary>
        /// Acts only on changes to TransmissionTwoWayType; changes to any other property name have
        /// no effect here.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DataTransmissionSetInfo.TransmissionTwoWayTypeProperty.Name)
            {
                // With direction control selected, the text is shown only if the direction control
                // address has an abbreviation other than the empty string. With an empty one,
                // IsTxtVisibility keeps whatever value it had, and BitAddress is not updated here.
                if (this.Model.TransmissionTwoWayType == DataTransmissionTwoWayType.DataTransmissionDirectionControl)
                {
                    if(this.Model.DirectionControlAddress.Abbreviation != string.Empty)
                    {
                        IsTxtVisibility = true;
                    }
                }
                // Conflict decision hides the text; any two-way type other than these two leaves
                // IsTxtVisibility as it was.
                if (this.Model.TransmissionTwoWayType == DataTransmissionTwoWayType.DataConflictDecisionWay)
                {
                    IsTxtVisibility = false;
                }
            }
        }
        /// <summary>
        /// Runs on any property change of the direction control address object and does not look at
        /// TransmissionTwoWayType. Example: if the abbreviation becomes non-empty text, BitAddress
        /// takes that text and the text is shown. If the abbreviation is cleared to empty, the text
        /// is hidden and BitAddress keeps the last non-empty text.
        /// </summary>
        private void DirectionControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.Model.DirectionControlAddress.Abbreviation != string.Empty)
                {
                BitAddress = this.Model.DirectionControlAddress.Abbreviation;

                IsTxtVisibility = true;
                }
            else
                {
                     IsTxtVisibility = false;
                }
            
        }
        /// <summary>
        /// Each read calls Fetch, which goes through the data portal and builds a new two-item
        /// list, so every read returns its own instance.
        /// </summary>
        public DataTransmissionRegisterNumberTypeNameValueCollection RegisterNumberTypeCollection
        {
            get { return DataTransmissionRegisterNumberTypeNameValueCollection.Fetch(); }
        }
        private string _bitAddress;
        public string BitAddress
        {
            get { return _bitAddress; }
            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                _bitAddress = value;
                NotifyOfPropertyChange(() => BitAddress);
            }
        }
        private bool _isTxtVisibility;
        /// <summary>
        /// Within this class, only the two handlers above write it; like BitAddress, its setter
        /// notifies on every assignment.
        /// </summary>
        public bool IsTxtVisibility
        {

            get { return _isTxtVisibility; }
            set
            {
                _isTxtVisibility = value;
                NotifyOfPropertyChange(() => IsTxtVisibility);
            }
        }
         
        /// <summary>
        /// Each call returns a fresh view; that view implements ILocator so locating requests can
        /// reach its address controls.
        /// </summary>
        protected override object CreateView()
        {
            return new DataTransmissionItemView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Both subscriptions start here, so the handlers run only while a view is open. The
            // second subscription is attached to whichever DirectionControlAddress object the
            // model holds at this moment.
            Model.PropertyChanged += Model_PropertyChanged;
            this.Model.DirectionControlAddress.PropertyChanged += DirectionControlAddress_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Detaches the same two handlers that OnViewOpened added; without this, the model's
            // events would keep calling into this view model after its view has closed.
            Model.PropertyChanged -= Model_PropertyChanged;
            this.Model.DirectionControlAddress.PropertyChanged -= DirectionControlAddress_PropertyChanged;
        }
        public string HelpContextKey
        {
            get
            {
                return "DataTransferItem";
            }
        }
        /// <summary>
        /// Visits five addresses in order, each followed by its address reference: source word,
        /// source bit, target bit, target word and number variable. An address is skipped when its
        /// abbreviation is null or empty. A reference is visited only when UseAddressReference is
        /// true and the reference has its own abbreviation. Every visited block ends by writing
        /// back the id it read first, so the only net effect comes from the intermediate writes and
        /// whatever the setters do on them.
        /// </summary>
        void ChangeRegisterId()
        {
            // Source word address: a label address has its label id changed and restored, and a
            // register address has its register id changed and restored.
            if (!string.IsNullOrEmpty(Model.SourceWordAddress.Abbreviation))
            {
                if (Model.SourceWordAddress.IsLabelAddress)
                {
                    // A new Guid is practically never equal to old, so the first write is a real
                    // change and the second puts the original label id back.
                    var old = Model.SourceWordAddress.AddressLabelId;
                    Model.SourceWordAddress.AddressLabelId = Guid.NewGuid();
                    Model.SourceWordAddress.AddressLabelId = old;
                }
                else
                {
                    // old is written back at the end of this branch, whichever path is taken
                    // below.
                    var old = Model.SourceWordAddress.RegisterId;
                    // A null or empty register collection leaves no id to borrow, so that case
                    // goes to the 255 fallback.
                    if (Model.SourceWordAddress.RegisterCollection != null && Model.SourceWordAddress.RegisterCollection.Count > 0)
                    {
                        // Picks an id other than old for the intermediate write. Example with
                        // register ids [4, 9]: old 4 writes 9 and then 4 again, while old 6 writes
                        // 4 and then 6 again. The intermediate differs from old unless the second
                        // id repeats the first.
                        if (old == Model.SourceWordAddress.RegisterCollection[0].Id)
                        {
                            if (Model.SourceWordAddress.RegisterCollection.Count > 1)
                            {
                                Model.SourceWordAddress.RegisterId = Model.SourceWordAddress.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.SourceWordAddress.RegisterId = 255;
                                // After 255 is written, the label flag is set true and then false;
                                // it ends false, which is the value it had on entering this
                                // non-label branch.
                                Model.SourceWordAddress.IsLabelAddress = true;
                                Model.SourceWordAddress.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            // Here old differs from the first register's id, so writing that id is
                            // a change in itself.
                            Model.SourceWordAddress.RegisterId = Model.SourceWordAddress.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.SourceWordAddress.RegisterId = 255;
                        // Same fallback as the single-register case, 255 followed by a
                        // true-then-false flag, reached when the collection is empty or null.
                        Model.SourceWordAddress.IsLabelAddress = true;
                        Model.SourceWordAddress.IsLabelAddress = false;
                    }
                    // Final write of the id read at the top. Example: with collection [4] and old
                    // 4, it writes 255, sets the flag true then false, and then writes 4.
                    Model.SourceWordAddress.RegisterId = old;
                }
            }

            // Reference of the source word address, visited only when references are in use and it
            // has an abbreviation; it follows the same pattern on its own register collection.
            if (Model.SourceWordAddress.UseAddressReference && !string.IsNullOrEmpty(Model.SourceWordAddress.AddressReference.Abbreviation))
            {
                if (Model.SourceWordAddress.AddressReference.IsLabelAddress)
                {
                    var old = Model.SourceWordAddress.AddressReference.AddressLabelId;
                    // Temporary Guid, then the saved label id again.
                    Model.SourceWordAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.SourceWordAddress.AddressReference.AddressLabelId = old;
                }
                else
                {
                    var old = Model.SourceWordAddress.AddressReference.RegisterId;
                    if (Model.SourceWordAddress.AddressReference.RegisterCollection != null && Model.SourceWordAddress.AddressReference.RegisterCollection.Count > 0)
                    {
                        // Example with reference ids [2, 5]: old 2 gives 5 and then 2; old 7 gives
                        // 2 and then 7.
                        if (old == Model.SourceWordAddress.AddressReference.RegisterCollection[0].Id)
                        {
                            if (Model.SourceWordAddress.AddressReference.RegisterCollection.Count > 1)
                            {
                                Model.SourceWordAddress.AddressReference.RegisterId = Model.SourceWordAddress.AddressReference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.SourceWordAddress.AddressReference.RegisterId = 255;
                                // Only one register, whose id equals old: 255 is written and the
                                // label flag toggles, ending false as before.
                                Model.SourceWordAddress.AddressReference.IsLabelAddress = true;
                                Model.SourceWordAddress.AddressReference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.SourceWordAddress.AddressReference.RegisterId = Model.SourceWordAddress.AddressReference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.SourceWordAddress.AddressReference.RegisterId = 255;
                        Model.SourceWordAddress.AddressReference.IsLabelAddress = true;
                        Model.SourceWordAddress.AddressReference.IsLabelAddress = false;
                    }
                    // The reference ends holding its original register id.
                    Model.SourceWordAddress.AddressReference.RegisterId = old;
                }
            }
            // Source bit address, handled like the source word address above but on its own label
            // id, register id and collection.
            if (!string.IsNullOrEmpty(Model.SourceBitAddress.Abbreviation))
            {
                if (Model.SourceBitAddress.IsLabelAddress)
                {
                    var old = Model.SourceBitAddress.AddressLabelId;
                    // The label id keeps its value in the end; only the two writes take place.
                    Model.SourceBitAddress.AddressLabelId = Guid.NewGuid();
                    Model.SourceBitAddress.AddressLabelId = old;
                }
                else
                {
                    var old = Model.SourceBitAddress.RegisterId;
                    if (Model.SourceBitAddress.RegisterCollection != null && Model.SourceBitAddress.RegisterCollection.Count > 0)
                    {
                        // Chooses the second register's id when old matches the first, otherwise
                        // the first register's id, so an intermediate value is written before the
                        // restore.
                        if (old == Model.SourceBitAddress.RegisterCollection[0].Id)
                        {
                            if (Model.SourceBitAddress.RegisterCollection.Count > 1)
                            {
                                Model.SourceBitAddress.RegisterId = Model.SourceBitAddress.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.SourceBitAddress.RegisterId = 255;
                                Model.SourceBitAddress.IsLabelAddress = true;
                                Model.SourceBitAddress.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.SourceBitAddress.RegisterId = Model.SourceBitAddress.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.SourceBitAddress.RegisterId = 255;
                        // An empty or missing collection takes the 255 fallback; the flag returns
                        // to false because this branch runs only for non-label addresses.
                        Model.SourceBitAddress.IsLabelAddress = true;
                        Model.SourceBitAddress.IsLabelAddress = false;
                    }
                    // Restores the source bit address's original register id.
                    Model.SourceBitAddress.RegisterId = old;
                }
            }
            // Source bit address reference, gated like the source word reference on
            // UseAddressReference and a non-empty reference abbreviation.
            if (Model.SourceBitAddress.UseAddressReference && !string.IsNullOrEmpty(Model.SourceBitAddress.AddressReference.Abbreviation))
            {
                if (Model.SourceBitAddress.AddressReference.IsLabelAddress)
                {
                    var old = Model.SourceBitAddress.AddressReference.AddressLabelId;
                    Model.SourceBitAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.SourceBitAddress.AddressReference.AddressLabelId = old;
                }
                else
                {
                    var old = Model.SourceBitAddress.AddressReference.RegisterId;
                    if (Model.SourceBitAddress.AddressReference.RegisterCollection != null && Model.SourceBitAddress.AddressReference.RegisterCollection.Count > 0)
                    {
                        if (old == Model.SourceBitAddress.AddressReference.RegisterCollection[0].Id)
                        {
                            if (Model.SourceBitAddress.AddressReference.RegisterCollection.Count > 1)
                            {
                                // The second register's id serves as the temporary, since the
                                // first equals old.
                                Model.SourceBitAddress.AddressReference.RegisterId = Model.SourceBitAddress.AddressReference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.SourceBitAddress.AddressReference.RegisterId = 255;
                                Model.SourceBitAddress.AddressReference.IsLabelAddress = true;
                                Model.SourceBitAddress.AddressReference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.SourceBitAddress.AddressReference.RegisterId = Model.SourceBitAddress.AddressReference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.SourceBitAddress.AddressReference.RegisterId = 255;
                        // Fallback for a reference that has no registers to choose from.
                        Model.SourceBitAddress.AddressReference.IsLabelAddress = true;
                        Model.SourceBitAddress.AddressReference.IsLabelAddress = false;
                    }
                    // Puts the saved reference register id back.
                    Model.SourceBitAddress.AddressReference.RegisterId = old;
                }
            }
            // Target bit address; an empty abbreviation skips it, as for every address in this
            // method.
            if (!string.IsNullOrEmpty(Model.TargetBitAddress.Abbreviation))
            {
                if (Model.TargetBitAddress.IsLabelAddress)
                {
                    var old = Model.TargetBitAddress.AddressLabelId;
                    Model.TargetBitAddress.AddressLabelId = Guid.NewGuid();
                    // Writes the saved label id back after the temporary Guid.
                    Model.TargetBitAddress.AddressLabelId = old;
                }
                else
                {
                    var old = Model.TargetBitAddress.RegisterId;
                    if (Model.TargetBitAddress.RegisterCollection != null && Model.TargetBitAddress.RegisterCollection.Count > 0)
                    {
                        // Example with ids [1, 3]: old 1 writes 3 and old 8 writes 1; either way,
                        // old is written back below.
                        if (old == Model.TargetBitAddress.RegisterCollection[0].Id)
                        {
                            if (Model.TargetBitAddress.RegisterCollection.Count > 1)
                            {
                                Model.TargetBitAddress.RegisterId = Model.TargetBitAddress.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.TargetBitAddress.RegisterId = 255;
                                Model.TargetBitAddress.IsLabelAddress = true;
                                // The single-register case ends with the label flag false, as it
                                // was when this branch was entered.
                                Model.TargetBitAddress.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.TargetBitAddress.RegisterId = Model.TargetBitAddress.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.TargetBitAddress.RegisterId = 255;
                        Model.TargetBitAddress.IsLabelAddress = true;
                        Model.TargetBitAddress.IsLabelAddress = false;
                    }
                    // Target bit address ends with its original register id.
                    Model.TargetBitAddress.RegisterId = old;
                }
            }
            // Target bit reference, visited only when references are in use and the reference
            // abbreviation is non-empty.
            if (Model.TargetBitAddress.UseAddressReference && !string.IsNullOrEmpty(Model.TargetBitAddress.AddressReference.Abbreviation))
            {
                if (Model.TargetBitAddress.AddressReference.IsLabelAddress)
                {
                    var old = Model.TargetBitAddress.AddressReference.AddressLabelId;
                    Model.TargetBitAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.TargetBitAddress.AddressReference.AddressLabelId = old;
                }
                else
                {
                    var old = Model.TargetBitAddress.AddressReference.RegisterId;
                    if (Model.TargetBitAddress.AddressReference.RegisterCollection != null && Model.TargetBitAddress.AddressReference.RegisterCollection.Count > 0)
                    {
                        // Same choice of temporary id as for the other addresses: the second id if
                        // old matches the first, the first id otherwise.
                        if (old == Model.TargetBitAddress.AddressReference.RegisterCollection[0].Id)
                        {
                            if (Model.TargetBitAddress.AddressReference.RegisterCollection.Count > 1)
                            {
                                Model.TargetBitAddress.AddressReference.RegisterId = Model.TargetBitAddress.AddressReference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.TargetBitAddress.AddressReference.RegisterId = 255;
                                Model.TargetBitAddress.AddressReference.IsLabelAddress = true;
                                Model.TargetBitAddress.AddressReference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.TargetBitAddress.AddressReference.RegisterId = Model.TargetBitAddress.AddressReference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.TargetBitAddress.AddressReference.RegisterId = 255;
                        // Empty or null reference collection: 255, then the flag set true and
                        // false.
                        Model.TargetBitAddress.AddressReference.IsLabelAddress = true;
                        Model.TargetBitAddress.AddressReference.IsLabelAddress = false;
                    }
                    // Reference register id restored.
                    Model.TargetBitAddress.AddressReference.RegisterId = old;
                }
            }
            // Target word address, with the same steps applied to its own fields.
            if (!string.IsNullOrEmpty(Model.TargetWordAddress.Abbreviation))
            {
                if (Model.TargetWordAddress.IsLabelAddress)
                {
                    var old = Model.TargetWordAddress.AddressLabelId;
                    // Guid.NewGuid differs from the saved id, so the label id changes once before
                    // it is restored.
                    Model.TargetWordAddress.AddressLabelId = Guid.NewGuid();
                    Model.TargetWordAddress.AddressLabelId = old;
                }
                else
                {
                    var old = Model.TargetWordAddress.RegisterId;
                    if (Model.TargetWordAddress.RegisterCollection != null && Model.TargetWordAddress.RegisterCollection.Count > 0)
                    {
                        // The temporary id is taken from the collection, and old is restored
                        // below.
                        if (old == Model.TargetWordAddress.RegisterCollection[0].Id)
                        {
                            if (Model.TargetWordAddress.RegisterCollection.Count > 1)
                            {
                                Model.TargetWordAddress.RegisterId = Model.TargetWordAddress.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.TargetWordAddress.RegisterId = 255;
                                Model.TargetWordAddress.IsLabelAddress = true;
                                Model.TargetWordAddress.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.TargetWordAddress.RegisterId = Model.TargetWordAddress.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.TargetWordAddress.RegisterId = 255;
                        // Fallback when the target word address has no registers.
                        Model.TargetWordAddress.IsLabelAddress = true;
                        Model.TargetWordAddress.IsLabelAddress = false;
                    }
                    // Target word address ends with the id it started with.
                    Model.TargetWordAddress.RegisterId = old;
                }
            }
            // Target word reference, gated on UseAddressReference and its own abbreviation.
            if (Model.TargetWordAddress.UseAddressReference && !string.IsNullOrEmpty(Model.TargetWordAddress.AddressReference.Abbreviation))
            {
                if (Model.TargetWordAddress.AddressReference.IsLabelAddress)
                {
                    var old = Model.TargetWordAddress.AddressReference.AddressLabelId;
                    Model.TargetWordAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.TargetWordAddress.AddressReference.AddressLabelId = old;
                }
                else
                {
                    var old = Model.TargetWordAddress.AddressReference.RegisterId;
                    if (Model.TargetWordAddress.AddressReference.RegisterCollection != null && Model.TargetWordAddress.AddressReference.RegisterCollection.Count > 0)
                    {
                        // Example with ids [6, 6]: old 6 writes the second id, which is also 6, so
                        // no different value is written before the restore.
                        if (old == Model.TargetWordAddress.AddressReference.RegisterCollection[0].Id)
                        {
                            if (Model.TargetWordAddress.AddressReference.RegisterCollection.Count > 1)
                            {
                                Model.TargetWordAddress.AddressReference.RegisterId = Model.TargetWordAddress.AddressReference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.TargetWordAddress.AddressReference.RegisterId = 255;
                                Model.TargetWordAddress.AddressReference.IsLabelAddress = true;
                                Model.TargetWordAddress.AddressReference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.TargetWordAddress.AddressReference.RegisterId = Model.TargetWordAddress.AddressReference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.TargetWordAddress.AddressReference.RegisterId = 255;
                        // No registers in the reference: 255, then a label flag toggle that ends
                        // false.
                        Model.TargetWordAddress.AddressReference.IsLabelAddress = true;
                        Model.TargetWordAddress.AddressReference.IsLabelAddress = false;
                    }
                    // Reference register id set back to old.
                    Model.TargetWordAddress.AddressReference.RegisterId = old;
                }
            }
            // Number variable address, the last of the five, handled like the others.
            if (!string.IsNullOrEmpty(Model.NumberVariableAddress.Abbreviation))
            {
                if (Model.NumberVariableAddress.IsLabelAddress)
                {
                    var old = Model.NumberVariableAddress.AddressLabelId;
                    Model.NumberVariableAddress.AddressLabelId = Guid.NewGuid();
                    // Label id restored after the temporary Guid.
                    Model.NumberVariableAddress.AddressLabelId = old;
                }
                else
                {
                    var old = Model.NumberVariableAddress.RegisterId;
                    if (Model.NumberVariableAddress.RegisterCollection != null && Model.NumberVariableAddress.RegisterCollection.Count > 0)
                    {
                        // If the first register's id equals old, the second one becomes the
                        // temporary; otherwise the first one does.
                        if (old == Model.NumberVariableAddress.RegisterCollection[0].Id)
                        {
                            if (Model.NumberVariableAddress.RegisterCollection.Count > 1)
                            {
                                Model.NumberVariableAddress.RegisterId = Model.NumberVariableAddress.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.NumberVariableAddress.RegisterId = 255;
                                Model.NumberVariableAddress.IsLabelAddress = true;
                                Model.NumberVariableAddress.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.NumberVariableAddress.RegisterId = Model.NumberVariableAddress.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.NumberVariableAddress.RegisterId = 255;
                        // Fallback for an empty or missing collection on the number variable
                        // address.
                        Model.NumberVariableAddress.IsLabelAddress = true;
                        Model.NumberVariableAddress.IsLabelAddress = false;
                    }
                    // Original register id written back.
                    Model.NumberVariableAddress.RegisterId = old;
                }
            }
            // The number variable reference is the last block; after it, each visited address and
            // reference has had the ids it held on entry written back.
            if (Model.NumberVariableAddress.UseAddressReference && !string.IsNullOrEmpty(Model.NumberVariableAddress.AddressReference.Abbreviation))
            {
                if (Model.NumberVariableAddress.AddressReference.IsLabelAddress)
                {
                    var old = Model.NumberVariableAddress.AddressReference.AddressLabelId;
                    Model.NumberVariableAddress.AddressReference.AddressLabelId = Guid.NewGuid();
                    Model.NumberVariableAddress.AddressReference.AddressLabelId = old;
                }
                else
                {
                    var old = Model.NumberVariableAddress.AddressReference.RegisterId;
                    if (Model.NumberVariableAddress.AddressReference.RegisterCollection != null && Model.NumberVariableAddress.AddressReference.RegisterCollection.Count > 0)
                    {
                        // Example with ids [10, 12]: old 10 writes 12 and old 11 writes 10, and
                        // then old is written back.
                        if (old == Model.NumberVariableAddress.AddressReference.RegisterCollection[0].Id)
                        {
                            if (Model.NumberVariableAddress.AddressReference.RegisterCollection.Count > 1)
                            {
                                Model.NumberVariableAddress.AddressReference.RegisterId = Model.NumberVariableAddress.AddressReference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                //地址中的寄存器ID有问题,发现寄存器集合中只有一个寄存器,且该ID重复,解决办法为改变此寄存器的ID
                                Model.NumberVariableAddress.AddressReference.RegisterId = 255;
                                Model.NumberVariableAddress.AddressReference.IsLabelAddress = true;
                                Model.NumberVariableAddress.AddressReference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            Model.NumberVariableAddress.AddressReference.RegisterId = Model.NumberVariableAddress.AddressReference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        //地址中的寄存器ID有问题,没有寄存器
                        Model.NumberVariableAddress.AddressReference.RegisterId = 255;
                        // 255 fallback with the flag toggle, ending false.
                        Model.NumberVariableAddress.AddressReference.IsLabelAddress = true;
                        Model.NumberVariableAddress.AddressReference.IsLabelAddress = false;
                    }
                    // Final write of the method: the reference's original register id.
                    Model.NumberVariableAddress.AddressReference.RegisterId = old;
                }
            }
        }
    }
}
