/*
 * Converts a legacy DynamicGraphInfoDto into the newer DynamicGraphDto, copying the control flags
 * and converting the address through ToNewAddress only when UseDynamicGraph is true.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew
{
    public class DynamicGraphSyncData
    {
        public static DynamicGraphDto SyncDynamicGraphData(DynamicGraphInfoDto dto)
        {
            var newDto=new DynamicGraphDto
            {
                UseDynamicGraph = dto.UseDynamicGraph,
            };
            
            // With the graph off, the new DTO carries only UseDynamicGraph. For example, a legacy
            // DTO with UseDynamicGraph false and IsControlRotate true converts to one whose
            // IsControlRotate keeps its default.
            if (dto.UseDynamicGraph)
            {
                newDto.IsControlPostion = dto.IsControlPostion;
                newDto.IsControlRotate = dto.IsControlRotate;
                newDto.IsControlSize = dto.IsControlSize;
                

                newDto.ControlAddress = dto.ControlAddress.ToNewAddress();
            }
            return newDto;
        }
    }
}
