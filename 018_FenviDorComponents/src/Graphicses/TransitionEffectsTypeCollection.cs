/*
 * Supplies a read-only list of transition effects with a single entry, whose display text is a
 * literal string rather than a resource key.
 */
using System;

using Csla;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class TransitionEffectsTypeCollection : NameValueListBase<TransitionEffectsType, string>
    {
        public static TransitionEffectsTypeCollection Fetch()
        {
            return DataPortal.Fetch<TransitionEffectsTypeCollection>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // Add is refused while the list is read-only, so the flag is lifted for filling and
            // restored afterwards.
            IsReadOnly = false;
            Add(new NameValuePair(TransitionEffectsType.FadeInAndOut, "淡入淡出"));
            IsReadOnly = true;
        }
    }
}
