namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 代表摄像头的类
    /// </summary>
    public class Camera : DefaultShape
    {

    }

}
