namespace VimbaBootstrapperUI
{
    /// <summary>
    /// Indicates the Vimba install level, which governs which
    /// features are installed.
    /// </summary>
    public enum InstallLevel
    {
        /// <summary>
        /// Zero is the default value, so an unset level reads as Unknown.
        /// </summary>
        Unknown = 0,
        ThirdPartyTL = 1,
        ThirdPartyCognex = 2,
        Demo = 3,
        FWUpdate = 4,        
        Developer = 5,
        Custom = 6
    }

    /// <summary>
    /// Indicates the install phase of the bootstrapper.
    /// </summary>
    public enum InstallPhase
    {
        /// <summary>
        /// Values follow the bootstrapper's order; ordering comparisons depend on keeping them
        /// ascending.
        /// </summary>
        Init = 0,
        Detecting = 1,
        Detected = 2,
        Planning = 3,
        Planned = 4,
        Applying = 5,        
        Succeeded = 6,        
        Failed = 7
    }
}
