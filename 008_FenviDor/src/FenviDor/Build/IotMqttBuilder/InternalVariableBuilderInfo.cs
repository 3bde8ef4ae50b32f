/*
 * Describes one internal variable by id, name, description, data type and an AddressFunctionType
 * from the HMI models.
 */
using FenviDor.Models.HMI;

namespace FenviDor.Build.IotMqttBuilder 
{
    public class InternalVariableBuilderInfo
    {
        private string _tagname;
        private string describe;
        private AddressFunctionType _function;
        private string dataType;
        private int _id;

        public int Id { get => _id; set => _id = value; }
        public AddressFunctionType Function { get => _function; set => _function = value; }
        /// <summary>
        /// DataType has an internal setter, so only code in this assembly can assign it; code
        /// outside can only read it.
        /// </summary>
        public string DataType { get => dataType; internal set => dataType = value; }
        public string Name { get => _tagname; set => _tagname = value; }
        public string Describe { get => describe; set => describe = value; }
    }
}
