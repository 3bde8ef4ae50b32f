/*
 * Font template records, each with a serial number SN, font settings and a display name, and the
 * list of them held by a template configuration.
 */
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Font {

  public interface IFontTemplateModel {
    int SN { get; }
    FontType FontType { get; }
    string FontName { get; }
    double FontSize { get; }
    bool IsBold { get; }
    bool IsItalic { get; }
    string FontColor { get; }
    string FontDisplayName { get; }
  }

  public interface IFontTemplateConfigModel {
    IList<IFontTemplateModel> FontTemplateInfos { get;}
  }
}
