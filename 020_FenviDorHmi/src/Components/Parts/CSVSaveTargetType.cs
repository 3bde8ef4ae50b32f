namespace FenviDor.Hmi.Components.Parts
{
    /// <summary>
    ///     CSV 保存目标类型。
    /// </summary>
    public enum CSVSaveTargetType
    {
        /// <summary>
        /// Values are implicit from 0; adding a member anywhere but the end shifts the numbers of
        /// those after it.
        /// </summary>
        HMI = 0,
        SD,
        USB1,
        USB2,
        USB3,
        // Another vocabulary of the save target, read by out-of-build twins (MemoryCardFile also by 008's ExportSettingsBuilder).
        None,
        File,
        MemoryCardFile,
        USBMemoryFile,
        // Written by 018's G-code editor's save-as settings as a new element's target.
        Server,
        // Read by 008's G-code editor build: the file format of a save-as to the export location.
        Txt,
        Excel_xlsx,
        Word_docx,
        Word_doc
    }
}
