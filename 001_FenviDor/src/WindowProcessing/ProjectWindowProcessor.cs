/*
 * Runs a per-window step over every window of a project in parallel and reports progress as the
 * fraction of windows done. ProcessWindows fills a ParallelRunState with the project, a progress
 * sub-task and the window count, then hands its ProcessWindow to Parallel.ForEach.
 */
namespace WindowProcessing
{
	using AqNmNiGAxEKocjtFYF;
	using ENakHZ9kpeibeZ5w82;
	using Torvoto.Annotations;
	using Torvoto.Infrastructure;
	using FenviDor.Asynchronous;
	using FenviDor.Hmi.Transform.Fd2000.Data;
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using UhVnm6y4ilnXrExkt7;
	using Fluent = System.Threading.Tasks.Parallel;

	internal class ProjectWindowProcessor : IWindowWorker
	{
		private readonly IDependencyResolver _resolver;

		public ProjectWindowProcessor([NotNull] IDependencyResolver resolver)
		{
			if (resolver == null)
			{
				throw new ArgumentNullException("resolver");
			}
			_resolver = resolver;
		}

		public void ProcessWindows(ProjectObject o)
		{
			ParallelRunState t = new ParallelRunState();
			t.owner = this;
			t.context = o;
			t.progressMonitor = t.context.dsWIqeA6VL.CreateSubTask(1);
			t.finished = 0;
			t.total = (t.context.BaYIS0l0jx).Windows.Count;
			ParallelOptions options = new ParallelOptions();
			// Limits concurrent workers to the machine's processor count.
			options.MaxDegreeOfParallelism = Environment.ProcessorCount;
			// Cancelling the monitor stops new windows from starting, and ForEach then throws
			// OperationCanceledException.
			options.CancellationToken = t.progressMonitor.CancellationToken;
			Fluent.ForEach(t.context.BaYIS0l0jx.Windows, options, t.ProcessWindow);
		}

		private sealed class ParallelRunState
		{
			public ProjectWindowProcessor owner;
			public ProjectObject context;
			public IProgressMonitor progressMonitor;
			public int finished;
			public int total;

			internal void ProcessWindow(Window window)
			{
				((IDependencyResolver)owner._resolver).Resolve<WindowProcessor>().Vpcv0ExriV(window, context, progressMonitor);
				// Windows finish on several threads, so the counter is raised atomically; for
				// example, 3 of 4 done gives 0.75.
				progressMonitor.Progress = (double)Interlocked.Increment(ref finished) / (double)total;
			}
		}
	}
}
