/*
 * Builds a read-only, change-notifying list of every IChildWizard resolved from the IoC container.
 * Load is the only way to create one, since the constructor is private.
 */
using Torvoto.Infrastructure;
using ICSharpCode.Core;
using System.Collections.ObjectModel;

namespace FenviDor.Wizard
{
    public class ChildWizardCollection : ReadOnlyObservableCollection<IChildWizard>
    {
        private ChildWizardCollection(ObservableCollection<IChildWizard> wizards)
            : base(wizards)
        { }

        public static ChildWizardCollection Load()
        {
            var wizards = new ObservableCollection<IChildWizard>();
            foreach (var wizard in IoC.ResolveAll<IChildWizard>())
            {
                wizards.Add(wizard);
            }
            return new ChildWizardCollection(wizards);
        }
    }
}
