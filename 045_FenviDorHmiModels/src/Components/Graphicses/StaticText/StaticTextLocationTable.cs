/*
 * Supplies named location frames for a static-text component: tab frames identified by a tab name,
 * plus identity frames grouped under the nested Normal class.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public static class StaticTextLocationTable
    {
        /// <summary>
        /// Each read builds a fresh frame, so two reads are separate objects even though they carry
        /// the same name.
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplayInfo
        {
            get { return new TabItemLocationFrame("DisplayInfo"); }
        }

        [NotNull]
        public static TabItemLocationFrame Lamp
        {
            get { return new TabItemLocationFrame("Lamp"); }
        }

        [NotNull]
        public static TabItemLocationFrame TextAppearance
        {
            get { return new TabItemLocationFrame("TextAppearance"); }
        }

        /// <summary>
        /// Unlike the getters above, this field holds one instance created once when the class
        /// initializes and then shared by all readers.
        /// </summary>
        [NotNull]
        public static readonly TabItemLocationFrame NormalFrame = new TabItemLocationFrame("Normal");

        /// <summary>
        /// Fields here are also created once and shared; only the first two carry the NotNull
        /// marker.
        /// </summary>
        public static class Normal
        {
            [NotNull]
            public readonly static IdentityLocationFrame TextLibItem = new IdentityLocationFrame("TextLibItem");
            [NotNull]
            public readonly static IdentityLocationFrame TextLibStatus = new IdentityLocationFrame("TextLibStatus");
            public readonly static IdentityLocationFrame TbTextLibContent = new IdentityLocationFrame("TbTextLibContent");
            public readonly static IdentityLocationFrame StringTableContent = new IdentityLocationFrame("StringTableContent");
            public readonly static IdentityLocationFrame Font=new IdentityLocationFrame("Font");
        }
    }
}
