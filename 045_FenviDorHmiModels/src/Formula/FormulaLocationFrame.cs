/*
 * Location frame that identifies one formula by its Guid and name.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Formula
{
    public sealed class FormulaLocationFrame : GuidWithNameIdentityLocationFrame
    {
        public FormulaLocationFrame(Guid id, [NotNull]string name) : base(id, name)
        {
        }

        public override LocationFrame Clone()
        {
            return new FormulaLocationFrame(Id, Name);
        }

        public override string GetDescription()
        {
            // The localized resource text is joined directly to the formula name, with no
            // separator added here.
            return StringParser.Parse("${res:HMI_FormulaLocationFrame}") + Name;
        }
    }
}
