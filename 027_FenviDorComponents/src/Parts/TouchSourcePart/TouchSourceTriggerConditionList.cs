/*
 * Builds a CSLA name/value list that pairs each trigger condition with its localized display text,
 * filled by the data portal.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.TouchSourcePart
{
    public class TouchSourceTriggerConditionList : Csla.NameValueListBase<TriggerCondition, string>
    {

        public static TouchSourceTriggerConditionList TriggerConditionList
        {
            // Each read calls DataPortal.Fetch, which creates a new list and runs
            // DataPortal_Fetch, so the three items are rebuilt every time.
            get{ return Csla.DataPortal.Fetch<TouchSourceTriggerConditionList>();}
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // The order of these adds is the order in which the choices appear.
            Items.Add(new NameValuePair(TriggerCondition.BitStatus, StringParser.Parse("${res:TriggerCondition.BitStatus}")));
            Items.Add(new NameValuePair(TriggerCondition.WordValue, StringParser.Parse("${res:TriggerCondition.WordValue}")));
            Items.Add(new NameValuePair(TriggerCondition.Condition, StringParser.Parse("${res:TriggerCondition.Condition}")));
        }
    }
}
