using System;
using Torvoto.Core.UI.Attributes;
using Torvoto.Core.UI.Controls.ObjModel;
using Torvoto.Core.UI.Controls.PropertyGrid;
using Torvoto.HMI.Meta;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries are WordLedItm records.
    /// </summary>
    [Serializable]
    public class TCmpWordLedItemOffsTab : ObjectOffsetTab<WordLedItm>
    {
        protected override string GetTypeName()
        {
            // Type label shown for each table entry.
            return "->WordLedItm";
        }

        protected override WordLedItm CreateObject()
        {
            return new WordLedItm();
        }
    }
}
