/*
 * Holds a project's file name and software version as a serializable value; both are set once by
 * the constructor and then only read through the IProjectAddition properties.
 */
using System;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;

namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    /// <summary>
    /// Marking the class serializable lets both stored values, including the auto-property's
    /// backing field, go with the object when it is serialized.
    /// </summary>
    [Serializable]
    public class ProjectAddition : IProjectAddition
    {
        private readonly string softwareVersion;

        #region Constructor

        /// <summary>
        /// 图形打开项目项目附加信息
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="softwareVersion">当前软件版本号</param>
        public ProjectAddition(string fileName, string softwareVersion)
        {
            this.FileName = fileName;
            // Both values are stored exactly as given, with no check for null or format, and no
            // later code in the class changes them.
            this.softwareVersion = softwareVersion;
        }


        #endregion

        #region Public property

        public string FileName { get; private set;}

        /// <summary>
        /// 软件版本号
        /// </summary>
        public string SoftwareVersion
        {
            get 
            {
                return this.softwareVersion;
            }
        }

        #endregion
    }
}
