// Stand-in for the IDE host's command bases in ICSharpCode.Core: what a menu or tool bar item of an
// add-in runs. The host makes the command, sets its Owner and calls Run.
namespace ICSharpCode.Core
{
    public abstract class AbstractCommand
    {
        public virtual object Owner { get; set; }

        public abstract void Run();
    }

    public abstract class AbstractMenuCommand : AbstractCommand
    {
    }

    public abstract class AbstractCheckableMenuCommand : AbstractMenuCommand
    {
        public virtual bool IsChecked { get; set; }

        /// <summary>A click turns the check over.</summary>
        public override void Run()
        {
            IsChecked = !IsChecked;
        }
    }
}
