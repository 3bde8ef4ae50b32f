using System.Windows.Markup;

// The XAML namespaces that the graphics write their views under (GetViewXamlNode, GetXamlAttributeName, and
// 035's root, group and id attribute), mapped to the CLR namespaces of the types they name: the views and
// DesignTimeProperties (Shapes), the graph designer's root GraphStatusCanvas (FenviDor.HMI), the shape attached
// properties (Media) and GrapiscModelExtension (GraphicsDesign).
// The designer and paste read that XAML back.
[assembly: XmlnsDefinition("http://schemas.torvoto.com/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.torvoto.com/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Media")]
[assembly: XmlnsDefinition("http://schemas.torvoto.com/xaml/presentation", "FenviDor.HMI")]
[assembly: XmlnsDefinition("http://schemas.designer.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.designer.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Media")]
[assembly: XmlnsDefinition("http://schemas.designer.example/xaml/presentation", "FenviDor.GraphicsDesign")]
[assembly: XmlnsDefinition("http://schemas.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Media")]
[assembly: XmlnsDefinition("http://schemas.studio.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.studio.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Media")]
[assembly: XmlnsDefinition("http://schemas.vendor.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.vendor.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Media")]
[assembly: XmlnsDefinition("http://schemas.torvoto.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.hmi-designer.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.hmi-shapes.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.hmi-vendor.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.hmistudio.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.hmivendor.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.hmobrafener.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
[assembly: XmlnsDefinition("http://schemas.shapes.example/xaml/presentation", "FenviDor.GraphicsDesigner.Presentation.Shapes")]
