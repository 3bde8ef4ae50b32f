namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    /// <summary>
    /// How recipe data is shown, stored as ShowModelData.DisplayFormat: 0 a table, 1 entered through
    /// the keyboard (the checker and RecipeShowModelManager compare DisplayFormat with these numbers).
    /// </summary>
    public enum ShowModelDataDisplayStyle
    {
        Table = 0,
        KeyboardDisplay = 1
    }
}
