/*
 * A list control that picks one text brush per table cell: the header row takes the title font's
 * colour and every other cell takes its column's example-font colour. A dependency property, on by
 * default, decides whether the header row uses the title font or falls back to the column fonts.
 * The brush table is rebuilt through the base class's GetBrhs override.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using System.Xml.Serialization;
using System.Windows;
using Torvoto;


namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 履历控件。
    /// </summary>
    public class HistoryData : ListControlBase
    {
        /// <summary>
        /// Defaults to true, which keeps the header row on the column fonts. AffectsRender makes a
        /// change redraw the cells with newly chosen brushes.
        /// </summary>
        public static readonly DependencyProperty IsUseFontFitProperty = DependencyProperty.Register(
            "IsUseFontFit",
            typeof(bool),
            typeof(HistoryData),
            new FrameworkPropertyMetadata(
                Boxes.True,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsUseFontFit
        {
            get { return (bool)GetValue(IsUseFontFitProperty); }
            set { SetValue(IsUseFontFitProperty, value); }
        }

        /// <summary>
        /// Builds a rowCount by columns.Length jagged array. For example, with rowCount 3, two
        /// columns, ShowTitle true and IsUseFontFit false, row 0 gets two title-colour brushes and
        /// rows 1 and 2 get their column colours. A missing font gives a default TBrush.
        /// </summary>
        protected override TBrush[][] GetBrhs(int rowCount, Column[] columns)
        {
            TBrush[][] brhs = new TBrush[rowCount][];
            for (int i = 0; i < rowCount; i++)
            {
                int colCount = columns.Length;
                brhs[i] = new TBrush[colCount];
                for (int j = 0; j < colCount; j++)
                {
                    if (ShowTitle
                        && !IsUseFontFit
                        && i == 0)
                    {
                        if (TitleFont != null)
                            brhs[i][j] = new TBrush(TitleFont.FontColor, ColorBits);
                        else
                            brhs[i][j] = new TBrush();
                    }
                    else
                    {
                        if (columns[j].ExampleFont != null)
                            brhs[i][j] = new TBrush(columns[j].ExampleFont.FontColor, ColorBits);
                        else
                            brhs[i][j] = new TBrush();
                    }
                }
            }
            return brhs;
        }
    }
}
