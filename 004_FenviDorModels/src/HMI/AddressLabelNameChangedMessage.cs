/*
 * Same shape as the child-changed message, one public Guid identifying the address label.
 */
using System;

namespace FenviDor.Models.HMI
{
    public class AddressLabelNameChangedMessage
    {
        public Guid AddressLabelID;
    }
}
