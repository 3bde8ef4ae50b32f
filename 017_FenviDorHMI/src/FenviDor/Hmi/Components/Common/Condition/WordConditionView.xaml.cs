/*
 * Code-behind for the word condition view; it lets a locating request target the variable A and
 * variable B child views.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Common.Condition {
    public partial class WordConditionView:UserControl,ILocator {
        public WordConditionView() {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext,
            CancellationToken token, 
            System.Action<Error> errorCallback) {
            // LocatingHelper receives this view, the token and the error callback, along with a
            // factory that maps each WordConditionLocationTable frame to its child element. The
            // dictionary is therefore built only when the helper invokes the factory.
            return LocatingHelper.LocateOnViewLoaded(locatingContext,
                token, errorCallback,
                this, 
                () => new Dictionary<IdentityLocationFrame, FrameworkElement> {
                    {
                        WordConditionLocationTable.VariableAView,
                        VariableAView
                    },
                    {
                        WordConditionLocationTable.VariableBView,
                        VariableBView
                    }
                }
            );
        }
    }
}
