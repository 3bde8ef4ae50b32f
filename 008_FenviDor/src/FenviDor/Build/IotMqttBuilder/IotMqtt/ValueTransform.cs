/*
 * Groups a transform selector with two parameter sets, a Scale range mapping and a Zoom gain and
 * offset. These classes only store values; nothing here reads type or applies either set.
 */
namespace FenviDor.Build.IotMqttBuilder.IotMqtt
{
    public class ValueTransform
    {

        // Methods
        public ValueTransform()
        {
            // Both parameter objects exist as soon as an instance is built, so their fields can be
            // set without a null check, although the setters still accept replacement or null.
            scale = new Scale();
            zoom = new Zoom();
        }

        // Propreties
        public int type { get; set; }
        public Scale scale { get; set; }
        public Zoom zoom { get; set; }
    }


    public class Scale
    {

        // Propreties
        public decimal maxValue { get; set; }
        public decimal minValue { get; set; }
        public decimal scaleMaxValue { get; set; }
        public decimal scaleMinValue { get; set; }
    }


    public class Zoom
    {
        // Propreties
        public decimal gain { get; set; }
        public decimal offset { get; set; }
    }
}
