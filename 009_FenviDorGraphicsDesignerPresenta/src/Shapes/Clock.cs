namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 代表时钟的类
    /// </summary>
    public class Clock : DefaultShape
    {

    }
}
