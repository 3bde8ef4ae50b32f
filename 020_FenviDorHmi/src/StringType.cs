namespace FenviDor.Hmi
{
    /// <summary>
    /// Stored as 0 and 1, so member order must not change.
    /// </summary>
    public enum StringType
    {
        OneWordOneCharactor = 0,                //WORD単位1文字
        OneWordTwoCharactors,                   //WORD単位2文字
        // The encoding 004's OPCUAClientInfo gives a new OPC UA client.
        Utf8,
    }
}
