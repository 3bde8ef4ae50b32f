/*
 * Turns one graphic into a single ellipse parameter generator: the graphic is converted to an
 * ellipse model, which goes with the offset and state colours to the shared builder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using EA3NoiZQowiAlUbrPZP;
using Rsrc0QuQdAY86a4ytCZ;

namespace GraphParamGallery
{
    internal class GraphParamGenerator : GraphParamGeneratorBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> CreateParamGenerators(IGraphic graphic, Vector offset, GraphStateInfo extendedColor)
        {
            // As an iterator, this conversion runs only when the caller starts enumerating, not
            // when the method is called.
            var model = this.ConvertModel<EllipseInfo>(graphic);
            yield return GraphParamBuilder.CreateEllipseGenerator(model, offset, extendedColor);
        }

    }
}
