/*
 * Exports every window of the HMI project in parallel through the layout service, reporting
 * progress on a sub-task of the converter's progress monitor. Export packs the context, the
 * sub-task monitor and the window count into one WindowExportState. ExportWindow on that state
 * runs once per window, resolving ILayoutService on each call and sharing the finished counter
 * across threads.
 */
using System;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Transform;
using Fd2000Conversion;
using FenviDor.Hmi.Transform.Fd2000.Data;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using FenviDor.Hmi;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using System.Threading.Tasks;
using System.Threading;

namespace Hmi.WindowExport
{
    class ParallelWindowExporter : IConfigurationEntry
    {
        private readonly IDependencyResolver resolver;

        public ParallelWindowExporter( [NotNull]IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");
            this.resolver = resolver;
            
        }

        private sealed class WindowExportState
        {
            public ParallelWindowExporter owner;
            public HmiProjectConverter context;
            public IProgressMonitor progressMonitor;
            public int finished = 0;
            public int total;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ExportWindow(Window window)
            {
                this.owner.resolver.Resolve<ILayoutService>().Export(window, context, progressMonitor);
                // Interlocked.Increment keeps the finished count exact across threads. With 4
                // windows, progress goes 0.25, 0.5, 0.75, 1.0 in completion order, not window
                // order.
                this.progressMonitor.Progress = (double)Interlocked.Increment(ref finished)  / total;

            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Export(HmiProjectConverter context)
        {
            WindowExportState state=new WindowExportState()
            {
                owner=this,
                context = context,
                progressMonitor = context.ProgressMonitor.CreateSubTask(1),
                total = context.HmiProject.Windows.Count,
            };
            var windows=context.HmiProject.Windows;
           
            ParallelOptions options = new ParallelOptions();
            options.MaxDegreeOfParallelism= Environment.ProcessorCount;

            // Cancelling this token stops new windows from starting and makes Parallel.ForEach
            // throw OperationCanceledException.
            options.CancellationToken = state.progressMonitor.CancellationToken;
            Parallel.ForEach(windows, options,  state.ExportWindow);
            
        }
    }



}
