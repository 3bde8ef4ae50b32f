using System;

using FenviDor.Asynchronous;
using FenviDor.Workbench;
using Torvoto.Annotations;

namespace ProjectConversion
{
    /// <summary>
    /// Parameters of HMI package transform.
    /// </summary>
    class ConversionRequest
    {
        /// <summary>
        /// Backing fields for the Get and Set method pairs below, which are used instead of
        /// properties for these two values.
        /// </summary>
        private string sourceHmiFileName;
        private int targetHmiType;

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sourceProjectFileName">Source project file name.</param>
        /// <param name="sourceHmiFileName">Source HMI file name.</param>
        /// <param name="targetDirectory">Target directory.</param>
        /// <param name="targetHmiType">HMI type of target HMI.</param>
        /// <param name="targetHmiId">Hmi id of target HMI.</param>
        /// <param name="progressMonitor">Progress monitor of transform process.</param>
        /// <param name="errorCallback">Call back function to be invoked when error occurs. Input error information.</param>
        /// <param name="outputCategory">Output category to write building messages.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="sourceProjectFileName"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="sourceHmiFileName"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="outputCategory"/> is null.
        /// </exception>
        public ConversionRequest([NotNull] string sourceProjectFileName, [NotNull] string sourceHmiFileName,
            [NotNull] string targetDirectory, int targetHmiType, int targetHmiId,
            [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback, [NotNull] IOutputCategory outputCategory)
        {
            // Only these three arguments are checked here. The target directory, progress monitor
            // and error callback are stored exactly as passed.
            if (sourceProjectFileName == null)
                throw new System.ArgumentNullException("sourceProjectFileName");
            if (sourceHmiFileName == null)
                throw new System.ArgumentNullException("sourceHmiFileName");
            if (outputCategory == null)
                throw new System.ArgumentNullException("outputCategory");

            this.SourceProjectFileName = sourceProjectFileName;
            // The file name is stored unchanged, with no check on whether it exists or is empty.
            this.SetSourceHmiFileName(sourceHmiFileName);
            this.TargetDirectory = targetDirectory;
            // The constructor's targetHmiType value lands in the targetHmiType field, which
            // GetSourceHmiId returns.
            this.SetSourceHmiId(targetHmiType);
            // No range check is made on either integer, so zero and negative values are kept as
            // given.
            this.TargetHmiId = targetHmiId;
            this.ProgressMonitor = progressMonitor;
            this.ErrorCallback = errorCallback;
            this.OutputCategory = outputCategory;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the source project file name.
        /// </summary>
        public string SourceProjectFileName
        {
            get;
            // Every setter is private and is called only from the constructor, so a request does
            // not change after it is built.
            private set;
        }

        /// <summary>
        /// Gets the source hmi file name.
        /// </summary>
        public string GetSourceHmiFileName()
        {
            // Returns the value passed to the constructor, never null because the constructor
            // rejects null.
            return this.sourceHmiFileName;
        }

        private void SetSourceHmiFileName(string value)
        {
            this.sourceHmiFileName = value;
        }

        /// <summary>
        /// Gets the target directory.
        /// </summary>
        public string TargetDirectory
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the target hmi type.
        /// </summary>
        public int GetSourceHmiId()
        {
            // Returns the targetHmiType constructor argument, not the targetHmiId one.
            return this.targetHmiType;
        }

        private void SetSourceHmiId(int value)
        {
            this.targetHmiType = value;
        }

        /// <summary>
        /// Gets the target hmi id.
        /// </summary>
        public int TargetHmiId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the progress monitor of transform.
        /// </summary>
        [NotNull]
        public IProgressMonitor ProgressMonitor
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets call back function to be invoked when error occurs. Input error information.
        /// </summary>
        [NotNull]
        public Action<Error> ErrorCallback
        {
            // Receives the Error values produced during the conversion. This class itself never
            // invokes it.
            get;
            private set;
        }

        /// <summary>
        /// Gets the output category to write transform messages.
        /// </summary>
        [NotNull]
        public IOutputCategory OutputCategory
        {
            get;
            private set;
        }
        #endregion
    }
}
