/*
 * Specialises LibFrm for audio entries: each id yields a new AudPrm, labelled "->AudPrm", with a
 * description such as "声音_3" for id 3.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    internal class AudPrmLibFrm : LibFrm<AudPrm>
    {
        protected override string GetTypeName()
        {
            return "->AudPrm";
        }

        protected override AudPrm CreateObject(uint id)
        {
            return new AudPrm();
        }

        protected override String GetDescription(uint id)
        {
            return "声音_" + id;
        }
    }
}
