namespace Torvoto.FsDataException
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>The project data are wrong.</summary>
    [Serializable]
    public class FsDataErrorException : Exception
    {
        public FsDataErrorException()
        {
        }

        public FsDataErrorException(string message)
            : base(message)
        {
        }

        protected FsDataErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>Two items of the project data have the same name or id.</summary>
    [Serializable]
    public class FsDuplicateDataExcption : Exception
    {
        public FsDuplicateDataExcption()
        {
        }

        public FsDuplicateDataExcption(string message)
            : base(message)
        {
        }

        protected FsDuplicateDataExcption(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>The project was saved by a version this program cannot open.</summary>
    [Serializable]
    public class FsProjectVersionMismatchException : Exception
    {
        public FsProjectVersionMismatchException()
        {
        }

        public FsProjectVersionMismatchException(string message)
            : base(message)
        {
        }

        protected FsProjectVersionMismatchException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>An image file is not an image this program can read; ImageFilePath names it where known.</summary>
    [Serializable]
    public class FsImageFileInvalidException : Exception
    {
        public FsImageFileInvalidException()
        {
        }

        public FsImageFileInvalidException(string message)
            : base(message)
        {
        }

        protected FsImageFileInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The invalid image file.</summary>
        public string ImageFilePath { get; set; }
    }

    /// <summary>An image file cannot be read; ImageFilePath names it.</summary>
    [Serializable]
    public class FsImageFileDamagedException : Exception
    {
        public FsImageFileDamagedException()
        {
        }

        public FsImageFileDamagedException(string message)
            : base(message)
        {
            ImageFilePath = message;
        }

        protected FsImageFileDamagedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The damaged image file.</summary>
        public string ImageFilePath { get; set; }
    }

    /// <summary>A file of the project is missing; Path names it.</summary>
    [Serializable]
    public class FsProjectFileLostException : Exception
    {
        public FsProjectFileLostException()
        {
        }

        public FsProjectFileLostException(string message)
            : base(message)
        {
        }

        protected FsProjectFileLostException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The missing file.</summary>
        public string Path { get; set; }
    }

    /// <summary>A native library the program needs is missing; DllPath names it.</summary>
    [Serializable]
    public class FsDllNotFoundException : Exception
    {
        public FsDllNotFoundException()
        {
        }

        public FsDllNotFoundException(string message)
            : base(message)
        {
        }

        protected FsDllNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The missing library.</summary>
        public string DllPath { get; set; }
    }

    /// <summary>Two device drivers have the same id.</summary>
    [Serializable]
    public class FsDuplicateDriverException : Exception
    {
        public FsDuplicateDriverException()
        {
        }

        public FsDuplicateDriverException(string message)
            : base(message)
        {
        }

        protected FsDuplicateDriverException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The driver found first.</summary>
        public string OriginalDriver { get; set; }

        /// <summary>The driver with the same id found later.</summary>
        public string DuplicateDriver { get; set; }
    }

    /// <summary>A list the project data need is missing; the message names it.</summary>
    [Serializable]
    public class FsDataNullException : ArgumentNullException
    {
        public FsDataNullException(string paramName)
            : base(paramName)
        {
        }

        protected FsDataNullException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
