/*
 * Builds the render parameter generators for a group graphic. It reads the group's info from the
 * owner graphic and adds the group's own position to the draw offset it inherits. It then sorts
 * the child graphics by z-index and passes them, with the owner's switch state, to the base
 * class's ConvertGenerators.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using dCv8966pCDIIi6uoFeG;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Extensions;

namespace GroupGalleryStrategies
{
    internal class GroupGraphParamProvider : GraphParamProviderBase
    {
        #region Public Methods
        public override IEnumerable<Tuple<GraphicsType, IGraphParamGenerator>> GetGraphParamTuples(IGraphic ownerGraphic, Vector ownerDrawOffset, GraphStateInfo ownerSwitchState)
        {
            GroupGraphicInfo groupGraphicInfo = this.GetComponent<GroupGraphicInfo>(ownerGraphic);
            GraphicsPosition ownerGraphicPosition = groupGraphicInfo.GraphicsPosition;
            // Offsets add up through nesting: with a parent offset of (5,5) and a group at
            // (10,20), the children are drawn relative to (15,25).
            Vector outGraphicsOffset = new Vector(ownerDrawOffset.X + ownerGraphicPosition.X, ownerDrawOffset.Y + ownerGraphicPosition.Y);

            // 렌더는 Index 순서로 처리 해야 함
            var orderedGraphicsCollection = groupGraphicInfo.Graphicses.OrderByZIndex();
            return this.ConvertGenerators(orderedGraphicsCollection, outGraphicsOffset, ownerSwitchState);
        }
        #endregion
    }
}
