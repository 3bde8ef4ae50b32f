/*
 * A XAML user control that holds a ModeBoxInfo through a dependency property, and implements
 * locating by mapping the three ModeBox location frames to its named elements BitAdd, TB and
 * WordAdd.
 */
namespace FenviDor.HMI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models;
    using FenviDor.Models.HMI;
    using FenviDor.Locating;

    public partial class ModeBox : ILocator
    {
        #region Fields
        /// <summary>
        ///     cycle mode dependency property
        /// </summary>
        public static readonly DependencyProperty ModeBoxInfoProperty = DependencyProperty.Register(
            "ModeBoxInfo", 
            typeof(ModeBoxInfo), 
            typeof(ModeBox));

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="ModeBox" /> class. 
        /// </summary>
        public ModeBox()
        {
            // InitializeComponent creates the named elements that Locate maps; they are null
            // before this call.
            this.InitializeComponent();
        }

        #region Public Properties
        /// <summary>
        ///     get or set ModeBox info
        /// </summary>
        public ModeBoxInfo ModeBoxInfo
        {
            get
            {
                return (ModeBoxInfo)this.GetValue(ModeBoxInfoProperty);
            }
            
            set
            {
                this.SetValue(ModeBoxInfoProperty, value);
            }
        }
        #endregion


        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<FenviDor.Asynchronous.Error> errorCallback)
        {
            // The map is passed as a function, so it is built only when LocatingHelper calls it
            // after the view has loaded.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
                { FenviDor.Hmi.Models.ModeBox.ModeBoxLocationTable.BitAdd   , this.BitAdd },
                { FenviDor.Hmi.Models.ModeBox.ModeBoxLocationTable.TB    , this.TB },
                { FenviDor.Hmi.Models.ModeBox.ModeBoxLocationTable.WordAdd    , this.WordAdd }});
        }
    }
}
