/*
 * Holds an email configuration model passed once to Inititalize and hands it back as an
 * IEmailConfigModel. GetEmailConfigModel returns the stored field, so it yields null until
 * Inititalize has run.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Models.Configurations.Email;

namespace FenviDor.Build.Configurations {
    /// <summary>
    /// Email 配置服务
    /// </summary>
    public class EmailConfigService : IEmailConfigService {

        private EmailConfigModel _emailConfig;

        /// <inheritdoc />
        public void Inititalize([NotNull]EmailConfigModel emailConfigModel) {
            // A null model is rejected before the assignment, so the field keeps its previous
            // value.
            if (emailConfigModel == null) {
                throw new ArgumentNullException(nameof(emailConfigModel));
            }
            _emailConfig = emailConfigModel;
        }

        /// <inheritdoc />
        public IList<string> GetUsedReceivers(int groupSerialId) {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public IEmailConfigModel GetEmailConfigModel() {
            return _emailConfig;
        }
    }
}
