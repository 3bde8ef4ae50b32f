/*
 * Provides a copy-settings dialog whose view is a plain UserControl and whose view model wraps a
 * MultiCopyInfo built from the selected graphics, the canvas and workspace sizes and the graphics
 * bounds. The view model flattens the model's grouped address and text shift descriptors into
 * single lists for binding. It also offers two select-all flags that push their value into every
 * descriptor of the matching kind.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// MultiCopyView.xaml 的交互逻辑
    /// </summary>
    public partial class MultiCopyView : UserControl
    {
        public MultiCopyView()
        {
            InitializeComponent();
        }
    }

    public class MultiCopyViewModel : DialogScreenBase<MultiCopyInfo>
    {
        #region Public Methods and Operators

        /// <summary>
        /// The dialog over the copy settings of the selected graphics; Model is null where CreateAsChild gives none.
        /// </summary>
        public MultiCopyViewModel(System.Collections.Generic.IEnumerable<FenviDor.GraphicsDesign.IGraphic> selectedGraphics, Size canvasSize, Size workspaceSize, Rect graphicsBounds)
            : base(MultiCopyInfo.CreateAsChild(selectedGraphics, canvasSize, workspaceSize, graphicsBounds))
        {
        }

        /// <summary>
        /// Returns a new MultiCopyView on each call rather than caching one.
        /// </summary>
        protected override object CreateView()
        {
            return new MultiCopyView();
        }

        #endregion

        #region AddressShiftsPlainArray

        /// <summary>
        /// 所有的地址偏移
        /// </summary>
        public System.Collections.Generic.IList<AddressShiftDescriptor> AddressShiftsPlain
        {
            // Concatenates the nested groups in order, so groups of 2 and 3 shifts yield a 5-item
            // array; a fresh array is built on every read.
            get { return Model.AddressShifts.SelectMany(x => x).ToArray(); }
        }

        #endregion

        #region TextShiftsPlainArray

        public System.Collections.Generic.IList<TextShiftDescriptor> TextShiftsPlain
        {
            get { return Model.TextShifts.SelectMany(x => x).ToArray(); }
        }

        #endregion

        #region TextGroupIsEnabled

        public bool TextGroupIsEnabled
        {
            // True when at least one text shift exists in any group; each read rebuilds the
            // flattened array first.
            get { return TextShiftsPlain.Count() > 0; }
        }

        #endregion
        #region IsAllRowsSelected<bool>

        /// <summary>
        /// 获取或者设置一个值用于标识 所有的行是否被选中.
        /// </summary>
        /// 
        /// <value>
        /// 一个值用于标识 所有的行是否被选中..
        /// </value>
        bool allRowsSelected;
        public bool IsAllRowsSelected
        {
            get { return allRowsSelected; }
            set
            {
                // The getter returns only this stored flag, so checking or unchecking single rows
                // later does not change it.
                allRowsSelected = value;
#pragma warning disable 168
                // Writes the new value into IsEnabled of every address shift in every group.
                foreach (var item in Model.AddressShifts)
#pragma warning restore 168
                    foreach (var shift in item)
                        shift.IsEnabled = value;
            }
        }
        #endregion
        #region IsAllTextRowsSelected<bool>

        /// <summary>
        /// 获取或者设置一个值用于标识 所有的行是否被选中.
        /// </summary>
        /// 
        /// <value>
        /// 一个值用于标识 所有的行是否被选中..
        /// </value>
        private bool allTextRowsSelected;
        public bool IsAllTextRowsSelected
        {
            get { return allTextRowsSelected; }
            set
            {
                allTextRowsSelected = value;
#pragma warning disable 168
                // Writes the new value into IsChecked of every text shift in every group.
                foreach (var item in Model.TextShifts)
#pragma warning restore 168
                    foreach (var shift in item)
                        shift.IsChecked = value;
            }
        }
        #endregion
    }
}
