/*
 * Event arguments that carry no data; only the event itself conveys information.
 */
using System;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    public class HiddenAddressLengthChangedArgs : EventArgs
    {
        public HiddenAddressLengthChangedArgs()
        {
        }
    }
}
