/*
 * Contract for a child wizard: a name, description and icon stream for display, a Check on a name
 * and location, and a Show that returns a result.
 */
using System.IO;

namespace FenviDor.Wizard
{
    public interface IChildWizard
    {
        string Name { get; }

        string Description { get; }

        Stream Icon { get; }

        bool Check(string name, string location);

        IChildWizardResult Show(string name, string location);
    }
}
