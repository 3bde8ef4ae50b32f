/*
 * Builds switch graph parameters from the child graphics of a graphic's container. It puts them in
 * the order OrderByZIndex returns and passes them, with the offset and state info, to the
 * inherited GenerateGraphParams, whose result is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using GraphParams;
using Torvoto.Obdetor.Commons;
using FenviDor.GraphicsDesigner.Presentation.Win32.PartsLibrary.CellPart;
using FenviDor.GraphicsDesigner.Presentation.Win32.PartsLibrary.SubTitlePart;
using FenviDor.HMI;
using FenviDor.HMI.Dto;
using Shared;
using TextElement = Shared.TextElement;
using FenviDor.GraphicsDesigner.Presentation.Win32.PartsLibrary.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32.States;

namespace GraphParams.Switch
{
    class SwitchGraphParamProvider : GraphParamProvider
    {
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> GetSwitchGraphParams(IGraphic graphic, Vector offset, GraphStateInfo stateInfo)
        {
            // The explicit cast throws InvalidCastException if GetGraphicContainer returns
            // something other than a GraphicContainerBase<GraphStatusInfo>, and the children are
            // ordered before GenerateGraphParams sees them.
            IEnumerable<IGraphic> graphics = ((GraphicContainerBase<GraphStatusInfo>)GetGraphicContainer<GraphStatusInfo>(graphic)).Graphicses.OrderByZIndex();
            return GenerateGraphParams(graphics, offset, stateInfo);
        }
    }
}
