/*
 * Supplies the trigger-edge choices as enum-to-text pairs, filled through the CSLA data portal in
 * the order they are added.
 */
using Csla;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    public class TriggerTypeCollection : NameValueListBase<TriggerType, string>
    {
        public static TriggerTypeCollection Fetch()
        {
            return DataPortal.Fetch<TriggerTypeCollection>();
        }

        void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(TriggerType.OnOff, "ON -> OFF"));
            Items.Add(new NameValuePair(TriggerType.OffOn, "OFF -> ON"));
            Items.Add(new NameValuePair(TriggerType.TwoWay, "OFF <-> ON"));
        }
    }
}
