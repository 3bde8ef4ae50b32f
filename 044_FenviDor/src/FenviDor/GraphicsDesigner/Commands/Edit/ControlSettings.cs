/*
 * Declares an empty class whose parameterless constructor does nothing, so it holds no fields or
 * behaviour.
 */
using Torvoto.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Xaml;
using Newtonsoft.Json;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class ControlSettings
    {
        public ControlSettings()
        {
        }
    }
}
