/*
 * An empty message class that carries no data.
 */
namespace FenviDor.Hmi.Models.Components.Common.GuiQuery
{
    public class KeywordUseWordAsBitChangedMessage
    {
    }
}
