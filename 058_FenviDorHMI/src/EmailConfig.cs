/*
 * Describes the email settings entry of the HMI configuration. The fixed Identity Guid becomes its
 * Id, its name comes from a resource string, and it names EmailConfigViewModel and EmailConfigInfo
 * as its editor and data types.
 */
namespace FenviDor.HMI
{
    using System;
    using FenviDor.Services.Fs;

    /// <summary>
    /// The email config.
    /// </summary>
    public class EmailConfig : HMIConfigBase
    {
        #region 常量和字段

        /// <summary>
        /// 标识。
        /// </summary>
        public static Guid Identity = new Guid("8639D256-79E2-4C08-AAAA-B49858ECB583");

        #endregion

        #region 构造函数和析构函数

        public EmailConfig()
        {
            Id = Identity;
            Name = StringParser.Parse("${res:HmiConfiguration_EmailSettings}");
            IconKey = "Icon.FenviDor.AlertAndEvent";

            ViewModelType = typeof(EmailConfigViewModel);
            ModelType = typeof(EmailConfigInfo);
        }

        #endregion
    }
}
