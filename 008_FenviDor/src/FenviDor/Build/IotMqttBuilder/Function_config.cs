/*
 * Exposes one Function_1 as function_1, stored in the field _function.
 */
namespace FenviDor.Build.IotMqttBuilder
{
    public class Function_config
    {
        public Function_1 function_1 { get => _function; set => _function = value; }

        private Function_1 _function;

    }
}
