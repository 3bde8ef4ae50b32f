/*
 * Static read-only fields holding a name prefix, a relative directory and lists of driver ids
 * grouped by driver family; the class has no instance state or methods.
 */
namespace FenviDor.HMIWizard.Configurations
{

    using System.Collections.Generic;

    public class VariableTagUtil
    {
        public static readonly string TempPrefixDot = "TempPrefixDot_";
        public static readonly List<int> SiemensVariableTagDriverIds = new List<int> { 8086 };
        public static readonly List<int> PrivalixVariableTagDriverIds = new List<int> { 8071 };
        public static readonly List<int> ABCompactVariableTagDriverIds = new List<int> { 8081 };
        public static readonly List<int> InovanceCodesysDriverIds = new List<int> { 8066 };
        /// <summary>
        /// Relative path with backslash separators; it is not combined with any base directory
        /// here.
        /// </summary>
        public static readonly string AgLinkFileDirName = @"HMI\System\AgFileDir";
        public static readonly List<int> InovanceVariableTagDriverIds = new List<int> { 8082 };
        public static readonly List<int> SuperConVariableTagDriverIds = new List<int> { 8260 };
        public static readonly List<int> OmronVariableTagDriverIds = new List<int> { 8062 };
        /// <summary>
        /// An id may sit in more than one list: 8066 is both here and in InovanceCodesysDriverIds,
        /// so a driver matching one family's check can match another's too.
        /// </summary>
        public static readonly List<int> CodeSysDriverIds = new List<int> { 8076, 8066, 8077, 8083, 8088 };
        public static readonly List<int> KEYENCEKV8000DriverIds = new List<int> { 8072 };
        public static readonly List<int> KEYENCEKVX520DriverIds = new List<int> { 8507 };
        public static readonly List<int> IconCipDriverIds = new List<int> { 8099 };
        public static readonly List<int> VEICHIVC5DriverIdsSerial = new List<int> { 8270 };
        public static readonly List<int> VEICHIVC5DriverIdsEthernet = new List<int> { 8276 };
        public static readonly List<int> INVTDriverIds = new List<int> { 8509 };
    }
}
