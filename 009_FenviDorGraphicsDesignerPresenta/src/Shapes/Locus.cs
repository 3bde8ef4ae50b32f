/*
 * Declares Locus, a DefaultShape subclass with only an empty public constructor.
 */
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.Hmi.Common;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class Locus : DefaultShape
    {
        public Locus() { }
    }
}
