/*
 * Pairs a non-null sequence of graphics with a tag recording where a drag-drop copy came from; the
 * one-argument constructor defaults the origin to the component library.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.GraphicsDesign
{
    public enum DragDropOriginType
    {
        ComponentLib,
        Clipboard
    }
    public class DragDropCopyData
    {
        public IEnumerable<IGraphic> Data { get; private set; }
        public DragDropOriginType OriginType { get; private set; }
        public DragDropCopyData(IEnumerable<IGraphic> graphicses) : this(graphicses, DragDropOriginType.ComponentLib)
        {
        }
        public DragDropCopyData(IEnumerable<IGraphic> graphicses, DragDropOriginType originType)
        {
            // Throwing before any assignment means a constructed instance never has a null Data.
            if (graphicses == null)
            {
                throw new ArgumentNullException("graphicses");
            }
            OriginType = originType;
            Data = graphicses;
        }
    }
}
