/*
 * Builds two frozen decoration sets once, in the static constructor: an underline whose pen offset
 * is 1, and an empty set, both shared by every user of the class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace FenviDor.Models.HMI
{
    public static class CustomTextDecorations
    {
        public static readonly TextDecorationCollection Underline;
        public static readonly TextDecorationCollection Empty;

        static CustomTextDecorations()
        {
            Underline = new TextDecorationCollection
            {
                new TextDecoration
                {
                    Location = TextDecorationLocation.Underline,
                    PenOffset = 1
                }
            };
            // Frozen collections are read-only, and any later change to them throws.
            Underline.Freeze();
            Empty = new TextDecorationCollection();
            Empty.Freeze();
        }
    }
}
