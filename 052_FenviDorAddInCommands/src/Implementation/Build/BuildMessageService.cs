using System.Text;
using Torvoto.Annotations;
using FenviDor.Build;
using FenviDor.Workbench;

namespace FenviDor.AddIn.Implementation.Build
{
    /// <summary>
    /// The build's messages: the build category of the output pad. Text appended without a line end waits for
    /// the next line.
    /// </summary>
    public class BuildMessageService : IBuildMessageService
    {
        private readonly IOutputPad _outputPad;

        private readonly StringBuilder _pending = new StringBuilder();

        private IOutputCategory _category;

        public BuildMessageService([NotNull] IOutputPad outputPad)
        {
            if (outputPad == null)
            {
                throw new System.ArgumentNullException("outputPad");
            }
            _outputPad = outputPad;
        }

        private IOutputCategory Category
        {
            get { return _category ?? (_category = _outputPad.GetOrCreateCategory("Build")); }
        }

        public void AppendLine(string text)
        {
            _pending.Append(text);
            Category.AppendLine(_pending.ToString());
            _pending.Clear();
        }

        public void AppendText(string text)
        {
            _pending.Append(text);
        }

        public void Clear()
        {
            _pending.Clear();
            Category.Clear();
        }

        public void BringToFront()
        {
            Category.SafeActive(true);
        }
    }
}
