namespace FenviDor.Hmi.Configurations.Language
{
    /// <summary>
    /// The language selector of the text and recipe settings (LanguageSelectorViewModel).
    /// </summary>
    public partial class LanguageSelectorView
    {
        public LanguageSelectorView()
        {
            InitializeComponent();
        }
    }
}
