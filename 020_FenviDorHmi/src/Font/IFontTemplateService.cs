/*
 * Font template service: selecting a font, reading the template configuration, getting a template
 * serial number, reading a default description by serial number, and inserting a template model.
 */
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Font {
  public interface IFontTemplateService {

    IEditableFontInfo SelectFont(bool canEditFontTemplate);

    IFontTemplateConfigModel GeTemplateConfigModel();

    int GetFontTemplateSN();

    string GetFontTemplateDefaultDescription(int sn);

    void InsertFontTemplateModel(IFontTemplateModel model);
  }
}
