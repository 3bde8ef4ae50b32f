/*
 * Concrete position contract. Default returns a new instance with limits from 1 to positive
 * infinity, zero position and size, and unlocked.
 */
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    [DataContract(Name = "GraphicsPosition", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class GraphicsPositionDto : GraphicsPositionBaseDto
    {
        [NotNull]
        public static GraphicsPositionDto Default()
        {
            var dto = new GraphicsPositionDto();
            dto.InitDefault();

            return dto;
        }
    }
}
