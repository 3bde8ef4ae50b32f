namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The designer's shape of a data transmission component (018's DataTransmissionInfo.ViewType, 044's
    /// DataTransmissionTool): it has no look of its own at run time, so it shows DefaultShape's placeholder outline.
    /// </summary>
    public class DataTransmission : DefaultShape
    {
    }
}
