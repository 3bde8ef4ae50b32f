/*
 * Lets a locating run find the async button area of the recipe data settings view, once the view
 * has loaded. Locate hands LocatingHelper a mapping from the
 * RecipeSettingLocationTable.AsyncButtons frame to the AsyncButtons element.
 */
namespace FenviDor.Hmi.Components.Parts.Recipe.DataConfig
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;


    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
    using FenviDor.Locating;

    /// <summary>
    /// RecipeDataSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class RecipeDataSettingsView : ILocator
    {
        #region Constructors and Destructors

        public RecipeDataSettingsView()
        {
            this.InitializeComponent();
        }


        #endregion

        #region Public Methods and Operators

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The mapping is built inside a delegate rather than up front, so the element is read
            // only when LocatingHelper invokes it; errors are reported through errorCallback.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                return
                    new Dictionary<IdentityLocationFrame, FrameworkElement>
                        {
                            { RecipeSettingLocationTable.AsyncButtons, this.AsyncButtons }
                        };
            });
        }

        #endregion
    }
}
