namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 品牌（厂家）配置：ether_index.CFG / serial_index.CFG 中的一个 manufacturer 节点。
    /// Id 为 dir 属性，Dir 为该厂家驱动配置所在的目录。
    /// </summary>
    public class ManufacturerConfig
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Dir { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
