using System;
using System.Collections.Generic;
using System.IO;
using DecompiledMetadata;
using FenviDor.Tests.Programs;
using Torvoto;
using Torvoto.Services;
using Xunit;

namespace FenviDor.Tests.Operations
{
    /// <summary>
    /// Decompiling asks whether the project's file record changed since the last decompile: the manager compares
    /// the record's metadata with the one it saved (temp\Metadatas\DecompileMetadata.dat, written by FastSerializer),
    /// and a saved file it can't read counts as a change.
    /// </summary>
    public class DecompiledMetadataTests
    {
        [Fact]
        public void ASavedRecordTellsWhetherTheProjectRecordChanged()
        {
            var project = new DirectoryName(MonoProcess.NewFolder());
            var metadatas = Path.Combine(project, "temp", "Metadatas");
            Directory.CreateDirectory(metadatas);
            var record = Path.Combine(metadatas, "FilesMetadata.dat");
            File.WriteAllBytes(record, new byte[] { 1, 2, 3 });

            var first = Initialize(project, new Log());
            Assert.True(first.AnyFileChanged);
            first.SaveMetadatas();
            Assert.True(File.Exists(Path.Combine(metadatas, "DecompileMetadata.dat")));

            var unchanged = Initialize(project, new Log());
            Assert.False(unchanged.AnyFileChanged);
            Assert.Empty(unchanged.ChangedFileMetadatas);

            File.AppendAllText(record, "more");
            var changed = Initialize(project, new Log());
            Assert.True(changed.AnyFileChanged);
            Assert.Equal(7, Assert.Single(changed.ChangedFileMetadatas).Length);
        }

        [Fact]
        public void ADamagedSavedRecordCountsAsAChange()
        {
            var project = new DirectoryName(MonoProcess.NewFolder());
            var metadatas = Path.Combine(project, "temp", "Metadatas");
            Directory.CreateDirectory(metadatas);
            File.WriteAllBytes(Path.Combine(metadatas, "FilesMetadata.dat"), new byte[] { 1, 2, 3 });
            var first = Initialize(project, new Log());
            first.SaveMetadatas();
            var saved = Path.Combine(metadatas, "DecompileMetadata.dat");
            File.WriteAllBytes(saved, new byte[] { 7, 0, 1, 2 });

            var log = new Log();
            var manager = Initialize(project, log);

            Assert.True(manager.AnyFileChanged);
            Assert.Single(manager.ChangedFileMetadatas);
            Assert.IsType<System.Runtime.Serialization.SerializationException>(Assert.Single(log.Warnings));
        }

        private static DecompiledMetadataManager Initialize(DirectoryName project, Log log)
        {
            var manager = new DecompiledMetadataManager(log);
            manager.Initialize(project);
            return manager;
        }

        private sealed class Log : ILoggingService
        {
            public readonly List<object> Warnings = new List<object>();

            public bool IsDebugEnabled => false;

            public void Debug(object message) { }

            public void Info(object message) { }

            public void Warn(object message) => Warnings.Add(message);

            public void Warn(object message, Exception exception) => Warnings.Add(exception);

            public void WarnFormatted(string format, params object[] args) => Warnings.Add(string.Format(format, args));

            public void Error(object message) => throw new InvalidOperationException(message?.ToString());

            public void Error(object message, Exception exception) => throw new InvalidOperationException(message?.ToString(), exception);
        }
    }
}
