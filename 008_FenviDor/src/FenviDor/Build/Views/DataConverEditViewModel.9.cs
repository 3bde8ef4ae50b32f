using Caliburn.Micro;

namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Screen
    {
    }
}
