/*
 * Code-behind for the single selector's normal settings view that answers locating requests. When
 * the next frame in the locating context is the sampling-history frame, it takes that frame and
 * hands the rest of the request to the view model's data sample child once layout has run. Any
 * other frame is resolved against a table that maps location frames to the four address controls
 * declared in the XAML.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Parts.Recipe.DataConfig;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// SingleSelectorNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class SingleSelectorNormalView : ILocator
    {
        public SingleSelectorNormalView()
        {
            InitializeComponent();
        }

        #region Implementation of ILocator

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // DataContext is null or of another type until the view model is bound, so this can be
            // null.
            var viewModel = DataContext as SingleSelectorNormalViewModel;
            // Peek only inspects the head frame, so the context is left untouched when the frame
            // does not match and the helper below still sees it.
            if (locatingContext.Peek<Locating.IdentityLocationFrame>() == SingleSelectorNormalLocationTable.SamplingHistory)
            {
                locatingContext.Dequeue<Locating.IdentityLocationFrame>();
                // The frame is consumed before the lambda runs, so the data sample child receives
                // the context starting at the following frame.
                return
                    MessageLoop.InvokeAsync(new Action(() =>
                                                                  {
                                                                      // With no view model bound, the sampling-history
                                                                      // frame is still consumed but nothing else is
                                                                      // located.
                                                                      if (viewModel != null)
                                                                          Caliburn.Micro.View.ExecuteOnLayoutUpdated(this, (s, e) => viewModel.DataSampleView.Locate(locatingContext, token, errorCallback));
                                                                  }));
            }

            // The dictionary is built by a factory lambda, so the named controls are read only
            // when the helper calls it rather than at this point.
            return Locating.LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new System.Collections.Generic.Dictionary<Locating.IdentityLocationFrame, FrameworkElement>
            {
                {SingleSelectorNormalLocationTable.ReadAddress ,ReadAddress},
                {SingleSelectorNormalLocationTable.WriteAddress ,WriteAddress},
                {SingleSelectorNormalLocationTable.AuthorizedReadWriteAddress ,AuthorizedReadWriteAddress},
                {SingleSelectorNormalLocationTable.WriteControlAddress ,WriteControlAddress},
            });
        }
        #endregion
    }
}
