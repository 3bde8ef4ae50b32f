using System;

namespace FenviDor.Hmi
{
    /// <summary>
    /// Argument checks for the identifiers of project objects: an object is named by a Guid that is
    /// never empty, a language by a number from 0 and a text status by its index from 0. Each check
    /// throws the matching argument exception, naming the caller's parameter.
    /// </summary>
    public static class IdentifierConstraint
    {
        private static void CheckGuid(Guid id, string parameterName)
        {
            if (id == Guid.Empty)
                throw new ArgumentException("The id can not be empty.", parameterName);
        }

        private static void CheckIndex(int id, string parameterName)
        {
            if (id < 0)
                throw new ArgumentOutOfRangeException(parameterName, id, "The id can not be negative.");
        }

        public static class Windows
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class Component
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class Device
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class GraphLibrary
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class Macro
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        // Read by 008's FormulaCatalogService (a recipe's id).
        public static class Formula
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class AddressLabel
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class Audio
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class DataSample
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }
        }

        public static class TextLibrary
        {
            public static void CheckIdArgument(Guid id, string parameterName) { CheckGuid(id, parameterName); }

            public static void CheckStatusIdArgument(int statusId, string parameterName) { CheckIndex(statusId, parameterName); }
        }

        public static class Language
        {
            public static void CheckIdArgument(int id, string parameterName) { CheckIndex(id, parameterName); }
        }
    }
}
