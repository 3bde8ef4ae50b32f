/*
 * Runs a transformer on each window of the HMI project in parallel, with at most one worker per
 * processor core, and reports the fraction of finished windows to a progress subtask.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Asynchronous;
using System.Threading.Tasks;

namespace HmiWindowTransform
{
    internal class ParallelWindowTransformer : TransformBase
    {
        private readonly IDependencyResolver _resolver;

        public ParallelWindowTransformer([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        public void TransformProject(ProcessingContext context)
        {
            var progressMonitor = (IProgressMonitor)context.ProgressMonitor.CreateSubTask(1);

            var totalCount = context.HmiProject.Windows.Count;
            var options = new ParallelOptions();
            var processorCount = Environment.ProcessorCount;
            options.MaxDegreeOfParallelism = processorCount;
            // Cancelling the subtask stops further windows from being scheduled, and
            // Parallel.ForEach then throws OperationCanceledException to the caller.
            options.CancellationToken = progressMonitor.CancellationToken;

            var finishedCount = 0;
            Parallel.ForEach(context.HmiProject.Windows, options, window =>
            {
                _resolver.Resolve<TransformerBase>().Generate(window, context, progressMonitor);
                // Interlocked.Increment keeps the shared count exact across threads, so with 4
                // windows the third completion reports 0.75 whichever window finished. With no
                // windows this line never runs, so there is no division by zero.
                progressMonitor.Progress = (double)System.Threading.Interlocked.Increment(ref finishedCount) / totalCount;
            });
        }
    }
}
