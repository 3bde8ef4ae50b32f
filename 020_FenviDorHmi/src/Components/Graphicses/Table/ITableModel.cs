/*
 * Declares the table component model, which is a component, a graphic and a commented item at
 * once. It is built from normal settings, display settings and control settings. None of its
 * members carries a NotNull mark.
 */
namespace FenviDor.Hmi.Components.Graphicses.Table
{
    using Components.Graphicses.DisplaySetting;
    using Components.Parts.ControlSetting;
    using Components.Graphicses.Table.Normal;

    /// <summary>
    ///     定义表格的接口。
    /// </summary>
    public interface ITableModel : IComponentModel, IGraphicModel, IHasComment
    {
        ITableNormalModel NormalInfo
        {
            get;
        }

        IDisplaySettingModel DisplaySettingInfo
        {
            get;
        }

        IControlSettingsPropertyModel ControlSettingInfo
        {
            get;
        }
    }
}
