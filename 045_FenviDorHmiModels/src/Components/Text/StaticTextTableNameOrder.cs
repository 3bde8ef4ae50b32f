/*
 * Plain settable holder for a string id, LanguageSN, language text and table name, with no
 * behavior.
 */
namespace FenviDor.Hmi.Models.Components.Text
{
  public class StaticTextTableNameOrder
  {
    #region CT

    public StaticTextTableNameOrder()
    { }

    #endregion

    #region properties

    public int StringId { get; set; }

    public int LanguageSN { get; set; }

    public string LanguageText { get; set; }

    public string TableName { get; set; }

    #endregion
  }
}
