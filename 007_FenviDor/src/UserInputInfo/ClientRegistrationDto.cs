/*
 * Plain data holders for a client registration. The root groups hardware, software and user
 * details, and each is a mutable object of auto-properties with no validation, so any member may
 * be null or unset.
 */
namespace FenviDor.UserInputInfo
{
    public class ClientRegistrationDto
    {
        /// <summary>
        /// Nested objects start as null, so a fresh DTO has no hardware, software or user section
        /// until one is assigned.
        /// </summary>
        public HardwareInfoDto HardwareInfo
        {
            get;
            set;
        }

        public SoftwareInfoDto SoftwareInfo
        {
            get;
            set;
        }

        public UserInfoDto UserInfo
        {
            get;
            set;
        }
    }

    public class HardwareInfoDto
    {
        public string CpuInfo
        {
            get;
            set;
        }

        /// <summary>
        /// No unit is attached here, so producer and consumer must agree on one.
        /// </summary>
        public long MemoryTotal
        {
            get;
            set;
        }
    }

    public class SoftwareInfoDto
    {
        public string OsPlatform
        {
            get;
            set;
        }

        public string OsPlatformVersion
        {
            get;
            set;
        }

        public string ProductSoftwareName
        {
            get;
            set;
        }

        public string ProductSoftwareVersion
        {
            get;
            set;
        }
    }

    public class UserInfoDto
    {
        public string FirstName
        {
            get;
            set;
        }

        public string LastName
        {
            get;
            set;
        }

        public string CompanyName
        {
            get;
            set;
        }

        public string Role
        {
            get;
            set;
        }

        /// <summary>
        /// A free string kept separately from Role; nothing here ties the two together.
        /// </summary>
        public string TypeInRole
        {
            get;
            set;
        }

        public string WorkEmail
        {
            get;
            set;
        }

        public string PhoneNumber
        {
            get;
            set;
        }

        public string Country
        {
            get;
            set;
        }
    }
}
