namespace FenviDor.Hmi.FBox {

  /// <summary>
  /// One box of the signed-in account as the cloud server's box list gives it (JSON, member names as here);
  /// HmiModel is filled in by the caller from the HMI catalogue.
  /// </summary>
  public class Box {
    public string SerialNumber { get; set; }

    public string Alias { get; set; }

    public int HmiProductId { get; set; }

    public string HmiModel { get; set; }

    public bool HmiVerify { get; set; }

    public BoxState State { get; set; }

    public NetworkType NetworkType { get; set; }

    public int Signal { get; set; }
  }
}
