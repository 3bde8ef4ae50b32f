namespace FenviDor.Hmi.Models.Account
{
    /// <summary>
    /// The AI editor's access token and when it expires ("yyyy-MM-dd HH:mm:ss"), kept as XML in the config folder.
    /// </summary>
    public class AITokenModel
    {
        public string AIToken { get; set; }

        public string ProjectName { get; set; }

        public string ExpiresTime { get; set; }
    }
}
