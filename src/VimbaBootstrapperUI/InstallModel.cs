/*
 * Tracks the packages and MSI features that the Burn bootstrapper engine reports, and decides
 * which of them to install, repair or remove. Detect callbacks fill m_detectedPackages:
 * OnDetectPackageBegin creates a PackageInfo per package id, OnDetectMsiFeature adds FeatureInfo
 * entries to it, and OnDetectComplete marks which features the UI may offer, using the feature
 * mapping that OnDetectBegin reads from an embedded XML resource. Between detection and planning,
 * one of the SetFeaturesRequestedState overloads or the single-item setters writes requested
 * states into those same objects. The plan callbacks then copy those requested states into the
 * engine's event arguments, and OnApplyComplete ends or aborts the run depending on the apply
 * status. Most other handlers only call the base class inside a logging scope.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace VimbaBootstrapperUI
{
    /// <summary>
    /// Every override here calls its RootModel base handler first, so the state changes each one
    /// makes come after the base class has run.
    /// </summary>
    public class InstallModel : RootModel
    {
        /// <summary>
        /// Created with the engine and the name "InstallModel", and shared by every handler and
        /// every MethodLogger scope in this class.
        /// </summary>
        private Logger m_logger;
        /// <summary>
        /// Null until OnDetectBegin deserializes it; OnDetectComplete and both
        /// SetFeaturesRequestedState overloads dereference it, so they must run after detection has
        /// begun.
        /// </summary>
        private FeatureMapping m_featureMapping;
        /// <summary>
        /// Keyed by the engine's package id, and each value holds its features keyed by feature id.
        /// Entries are added in OnDetectPackageBegin and removed in OnDetectPackageComplete when
        /// detection fails, so a failed package does not reach the plan handlers.
        /// </summary>
        private Dictionary<string, PackageInfo> m_detectedPackages = new Dictionary<string, PackageInfo>();
        /// <summary>
        /// Stays null unless OnDetectRelatedBundle runs; OnPlanRelatedBundle reports an error when
        /// it is still null.
        /// </summary>
        private RelatedBundleInfo m_relatedBundle;

        public InstallModel(Engine engine, LaunchAction action)
            : base(engine, action)
        {
            m_logger = new Logger(engine, "InstallModel");
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so any caller that edits an entry
        /// changes what the plan handlers will hand to the engine.
        /// </summary>
        public Dictionary<string, PackageInfo> Packages
        {
            get { return m_detectedPackages; }
        }

        /// <summary>
        /// Null before OnDetectBegin has run.
        /// </summary>
        public FeatureMapping FeatureMapping
        {
            get { return m_featureMapping; }
        }

        /// <summary>
        /// Null when no related bundle was reported.
        /// </summary>
        public RelatedBundleInfo RelatedBundle
        {
            get { return m_relatedBundle; }
        }

        public override void OnDetectBegin(DetectBeginEventArgs args)
        {
            // The MethodLogger scope is disposed when control leaves the using block, including
            // when the handler throws; nearly every handler below uses the same wrapper.
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectBegin(args);

                m_logger.Log("Reading feature mapping...");
                // Deserializes the mapping from the embedded VimbaFeatures resource string; a
                // malformed document makes Deserialize throw InvalidOperationException, which
                // propagates out of this handler.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(FeatureMapping));
                using (StringReader reader = new StringReader(Properties.Resources.VimbaFeatures))
                {
                    m_featureMapping = (FeatureMapping)xmlSerializer.Deserialize(reader);
                }
                // m_featureMapping is already assigned when these checks run, so a mapping that
                // lacks one of the three sections stays stored while a plain Exception propagates
                // out of the handler.
                if (m_featureMapping.Packages == null)
                {
                    throw new Exception("No packages found in feature mapping.");
                }

                if (m_featureMapping.Features == null)
                {
                    throw new Exception("No features found in feature mapping.");
                }
                if (m_featureMapping.Levels == null)
                {
                    throw new Exception("No levels found in feature mapping.");
                }

                m_logger.Log("Default feature mapping:");
                m_featureMapping.Trace(m_logger, "  ");
            }
        }

        public override void OnDetectComplete(DetectCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectComplete(args);

                // determine what features are selectable in the UI
                foreach (PackageInfo package in Packages.Values)
                {
                    // UISelectable is reset to false first, so only a match below can set it. A
                    // feature becomes selectable only when the mapping lists a feature of the same
                    // name that is not hidden, and features the mapping does not list stay
                    // unselectable. For example, a feature with a hidden mapping entry ends false,
                    // and one with a visible entry ends true.
                    foreach (FeatureInfo feature in package.Features.Values)
                    {
                        feature.UISelectable = false;
                        foreach (FeatureMapping.Feature f in FeatureMapping.Features)
                        {
                            // The == comparison is ordinal and case-sensitive, and break stops the
                            // scan at the first visible match.
                            if (f.Name == feature.FeatureId && !f.IsHidden)
                            {
                                feature.UISelectable = true;
                                break;
                            }
                        }
                    }
                }

                m_logger.Log("Detected packages:");
                // Writes each package and feature as detected -> requested, which gives the state
                // of the model at the end of detection.
                TracePackages();
            }
        }

        public override void OnDetectMsiFeature(DetectMsiFeatureEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectMsiFeature(args);
                // Expects OnDetectPackageBegin to have created the package entry first. A feature
                // for an unknown package, or a second report of the same feature id, is only
                // logged and dropped, and the first FeatureInfo is kept.
                if (!m_detectedPackages.ContainsKey(args.PackageId))
                {
                    m_logger.Log(String.Format("ERROR: package '{0}' for feature '{1}' not detected!", args.PackageId, args.FeatureId));
                }
                else if (m_detectedPackages[args.PackageId].Features.ContainsKey(args.FeatureId))
                {
                    m_logger.Log(String.Format("ERROR: double feature '{1}' for package '{0}' detected!", args.PackageId, args.FeatureId));
                }
                else
                {
                    // Creates the feature entry from the engine's package id, feature id and
                    // detected feature state.
                    m_detectedPackages[args.PackageId].Features[args.FeatureId] = new FeatureInfo(args.PackageId, args.FeatureId, args.State);
                }
            }
        }

        public override void OnDetectPackageBegin(DetectPackageBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectPackageBegin(args);
                // A duplicate package id keeps the existing PackageInfo and the features already
                // attached to it, instead of replacing it with an empty one.
                if (m_detectedPackages.ContainsKey(args.PackageId))
                {
                    m_logger.Log(String.Format("ERROR: double package '{0}' detected!", args.PackageId));
                }
                else
                {
                    m_detectedPackages[args.PackageId] = new PackageInfo(args.PackageId);
                }
            }
        }

        public override void OnDetectPackageComplete(DetectPackageCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectPackageComplete(args);

                // Discard package if it could not be detected
                if (args.Status < 0)
                {
                    // A negative status is an HRESULT failure. Removing the entry means the later
                    // plan callbacks for this id only log a warning and leave the engine's
                    // proposed state untouched.
                    if (m_detectedPackages.ContainsKey(args.PackageId))
                    {
                        m_logger.Log(String.Format("ERROR: while detecting package '{0}' -> remove package from list!", args.PackageId));
                        m_detectedPackages.Remove(args.PackageId);
                    }
                }
                else
                {
                    // Relies on the entry created in OnDetectPackageBegin; the dictionary indexer
                    // throws KeyNotFoundException if that entry is missing.
                    m_detectedPackages[args.PackageId].DetectedState = args.State;
                }
            }
        }

        /// <summary>
        /// Like the other pass-through handlers below, this only records the call through
        /// MethodLogger and leaves the event arguments as the base class set them.
        /// </summary>
        public override void OnDetectPriorBundle(DetectPriorBundleEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectPriorBundle(args);
            }
        }

        public override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectRelatedBundle(args);
                m_logger.Log("Related bundle detected:");
                m_logger.Log(String.Format("    ProductCode: {0}", args.ProductCode));
                m_logger.Log(String.Format("    Version    : {0}", args.Version));
                m_logger.Log(String.Format("    Operation  : {0}", args.Operation));

                // new Guid throws FormatException when ProductCode is not a GUID string, and the
                // handler is then left before m_relatedBundle changes.
                Guid productCode = new Guid(args.ProductCode);
                // Each call replaces the previous value, so when several related bundles are
                // reported only the last one is kept.
                m_relatedBundle = new RelatedBundleInfo(productCode, args.Version);
                // Only a major upgrade requests removal of the related bundle. Any other operation
                // value, including a downgrade, requests no action.
                m_relatedBundle.RequestedState = (args.Operation == RelatedOperation.MajorUpgrade) ? RequestState.Absent : RequestState.None;
            }
        }

        public override void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectRelatedMsiPackage(args);
            }
        }

        public override void OnDetectTargetMsiPackage(DetectTargetMsiPackageEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectTargetMsiPackage(args);
            }
        }

        public override void OnPlanBegin(PlanBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanBegin(args);
            }
        }

        public override void OnPlanComplete(PlanCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanComplete(args);
                m_logger.Log("Planned packages:");
                // Repeats the dump made after detection; it now shows the requested states held in
                // the model once planning has finished, so the two logs can be compared.
                TracePackages();
            }
        }

        public override void OnPlanMsiFeature(PlanMsiFeatureEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanMsiFeature(args);
                // Replaces the engine's planned feature state with the model's RequestedState.
                // When the package or feature is unknown, args.State keeps the value proposed by
                // the engine and the base class, and only a warning is logged.
                if (m_detectedPackages.ContainsKey(args.PackageId))
                {
                    PackageInfo package = m_detectedPackages[args.PackageId];
                    if (package.Features.ContainsKey(args.FeatureId))
                    {
                        args.State = package.Features[args.FeatureId].RequestedState;
                    }
                    else
                    {
                        m_logger.Log(String.Format("Warning: feature '{0}' not found in package '{1}'!", args.FeatureId, args.PackageId));
                    }
                }
                else
                {
                    m_logger.Log(String.Format("Warning: package '{0}' not found in detected packages!", args.PackageId));
                }
            }
        }

        public override void OnPlanPackageBegin(PlanPackageBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanPackageBegin(args);
                // Follows the same pattern at package level: a package that was never detected, or
                // was dropped after a failed detection, keeps the engine's default request.
                if (m_detectedPackages.ContainsKey(args.PackageId))
                {
                    args.State = m_detectedPackages[args.PackageId].RequestedState;
                }
                else
                {
                    m_logger.Log(String.Format("Warning: package '{0}' not found in detected packages!", args.PackageId));
                }
            }
        }

        public override void OnPlanPackageComplete(PlanPackageCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanPackageComplete(args);
            }
        }

        public override void OnPlanRelatedBundle(PlanRelatedBundleEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanRelatedBundle(args);

                // When a related bundle was recorded, the engine gets the state chosen in
                // OnDetectRelatedBundle (Absent for a major upgrade, None otherwise). When none
                // was recorded, Result.Error is returned instead of a state.
                if (m_relatedBundle != null)
                {
                    args.State = m_relatedBundle.RequestedState;
                }
                else
                {
                    m_logger.Log(String.Format("Error: asked to plan related bundle {0}, but no related bundle detected!", args.BundleId));
                    args.Result = Result.Error;
                }
            }
        }

        public override void OnPlanTargetMsiPackage(PlanTargetMsiPackageEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanTargetMsiPackage(args);
            }
        }

        public override void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCacheAcquireBegin(args);
            }
        }

        public override void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCacheAcquireComplete(args);
            }
        }

        /// <summary>
        /// Unlike most handlers, this one and OnExecuteProgress have no MethodLogger scope, so
        /// these progress callbacks write no log lines.
        /// </summary>
        public override void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
        {
            base.OnCacheAcquireProgress(args);
        }

        public override void OnCacheBegin(CacheBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCacheBegin(args);
            }
        }

        public override void OnCacheComplete(CacheCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCacheComplete(args);
            }
        }

        public override void OnCachePackageBegin(CachePackageBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCachePackageBegin(args);
            }
        }

        public override void OnCachePackageComplete(CachePackageCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCachePackageComplete(args);
            }
        }

        public override void OnCacheVerifyBegin(CacheVerifyBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCacheVerifyBegin(args);
            }
        }

        public override void OnCacheVerifyComplete(CacheVerifyCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnCacheVerifyComplete(args);
            }
        }

        public override void OnExecuteBegin(ExecuteBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnExecuteBegin(args);
            }
        }

        public override void OnExecuteComplete(ExecuteCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnExecuteComplete(args);
            }
        }

        public override void OnExecuteFilesInUse(ExecuteFilesInUseEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnExecuteFilesInUse(args);
            }
        }

        public override void OnExecutePackageBegin(ExecutePackageBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnExecutePackageBegin(args);
            }
        }

        public override void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnExecutePackageComplete(args);
            }
        }

        public override void OnExecuteProgress(ExecuteProgressEventArgs args)
        {
            base.OnExecuteProgress(args);
        }

        public override void OnApplyBegin(ApplyBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnApplyBegin(args);
            }
        }

        public override void OnApplyComplete(ApplyCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnApplyComplete(args);
                // Reads the engine's WixBundleElevated numeric variable for the log only; its
                // value plays no part in the branch below.
                m_logger.Log(String.Format("After elevation: WixBundleElevated = {0}", Engine.NumericVariables["WixBundleElevated"]));

                // A negative apply status, which is an HRESULT failure, is passed to Abort; zero
                // or positive ends the run through End.
                if (args.Status < 0)
                {
                    Abort(args.Status);
                }
                else
                {
                    End();
                }
            }
        }

        public override void OnRegisterBegin(RegisterBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnRegisterBegin(args);
            }
        }

        public override void OnRegisterComplete(RegisterCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnRegisterComplete(args);
            }
        }

        public override void OnUnregisterBegin(UnregisterBeginEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnUnregisterBegin(args);
            }
        }

        public override void OnUnregisterComplete(UnregisterCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnUnregisterComplete(args);
            }
        }

        public override void OnElevate(ElevateEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnElevate(args);
            }
        }

        /// <summary>
        /// The type is fully qualified because System.IO, imported above, also defines an
        /// ErrorEventArgs.
        /// </summary>
        public override void OnError(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnError(args);
            }
        }

        public override void OnProgress(ProgressEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnProgress(args);
            }
        }

        public override void OnResolveSource(ResolveSourceEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                // args.Result is set after base.OnResolveSource returns, so whatever the base
                // class chose, the engine is told to download the missing payload.
                base.OnResolveSource(args);

                // Continue downloading
                args.Result = Result.Download;
            }
        }

        public override void OnRestartRequired(RestartRequiredEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnRestartRequired(args);
            }
        }

        public override void OnSystemShutdown(SystemShutdownEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnSystemShutdown(args);
                // Setting Result.Cancel after the base call overrides the base class's answer for
                // every shutdown request, and the log line above records each refusal.
                m_logger.Log("Disallowed system request to shut down the bootstrapper application.");

                // Disallow this request for now.
                args.Result = Result.Cancel;
            }
        }

        /// <summary>
        /// Derives requested states for Uninstall, Modify or Repair from the detected states alone,
        /// so the mapping's install levels are not consulted. Each package is set first and then
        /// its features. Any other action throws ArgumentException on the first package before it
        /// is changed; with no detected packages, nothing is thrown.
        /// </summary>
        public void SetFeaturesRequestedState(LaunchAction action)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, action))
            {
                foreach (PackageInfo package in Packages.Values)
                {
                    // Set requested states of packages
                    FeatureMapping.Package packageMapping = m_featureMapping.GetPackage(GetPackageNameWithoutPlatform(package.PackageId));
                    // When the mapping lookup yields null, the Uninstall branch treats the package
                    // like a prerequisite; Modify and Repair do not use the mapping at all.
                    switch (action)
                    {
                        case LaunchAction.Uninstall:
                            // Prerequisites and unmapped packages are left as detected: Present
                            // stays Present and anything else becomes Absent. Every other package
                            // is removed. For example, a prerequisite detected Present is
                            // requested Present, while a mapped non-prerequisite detected Present
                            // is requested Absent.
                            if ((packageMapping == null) || packageMapping.IsPrerequisite)
                            {
                                package.RequestedState = (package.DetectedState == PackageState.Present) ? RequestState.Present : RequestState.Absent;
                            }
                            else
                            {
                                package.RequestedState = RequestState.Absent;
                            }
                            break;
                        // Modify keeps each package as detected; a package detected in any state
                        // other than Present, such as Absent or Obsolete, is requested Absent.
                        case LaunchAction.Modify:
                            package.RequestedState = (package.DetectedState == PackageState.Present) ? RequestState.Present : RequestState.Absent;
                            break;
                        // Repair requests Repair only for packages detected Present, and every
                        // other package becomes Absent.
                        case LaunchAction.Repair:
                            package.RequestedState = (package.DetectedState == PackageState.Present) ? RequestState.Repair : RequestState.Absent;
                            break;
                        default:
                            throw new ArgumentException(String.Format("Invalid value {0}!", action), "action");
                    }

                    // Set requested states of features
                    foreach (FeatureInfo feature in package.Features.Values)
                    {
                        // Uninstall removes every feature, even in prerequisite packages that stay
                        // Present. Modify and Repair copy the detected FeatureState, so a feature
                        // detected Local stays Local.
                        switch (action)
                        {
                            case LaunchAction.Uninstall:
                                feature.RequestedState = FeatureState.Absent;
                                break;
                            case LaunchAction.Modify:
                                feature.RequestedState = feature.DetectedState;
                                break;
                            case LaunchAction.Repair:
                                feature.RequestedState = feature.DetectedState;
                                break;
                            default:
                                throw new ArgumentException(String.Format("Invalid value {0}!", action), "action");
                        }
                    }
                }
            }
        }
        
         /// <summary>
         /// Sets feature and package requests for an install level in four passes over the same
         /// objects: a scan for unset requests, per-feature defaults, propagation of required
         /// features, and package states derived from the features. It throws when a detected
         /// package has no mapping entry, and by then the feature states have already been changed.
         /// </summary>
         public void SetFeaturesRequestedState(InstallLevel installLevel)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, installLevel))
            {
                // Is64BitProcessorArchtecture only chooses the text "64" or "32" for this log
                // line; the filtering below goes through IsPackageForCurrentProcessorArchitecture.
                m_logger.Log(String.Format("Set features for install level {0} on a {1} bit machine.", installLevel, Is64BitProcessorArchtecture ? "64" : "32"));

                /* Scan all feature infos to check if there exists already a manual configured feature*/
                bool noFeatureManuallyConfigured = true;
                // The scan stops at the first feature of a current-architecture package whose
                // RequestedState is still Unknown. The inner break leaves the feature loop and the
                // check below leaves the package loop. Packages for the other architecture are
                // ignored by this scan.
                foreach (PackageInfo package in Packages.Values)
                {
                    foreach (FeatureInfo feature in package.Features.Values)
                    {
                        if (IsPackageForCurrentProcessorArchitecture(package.PackageId))
                        {
                            if (feature.RequestedState == FeatureState.Unknown)
                            {
                                noFeatureManuallyConfigured = false;
                                break;
                            }
                        }
                    }
                    if (noFeatureManuallyConfigured == false)
                    {
                        break;
                    }
                }

                // Set features
                foreach (PackageInfo package in Packages.Values)
                {
                    foreach (FeatureInfo feature in package.Features.Values)
                    {
                        if (IsPackageForCurrentProcessorArchitecture(package.PackageId))
                        {
                            // Any level other than Custom takes the mapping's default for the
                            // level's enum name and the feature id, which overwrites any earlier
                            // request, including one made through SetFeatureRequestedState.
                            if (installLevel != InstallLevel.Custom)
                            {
                                // Set requested state default value for given level
                                feature.RequestedState = m_featureMapping.GetDefaultFeatureState(installLevel.ToString(), feature.FeatureId);
                            }
                            else
                            {
                                // Custom install level and no custom configured feature, we must set now the default requested state
                                if (noFeatureManuallyConfigured == false)
                                {
                                    // For Custom, all current-architecture features are forced to
                                    // Local only when the scan found at least one Unknown request;
                                    // if every request was already set, they all keep their
                                    // states. For example, with one feature Unknown and another
                                    // Absent, both become Local.
                                    feature.RequestedState = FeatureState.Local;
                                }
                            }
                        }
                        else
                        {
                            // For packages that are not for the current architecture, we do not have a default value. Simply do not install that thing.
                            feature.RequestedState = FeatureState.Absent;
                        }
                    }
                }

                // Set requested states of required featured (recursively)
                // The passes repeat until no requirement changes, so a chain A needs B needs C is
                // followed whatever the order of the features in the mapping.
                bool requirementsChanged;
                // The loop ends because every change sets a feature to Local and nothing here
                // clears it again. Each changing pass turns at least one feature Local, so there
                // are at most as many passes as features, plus one final pass with no change.
                do
                {
                    requirementsChanged = false;
                    foreach (FeatureMapping.Feature feature in m_featureMapping.Features)
                    {
                        // Requirements are resolved inside the package of the requiring feature.
                        // The same feature name in two packages is handled separately, and a
                        // required feature that exists only in another package gives the warning
                        // below.
                        foreach (FeatureInfo featureInfo in GetFeatureInfos(feature.Name))
                        {
                            if (featureInfo.RequestedState == FeatureState.Local)
                            {
                                if (feature.RequiredFeatures != null)
                                {
                                    foreach (string requiredFeatureName in feature.RequiredFeatures)
                                    {
                                        FeatureInfo requiredFeature = GetFeatureInfo(featureInfo.PackageId, requiredFeatureName);
                                        if (requiredFeature != null)
                                        {
                                            // The flag is raised only on a real change, while the
                                            // log line below is written on every pass for every
                                            // requirement found. For example, if A is Local and
                                            // requires B, which is Absent, pass one sets B Local
                                            // and flags a change, and pass two changes nothing and
                                            // ends the loop.
                                            requirementsChanged |= (requiredFeature.RequestedState != FeatureState.Local);
                                            requiredFeature.RequestedState = FeatureState.Local;
                                            m_logger.Log(String.Format("Set requested state of feature '{0}' in package '{1}' to {2}, because it is required by feature '{3}'.", requiredFeature.FeatureId, requiredFeature.PackageId, requiredFeature.RequestedState, featureInfo.FeatureId));
                                        }
                                        else
                                        {
                                            m_logger.Log(String.Format("Warning: feature '{0}' required by feature '{1}' not found in package '{2}'!", requiredFeatureName, featureInfo.FeatureId, featureInfo.PackageId));
                                        }
                                    }
                                }
                            }
                        }
                    }
                } while (requirementsChanged);

                // Set requested states of packages
                foreach (PackageInfo package in Packages.Values)
                {
                    String packageNameNoPlatform = GetPackageNameWithoutPlatform(package.PackageId);
                    FeatureMapping.Package packageMapping = this.FeatureMapping.GetPackage(packageNameNoPlatform);
                    // Unlike the LaunchAction overload, which treats an unmapped package like a
                    // prerequisite, this pass throws, so the mapping must list every detected
                    // package under the name without platform.
                    if (packageMapping == null)
                    {
                        throw new Exception(String.Format("Package '{0}' not found in feature mapping!", packageNameNoPlatform));
                    }

                    // Architecture is checked before the prerequisite flag, so a prerequisite
                    // meant for the other architecture is still requested Absent.
                    if (!IsPackageForCurrentProcessorArchitecture(package.PackageId))
                    {
                        // Do not install package that is not for the current architecture
                        package.RequestedState = RequestState.Absent;
                        m_logger.Log(String.Format("Set requested state of package '{0}' to {1}, because it is not for the current processor architecture.", package.PackageId, package.RequestedState));
                    }
                    else if (packageMapping.IsPrerequisite)
                    {
                        package.RequestedState = RequestState.Present;
                        m_logger.Log(String.Format("Set requested state of package '{0}' to {1}, because it is a prerequisite.", package.PackageId, package.RequestedState));
                    }
                    else
                    {
                        // Check if at least one of the features of this package is marked as 'local'
                        bool localFeatures = false;
                        // Only UI-selectable features count. A package whose only Local features
                        // are hidden or unmapped, for instance ones made Local purely as
                        // requirements, is requested Absent. For example, a selectable feature at
                        // Absent plus a hidden one at Local gives Absent, while a selectable
                        // feature at Local gives Present.
                        foreach (FeatureInfo feature in package.Features.Values)
                        {
                            if (feature.UISelectable && (feature.RequestedState == FeatureState.Local))
                            {
                                localFeatures = true;
                                break;
                            }
                        }
                        if (localFeatures)
                        {
                            package.RequestedState = RequestState.Present;
                            m_logger.Log(String.Format("Set requested state of package '{0}' to {1}, because at least one of its feature is to be installed.", package.PackageId, package.RequestedState));
                        }
                        else
                        {
                            // No feature must be installed
                            package.RequestedState = RequestState.Absent;
                            m_logger.Log(String.Format("Set requested state of package '{0}' to {1}, because none of its feature is to be installed.", package.PackageId, package.RequestedState));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unknown package id. The new
        /// state reaches the engine when OnPlanPackageBegin runs during planning.
        /// </summary>
        public void SetPackageRequestedState(string packageName, RequestState state)
        {
            PackageInfo package = Packages[packageName];
            package.RequestedState = state;
        }

        /// <summary>
        /// Both lookups throw KeyNotFoundException for an unknown package or feature id. A later
        /// non-custom SetFeaturesRequestedState(InstallLevel) overwrites this state, and the
        /// requirement pass can still force the feature to Local.
        /// </summary>
        public void SetFeatureRequestedState(string packageName, string featureName, FeatureState state)
        {
            PackageInfo package = Packages[packageName];
            FeatureInfo feature = package.Features[featureName];
            feature.RequestedState = state;
        }

        /// <summary>
        /// Returns null instead of throwing for an unknown id, and GetFeatureInfo depends on that.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName)
        {
            if (!Packages.ContainsKey(packageName))
            {
                return null;
            }
            return Packages[packageName];
        }

        /// <summary>
        /// Returns null when either the package or the feature is missing, so callers such as the
        /// requirement pass check for null rather than catch KeyNotFoundException.
        /// </summary>
        public FeatureInfo GetFeatureInfo(string packageName, string featureName)
        {
            if (!Packages.ContainsKey(packageName))
            {
                return null;
            }
            PackageInfo package = GetPackageInfo(packageName);
            if (package == null)
            {
                return null;
            }
            if (!package.Features.ContainsKey(featureName))
            {
                return null;
            }
            return package.Features[featureName];
        }

        /// <summary>
        /// Collects the feature of that name from each package that has one, in dictionary
        /// enumeration order. An empty array means no package has it. The requirement pass uses
        /// this to handle each package's copy on its own.
        /// </summary>
        public FeatureInfo[] GetFeatureInfos(string featureName)
        {
            List<FeatureInfo> features = new List<FeatureInfo>();
            foreach (PackageInfo package in Packages.Values)
            {
                if (package.Features.ContainsKey(featureName))
                {
                    features.Add(package.Features[featureName]);
                }
            }
            return features.ToArray();
        }

        /// <summary>
        /// Writes one line per package as detected -&gt; requested, followed by one
        /// further-indented line per feature with its UI-selectable flag.
        /// </summary>
        private void TracePackages()
        {
            foreach (string packageId in m_detectedPackages.Keys)
            {
                PackageInfo package = m_detectedPackages[packageId];
                m_logger.Log(String.Format("  Package '{0}': {1} -> {2}", package.PackageId, package.DetectedState, package.RequestedState));
                foreach (String featureName in package.Features.Keys)
                {
                    FeatureInfo feature = package.Features[featureName];
                    m_logger.Log(String.Format("    Feature '{0}': {1} -> {2} (UI selectable: {3})", feature.FeatureId, feature.DetectedState, feature.RequestedState, feature.UISelectable));
                }
            }
        }
    }
}
