/*
 * Has no fields and no behaviour beyond its empty constructor.
 */
namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public class EnableHighSpeedTimerMessage
    {
        public EnableHighSpeedTimerMessage()
        {
        }
    }
}
