/*
 * G-code editor settings tied to one PLC by Guid, with window Guids for open and save. Five
 * writable addresses each follow the Use flag declared just above them: path, file operation, file
 * download, text name and row/column.
 */
using System;

using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.GCodeEditorPart {
    public interface IGCodeEditorNormalModel {
        Guid TargetPLCId { get; }
        bool UseAgePathRegister { get; }
        IWritableAddress PathRegisterAddress { get; }
        bool UseFileOperation { get; }
        IWritableAddress FileOperationAddress { get; }
        Guid OpenWindowsID { get; }
        Guid SaveWindowsID { get; }
        bool UseFileDownloadRegister { get; }
        IWritableAddress FileDownloadAddress { get; }
        bool UseTextNameRegister { get; }
        IWritableAddress TextNameAddress { get; }
        bool UseRowColumnRegister { get; }
        IWritableAddress RowColumnAddress { get; }
    }
}
