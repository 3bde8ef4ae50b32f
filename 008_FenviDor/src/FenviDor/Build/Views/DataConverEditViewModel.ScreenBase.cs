namespace FenviDor.Build.Views
{
    public partial class DataConverEditViewModel : Caliburn.Micro.Screen
    {
    }
}
