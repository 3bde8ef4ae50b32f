/*
 * Slider general settings: Minimun and Maximun as number models, plus the read address.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Number;

namespace FenviDor.Hmi.Components.Parts.SlidingPart
{
    public interface ISlidingGeneraModel
    {
        INumberModel Minimun { get; }
        INumberModel Maximun { get; }
        IWritableAddress ReadAddress { get; }
    }
}
