/*
 * Holds a file name and a software version, both fixed at construction, as a serializable
 * IProjectAddition.
 */
using System;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;

namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    /// <summary>
    /// Marks the type for runtime serialization, which covers both private fields.
    /// </summary>
    [Serializable]
    public class ProjectAddition : IProjectAddition
    {
        private string fileName;

        private readonly string softwareVersion;

        public ProjectAddition(string fileName, string softwareVersion)
        {
            FileName = fileName;
            this.softwareVersion = softwareVersion;
        }

        public string FileName
        {
            get { return fileName; }
            // The private setter leaves the constructor as the only place that assigns it.
            private set { fileName = value; }
        }

        public string SoftwareVersion
        {
            get { return softwareVersion; }
        }

    }
}
