/*
 * Base for paste steps: Run simply invokes the subclass's ApplyToDescriptors hook.
 */
namespace PasteOperations
{
    internal abstract class PasteOperationBase
    {
        public void Run()
        {
            this.ApplyToDescriptors();
        }

        protected abstract void ApplyToDescriptors();
    }
}
