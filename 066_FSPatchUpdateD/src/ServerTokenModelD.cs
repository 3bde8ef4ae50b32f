namespace FSPatchUpdateD
{
    /// <summary>
    /// The update server's answer to the client-credentials token request.
    /// </summary>
    public class ServerTokenModelD
    {
        public string access_token { get; set; }
    }
}
