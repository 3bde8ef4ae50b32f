namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The operation log: a list control like AlertAndEvent and HistoryData (GraphicsType 0x60x).
    /// Adds nothing of its own.
    /// </summary>
    public class OperateLog : ListControlBase
    {
    }
}
