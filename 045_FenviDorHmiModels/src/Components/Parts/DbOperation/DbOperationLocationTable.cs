using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DbOperation
{
    /// <summary>
    ///     The location table to locate the target in the DbOperation.
    /// </summary>
    public static class DbOperationLocationTable
    {
        #region Properties

        /// <summary>
        ///     Gets the DbOperation.
        /// </summary>
        public static IdentityLocationFrame DbOperation
        {
            // A new frame is returned on each read. The location managers match frames with ==, so
            // the frame type must compare by identity name for a lookup to succeed.
            get { return new IdentityLocationFrame("DbOperation"); }
        }

        /// <summary>
        ///     Gets the GuiExport.
        /// </summary>
        public static IdentityLocationFrame GuiExport
        {
            get { return new IdentityLocationFrame("GuiExport"); }
        }

        /// <summary>
        ///     Gets the GuiImport.
        /// </summary>
        public static IdentityLocationFrame GuiImport
        {
            get { return new IdentityLocationFrame("GuiImport"); }
        }

        #endregion
    }
}
