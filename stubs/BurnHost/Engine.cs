// Stand-in for the WiX Burn engine (burn.exe), which is a native Windows program. It does Burn's
// part for a managed bootstrapper application and no more: variables, the log, and detect, plan
// and apply over the bundle of Bundle.cs, calling the application back as Burn does. Nothing is
// installed for real: "installing" records the packages and features in the bundle's state file,
// where another bundle's record stands for a related bundle that an install upgrades.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnHost
{
    public class Engine : MarshalByRefObject, IBootstrapperEngine
    {
        private const int E_FILENOTFOUND = unchecked((int)0x80070002);
        private const int E_INVALIDDATA = unchecked((int)0x8007000D);
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_INSTALLFAILURE = unchecked((int)0x80070643);

        private class PlannedPackage
        {
            public Package Package;
            public RequestState Requested;
            public ActionState Execute;
            public List<string> LocalFeatures = new List<string>();
        }

        private Bundle m_bundle;
        private string m_logFile;
        private object m_logLock = new object();
        private Dictionary<string, string> m_variables = new Dictionary<string, string>();
        private Dictionary<string, List<string>> m_installed = new Dictionary<string, List<string>>();
        private List<PlannedPackage> m_plan = new List<PlannedPackage>();
        /// <summary>The other bundles of the state file, which Burn finds as related bundles</summary>
        private List<BundleState> m_related = new List<BundleState>();
        private Dictionary<string, RequestState> m_relatedPlan = new Dictionary<string, RequestState>();
        private BlockingCollection<Action> m_work = new BlockingCollection<Action>();
        private ManualResetEvent m_quit = new ManualResetEvent(false);
        private int m_exitCode;

        public Engine(Bundle bundle, string logFile)
        {
            m_bundle = bundle;
            m_logFile = Path.GetFullPath(logFile ?? Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(bundle.FilePath) + ".log"));
            File.WriteAllText(m_logFile, "");

            m_variables["WixBundleOriginalSource"] = bundle.FilePath;
            m_variables["WixBundleLog"] = m_logFile;
            m_variables["WixBundleElevated"] = "0";
            if (Environment.Is64BitOperatingSystem)
            {
                m_variables["VersionNT64"] = Environment.OSVersion.Version.ToString();
            }
            foreach (KeyValuePair<string, string> variable in bundle.Variables)
            {
                m_variables[variable.Key] = variable.Value;
            }

            Thread worker = new Thread(delegate () { foreach (Action work in m_work.GetConsumingEnumerable()) work(); });
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>The bootstrapper application that the engine calls back</summary>
        public IBootstrapperApplication Application { get; set; }

        public string LogFile
        {
            get { return m_logFile; }
        }

        /// <summary>Blocks until the application calls Quit, and returns its exit code.</summary>
        public int WaitForQuit()
        {
            m_quit.WaitOne();
            return m_exitCode;
        }

        /// <summary>The application's proxy to the engine must live as long as the run.</summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region Variables

        private bool TryGetVariable(string name, out string value)
        {
            lock (m_variables)
            {
                return m_variables.TryGetValue(name, out value) && value != null;
            }
        }

        private void SetVariable(string name, string value)
        {
            lock (m_variables)
            {
                m_variables[name] = value;
            }
        }

        /// <summary>
        /// Copies the value into the caller's buffer; a buffer too small, or none, gets E_MOREDATA
        /// with the length needed, terminating null included.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            string value;
            if (!TryGetVariable(wzVariable, out value))
            {
                return E_NOTFOUND;
            }
            if (wzValue == IntPtr.Zero || pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return E_MOREDATA;
            }
            char[] chars = (value + "\0").ToCharArray();
            Marshal.Copy(chars, 0, wzValue, chars.Length);
            pcchValue = value.Length;
            return 0;
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            string value;
            pllValue = 0;
            if (!TryGetVariable(wzVariable, out value))
            {
                return E_NOTFOUND;
            }
            return long.TryParse(value, out pllValue) ? 0 : E_INVALIDDATA;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            SetVariable(wzVariable, (wzValue == IntPtr.Zero) ? null : Marshal.PtrToStringUni(wzValue));
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            SetVariable(wzVariable, llValue.ToString());
        }

        /// <summary>Replaces each [Name] by the variable's value, an unknown one by nothing.</summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            // Only a bracketed name made of word characters is replaced here. Burn's formatting
            // also handles forms such as [\[] escapes and [#...] file references, which pass
            // through this stub unchanged.
            string formatted = Regex.Replace(wzIn, @"\[(\w+)\]", delegate (Match match)
            {
                string value;
                return TryGetVariable(match.Groups[1].Value, out value) ? value : "";
            });
            if (wzOut == null || pcchOut <= formatted.Length)
            {
                pcchOut = formatted.Length + 1;
                return E_MOREDATA;
            }
            wzOut.Clear().Append(formatted);
            pcchOut = formatted.Length;
            return 0;
        }

        /// <summary>
        /// Version variables, escaping and condition evaluation throw NotSupportedException in this
        /// stub, while Burn implements all four.
        /// </summary>
        public int GetVariableVersion(string wzVariable, out long pqwValue) { throw new NotSupportedException(); }
        public void SetVariableVersion(string wzVariable, long qwValue) { throw new NotSupportedException(); }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { throw new NotSupportedException(); }
        public void EvaluateCondition(string wzCondition, out bool pf) { throw new NotSupportedException(); }

        #endregion

        public void Log(LogLevel level, string wzMessage)
        {
            // The level is ignored, so every message is written, whereas Burn drops messages below
            // the log level it runs at.
            lock (m_logLock)
            {
                File.AppendAllText(m_logFile, String.Format("[{0:HH:mm:ss.fff}] {1}\n", DateTime.Now, wzMessage));
            }
        }

        /// <summary>There is no splash screen here.</summary>
        public void CloseSplashScreen()
        {
        }

        public void GetPackageCount(out int pcPackages)
        {
            pcPackages = m_bundle.Packages.Count;
        }

        public void Quit(int dwExitCode)
        {
            Log(LogLevel.Standard, String.Format("BurnHost: quit with exit code {0}", dwExitCode));
            m_exitCode = dwExitCode;
            m_quit.Set();
        }

        public void Detect(IntPtr hwndParent)
        {
            m_work.Add(DoDetect);
        }

        public void Plan(LaunchAction action)
        {
            m_work.Add(delegate () { DoPlan(action); });
        }

        public void Apply(IntPtr hwndParent)
        {
            m_work.Add(DoApply);
        }

        /// <summary>
        /// Elevation, approved executables, embedded messages, download and local sources and
        /// updates all throw NotSupportedException here, while Burn implements them.
        /// </summary>
        public int Elevate(IntPtr hwndParent) { throw new NotSupportedException(); }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { throw new NotSupportedException(); }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { throw new NotSupportedException(); }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { throw new NotSupportedException(); }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { throw new NotSupportedException(); }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { throw new NotSupportedException(); }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { throw new NotSupportedException(); }

        #region Detect, plan and apply, on the engine's thread

        private void DoDetect()
        {
            int status = 0;
            List<BundleState> bundles;
            try
            {
                bundles = m_bundle.ReadState();
            }
            catch (Exception ex) when (ex is IOException || ex is XmlException)
            {
                Log(LogLevel.Error, String.Format("BurnHost: cannot read the state file '{0}': {1}", m_bundle.StateFile, ex.Message));
                bundles = new List<BundleState>();
                status = E_INVALIDDATA;
            }
            BundleState own = bundles.Find(delegate (BundleState bundle) { return bundle.Id == m_bundle.Id; });
            m_installed = (own != null) ? own.Packages : new Dictionary<string, List<string>>();
            m_related = bundles.FindAll(delegate (BundleState bundle) { return bundle != own; });

            Application.OnDetectBegin(m_installed.Count > 0, m_bundle.Packages.Count);
            if (status == 0)
            {
                foreach (BundleState related in m_related)
                {
                    // Every other bundle in the state file is reported as a per-machine upgrade
                    // relation. Burn finds related bundles by their upgrade and detect codes
                    // instead.
                    Application.OnDetectRelatedBundle(related.Id, RelationType.Upgrade, "", true, PackedVersion(related.Version), Operation(related));
                }
                foreach (Package package in m_bundle.Packages)
                {
                    List<string> installedFeatures;
                    bool present = m_installed.TryGetValue(package.Id, out installedFeatures);
                    Application.OnDetectPackageBegin(package.Id);
                    foreach (string feature in package.Features)
                    {
                        Application.OnDetectMsiFeature(package.Id, feature, (present && installedFeatures.Contains(feature)) ? FeatureState.Local : FeatureState.Absent);
                    }
                    Application.OnDetectPackageComplete(package.Id, 0, present ? PackageState.Present : PackageState.Absent);
                }
            }
            Application.OnDetectComplete(status);
        }

        private void DoPlan(LaunchAction action)
        {
            m_plan.Clear();
            m_relatedPlan.Clear();
            Application.OnPlanBegin(m_bundle.Packages.Count);
            // Only an install plans the related bundles, which it upgrades.
            if (action == LaunchAction.Install)
            {
                foreach (BundleState related in m_related)
                {
                    RequestState requested = (Operation(related) == RelatedOperation.MajorUpgrade) ? RequestState.Absent : RequestState.None;
                    if (Application.OnPlanRelatedBundle(related.Id, ref requested) == Result.Error)
                    {
                        Log(LogLevel.Error, String.Format("BurnHost: the application failed the plan of related bundle {0}", related.Id));
                        Application.OnPlanComplete(E_INSTALLFAILURE);
                        return;
                    }
                    m_relatedPlan[related.Id] = requested;
                }
            }
            foreach (Package package in m_bundle.Packages)
            {
                List<string> installedFeatures;
                bool present = m_installed.TryGetValue(package.Id, out installedFeatures);

                PlannedPackage planned = new PlannedPackage();
                planned.Package = package;
                planned.Requested = DefaultRequestState(action, present);
                // The results of the plan callbacks are ignored here, except for
                // OnPlanRelatedBundle, so a Cancel does not stop the plan as it does in Burn.
                Application.OnPlanPackageBegin(package.Id, ref planned.Requested);

                foreach (string feature in package.Features)
                {
                    FeatureState state = (action == LaunchAction.Install) ? FeatureState.Local
                        : (action == LaunchAction.Uninstall) ? FeatureState.Absent
                        : (present && installedFeatures.Contains(feature)) ? FeatureState.Local : FeatureState.Absent;
                    Application.OnPlanMsiFeature(package.Id, feature, ref state);
                    if (state == FeatureState.Local)
                    {
                        planned.LocalFeatures.Add(feature);
                    }
                }

                planned.Execute = ExecuteAction(planned, present ? installedFeatures : null);
                m_plan.Add(planned);
                Application.OnPlanPackageComplete(package.Id, 0, present ? PackageState.Present : PackageState.Absent, planned.Requested, planned.Execute, ActionState.None);
            }
            Application.OnPlanComplete(0);
        }

        /// <summary>Burn's version number: 16 bits for each of major, minor, build and revision.</summary>
        private static long PackedVersion(Version version)
        {
            return ((long)version.Major << 48) | ((long)version.Minor << 32) | ((long)Math.Max(version.Build, 0) << 16) | (long)Math.Max(version.Revision, 0);
        }

        /// <summary>An older related bundle is upgraded, a newer one is a downgrade.</summary>
        private RelatedOperation Operation(BundleState related)
        {
            int order = PackedVersion(related.Version).CompareTo(PackedVersion(m_bundle.Version));
            return (order < 0) ? RelatedOperation.MajorUpgrade : (order > 0) ? RelatedOperation.Downgrade : RelatedOperation.None;
        }

        private static RequestState DefaultRequestState(LaunchAction action, bool present)
        {
            switch (action)
            {
                case LaunchAction.Install:
                    return RequestState.Present;
                case LaunchAction.Uninstall:
                    return RequestState.Absent;
                case LaunchAction.Modify:
                    return present ? RequestState.Present : RequestState.None;
                case LaunchAction.Repair:
                    return present ? RequestState.Repair : RequestState.None;
                default:
                    return RequestState.None;
            }
        }

        /// <summary>What executing the package does; installedFeatures is null when it is absent.</summary>
        private static ActionState ExecuteAction(PlannedPackage planned, List<string> installedFeatures)
        {
            switch (planned.Requested)
            {
                case RequestState.Present:
                    if (installedFeatures == null)
                    {
                        return ActionState.Install;
                    }
                    bool same = installedFeatures.Count == planned.LocalFeatures.Count && planned.LocalFeatures.TrueForAll(installedFeatures.Contains);
                    return same ? ActionState.None : ActionState.Modify;
                case RequestState.Repair:
                    return (installedFeatures == null) ? ActionState.Install : ActionState.Repair;
                case RequestState.Absent:
                    return (installedFeatures == null) ? ActionState.None : ActionState.Uninstall;
                default:
                    return ActionState.None;
            }
        }

        private void DoApply()
        {
            Application.OnApplyBegin();
            // No process is elevated here. The callback and WixBundleElevated take the place of
            // the elevated companion process that Burn starts after a UAC prompt.
            Application.OnElevate();
            SetVariable("WixBundleElevated", "1");
            Application.OnRegisterBegin();
            Application.OnRegisterComplete(0);

            int status = Cache();
            if (status == 0)
            {
                Execute();
                foreach (BundleState related in m_related.ToArray())
                {
                    RequestState requested;
                    bool remove = m_relatedPlan.TryGetValue(related.Id, out requested) && requested == RequestState.Absent;
                    Log(LogLevel.Standard, String.Format("BurnHost: {0} related bundle {1} ({2})", remove ? "removing" : "keeping", related.Id, related.Version));
                    if (remove)
                    {
                        // The related bundle is only dropped from the state file record, while
                        // Burn runs that bundle's own uninstall.
                        m_related.Remove(related);
                    }
                }
                BundleState own = new BundleState(m_bundle.Id, m_bundle.Version);
                own.Packages = m_installed;
                m_bundle.WriteState(new List<BundleState>(m_related) { own });
                if (m_installed.Count == 0)
                {
                    Application.OnUnregisterBegin();
                    Application.OnUnregisterComplete(0);
                }
            }
            Application.OnApplyComplete(status, ApplyRestart.None);
        }

        /// <summary>
        /// Acquires the payload of each package to be installed or repaired; a missing payload
        /// fails with 0x80070002, since there is no download source.
        /// </summary>
        private int Cache()
        {
            int status = 0;
            Application.OnCacheBegin();
            foreach (PlannedPackage planned in m_plan)
            {
                if (planned.Requested != RequestState.Present && planned.Requested != RequestState.Repair)
                {
                    continue;
                }
                string id = planned.Package.Id;
                string source = Path.Combine(Path.GetDirectoryName(m_bundle.FilePath), planned.Package.SourceFile);
                string payloadId = Path.GetFileName(source);
                bool exists = File.Exists(source);
                long size = exists ? new FileInfo(source).Length : 0;

                Application.OnCachePackageBegin(id, 1, size);
                Application.OnCacheAcquireBegin(id, payloadId, CacheOperation.Copy, source);
                if (exists)
                {
                    Application.OnCacheAcquireProgress(id, payloadId, size, size, 100);
                }
                else
                {
                    // The application's answer to OnResolveSource is ignored and the package
                    // fails. Burn can instead retry, or download from a URL the application
                    // supplies.
                    Application.OnResolveSource(id, payloadId, source, null);
                    status = E_FILENOTFOUND;
                    string message = String.Format("Failed to resolve source for file: {0}", source);
                    Log(LogLevel.Error, "BurnHost: " + message);
                    Application.OnError(ErrorType.Apply, id, 2, message, 0, 0, new string[0], 0);
                }
                Application.OnCacheAcquireComplete(id, payloadId, status, 0);
                if (status == 0)
                {
                    // No hash or signature is checked between these callbacks, unlike Burn, which
                    // verifies each payload before caching it.
                    Application.OnCacheVerifyBegin(id, payloadId);
                    Application.OnCacheVerifyComplete(id, payloadId, 0, 0);
                }
                Application.OnCachePackageComplete(id, status, 0);
                if (status != 0)
                {
                    break;
                }
            }
            Application.OnCacheComplete(status);
            return status;
        }

        private void Execute()
        {
            List<PlannedPackage> executing = m_plan.FindAll(delegate (PlannedPackage planned) { return planned.Execute != ActionState.None; });
            Application.OnExecuteBegin(executing.Count);
            for (int i = 0; i < executing.Count; i++)
            {
                PlannedPackage planned = executing[i];
                string id = planned.Package.Id;
                Application.OnExecutePackageBegin(id, true);

                List<string> values = new List<string>();
                foreach (string name in m_bundle.Variables.Keys)
                {
                    string value;
                    TryGetVariable(name, out value);
                    values.Add(String.Format("{0}={1}", name, value));
                }
                Log(LogLevel.Standard, String.Format("BurnHost: executing package {0} ({1}), features [{2}], {3}", id, planned.Execute, String.Join(", ", planned.LocalFeatures), String.Join(", ", values)));

                if (planned.Execute == ActionState.Uninstall)
                {
                    m_installed.Remove(id);
                }
                else
                {
                    // Nothing runs Windows Installer here; the features are only recorded. Each
                    // package's progress also jumps straight to 100 in one step.
                    m_installed[id] = planned.LocalFeatures;
                }

                int overall = (i + 1) * 100 / executing.Count;
                Application.OnExecuteProgress(id, 100, overall);
                Application.OnProgress(100, overall);
                Application.OnExecutePackageComplete(id, 0, ApplyRestart.None, 0);
            }
            Application.OnExecuteComplete(0);
        }

        #endregion
    }
}
