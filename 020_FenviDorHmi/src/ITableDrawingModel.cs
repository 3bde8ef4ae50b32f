using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Hmi
{
    /// <summary>
    /// How a table part is drawn: its colours, outline and split lines, and its print settings.
    /// </summary>
    public interface ITableDrawingModel
    {
        string TableBackgroundColor { get; }

        string TitleBackgroundColor { get; }

        DashStyleType OutlineBorderDashStyle { get; }

        double OutlineBorderSize { get; }

        string OutlineBorderColor { get; }

        DashStyleType SplitlineDashStyle { get; }

        double SplitlineSize { get; }

        string SplitlineColor { get; }

        bool UseRowSplitLine { get; }

        bool UseColumnSplitLine { get; }

        bool UseParityColor { get; }

        string ParityColor { get; }

        bool DisableOutlineBorder { get; }

        IPrinttingSettingModel PrinttingSettingInfo { get; }
    }
}
