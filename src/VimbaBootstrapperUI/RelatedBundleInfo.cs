/*
 * Holds a related bundle's product code and version, both fixed at construction, plus a requested
 * state that callers may change afterwards.
 */
using System;

namespace VimbaBootstrapperUI {
    public class RelatedBundleInfo {
        public RelatedBundleInfo(Guid productCode, Version version) {
            ProductCode = productCode;
            Version = version;
        }

        public Guid ProductCode { get; private set; }
        public Version Version { get; private set; }
        /// <summary>
        /// Holds the enum's default value until a caller assigns one.
        /// </summary>
        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState RequestedState { get; set; }
    }
}
