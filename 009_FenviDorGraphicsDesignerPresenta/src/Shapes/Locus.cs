using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Common.AbstractModels;
using FenviDor.Hmi.Managed.Shapes.Locus;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// The trajectory shape adds nothing to DefaultShape except a public parameterless constructor.
    /// </summary>
    public class Locus : DefaultShape
    {
        public Locus() { }
    }
}
