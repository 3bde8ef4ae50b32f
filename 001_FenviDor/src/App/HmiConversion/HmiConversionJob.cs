/*
 * Holds the inputs of one HMI conversion: the source project and HMI file names, the source and
 * target HMI IDs, and the target directory. It also holds the progress monitor, error callback and
 * output category used while the conversion runs. Every value is assigned in the constructor. The
 * private setters and private Set methods are called nowhere else in the class, so callers can
 * only read a job. The source HMI file name and ID are exposed through Get methods backed by
 * fields, not through properties.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Workbench;

namespace App.HmiConversion
{
    internal class HmiConversionJob
    {
        /// <summary>
        /// Backing field returned by GetSourceHmiFileName and written only through
        /// SetSourceHmiFileName.
        /// </summary>
        private string sourceHmiFileName;
        /// <summary>
        /// Backing field returned by GetSourceHmiId and written only through SetSourceHmiId.
        /// </summary>
        private int sourceHmiId;

        /// <summary>
        /// 取得或私有設定 Source Project 檔案名稱
        /// </summary>
        public string SourceProjectFileName { get; private set; }

        /// <summary>
        /// 取得 Source HMI 檔案名稱
        /// </summary>
        public string GetSourceHmiFileName()
        {
            return this.sourceHmiFileName;
        }

        private void SetSourceHmiFileName(string value)
        {
            this.sourceHmiFileName = value;
        }

        /// <summary>
        /// 取得或私有設定 Target Directory
        /// </summary>
        public string TargetDirectory { get; private set; }

        /// <summary>
        /// 取得 Source HMI ID
        /// </summary>
        public int GetSourceHmiId()
        {
            return this.sourceHmiId;
        }

        private void SetSourceHmiId(int value)
        {
            this.sourceHmiId = value;
        }

        /// <summary>
        /// 取得或私有設定 Target HMI ID
        /// </summary>
        public int TargetHmiId { get; private set; }

        /// <summary>
        /// 取得或私有設定 ProgressMonitor
        /// </summary>
        [NotNull]
        public IProgressMonitor ProgressMonitor { get; private set; }
        /// <summary>
        /// 取得或私有設定 ErrorCallback
        /// </summary>
        [NotNull]
        public Action<Error> ErrorCallback { get; private set; }
        /// <summary>
        /// 取得或私有設定 OutputCategory
        /// </summary>
        [NotNull]
        public IOutputCategory OutputCategory { get; private set; }

        /// <summary>
        /// Checks for null come first, so no member is assigned when the check fails.
        /// </summary>
        public HmiConversionJob([NotNull] string sourceProjectFileName, [NotNull] string sourceHmiFileName,
            [NotNull] string targetDirectory, int sourceHmiId, int targetHmiId, [NotNull] IProgressMonitor progressMonitor,
            [NotNull] Action<Error> errorCallback, [NotNull] IOutputCategory outputCategory)
        {
            // A null project file name, HMI file name or output category throws
            // ArgumentNullException naming that parameter.
            if (sourceProjectFileName == null)
            {
                throw new ArgumentNullException("sourceProjectFileName");
            }
            if (sourceHmiFileName == null)
            {
                throw new ArgumentNullException("sourceHmiFileName");
            }
            if (outputCategory == null)
            {
                throw new ArgumentNullException("outputCategory");
            }

            // The source HMI file name and ID go through the private setters into their backing
            // fields, and every other argument is assigned straight to its property.
            this.SourceProjectFileName = sourceProjectFileName;
            this.SetSourceHmiFileName(sourceHmiFileName);
            this.TargetDirectory = targetDirectory;
            this.SetSourceHmiId(sourceHmiId);
            this.TargetHmiId = targetHmiId;
            this.ProgressMonitor = progressMonitor;
            this.ErrorCallback = errorCallback;
            this.OutputCategory = outputCategory;
        }
    }
}
