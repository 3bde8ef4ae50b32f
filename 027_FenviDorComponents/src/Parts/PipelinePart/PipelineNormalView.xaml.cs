using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Windows.Markup;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary> 通过模拟管道画面显示 </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    public partial class PipelineNormalView : UserControl   
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PipelineNormalView"/> class.
        /// </summary>
        public PipelineNormalView()
        {
            // The XAML holds only an empty Grid, and this view does not take part in locating.
            InitializeComponent();
        }
    }
}
