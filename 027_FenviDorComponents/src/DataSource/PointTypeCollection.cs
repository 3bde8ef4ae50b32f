/*
 * An observable collection pre-filled with seven point types in a fixed order. Each new instance
 * fills itself in the public constructor, with no data portal involved.
 */
using System.Collections.ObjectModel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.DataSource
{
    public class PointTypeCollection : ObservableCollection<PointType>
    {
        public PointTypeCollection()
        {
            Add(PointType.UpDownLeftRight);
            Add(PointType.Left);
            Add(PointType.Right);
            Add(PointType.Top);
            Add(PointType.Down);
            Add(PointType.RightBottom);
            Add(PointType.LeftTop);
        }
    }
}
