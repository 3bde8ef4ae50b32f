/*
 * Bindable list of line dash styles that starts out with five entries.
 */
using System.Collections.ObjectModel;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 线型集合.
    /// </summary>
    public class DashStyleCollection : ObservableCollection<DashStyleType>
    {
        public DashStyleCollection()
        { 
            // The order added here is the list order: Solid first, then DashDot, Dash, DashDotDot
            // and Dot.
            base.Add(DashStyleType.Solid);
            base.Add(DashStyleType.DashDot);
            base.Add(DashStyleType.Dash);
            base.Add(DashStyleType.DashDotDot);
            base.Add(DashStyleType.Dot);
        }
    }
    
}
