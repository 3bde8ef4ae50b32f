/*
 * Backs the notice panel of the data-transmission dialog, which edits four addresses on a
 * DataTransmissionNoticeInfo: bit and word addresses for before and after. While the view is open,
 * a property change on any of these addresses re-runs the model's rules for that one property and
 * then refreshes the model. OnViewClosed removes exactly the handlers that OnViewOpened adds, so
 * the two must stay paired. At construction, ChangeRegisterId sets each address's id to a
 * different value and straight back, so each setter sees a real change while the stored ids end
 * where they began.
 */
using System;
using Caliburn.Micro;
using System.ComponentModel;
using Csla.Core;
using ICSharpCode.Core;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public class DataTransmissionNoticeViewModel : ScreenBase<DataTransmissionNoticeInfo>
    {
        public DataTransmissionNoticeViewModel(DataTransmissionNoticeInfo info)
            : base()
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionNotice.NotificationName}");
            Model = info;

            // This runs before OnViewOpened attaches the address handlers, so the id swaps here do
            // not trigger the CheckRules calls below.
            ChangeRegisterId();
        }

        protected override object CreateView()
        {
            return new DataTransmissionNoticeView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribing here ties the handlers to the view's lifetime. Each open must be matched
            // by a close, or the model's events keep referencing this view model.
            Model.BeforeBitAddress.PropertyChanged += BeforeBitAddress_PropertyChanged;
            Model.BeforeWordAddress.PropertyChanged += BeforeWordAddress_PropertyChanged;
            Model.AfterBitAddress.PropertyChanged += AfterBitAddress_PropertyChanged;
            Model.AfterWordAddress.PropertyChanged += AfterWordAddress_PropertyChanged;
        }

        /// <summary>
        /// The handlers are removed from the same Model instances they were added to in
        /// OnViewOpened, which is what makes the removal match.
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.BeforeBitAddress.PropertyChanged -= BeforeBitAddress_PropertyChanged;
            Model.BeforeWordAddress.PropertyChanged -= BeforeWordAddress_PropertyChanged;
            Model.AfterBitAddress.PropertyChanged -= AfterBitAddress_PropertyChanged;
            Model.AfterWordAddress.PropertyChanged -= AfterWordAddress_PropertyChanged;
        }

        /// <summary>
        /// Each handler checks only the rule of its own property and then calls Refresh; the four
        /// handlers differ only in the property key.
        /// </summary>
        private void AfterWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.CheckRules(DataTransmissionNoticeInfo.AfterWordAddressProperty);
            // Refresh follows CheckRules, so whatever it updates sees the result of the rule check
            // just run.
            Model.Refresh();
        }

        private void AfterBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.CheckRules(DataTransmissionNoticeInfo.AfterBitAddressProperty);
            Model.Refresh();
        }

        private void BeforeWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.CheckRules(DataTransmissionNoticeInfo.BeforeWordAddressProperty);
            Model.Refresh();
        }

        private void BeforeBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.CheckRules(DataTransmissionNoticeInfo.BeforeBitAddressProperty);
            Model.Refresh();
        }

        #region IHelp

        public string HelpContextKey
        {
            get
            {
                return "DataTransferNotification";
            }
        }

        #endregion
        
        /// <summary>
        /// The same steps run for each of the four addresses in turn: BeforeBit, BeforeWord,
        /// AfterBit, AfterWord. First the address's own label id or register id is swapped to
        /// another value and back. Then, if it uses a named address reference, the reference's id
        /// is swapped the same way. Every swap restores the value it read, so ids end as they
        /// started; only the IsLabelAddress toggles in the fallback branches touch a second
        /// property.
        /// </summary>
        private void ChangeRegisterId()
        {
            #region BeforeBitAddress
            //默认情况下:绑定的是地址变量，但id为空
            //IsLabelAddress为false，去绑定然后通知属性改变
            if (Model.BeforeBitAddress.IsLabelAddress)
            {
                // A new Guid differs from the stored id in practice, so the first assignment is a
                // change and the second restores it.
                Guid oldAddressLabelId = Model.BeforeBitAddress.AddressLabelId;
                Model.BeforeBitAddress.AddressLabelId = Guid.NewGuid();
                Model.BeforeBitAddress.AddressLabelId = oldAddressLabelId;
            }
            else
            {
                //更改一次make thing done
                uint oldRegisterId = Model.BeforeBitAddress.RegisterId;
                // If RegisterId is already 0, 255 is used as the temporary id so the restore is
                // still a change.
                Model.BeforeBitAddress.RegisterId = oldRegisterId == 0 ? 255u : 0u;
                Model.BeforeBitAddress.RegisterId = oldRegisterId;
            }

            // The reference is read only when UseAddressReference is true, and it is skipped when
            // its Abbreviation is null or empty.
            if (Model.BeforeBitAddress.UseAddressReference && !string.IsNullOrEmpty(Model.BeforeBitAddress.AddressReference.Abbreviation))
            {
                var reference = Model.BeforeBitAddress.AddressReference;
                if (reference.IsLabelAddress)
                {
                    Guid oldReferenceLabelId = reference.AddressLabelId;
                    reference.AddressLabelId = Guid.NewGuid();
                    reference.AddressLabelId = oldReferenceLabelId;
                }
                else
                {
                    // A temporary register id is picked from RegisterCollection so that it differs
                    // from the current one where possible. For ids [3, 7], a current 3 goes to 7,
                    // and a current 7 or any other value goes to 3; the old id is put back after
                    // the branch.
                    uint oldReferenceRegisterId = reference.RegisterId;
                    if (reference.RegisterCollection != null && reference.RegisterCollection.Count > 0)
                    {
                        if (oldReferenceRegisterId == reference.RegisterCollection[0].Id)
                        {
                            if (reference.RegisterCollection.Count > 1)
                            {
                                reference.RegisterId = reference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                // With a single register whose id is the current one, no other
                                // listed id exists. In that case 255 is used, and IsLabelAddress
                                // is set true then false, leaving it false as this branch found
                                // it.
                                reference.RegisterId = 255;
                                reference.IsLabelAddress = true;
                                reference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            reference.RegisterId = reference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        // The same fallback applies when there is no collection or it is empty; if
                        // the current id is already 255, only the IsLabelAddress toggle is a
                        // change.
                        reference.RegisterId = 255;
                        reference.IsLabelAddress = true;
                        reference.IsLabelAddress = false;
                    }
                    // Put back after whichever temporary value was chosen.
                    reference.RegisterId = oldReferenceRegisterId;
                }
            }
            #endregion

            #region BeforeWordAddress
            //默认情况下:绑定的是地址变量，但id为空
            //IsLabelAddress为false，去绑定然后通知属性改变
            if (Model.BeforeWordAddress.IsLabelAddress)
            {
                Guid oldAddressLabelId = Model.BeforeWordAddress.AddressLabelId;
                Model.BeforeWordAddress.AddressLabelId = Guid.NewGuid();
                Model.BeforeWordAddress.AddressLabelId = oldAddressLabelId;
            }
            else
            {
                //更改一次make thing done
                uint oldRegisterId = Model.BeforeWordAddress.RegisterId;
                // As for the bit address, 0 swaps to 255 and any other id swaps to 0.
                Model.BeforeWordAddress.RegisterId = oldRegisterId == 0 ? 255u : 0u;
                Model.BeforeWordAddress.RegisterId = oldRegisterId;
            }

            if (Model.BeforeWordAddress.UseAddressReference && !string.IsNullOrEmpty(Model.BeforeWordAddress.AddressReference.Abbreviation))
            {
                var reference = Model.BeforeWordAddress.AddressReference;
                if (reference.IsLabelAddress)
                {
                    Guid oldReferenceLabelId = reference.AddressLabelId;
                    reference.AddressLabelId = Guid.NewGuid();
                    reference.AddressLabelId = oldReferenceLabelId;
                }
                else
                {
                    uint oldReferenceRegisterId = reference.RegisterId;
                    // The temporary reference id is chosen as for BeforeBitAddress: the second
                    // listed id when the current one is the first, otherwise the first, with 255
                    // and an IsLabelAddress toggle when no other listed id exists.
                    if (reference.RegisterCollection != null && reference.RegisterCollection.Count > 0)
                    {
                        if (oldReferenceRegisterId == reference.RegisterCollection[0].Id)
                        {
                            if (reference.RegisterCollection.Count > 1)
                            {
                                reference.RegisterId = reference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                reference.RegisterId = 255;
                                reference.IsLabelAddress = true;
                                reference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            reference.RegisterId = reference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        reference.RegisterId = 255;
                        reference.IsLabelAddress = true;
                        reference.IsLabelAddress = false;
                    }
                    reference.RegisterId = oldReferenceRegisterId;
                }
            }
            #endregion

            #region AfterBitAddress
            //默认情况下:绑定的是地址变量，但id为空
            //IsLabelAddress为false，去绑定然后通知属性改变
            if (Model.AfterBitAddress.IsLabelAddress)
            {
                Guid oldAddressLabelId = Model.AfterBitAddress.AddressLabelId;
                Model.AfterBitAddress.AddressLabelId = Guid.NewGuid();
                Model.AfterBitAddress.AddressLabelId = oldAddressLabelId;
            }
            else
            {
                //更改一次make thing done
                uint oldRegisterId = Model.AfterBitAddress.RegisterId;
                // 0 swaps to 255 and anything else to 0, then back.
                Model.AfterBitAddress.RegisterId = oldRegisterId == 0 ? 255u : 0u;
                Model.AfterBitAddress.RegisterId = oldRegisterId;
            }

            // The reference swap runs only when UseAddressReference is set and the Abbreviation is
            // non-empty, as in the regions above.
            if (Model.AfterBitAddress.UseAddressReference && !string.IsNullOrEmpty(Model.AfterBitAddress.AddressReference.Abbreviation))
            {
                var reference = Model.AfterBitAddress.AddressReference;
                if (reference.IsLabelAddress)
                {
                    Guid oldReferenceLabelId = reference.AddressLabelId;
                    reference.AddressLabelId = Guid.NewGuid();
                    reference.AddressLabelId = oldReferenceLabelId;
                }
                else
                {
                    uint oldReferenceRegisterId = reference.RegisterId;
                    if (reference.RegisterCollection != null && reference.RegisterCollection.Count > 0)
                    {
                        if (oldReferenceRegisterId == reference.RegisterCollection[0].Id)
                        {
                            if (reference.RegisterCollection.Count > 1)
                            {
                                reference.RegisterId = reference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                reference.RegisterId = 255;
                                reference.IsLabelAddress = true;
                                reference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            reference.RegisterId = reference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        reference.RegisterId = 255;
                        reference.IsLabelAddress = true;
                        reference.IsLabelAddress = false;
                    }
                    reference.RegisterId = oldReferenceRegisterId;
                }
            }
            #endregion

            #region AfterWordAddress
            //默认情况下:绑定的是地址变量，但id为空
            //IsLabelAddress为false，去绑定然后通知属性改变
            if (Model.AfterWordAddress.IsLabelAddress)
            {
                Guid oldAddressLabelId = Model.AfterWordAddress.AddressLabelId;
                Model.AfterWordAddress.AddressLabelId = Guid.NewGuid();
                Model.AfterWordAddress.AddressLabelId = oldAddressLabelId;
            }
            else
            {
                //更改一次make thing done
                uint oldRegisterId = Model.AfterWordAddress.RegisterId;
                Model.AfterWordAddress.RegisterId = oldRegisterId == 0 ? 255u : 0u;
                Model.AfterWordAddress.RegisterId = oldRegisterId;
            }

            if (Model.AfterWordAddress.UseAddressReference && !string.IsNullOrEmpty(Model.AfterWordAddress.AddressReference.Abbreviation))
            {
                var reference = Model.AfterWordAddress.AddressReference;
                if (reference.IsLabelAddress)
                {
                    Guid oldReferenceLabelId = reference.AddressLabelId;
                    reference.AddressLabelId = Guid.NewGuid();
                    reference.AddressLabelId = oldReferenceLabelId;
                }
                else
                {
                    uint oldReferenceRegisterId = reference.RegisterId;
                    // Example with RegisterCollection ids [5]: a current 5 has no alternative, so
                    // 255 and the toggle are used; a current 9 goes to 5 and back.
                    if (reference.RegisterCollection != null && reference.RegisterCollection.Count > 0)
                    {
                        if (oldReferenceRegisterId == reference.RegisterCollection[0].Id)
                        {
                            if (reference.RegisterCollection.Count > 1)
                            {
                                reference.RegisterId = reference.RegisterCollection[1].Id;
                            }
                            else
                            {
                                reference.RegisterId = 255;
                                reference.IsLabelAddress = true;
                                reference.IsLabelAddress = false;
                            }
                        }
                        else
                        {
                            reference.RegisterId = reference.RegisterCollection[0].Id;
                        }
                    }
                    else
                    {
                        reference.RegisterId = 255;
                        reference.IsLabelAddress = true;
                        reference.IsLabelAddress = false;
                    }
                    // The final restore; after it, every address and reference holds the ids read
                    // at the start.
                    reference.RegisterId = oldReferenceRegisterId;
                }
            }
            #endregion
        }
    }
}
