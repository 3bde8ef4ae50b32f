/*
 * Exports the HMI project's windows in parallel, with at most one worker per processor. Each
 * window is handed to an IMessageFormatter resolved from the injected resolver, and overall
 * progress is reported as the fraction of windows finished.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Transform.Fd2000.Data;
using Fd2000Conversion;

namespace WindowExport
{
    internal class ParallelWindowProcessor
    {
        private readonly IDependencyResolver dependencyResolver;

        public ParallelWindowProcessor(
            [NotNull] IDependencyResolver resolver)
		{
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            dependencyResolver = resolver;
		}

        public void ExportWindows(HmiProjectConverter context)
        {
            var projecthmiwindows = context.HmiProject.Windows;

            var progressMonitor = context.ProgressMonitor.CreateSubTask(1);

            var finished = 0;
            var total = projecthmiwindows.Count;

            // Cancelling the sub-task's token stops new windows from starting, and
            // Parallel.ForEach then throws OperationCanceledException.
            var parallelOptions = new ParallelOptions {
                MaxDegreeOfParallelism = Environment.ProcessorCount, 
                CancellationToken = progressMonitor.CancellationToken
            };

            Parallel.ForEach(projecthmiwindows, parallelOptions, 
                window => {
                    dependencyResolver.Resolve<IMessageFormatter>().Export(
                        window, context, progressMonitor);

                    // Interlocked keeps the shared counter exact across threads; with 12 windows,
                    // the third increment sets Progress to 0.25.
                    progressMonitor.Progress = (double)Interlocked.Increment(ref finished) / (double)total;
                });
        }
    }
}
