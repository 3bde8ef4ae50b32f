namespace FenviDor.GraphicsDesign.GraphicsClipboard.Addition
{
    /// <summary>
    /// 项目的附加数据.
    /// </summary>
    public interface IProjectAddition
    {
        /// <summary>
        /// 获取项目的文件名.
        /// </summary>
        string FileName
        {
            // The project the graphics were copied from, so a paste can tell whether the source
            // project differs.
            get;
        }

        /// <summary>
        /// 获取项目的软件版本号.
        /// </summary>
        string SoftwareVersion
        {
            // Kept as a string; a paste may compare it with the running software before using the
            // data.
            get;
        }
    }
}
