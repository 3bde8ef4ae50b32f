/*
 * File browser settings: an output address and a writable file operation address, each preceded by
 * its Is flag.
 */
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.FileBrowserPart {
    public interface IFileBrowserNormalModel {
        bool IsOutputAddress { get; }
        INewAddress OutputAddress { get; }
        bool IsFileOperationAddress { get; }
        IWritableAddress FileOperationAddress { get; }
    }
}
