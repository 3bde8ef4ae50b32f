/*
 * Code-behind for the permission detail dialog's user control; its constructor only loads the XAML
 * layout, and the behavior sits in UserPermissionConfigViewDetailModel, which creates it.
 */
using System.Data.SqlTypes;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using FenviDor.View;
using Microsoft.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    ///     Interaction logic for UserPermissionConfigViewDetail.xaml
    /// </summary>
    public partial class UserPermissionConfigViewDetail : UserControl
    {
        public UserPermissionConfigViewDetail()
        {
            InitializeComponent();}
    }
}
