/*
 * Gives the display name for HMI window references: the key is a window Guid, and the name is
 * looked up through HMIWindowService.
 */
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using System;

namespace FenviDor.HMI.Window
{
    public class HMIWindowReferenceDisplayNameProvider : ReferenceKeyDisplayNameProviderBase
    {
        public override string ReferenceType
        {
            get { return ReferenceTypes.HMIWindow.TypeName; }
        }

        public override string GetDisplayName(object key)
        {
            // The key must be a boxed Guid; any other type makes this cast throw.
            var guid = (Guid) key;
            return HMIWindowService.GetWindowName(guid);
        }
    }
}
