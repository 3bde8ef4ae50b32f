/*
 * Window designer options. The pipeline animation flag is read-only, while both shadow flags are
 * settable and raise change notifications.
 */
namespace FenviDor.Hmi.Options
{
    using System.ComponentModel;

    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IWindowDesignerOptions: INotifyPropertyChanged
    {
        bool UsePipelineBlockAnimation { get; }

        bool ShowPublicWindowShadow { get; set; }

        bool ShowBackgroundWindowShadow { get; set; }
    }
}
