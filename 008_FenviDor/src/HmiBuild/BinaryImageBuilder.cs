/*
 * Builds the project's binary output on a background task. BuildAsync copies its arguments into a
 * BuildState and hands its RunBuild method to RunAsTask, so the caller receives a Task instead of
 * waiting. RunBuild first writes the project bin file, using a section filled by a SegmentBuilder
 * taken from the resolver, and then writes one bin file per device tag holding that device's tag
 * item names. A single progress monitor runs through every step, and each step is wrapped in a
 * TimedLogScope that reports to the logging service.
 */
using System;
using System.IO;
using System.Linq;
namespace HmiBuild
{
    /// <summary>
    ///     Defines a type that build output file.
    /// </summary>
    internal class BinaryImageBuilder
    {
        /// <summary>
        ///     The dependency resolver.
        /// </summary>
        private readonly object resolver;
        /// <summary>
        ///     The logging service.
        /// </summary>
        private readonly object loggingService;
        /// <summary>
        ///     Initializes a new instance of the <see cref="BinaryImageBuilder" /> class.
        /// </summary>
        /// <param name="resolver">
        ///     The <see
        ///     cref="IDependencyResolver" />
        /// </param>
        /// <param name="loggingService">
        ///     The <see cref="ILoggingService" />
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BinaryImageBuilder([Torvoto.Annotations.NotNullAttribute] Torvoto.Infrastructure.IDependencyResolver resolver, [Torvoto.Annotations.NotNullAttribute] Torvoto.Services.ILoggingService loggingService)
        {
            // Both fields are typed as object, so every use casts them back to IDependencyResolver
            // or ILoggingService; these null checks make those casts see non-null values.
            this.resolver = resolver ?? throw new System.ArgumentNullException("resolver");
            this.loggingService = loggingService ?? throw new System.ArgumentNullException("loggingService");
        }
        /// <summary>
        ///     Build
        /// </summary>
        /// <param name="buildContext">
        ///     The <see cref="BuildContext" />
        /// </param>
        /// <param name="outputFileName">
        ///     The <see cref="string" />
        /// </param>
        /// <param name="progressMonitor">
        ///     The <see cref="IProgressMonitor" />
        /// </param>
        /// <param name="isNeedRebuild">
        ///     The <see cref="bool" />
        /// </param>
        /// <returns>
        ///     The <see cref="Task" />
        /// </returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task BuildAsync(BuildContext buildContext, string outputFileName, [Torvoto.Annotations.NotNullAttribute] FenviDor.Asynchronous.IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // BuildState holds the arguments so that RunBuild can run as a parameterless Action on
            // the task without losing them.
            BinaryImageBuilder.BuildState g = new BinaryImageBuilder.BuildState();
            g.owner = this;
            g.buildContext = buildContext;
            g.outputFileName = outputFileName;
            g.progressMonitor = progressMonitor;
            g.isNeedRebuild = isNeedRebuild;
            // The check runs before the task is started, so a null monitor throws
            // ArgumentNullException to the caller right away; buildContext and outputFileName are
            // not checked here.
            if ((object)g.progressMonitor == null)
            {
                throw new System.ArgumentNullException("progressMonitor");
            }
            // RunAsTask takes and returns object, so the Action goes in as object and the result
            // is cast back to Task.
            return (System.Threading.Tasks.Task)RunAsTask(new System.Action(g.RunBuild));
        }
        /// <summary>
        ///     write device bin file
        /// </summary>
        /// <param name="buildContext">
        ///     The <see cref="BuildContext" />
        /// </param>
        /// <param name="progressMonitor">
        ///     The <see cref="IProgressMonitor" />
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteDeviceBinFiles(BuildContext buildContext, FenviDor.Asynchronous.IProgressMonitor progressMonitor)
        {
            // build buff
            FenviDor.Hmi.DeviceTag.IDeviceTagData[] deviceTags = ((FenviDor.Hmi.DeviceTag.IDeviceTagLibraryService)((FenviDor.Hmi.Services.FsServiceContainer)((FenviDor.Hmi.Project.IHmiProject)((FenviDor.Hmi.Project.IHmiProjectService)FenviDor.Hmi.Services.HmiServices.ProjectService).CurrentProject).Services).DeviceTagLibraryService).GetDeviceTags().ToArray();
            // With zero device tags the loop body never runs, so no file is written and i / count
            // is never evaluated.
            int count = deviceTags.Length;
            for (int i = 0; i < count; i++)
            {
                // The file path is built from the device subdirectory of the build output
                // directory together with the device id.
                Torvoto.FileName fileName = (Torvoto.FileName)BuildPaths.GetDeviceFileName((string)(Torvoto.PathName)BuildPaths.GetDeviceDirectory((string)(Torvoto.PathName)buildContext.OutputDirectory), deviceTags[i].DeviceId);
                // The sub-task value is the device index over the device count, e.g. with 4
                // devices it is 0, 0.25, 0.5 and 0.75 in turn.
                using (var task = progressMonitor.CreateSubTask((double)i / (double)count))
                {
                    using (new TimedLogScope((Torvoto.Services.ILoggingService)this.loggingService, "Write to the bin file finished."))
                    {
                        var devBuff = new StringSerializers.StringArraySerializer();
                        this.BuildDeviceTagBuffer(devBuff, deviceTags[i]);
                        // FileMode.Create replaces any file already at this path.
                        using (FileStream fs = File.Open((string)(Torvoto.PathName)fileName, System.IO.FileMode.Create))
                        {
                            BinFileWriter.WriteStringArray(devBuff, fs, task);
                        }
                    }
                }
            }
        }
        /// <summary>
        ///     build buff of device tag
        /// </summary>
        /// <param name="buff">
        ///     The <see cref="StringSerializers.StringArraySerializer" />
        /// </param>
        /// <param name="deviceTag">
        ///     The <see cref="IDeviceTagData" />
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BuildDeviceTagBuffer(StringSerializers.StringArraySerializer buff, FenviDor.Hmi.DeviceTag.IDeviceTagData deviceTag)
        {
            // The tag items are copied to an array once, so the count and each name are read from
            // one fixed snapshot.
            FenviDor.Hmi.DeviceTag.IDeviceTagItemData[] tagItems = deviceTag.TagItemsData.ToArray();
            uint tagItemsCount = (uint)tagItems.Length;
            // initalize buff head data
            buff.Count = (uint)tagItems.Length;
            buff.Segments = new App.Serialization.Primitives.TripleRecord[tagItemsCount];
            buff.Chunks = new char[tagItemsCount][];
            // itital buff index data and name data
            uint offset = 0;
            // Each item gets a record of index, name length and position, and its name as a char
            // array. For names "ab" and "cde": item 0 gets (0, 2, 0 + 12 * 2 = 24) and offset
            // becomes 2; item 1 gets (1, 3, 2 + 12 * 1 = 14).
            for (int i = 0; i < tagItemsCount; i++)
            {
                uint currentTagItemCount = (uint)tagItems[i].Name.Length;
                buff.Segments[i] = new App.Serialization.Primitives.TripleRecord()
                {
                    FirstValue = (uint)i,
                    SecondValue = (uint)tagItems[i].Name.Length,
                    ThirdValue = offset + 12 * (tagItemsCount - (uint)i)
                };
                // The chunk is sized from the name length, so the copy below fills it exactly.
                buff.Chunks[i] = new char[currentTagItemCount];
                for (int j = 0; j < tagItems[i].Name.Length; j++)
                {
                    buff.Chunks[i][j] = tagItems[i].Name[j];
                }
                // offset is the sum of the lengths of all earlier names and feeds the third value
                // of the next record.
                offset += currentTagItemCount;
            }
        }
        /// <summary>
        ///     write prj bin file
        /// </summary>
        /// <param name="buildContext">
        ///     The <see cref="BuildContext" />
        /// </param>
        /// <param name="outputFileName">
        ///     The <see cref="string" />
        /// </param>
        /// <param name="progressMonitor">
        ///     The <see cref="IProgressMonitor" />
        /// </param>
        /// <param name="isNeedRebuild">
        ///     The <see cref="bool" />
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteProjectBinFile(BuildContext buildContext, string outputFileName, FenviDor.Asynchronous.IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // Fonts are collected into the build context before the segment table is built from
            // that same context.
            using (new TimedLogScope((Torvoto.Services.ILoggingService)this.loggingService, "Collecte fonts finished."))
            {
                ((SegmentWriter)((ServiceContainer)buildContext.Services).BuildTools).CollectFonts(buildContext);
            }

            // The task name is a resource string resolved through StringParser; it is cleared
            // again once the phase ends.
            progressMonitor.TaskName = ICSharpCode.Core.StringParser.Parse("${res:Build_BuildDataTaskName}");
            var buff = new ChecksummedSection();
            // The SegmentBuilder fills buff using a sub-task of 0.8 of the monitor and passes the
            // rebuild flag on.
            using (new TimedLogScope((Torvoto.Services.ILoggingService)this.loggingService, "Build the SegTab finished."))
            {
                // build bin file
                ((Torvoto.Infrastructure.IDependencyResolver)this.resolver).Resolve<SegmentBuilder>().Build(buff, buildContext, progressMonitor.CreateSubTask(0.8), isNeedRebuild);
            }

            progressMonitor.TaskName = null;

            // The output directory is created only when it is missing, so an existing directory is
            // left untouched.
            string dirName = System.IO.Path.GetDirectoryName(outputFileName);
            if (!System.IO.Directory.Exists(dirName))
            {
                Torvoto.FileHelper.ClearOrCreateDirectory(dirName);
            }

            progressMonitor.TaskName = ICSharpCode.Core.StringParser.Parse("${res:Build_WriteDataTaskName}");

            // The remaining 0.2 sub-task covers writing the section to the project file and
            // generating the logo.
            using (var task = progressMonitor.CreateSubTask(0.2))
            {
                using (new TimedLogScope((Torvoto.Services.ILoggingService)this.loggingService, "Write to the bin file finished."))
                {
                    using (FileStream fs = System.IO.File.Open(outputFileName, System.IO.FileMode.Create))
                    {
                        BinFileWriter.WriteSection(buff, fs, task);
                    }
                }

                using (new TimedLogScope((Torvoto.Services.ILoggingService)this.loggingService, "Generate the logo file finished."))
                {
                    // The logo is built from the output directory, the splash screen and the local
                    // device; an ImportImageException is thrown again to the caller.
                    try
                    {
                        // build logo
                        LogoGenerator.Build((Torvoto.DirectoryName)buildContext.OutputDirectory, ((SplashHost)((ServiceContainer)buildContext.Services).SplashHost).SplashScreen, ((FenviDor.Hmi.Device.IReadonlyDeviceService)((ServiceContainer)buildContext.Services).LocalDeviceService).GetLocalDevice());
                    }
                    catch (FenviDor.HMI.SplashScreen.Exceptions.ImportImageException exception)
                    {
                        throw exception;
                    }
                }
            }

            progressMonitor.TaskName = null;
        }
        /// <summary>
        /// Takes the Action as object, casts it back and passes it to TaskExtensions.Run, returning
        /// that result as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object RunAsTask(object a)
        {
            return FenviDor.TaskExtensions.Run((System.Action)a);
        }
        /// <summary>
        /// Holds the owning builder and the arguments of one BuildAsync call for use by RunBuild on
        /// the task.
        /// </summary>
        private sealed class BuildState
        {
            public BinaryImageBuilder owner;
            public BuildContext buildContext;
            public string outputFileName;
            public FenviDor.Asynchronous.IProgressMonitor progressMonitor;
            public bool isNeedRebuild;
            /// <summary>
            ///     build it
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void RunBuild()
            {
                // The project file is written before the device files, and a failure in the first
                // step means the device files are not written.
                try
                {
                    using (new TimedLogScope((Torvoto.Services.ILoggingService)owner.loggingService, "Build to bin file finished."))
                    {
                        owner.WriteProjectBinFile(this.buildContext, this.outputFileName, this.progressMonitor, this.isNeedRebuild);
                    }

                    using (new TimedLogScope((Torvoto.Services.ILoggingService)owner.loggingService, "Build to device bin file finished."))
                    {
                        owner.WriteDeviceBinFiles(this.buildContext, this.progressMonitor);
                    }
                }
                catch (FenviDor.HMI.SplashScreen.Exceptions.ImportImageException exception)
                {
                    // An ImportImageException is thrown again without being logged here.
                    throw exception;
                }
                catch (BuildException ex)
                {
                    // A BuildException is likewise thrown again without being logged.
                    throw ex;
                }
                catch (System.Exception ex)
                {
                    ((Torvoto.Services.ILoggingService)this.owner.loggingService).Error("Build failed.", ex);
                    // Only exceptions of other types reach this point; they are logged as "Build
                    // failed." and then rethrown, so the task still ends in the fault.
                    throw;
                }
            }
        }
    }
}
