/*
 * Plain message object whose only content is an address label's Guid, set directly through a
 * public field.
 */
using System;

namespace FenviDor.Models.HMI
{
    public class AddressLabelChildChangedMessage
    {
        public Guid AddressLabelID;
    }
}
