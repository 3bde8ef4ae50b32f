/*
 * Holds one column's settings as dependency properties: a use flag, title and example text each
 * paired with a font, a spacing value, a colour string and two flags marking whether the spacing
 * and colour are valid. The class has no logic; values are only stored and read back through typed
 * wrappers. None of the registrations set AffectsRender, so changing a value does not by itself
 * invalidate rendering. IsUsed gets its default from Boxes.False, whereas Channel's IsUsed uses
 * Boxes.True.
 */
using System.Windows;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class Column : ItemBase
    {
        #region Dependency properties

        public static readonly DependencyProperty IsUsedProperty = DependencyProperty.Register(
           "IsUsed", typeof(bool), typeof(Column), new FrameworkPropertyMetadata(Boxes.False));

        public bool IsUsed
        {
            get { return (bool)GetValue(IsUsedProperty); }
            set { SetValue(IsUsedProperty, value); }
        }

        /// <summary>
        /// Defaults to string.Empty rather than null, so readers get an empty title until one is
        /// set.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(
          "TitleText", typeof(string), typeof(Column), new FrameworkPropertyMetadata(string.Empty));

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        /// <summary>
        /// Defaults to null, so TitleFont returns null until a font is set, and readers must handle
        /// that case.
        /// </summary>
        public static readonly DependencyProperty TitleFontProperty
            = DependencyProperty.Register("TitleFont", typeof(FontParameter), typeof(Column), new FrameworkPropertyMetadata(null));

        public FontParameter TitleFont
        {
            get { return (FontParameter)GetValue(TitleFontProperty); }
            set { SetValue(TitleFontProperty, value); }
        }

        /// <summary>
        /// Like the title text, it defaults to string.Empty.
        /// </summary>
        public static readonly DependencyProperty ExampleTextProperty = DependencyProperty.Register(
            "ExampleText", typeof(string), typeof(Column), new FrameworkPropertyMetadata(string.Empty));

        public string ExampleText
        {
            get { return (string)GetValue(ExampleTextProperty); }
            set { SetValue(ExampleTextProperty, value); }
        }

        /// <summary>
        /// Also defaults to null, like the title font.
        /// </summary>
        public static readonly DependencyProperty ExampleFontProperty
            = DependencyProperty.Register("ExampleFont", typeof(FontParameter), typeof(Column), new FrameworkPropertyMetadata(null));

        public FontParameter ExampleFont
        {
            get { return (FontParameter)GetValue(ExampleFontProperty); }
            set { SetValue(ExampleFontProperty, value); }
        }

        public static readonly DependencyProperty ColumnSpacingProperty
            = DependencyProperty.Register("ColumnSpacing", typeof(int), typeof(Column), new FrameworkPropertyMetadata(null));

        public int ColumnSpacing
        {
            get { return (int)GetValue(ColumnSpacingProperty); }
            set { SetValue(ColumnSpacingProperty, value); }
        }

        /// <summary>
        /// Meant to pair with ColumnSpacing, but no code here links the two; setting the spacing
        /// does not change this flag.
        /// </summary>
        public static readonly DependencyProperty IsColumnSpacingValidProperty
            = DependencyProperty.Register("IsColumnSpacingValid", typeof(bool), typeof(Column), new FrameworkPropertyMetadata(null));

        public bool IsColumnSpacingValid
        {
            get { return (bool)GetValue(IsColumnSpacingValidProperty); }
            set { SetValue(IsColumnSpacingValidProperty, value); }
        }

        /// <summary>
        /// The same pairing for ColumnColor, which is likewise independent of this flag in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty IsColumnColorValidProperty
            = DependencyProperty.Register("IsColumnColorValid", typeof(bool), typeof(Column), new FrameworkPropertyMetadata(null));

        public bool IsColumnColorValid
        {
            get { return (bool)GetValue(IsColumnColorValidProperty); }
            set { SetValue(IsColumnColorValidProperty, value); }
        }

        /// <summary>
        /// The colour is kept as a string, not a Color. This class neither parses nor checks its
        /// format.
        /// </summary>
        public static readonly DependencyProperty ColumnColorProperty = DependencyProperty.Register(
            "ColumnColor", typeof(string), typeof(Column), new FrameworkPropertyMetadata(null));

        public string ColumnColor
        {
            get { return (string)GetValue(ColumnColorProperty); }
            set { SetValue(ColumnColorProperty, value); }
        }

        #endregion
    }
}
