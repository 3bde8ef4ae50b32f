using System;
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Workbench
{
    public enum ErrorType
    {
        Error,
        Warning,
        Information,
        Message
    }

    /// <summary>
    /// One entry of the error list: its kind, text and where it is found in the project.
    /// </summary>
    public class ErrorItem
    {
        public ErrorItem(ErrorType errorType, [NotNull] string description, Location location)
        {
            if (description == null) throw new ArgumentNullException("description");

            ErrorType = errorType;
            Description = description;
            Location = location;
        }

        public ErrorType ErrorType { get; private set; }

        [NotNull]
        public string Description { get; private set; }

        public Location Location { get; private set; }
    }
}
