/*
 * Exports every window of the project in parallel, using at most one worker per processor, and
 * reports combined progress. ProcessProject puts the context, a child progress monitor and the
 * counters into a ProcessingState, whose ProcessWindow is the loop body.
 */
using System;

using System.Collections.Generic;

using System.Threading;

using System.Threading.Tasks;

using Torvoto.Annotations;

using Torvoto.Infrastructure;

using FenviDor.Asynchronous;

using FenviDor.Hmi.Transform.Fd2000.Data;
namespace App.Processing
{
	internal class ParallelWindowProcessor : IProjectProcessor
	{
		private readonly IDependencyResolver resolver;

		public ParallelWindowProcessor([NotNull] IDependencyResolver resolver)
		{
			if (resolver == null)
			{
				throw new ArgumentNullException("resolver");
			}
			this.resolver = resolver;
		}

		public void ProcessProject(ProcessContext o)
		{
			ProcessingState state = new ProcessingState();
			state.Owner = this;
			state.context = o;
			state.progressMonitor = (IProgressMonitor)((IProgressMonitor)state.context.hkJjWqgpk5).CreateSubTask(1d);
			state.finished = 0;
			state.total = ((HmiProject)state.context.niOjAfxEUd).Windows.Count;
			List<Window> windows = ((HmiProject)state.context.niOjAfxEUd).Windows;
			ParallelOptions options = new ParallelOptions();
			options.MaxDegreeOfParallelism = Environment.ProcessorCount;
			// When this token is cancelled, Parallel.ForEach stops starting new windows and throws
			// OperationCanceledException.
			options.CancellationToken = state.progressMonitor.CancellationToken;
			Parallel.ForEach(windows, options, state.ProcessWindow);
		}

		private sealed class ProcessingState
		{
			public ParallelWindowProcessor Owner;

			public ProcessContext context;

			public IProgressMonitor progressMonitor;

			public int finished;

			public int total;

			internal void ProcessWindow(Window window)
			{
				Owner.resolver.Resolve<ExporterBase>().c281G9odmO(window, context, progressMonitor);
				// Interlocked keeps the count exact across threads, so 3 of 12 windows gives 0.25.
				// With zero windows this line never runs, so it never divides by zero.
				progressMonitor.Progress = (double)Interlocked.Increment(ref finished) / (double)total;
			}
		}
	}
}
