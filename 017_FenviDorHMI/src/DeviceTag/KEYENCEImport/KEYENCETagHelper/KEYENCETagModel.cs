
/*
 * Holds one KEYENCE tag. The two-argument constructor sets only Name and DataType and leaves
 * ModuleName, OnlyName and Description null. The four-argument constructor qualifies the name with
 * its module, so module "Main" and name "Speed" give Name "Main.Speed" and OnlyName "Speed".
 */
namespace FenviDor.Hmi.DeviceTag.KEYENCEImport.KEYENCETagHelper
{
    public class KEYENCETagModel
    {
        /// <summary>
        /// 模块名
        /// </summary>
        public string ModuleName { get; set; }
        /// <summary>
        /// 只是名称无模块信息
        /// </summary>
        public string OnlyName { get; set; }
        public string Name { get; set; }
        public string DataType { get; set; }
        public string Description { get; set; }

        public KEYENCETagModel(string name, string dataType)
        {
            this.Name = name;
            this.DataType = dataType;
        }

        public KEYENCETagModel(string moduleName, string name, string dataType, string description)
        {
            this.ModuleName = moduleName;
            this.Name = $"{moduleName}.{name}";
            this.OnlyName = name;
            this.DataType = dataType;
            this.Description = description;
        }

    }
}
