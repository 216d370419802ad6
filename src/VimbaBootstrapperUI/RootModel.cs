using System;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Threading;

namespace VimbaBootstrapperUI
{
  /// <summary>Provides the model part of the MVC pattern</summary>
  public abstract class RootModel
  {
    #region Fields


    /// <summary>Event used to signalize that the action has been aborted or completed and thus the model is free to exit</summary>
    protected ManualResetEvent m_waitEvent = new ManualResetEvent(false);

    Logger m_logger;

    int m_result;


    #endregion//Fields
    #region Constructor

    /// <summary>Create a new RootModel</summary>
    /// <param name="engine">The engine just provided to BootstrapperApplication.Run(), or the Engine provided with ApplyCompleteEventArgs</param>
    /// <param name="action">The Action provided by the BootstrapperApplication.Run()</param>
    protected RootModel(Engine engine, LaunchAction action)
    {      
      Engine = engine;
      Action = action;
      DetectStatus = 0;
      PlanStatus = 0;
      ApplyStatus = 0;
      ApplyRestart = ApplyRestart.None;

      m_logger = new Logger(engine, "RootModel");
    }


    #endregion//Constructor

    #region Properties

    public LaunchAction Action { get; set; }

    /// <summary>Final result reported by the detect phase, 0 means success and a negative value is an error code</summary>
    public int DetectStatus { get; private set; }

    /// <summary>Final result reported by the plan phase, 0 means success and a negative value is an error code</summary>
    public int PlanStatus { get; private set; }

    /// <summary>Final result reported by the apply phase, 0 means success and a negative value is an error code</summary>
    public int ApplyStatus { get; private set; }

    /// <summary>How the machine must be restarted after the apply phase</summary>
    public ApplyRestart ApplyRestart { get; private set; }

    /// <summary>The engine that has been provided by the BootstrapperApplication</summary>
    protected Engine Engine { get; private set; }

    /// <summary>Returns whether if the application is installed on a 64-bit structure.</summary>
    public bool Is64BitProcessorArchtecture
    {
      get
      {
        // Only the presence of VersionNT64 is checked, not its value; Burn defines it only on
        // 64-bit Windows.
        return Engine.StringVariables.Contains("VersionNT64");
      }
    }

    #endregion//Properties

    #region Methods and Functions

    /// <summary>Aborts the current process and returns a value in the exit event</summary>
    /// <param name="result">A value to return to the bootstrapper application host in the OnShutdown() method</param>
    public void Abort(int result)
    {
      // The result is stored before the event is set, so Wait() returns this value once released.
      m_result = result;
      m_waitEvent.Set();
    }//Abort; ends the application

    public void End()
    {
      // End always reports 0 to the waiting caller.
      m_result = 0;
      m_waitEvent.Set();
    }//End; ends the application

    /// <summary>
    /// Blocks until Abort() or End() is called. The event is never reset, so later calls return at
    /// once with the last stored result.
    /// </summary>
    public int Wait()
    {
      m_waitEvent.WaitOne();
      return m_result;
    }//Wait

    #region Model Event Handling methods

    #region Detect events

    public virtual void OnDetectBegin(DetectBeginEventArgs args)
    {
    }

    public virtual void OnDetectComplete(DetectCompleteEventArgs args)
    {
      // Subclasses that override this without calling the base leave DetectStatus at 0.
      DetectStatus = args.Status;
    }

    public virtual void OnDetectMsiFeature(DetectMsiFeatureEventArgs args)
    {
    }

    public virtual void OnDetectPackageBegin(DetectPackageBeginEventArgs args)
    {
    }

    public virtual void OnDetectPackageComplete(DetectPackageCompleteEventArgs args)
    {
    }

    public virtual void OnDetectPriorBundle(DetectPriorBundleEventArgs args)
    {
    }

    public virtual void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
    {
    }

    public virtual void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
    {
    }

    public virtual void OnDetectTargetMsiPackage(DetectTargetMsiPackageEventArgs args)
    {
    }

    #endregion//Detect events

    #region Plan events

    public virtual void OnPlanBegin(PlanBeginEventArgs args)
    {
    }

    public virtual void OnPlanComplete(PlanCompleteEventArgs args)
    {
      // Subclasses that override this without calling the base leave PlanStatus at 0.
      PlanStatus = args.Status;
    }

    public virtual void OnPlanMsiFeature(PlanMsiFeatureEventArgs args)
    {
    }

    public virtual void OnPlanPackageBegin(PlanPackageBeginEventArgs args)
    {
    }

    public virtual void OnPlanPackageComplete(PlanPackageCompleteEventArgs args)
    {
    }

    public virtual void OnPlanRelatedBundle(PlanRelatedBundleEventArgs args)
    {
    }

    public virtual void OnPlanTargetMsiPackage(PlanTargetMsiPackageEventArgs args)
    {
    }

    #endregion//Plan events

    #region Cache Events

    public virtual void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args)
    {
    }

