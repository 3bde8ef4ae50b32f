namespace FenviDor.Hmi
{
    /// <summary>
    /// An object that carries a free comment of the user; search and replace reads and writes it.
    /// </summary>
    public interface IHasComment
    {
        string Comment { get; set; }
    }
}
