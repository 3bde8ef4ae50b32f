/*
 * Declares a small message class carrying a TagTextSourceUsingType and the code-behind for the tag
 * property view. The view exposes its text box, puts keyboard focus in it once the box has loaded,
 * and answers locate requests. For those it maps the TextContent location frame to comboBox1
 * through LocatingHelper.LocateOnViewLoaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using Torvoto.Controls;
using FenviDor.Components.DataSource;
using FenviDor.Hmi;
using FenviDor.HMI;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Services;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using Torvoto.Core;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Asynchronous;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Plain message holding a TagTextSourceUsingType in a mutable public field.
    /// </summary>
    public class TagTextSourceUsingTypeChangedMessage
    {
        public TagTextSourceUsingType Type;
    }
    /// <summary>
    /// 标签属性视图
    /// </summary>
    public partial class TagPropertyViewNew : UserControl, ITagPropertyViewNew, ILocator
    {
        public TagPropertyViewNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read-only access to textBox1, the same control the Loaded handler focuses.
        /// </summary>
        public TextBox TextBox { get { return textBox1; } }
        
        //文本框loaded
        private void TextBox1_OnLoaded(object sender, RoutedEventArgs e)
        {
            //设置光标在文本框中
            textBox1.Focus();
        }

        //这个用来做文本选中的
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The TextContent frame resolves to comboBox1, not to the focused text box. The helper
            // calls the factory, so the element is read at that point.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                return new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    { TagPropertyLocationTable.TextContent, comboBox1 }
                };
            });
        }
    }
}
