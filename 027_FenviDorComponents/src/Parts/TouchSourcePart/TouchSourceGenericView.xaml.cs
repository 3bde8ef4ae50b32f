/*
 * Pairs a WPF view for a touch source's generic settings with the screen view-model that supplies
 * its data. The view-model takes a required settings model and sets a localized display name. It
 * creates the view on demand through CreateView, and it also exposes the shared trigger-condition
 * choices and a fixed help key. The view takes part in locating: when asked, it gives a helper a
 * factory that maps each touch-source location frame to the named control that edits it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Locating;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Locating;
using FenviDor.Asynchronous;

namespace FenviDor.Components.Parts.TouchSourcePart
{
    public partial class TouchSourceGenericView : ILocator
    {
        public TouchSourceGenericView()
        {
            InitializeComponent();
        }

		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
		{
		    // The dictionary is built inside a lambda, so it is created only if the helper invokes
		    // the factory. Making another field locatable needs both a location-table entry and a
		    // named control added here.
		    return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
				          {
							  {FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.WordParam1, WordParam1},
							  {FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.WordParam2, WordParam2},
							  {FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.TriggerBitAddress, TriggerBitAddress},
							  {FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.TriggerWordAddress, TriggerWordAddress},
							  {FenviDor.Hmi.Models.Components.Parts.TouchSourcePart.TouchSourceLocationTable.TriggerConditions, TriggerConditions}
						  });
		}
    }

    /// <summary>
    /// TouchSourceGenericViewModel is view-model used to configure generic settings.
    /// </summary>
    public class TouchSourceGenericViewModel : FenviDor.View.ScreenBase<TouchSourceGenericInfo>
    {
        /// <summary>
        /// Initializes a new instance of the TouchSourceGenericViewModel class.
        /// </summary>
        public TouchSourceGenericViewModel([Torvoto.Annotations.NotNull] TouchSourceGenericInfo model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            Model = model;
            // StringParser resolves the ${res:...} key to the localized title shown for this
            // settings page.
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:TouchSourcePart.Settings.Generic.Title}");
        }

        protected override object CreateView()
        {
            return new TouchSourceGenericView();
        }

        /// <summary>
        /// Gets the list of available trigger conditions.
        /// </summary>
        /// <value>The trigger condition list.</value>
        public TouchSourceTriggerConditionList TriggerConditionList
        {
            // Each read returns whatever the list class's static property produces, and that
            // property fetches a new list on every access.
            get { return TouchSourceTriggerConditionList.TriggerConditionList; }
        }

        public string HelpContextKey
        {
            get
            {
                return "TouchSource";
            }
        }
    }
}
