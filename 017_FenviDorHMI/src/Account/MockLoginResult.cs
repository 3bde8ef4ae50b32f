namespace FenviDor.Hmi
{
    /// <summary>
    /// The AI platform's answer to a sign-in with the cloud account's token: code 0 on success, data the AI token.
    /// </summary>
    public class MockLoginResult
    {
        public int code { get; set; }

        public string data { get; set; }
    }
}
