// Stand-in for the IDE host's ICSharpCode.Core.IMementoCapable: a view or screen that saves its
// layout into Properties and restores it from them.
namespace ICSharpCode.Core
{
    public interface IMementoCapable
    {
        Properties CreateMemento();

        void SetMemento(Properties memento);
    }
}
