/*
 * Font style library: read-only checks and lookups of a font by style name. The full service adds
 * the library dialog, a continuously updated collection of style names, and a call that takes a
 * style name and returns the selected one.
 */
namespace FenviDor.Hmi.FontStyleLibrary {

  using ContinuousLinq;
  using FenviDor.Hmi.Font;

  public interface IReadonlyFontStyleLibraryService {
    bool IsFontStyleExsist(string fontStyleName);
    INewFontInfo GetNewFontDataByFontStyleName(string fontStyleName);
  }

  public interface IFontStyleItemData {
    string Name { get; }
    IFontInfo Font { get; }
  }

  public interface IFontStyleLibraryService : IReadonlyFontStyleLibraryService{
    void OpenFontStyleLib();
    ReadOnlyContinuousCollection<string> GetFontStyleNames();
    string OpenAndGetSelectedFontStyleName(string fontStyleName);
    INewFontInfo GetNewFontByFontStyleName(string fontStyleName);
  }
}
