/*
 * Hosts a tag property editor whose text box is exposed to callers, and supports locating by
 * mapping the text-content location frame to its combo box once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Asynchronous;
namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// TagPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class TagPropertyView : UserControl, ITagPropertyViewNew
    {
        public TagPropertyView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the generated textBox1 field so callers can reach the text box directly.
        /// </summary>
        public TextBox TextBox { get { return this.textBox1; } }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The frame-to-element map is passed as a lambda rather than built here, and it maps
            // only the text-content frame.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
					{ TagPropertyLocationTable.TextContent, this.comboBox1 },
				});
        }
    }
}
