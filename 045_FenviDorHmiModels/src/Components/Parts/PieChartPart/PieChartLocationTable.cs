/*
 * Names the locations inside a pie chart's settings: one TabItemLocationFrame per settings tab and
 * IdentityLocationFrame values for the read address, the two text library IDs and the command
 * address, each named after its own member.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartLocationTable
    {
        /// <summary>
        /// The four tab entries use expression bodies and build a new frame on every access, while
        /// the remaining members are fields created once.
        /// </summary>
        public static TabItemLocationFrame NormalSettings => new TabItemLocationFrame(nameof(NormalSettings));
        public static TabItemLocationFrame BackgroundAndBorder => new TabItemLocationFrame(nameof(BackgroundAndBorder));
        public static TabItemLocationFrame GraphProperty => new TabItemLocationFrame(nameof(GraphProperty));
        public static TabItemLocationFrame DisplaySettings => new TabItemLocationFrame(nameof(DisplaySettings));
        public static TabItemLocationFrame DynamicGraph = new TabItemLocationFrame(nameof(DynamicGraph));

        public static IdentityLocationFrame Address = new IdentityLocationFrame(nameof(Address));

        //关联文本库ID
        public static IdentityLocationFrame TitleLibId = new IdentityLocationFrame(nameof(TitleLibId));
        public static IdentityLocationFrame ChannelLibId = new IdentityLocationFrame(nameof(ChannelLibId));

        public static IdentityLocationFrame CommandOperationAddress = new IdentityLocationFrame(nameof(CommandOperationAddress));
    }
}
