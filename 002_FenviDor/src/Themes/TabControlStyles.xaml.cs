using System.Windows;

namespace FenviDor.Themes
{
    public partial class TabControlStyles : ResourceDictionary
    { }
}
