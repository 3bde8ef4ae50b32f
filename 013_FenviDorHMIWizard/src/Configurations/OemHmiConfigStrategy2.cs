using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;
using FenviDor.Utility;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// Which HMI models the wizard offers and under which names, read from the Global list (HMIConfigCollection.Instance2): the file Device\HMI\Custom\Global.xml (HmiOemConfigDto); without it, every HMI is shown under its own name.
    /// </summary>
    public class OemHmiConfigStrategy2 : IHmiConfigStrategy2
    {
        private readonly HmiOemConfigDto _dto = new HmiOemConfigDto();

        public OemHmiConfigStrategy2([NotNull] IProductInformation productInformation, [NotNull] IFileSystem fileSystem, ILoggingService loggingService)
        {
            if (productInformation == null)
            {
                throw new System.ArgumentNullException("productInformation");
            }

            if (fileSystem == null)
            {
                throw new System.ArgumentNullException("fileSystem");
            }

            var fileName = PathManager.DeviceDirectory.CombineDirectory("HMI").CombineDirectory("Custom").CombineFile("Global.xml");
            if (!fileSystem.FileExists(fileName))
            {
                loggingService.Debug("The hmi global config file is not exsits.");
                return;
            }

            _dto = DataContractSerializerHelper.LoadDto<HmiOemConfigDto>(fileName);
        }

        public Dictionary<int, string> MapFLink
        {
            get { return null; }
        }

        public HashSet<int> WhiteIds
        {
            get { return _dto.WhiteIds == null ? null : new HashSet<int>(_dto.WhiteIds); }
        }

        public HmiDeviceFilterStrategy HmiDeviceFilterStrategy
        {
            get { return _dto.FilterStrategy == HmiDeviceFilterStrategyDto.White ? HmiDeviceFilterStrategy.White : HmiDeviceFilterStrategy.NoFilter; }
        }

        public bool CanPresent(int id)
        {
            return HmiDeviceFilterStrategy != HmiDeviceFilterStrategy.White || _dto.WhiteIds == null || _dto.WhiteIds.Contains(id);
        }

        public bool IsNeedsMapName(int id)
        {
            return _dto.NameMappings != null && _dto.NameMappings.ContainsKey(id);
        }

        public string MapName(int id)
        {
            return _dto.NameMappings[id];
        }

        public bool IsNeedsMapDescription(int id)
        {
            return _dto.DescriptionMappings != null && _dto.DescriptionMappings.ContainsKey(id);
        }

        public string MapDescription(int id)
        {
            return _dto.DescriptionMappings[id];
        }
    }
}