    public virtual void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs args)
    {
    }

    public virtual void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
    {
    }

    public virtual void OnCacheBegin(CacheBeginEventArgs args)
    {
    }

    public virtual void OnCacheComplete(CacheCompleteEventArgs args)
    {
    }

    public virtual void OnCachePackageBegin(CachePackageBeginEventArgs args)
    {
    }

    public virtual void OnCachePackageComplete(CachePackageCompleteEventArgs args)
    {
    }

    public virtual void OnCacheVerifyBegin(CacheVerifyBeginEventArgs args)
    {
    }

    public virtual void OnCacheVerifyComplete(CacheVerifyCompleteEventArgs args)
    {
    }

    #endregion//Cache Events

    #region Execute Events

    public virtual void OnExecuteBegin(ExecuteBeginEventArgs args)
    {
    }

    public virtual void OnExecuteComplete(ExecuteCompleteEventArgs args)
    {
    }

    public virtual void OnExecuteFilesInUse(ExecuteFilesInUseEventArgs args)
    {
    }

    public virtual void OnExecuteMsiMessage(ExecuteMsiMessageEventArgs args)
    {
    }

    public virtual void OnExecutePackageBegin(ExecutePackageBeginEventArgs args)
    {
    }

    public virtual void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args)
    {
    }

    public virtual void OnExecuteProgress(ExecuteProgressEventArgs args)
    {
    }

    #endregion//Execute Events

    #region Apply events

    public virtual void OnApplyBegin(ApplyBeginEventArgs args)
    {
    }

    public virtual void OnApplyComplete(ApplyCompleteEventArgs args)
    {
      // Save the result returned from the apply phase.
      ApplyStatus = args.Status;
      // Stored together with the status, so a caller reading either one after apply sees the same
      // phase.
      ApplyRestart = args.Restart;
    }

    #endregion//Apply Events

    #region Register events

    public virtual void OnRegisterBegin(RegisterBeginEventArgs args)
    {
    }

    public virtual void OnRegisterComplete(RegisterCompleteEventArgs args)
    {
    }

    #endregion//Register events

    #region Unregister events

    public virtual void OnUnregisterBegin(UnregisterBeginEventArgs args)
    {
    }

    public virtual void OnUnregisterComplete(UnregisterCompleteEventArgs args)
    {
    }

    #endregion //Unregister events

    #region Misc Events


    public virtual void OnElevate(ElevateEventArgs args)
    {
    }

    /// <summary>Gets called when the detect process comes across an error</summary>
    /// <param name="args">Containes the actual error code, message and wether or not the bundle was launched in (silent) passive-mode</param>
    public virtual void OnError(ErrorEventArgs args)
    {
    }

    public virtual void OnProgress(ProgressEventArgs args)
    {
    }

    public virtual void OnResolveSource(ResolveSourceEventArgs args)
    {
    }

    public virtual void OnRestartRequired(RestartRequiredEventArgs args)
    {
    }

    public virtual void OnSystemShutdown(SystemShutdownEventArgs args)
    {
    }

    #endregion//Misc Events

    #endregion//Model Event Handling methods

    #region Other Functions and Methods

    /// <summary>
    /// Returns a package name where the constant architecture identification (_32 or _64) at the end of
    /// the package name has been removed.
    /// </summary>
    /// <param name="packageName">The original package name. E.g. Package_32 or Package_64</param>
    /// <returns>A modified package name. E.g. Package</returns>
    public string GetPackageNameWithoutPlatform(string packageName)
    {
      // The suffix check is case-sensitive, so "Package_X64" or "package_64" is left unchanged. A
      // null name throws.
      if (packageName.EndsWith("_64")
        || packageName.EndsWith("_32"))
      {
        // Drops the last three characters, e.g. "Camera_64" (9 chars) becomes "Camera" (6 chars).
        // A name that is exactly "_32" becomes an empty string.
        return packageName.Substring(0, packageName.Length-3);
      }
      else
      {
        return packageName;
      }
    }//GetPackageNameWithoutPlatform

    /// <summary>
    /// Returns whether if a package should be installed on the current processor architecture or not.
    /// </summary>
    /// <param name="packageName">The package name to check. Can either end with _32 or _64.</param>
    public bool IsPackageForCurrentProcessorArchitecture(string packageName)
    {
      bool is32Bit = packageName.EndsWith("_32"), is64Bit = packageName.EndsWith("_64");

      // Names without a suffix count as platform-neutral and are accepted on both architectures.
      if(!is32Bit && !is64Bit)
      {
        return true;
      }
      else if (Is64BitProcessorArchtecture)
      {
        // On 64-bit systems only "_64" packages are accepted and "_32" packages are skipped; the
        // else branch does the reverse.
        return is64Bit;
      }
      else
      {
        return is32Bit;
      }
    }//IsPackageForCurrentProcessorArchitecture

    #endregion//Other function and methods

    #endregion//Methods
  }//class RootModel
}//namespace VimbaBootstrapperUI
