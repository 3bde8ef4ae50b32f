/*
 * Presents the horizontal placement of a tag's per-language text as one alignment choice plus one
 * margin value, reading and writing straight through to the wrapped TagStatusLanguageData. The
 * alignment property maps the WPF HorizontalAlignment stored in the data to Left, Right or Center.
 * The margin property reads or writes only the side of the thickness that matches the current
 * alignment. Because Margin consults the stored alignment on every call, callers that change both
 * should set the alignment first. The static helpers do the casts and member access that both
 * properties share.
 */
namespace FenviDor.Build.Adapter
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using FenviDor.Hmi.Models.Components.Parts.Tag;
    
    
    public class TagHorizontalPositionBuildAdapter : FenviDor.Hmi.Components.Parts.SwitchPart.ITagHorizontalPositionModel
    {
        
        /// <summary>
        /// Shared by reference with the caller, so writes made through this adapter show up for
        /// every other holder of the same data object.
        /// </summary>
        private readonly FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData tagStatusLanguage;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType TagHorizontalAlignmentType
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Left and Right map one to one; Center, Stretch and any other stored value all
                // read as Center.
                System.Windows.HorizontalAlignment alignment = GetHorizontalAlignment(this.TagStatusLanguage);
                if ((alignment == System.Windows.HorizontalAlignment.Left))
                {
                    return FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Left;
                }
                if ((alignment == System.Windows.HorizontalAlignment.Right))
                {
                    return FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Right;
                }
                return FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Center;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Any value other than Left or Right is stored as Center, so a Stretch alignment
                // that is read as Center and written back becomes Center in the data.
                if ((value == FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Left))
                {
                    SetHorizontalAlignment(this.TagStatusLanguage, System.Windows.HorizontalAlignment.Left);
                    return;
                }
                if ((value == FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Right))
                {
                    SetHorizontalAlignment(this.TagStatusLanguage, System.Windows.HorizontalAlignment.Right);
                    return;
                }
                SetHorizontalAlignment(this.TagStatusLanguage, System.Windows.HorizontalAlignment.Center);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double Margin
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Example: with Right alignment and a thickness of Left 5, Right 12 this returns
                // 12; with Center or Stretch it returns 0 whatever the thickness holds.
                System.Windows.HorizontalAlignment alignment = GetHorizontalAlignment(this.TagStatusLanguage);
                if ((alignment == System.Windows.HorizontalAlignment.Left))
                {
                    return GetMarginLeft(GetMargin(this.TagStatusLanguage));
                }
                if ((alignment == System.Windows.HorizontalAlignment.Right))
                {
                    return GetMarginRight(GetMargin(this.TagStatusLanguage));
                }
                return 0;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Writes the side that matches the current alignment and zeroes the other, so
                // after this setter runs only the aligned side can be non-zero. For example, Right
                // alignment and value 8 give Left 0, Right 8, while under Center both sides become
                // 0 and the value is dropped.
                System.Windows.HorizontalAlignment alignment = GetHorizontalAlignment(this.TagStatusLanguage);
                if ((alignment == System.Windows.HorizontalAlignment.Left))
                {
                    SetMarginLeft(GetMargin(this.TagStatusLanguage), value);
                    SetMarginRight(GetMargin(this.TagStatusLanguage), 0);
                    return;
                }
                if ((alignment == System.Windows.HorizontalAlignment.Right))
                {
                    SetMarginLeft(GetMargin(this.TagStatusLanguage), 0);
                    SetMarginRight(GetMargin(this.TagStatusLanguage), value);
                    return;
                }
                SetMarginLeft(GetMargin(this.TagStatusLanguage), 0);
                SetMarginRight(GetMargin(this.TagStatusLanguage), 0);
            }
        }
        
        /// <summary>
        /// Returns the same instance given to the constructor; it cannot be replaced afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData TagStatusLanguage
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.tagStatusLanguage;
            }
        }
        
        /// <summary>
        /// Null is rejected up front, since every property dereferences the stored data without
        /// checking it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TagHorizontalPositionBuildAdapter([Torvoto.Annotations.NotNullAttribute()] FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData tagStatusLanguageData)
        {
            if ((tagStatusLanguageData == null))
            {
                throw new System.ArgumentNullException("tagStatusLanguageData");
            }
            this.tagStatusLanguage = tagStatusLanguageData;
        }
        
        /// <summary>
        /// The helpers take object and cast to the concrete types, so an argument of the wrong type
        /// throws InvalidCastException and a null one throws NullReferenceException on the member
        /// access.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.HorizontalAlignment GetHorizontalAlignment(object tagStatusLanguage)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).HorizontalAlignment;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetHorizontalAlignment(object tagStatusLanguage, System.Windows.HorizontalAlignment alignment)
        {
            ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).HorizontalAlignment = alignment;
        }
        
        /// <summary>
        /// The margin setters write into whatever object this returns, so the Margin setter fetches
        /// it afresh for each side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMargin(object tagStatusLanguage)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData)tagStatusLanguage).Margin;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetMarginLeft(object margin)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.NewThicknessData)margin).Left;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetMarginRight(object margin)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.Tag.NewThicknessData)margin).Right;
        }
        
        /// <summary>
        /// Sets only the Left side; every branch of the Margin setter pairs it with SetMarginRight
        /// so both sides are written together.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMarginLeft(object margin, double left)
        {
            ((FenviDor.Hmi.Models.Components.Parts.Tag.NewThicknessData)margin).Left = left;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMarginRight(object margin, double right)
        {
            ((FenviDor.Hmi.Models.Components.Parts.Tag.NewThicknessData)margin).Right = right;
        }
    }
}
