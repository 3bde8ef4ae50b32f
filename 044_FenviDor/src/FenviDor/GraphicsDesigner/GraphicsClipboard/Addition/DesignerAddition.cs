/*
 * Serializable holder for one settable file name string, created through its parameterless
 * constructor.
 */
namespace FenviDor.GraphicsDesigner.GraphicsClipboard.Addition
{
    using System;

    /// <summary>
    /// Designer Addition
    /// </summary>
    [Serializable]
    public class DesignerAddition
    {
        public string FileName { get; set; }

        public DesignerAddition()
        {
        }
    }
}
