namespace FenviDor.Hmi.Models
{
    using System;

    /// <summary>
    /// 工程model的基类。
    /// </summary>
    [Serializable]
    public abstract class ProjectModelBaseModel : ProgressModelBaseModel
    {
        /// <summary>
        /// 工程目录，绝对路径。
        /// </summary>
        /// <value>
        /// 工程目录。
        /// </value>
        public string ProjectDirectory
        {
            // Said to be absolute, but the setter takes any string unchanged.
            get;
            set;
        }
    } // class ProjectModelBaseModel
} // namespace FenviDor.Hmi.Models
