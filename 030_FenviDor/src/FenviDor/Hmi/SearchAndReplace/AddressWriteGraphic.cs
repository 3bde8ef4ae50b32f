using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.SearchAndReplace
{
  /// <summary>
  /// Defines a record that associates a graphic with the writable addresses it uses.
  /// </summary>
  public class AddressWriteGraphic
  {
    public AddressWriteGraphic()
    {
      // Starts as an empty list so callers can add addresses without a null check; the public
      // setter can still replace it.
      IWritableAddress = new List<IWritableAddress>();
    }

    /// <summary>
    /// Gets or sets the graphic.
    /// </summary>
    /// <value>
    /// The graphic.
    /// </value>
    public IGraphic Graphic { get; set; }

    /// <summary>
    /// Gets or sets the IWritableAddress.
    /// </summary>
    /// <value>
    /// The IWritableAddress.
    /// </value>
    public List<IWritableAddress> IWritableAddress { get; set; }
  }
}
