/*
 * Acts as the WiX Burn bootstrapper application. Run picks one mode from the command line, runs
 * it, and hands its result to Engine.Quit. Extraction unbinds the bundle into a temp folder and
 * copies its packages to a folder the user picks, and help shows a message box. The list-features,
 * silent and UI modes create a model in m_model, start Engine.Detect and wait. Every engine
 * callback override then passes its event arguments by reflection to the model method of the same
 * name, so models must offer matching methods. Detection completion is also signalled through
 * m_waitDetectionFinishedEvent to the thread waiting in HandleUIOperation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using GARVIDEX.Common;


namespace VimbaBootstrapperUI
{

	public class BootstrapperUI : BootstrapperApplication
	{

		/// <summary>
		/// Created first in Run; the mode handlers, the exception handler and the event forwarders
		/// all log through it.
		/// </summary>
		private Logger m_logger;
		/// <summary>
		/// Set by the list-features, silent or UI path before Engine.Detect; while it is null,
		/// InvokeModelMethod drops engine events.
		/// </summary>
		private RootModel m_model;
		private ApplicationExceptionHandler m_applicationExceptionHandler;
		/// <summary>
		/// Non-null only while the UI message loop runs, so a model error can dispose the open form
		/// before showing its message.
		/// </summary>
		private InstallMainForm m_mainForm = null;
        /// <summary>
        /// Created just before Detect in UI mode and nulled after the wait, so OnDetectComplete
        /// signals it only while a thread is waiting; being auto-reset, one Set wakes one waiter.
        /// </summary>
        private EventWaitHandle m_waitDetectionFinishedEvent;

		[STAThread]
		protected override void Run()
		{
			m_logger = new Logger(Engine, "BootstrapperUI");
			// Built before any mode runs, so an unhandled exception in any of them reaches the
			// logger and the error dialog.
			m_applicationExceptionHandler = new ApplicationExceptionHandler(m_logger);

			using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name))
			{
				int exitCode = 0;

				string[] commandLineArgs = Command.GetCommandLineArgs();

				m_logger.Log(String.Format("action={0}", Command.Action));
				m_logger.Log(String.Format("display={0}", Command.Display));
				m_logger.Log(String.Format("command line='{0}'", String.Join(", ", commandLineArgs)));

				// The checks run in this order and the first match wins: help, extract, any
				// display other than full (silent), list features, then the interactive UI. List
				// features is therefore honored only with a full display. Each switch matches only
				// as a whole argument in one of the four spellings given.
				if (Command.Action == LaunchAction.Help ||
				    (Array.IndexOf(commandLineArgs, "/?") >= 0))
				{
					exitCode = HandleHelpCommand();
				}
				else if (Array.IndexOf(commandLineArgs, "/Extract") >= 0 ||
				         Array.IndexOf(commandLineArgs, "-Extract") >= 0 ||
				         Array.IndexOf(commandLineArgs, "/extract") >= 0 ||
				         Array.IndexOf(commandLineArgs, "-extract") >= 0)
				{
					exitCode = HandleExtractCommand();
				}
				else if (Command.Display != Display.Full)
				{
					exitCode = HandleSilentOperation();
				}
				else if (	Array.IndexOf(commandLineArgs, "/ListFeatures") >= 0 ||
							Array.IndexOf(commandLineArgs, "-ListFeatures") >= 0 ||
							Array.IndexOf(commandLineArgs, "/listfeatures") >= 0 ||
							Array.IndexOf(commandLineArgs, "-listfeatures") >= 0)
				{
					exitCode = HandleListFeaturesCommand();
				}
				else
				{
					exitCode = HandleUIOperation(commandLineArgs);
				}

				// Only the low 16 bits go to the engine: -1 from the silent path becomes 0xFFFF,
				// that is 65535, while 0 stays 0.
				Engine.Quit(exitCode & 0xFFFF);
			}
		}


		private int HandleHelpCommand()
		{
			// The splash screen is closed first so it is gone before the modal help message box
			// appears.
			Engine.CloseSplashScreen();

			string message = "Installation options\n";
            message += "    /extract\n        Extracts all installation packages to a selectable directory\n";
			message += "    /uninstall\n        Uninstalls the product\n";
            message += "    /l[og] <LogFile>\n        Create a log";
            
			MessageBox.Show(message, "Vimba");

			return 0;
		}


		private int HandleExtractCommand()
		{
			Engine.CloseSplashScreen();

			// WixBundleOriginalSource holds the path of the bundle file that was started; only its
			// file name is shown in the dialog text.
			string bundleFilePath = Engine.StringVariables["WixBundleOriginalSource"];
			
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.ShowNewFolderButton = true;
			dialog.Description = string.Format("Select a destination folder for the packages in '{0}':", Path.GetFileName(bundleFilePath));
			dialog.SelectedPath = Environment.CurrentDirectory;

			// On cancel nothing is extracted and 0 is still returned.
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				ProgressForm progressForm = new ProgressForm();
				// The progress form gets its own thread and message loop because this thread stays
				// busy unbinding and copying and could not pump its messages.
				var progressThread = new Thread(() =>
				{
					progressForm.Text = "Extracting files...";
					Application.Run(progressForm);
				});
				progressThread.Start();

				string tempFolderPath = null;
				try
				{
					// A braced new GUID gives a fresh folder name under the user's temp path, so
					// separate runs do not share a folder.
					string guidString = "{" + Guid.NewGuid().ToString() + "}";
					tempFolderPath = Path.Combine(Path.GetTempPath(), guidString);
					m_logger.Log(string.Format("Creating temporary folder '{0}'...", tempFolderPath));
					Directory.CreateDirectory(tempFolderPath);
						
					m_logger.Log(string.Format("Extracting '{0}' to temporary folder '{1}'...", bundleFilePath, tempFolderPath));
					// Unbinding writes the bundle's contents below the temp folder, and the
					// packages are then taken from its AttachedContainer subfolder.
					ExtractFiles(bundleFilePath, tempFolderPath);

					string tempPackagesFolderPath = Path.Combine(tempFolderPath, "AttachedContainer");
					m_logger.Log(string.Format("Copying all packages from '{0}' to '{1}'...", tempPackagesFolderPath, dialog.SelectedPath));

					try
					{
						// Only files directly in that folder are copied. They keep their names and
						// overwrite same-named files at the destination.
						foreach (String packageFile in Directory.GetFiles(tempPackagesFolderPath))
						{
							string destinationFilePath = Path.Combine(dialog.SelectedPath, Path.GetFileName(packageFile));
							File.Copy(packageFile, destinationFilePath, true);
						}
					}
					catch (UnauthorizedAccessException ex)
					{
						// Only missing write access is reported to the user here; any other
						// exception leaves the method after the finally block has cleaned up.
						m_logger.Log(string.Format("UnauthorizedAccessException:{0}", ex.Message));
						MessageBox.Show(
							null,
							"Sorry the files could not be extracted to the destination folder.\n\nProbably you have no write permissions for this folder.\nPlease repeat and select another one.",
							"Error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
				}
				finally
				{
					// Runs on success and on failure, so the temp copy is removed and the progress
					// window closed in every case.
					if (!string.IsNullOrEmpty(tempFolderPath))
					{
						m_logger.Log(string.Format("Deleting temporary folder '{0}'...", tempFolderPath));
						try
						{
							Directory.Delete(tempFolderPath, true);
						}
						catch (IOException ex)
						{
							// A folder that was never created, or a file still in use, must neither
							// hide the error that led here nor keep the progress form open.
							m_logger.Log(string.Format("Could not delete temporary folder: {0}", ex.Message));
						}
					}
					progressForm.SafeClose();
					// Waits at most one second for the progress thread to end, then returns either
					// way.
					progressThread.Join(1000);
				}
			}

			return 0;
		}


		/// <summary>
		/// Uses the WiX Unbinder to unpack the bundle file at inputFile into tempFolderPath.
		/// </summary>
		private void ExtractFiles(string inputFile, string tempFolderPath)
		{
			Unbinder unbinder = null;

			try
			{
				unbinder = new Unbinder();
				// WIX_TEMP, when set, chooses where the unbinder keeps its own intermediate files;
				// when it is unset, the variable reads as null.
				unbinder.TempFilesLocation = Environment.GetEnvironmentVariable("WIX_TEMP");
				unbinder.Unbind(inputFile, OutputType.Bundle, tempFolderPath);
			}
			finally
			{
				if (unbinder != null)
				{
					// The unbinder's intermediate files are deleted even when Unbind throws, and
					// the exception still propagates to HandleExtractCommand.
					unbinder.DeleteTempFiles();
				}
			}
		}


		/// <summary>
		/// Starts detection and blocks in m_model.Wait until the ListFeaturesModel, fed through the
		/// forwarded detect events, finishes; its result becomes the exit code.
		/// </summary>
		private int HandleListFeaturesCommand()
		{
			Engine.CloseSplashScreen();

			m_logger.Log("action=listFeatures");

			// create model
			m_model = new ListFeaturesModel(Engine);

			// detect features and packages
			Engine.Detect();

			// wait for feature list to complete
			return m_model.Wait();
		}


		private int HandleSilentOperation()
		{
			Engine.CloseSplashScreen();

			int exitCode;
			// Only install and uninstall can run without a window. Any other action, such as
			// repair, is logged and yields -1, which Run passes on as 65535.
			if ((Command.Action == LaunchAction.Install) ||
				(Command.Action == LaunchAction.Uninstall))
			{
				m_logger.Log(string.Format("Running action '{0}' silently (without GUI).", Command.Action));
				// The model must exist before Detect, because engine events that arrive while
				// m_model is null are dropped.
				m_model = new SilentOperationModel(this.Engine, this.Command.Action);
				m_logger.Log("Starting silent operation...");
				Engine.Detect();
                m_logger.Log("Waiting for end of silent operation...");
				// Blocks until the SilentOperationModel completes, and its result becomes the exit
				// code.
				exitCode = m_model.Wait();
			}
			else
			{
				m_logger.Log(string.Format("Error: cannot run action '{0}' silently, only '{1}' or '{2}' is allowed!", Command.Action, LaunchAction.Install, LaunchAction.Uninstall));
				exitCode = -1;
			}
			return exitCode;
		}


		private int HandleUIOperation(string[] commandLineArgs)
		{
			int exitCode;

            // Taken before detection so the total wait before the main form can be padded to three
            // seconds.
            DateTime detectionStart = DateTime.Now;

			// create model
            m_model = new InstallModel(Engine, Command.Action);

            // start detection
            m_waitDetectionFinishedEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            // The event exists before Detect, so a completion signalled early stays set until
            // WaitOne runs. If no signal arrives within ten seconds, an exception is thrown and
            // propagates out of Run.
            int waitDetectionTimeoutMilliseconds = 10000;
            m_logger.Log("Starting detection...");
            Engine.Detect();

            // wait for detection to complete so that detection state is set
            m_logger.Log("Waiting for end of detection...");
            bool timeout = !m_waitDetectionFinishedEvent.WaitOne(waitDetectionTimeoutMilliseconds, false);
            if (timeout)
            {
                throw new Exception("Package detection timed out.");
            }
            // Cleared so later detect completions find no waiter and send no signal.
            m_waitDetectionFinishedEvent = null;
            m_logger.Log("Detection finished.");

            // if detection was successful, wait a few milliseconds more (to optically decouple it from the display of the splash screen) and let the user decide what to do
            if (m_model.DetectStatus == 0)
            {
                // wait a few milliseconds more whilst displaying the watch cursor
                int detectionTime = (int)(DateTime.Now - detectionStart).TotalMilliseconds;
                // Pads the time since detectionStart to 3000 ms: a detection of 1200 ms adds an
                // 1800 ms sleep, and one of 3000 ms or more adds none.
                if (detectionTime < 3000)
                {
                    Thread.Sleep(3000 - detectionTime);
                }
				m_logger.Log("Run UI now.");

                // close splash screen
                Engine.CloseSplashScreen();

                // run main form
                m_mainForm = new InstallMainForm();
                // The form receives this object and the same model that detection fed, cast to
                // InstallModel because this method created it as one.
                m_mainForm.BootstrapperApplication = this;
                m_mainForm.Model = (InstallModel)m_model;
                Application.EnableVisualStyles();
                // Blocks until the main form closes; the method then returns 0 whatever happened
                // in the form.
                Application.Run(m_mainForm);

                // release main form
                m_mainForm = null;

                // exit if main form is closing
                exitCode = 0;
            }
            else
            {
				m_logger.Log("Error during detection.");

				string message = "Error running Vimba setup! Please contact Contoso support!";
				// The log path is added only when the engine defines WixBundleLog.
				if (Engine.StringVariables.Contains("WixBundleLog"))
				{
					message += string.Format("\r\nThe log file is stored under {0}.", Engine.StringVariables["WixBundleLog"]);
				}
				MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				// A nonzero detection status becomes the exit code, which Run masks to 16 bits.
				exitCode = m_model.DetectStatus;
            }

			return exitCode;
		}


		#region Event Logging / Forwarding

		/// <summary>
		/// Takes the name of the calling method from the stack, for example OnDetectBegin, wraps
		/// the call in a MethodLogger and calls the model method of that same name. It must
		/// therefore be called directly from the override whose name the model uses.
		/// </summary>
		private void ForwardToModel(object args)
		{
			StackTrace st = new StackTrace();
			string methodName = st.GetFrame(1).GetMethod().Name;

			using (new MethodLogger(m_logger, methodName))
			{
				InvokeModelMethod(methodName, args);
			}
		}

		/// <summary>
		/// Forwards in the same way but skips the MethodLogger wrapping; used for the progress and
		/// MSI message events.
		/// </summary>
		private void ForwardToModelNoLog(object args)
		{
			StackTrace st = new StackTrace();
			string methodName = st.GetFrame(1).GetMethod().Name;

			InvokeModelMethod(methodName, args);
		}

		/// <summary>
		/// Calls methodName on the model by reflection, with args as its only argument; when there
		/// is no model, the event is ignored.
		/// </summary>
		private void InvokeModelMethod(string methodName, object args)
		{
			try
			{
				if (m_model != null)
				{
					m_model.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, m_model, new object[] { args });
				}
			}
			catch (Exception ex)
			{
				// Any failure ends setup, including a model type that has no method of that name:
				// the form is disposed, the user is told, and the engine is asked to quit with -1.
				m_logger.Log(string.Format("Exception while calling model!\r\n{0}", ex.ToString()));

				string message = "Error running Vimba setup! Please contact Contoso support!";
				if (Engine.StringVariables.Contains("WixBundleLog"))
				{
					message += string.Format("\r\nThe log file is stored under {0}.", Engine.StringVariables["WixBundleLog"]);
				}

				if (m_mainForm != null)
				{
					// The main form is disposed before the message box so it is not left open
					// behind the error message.
					m_mainForm.Dispose();
					m_mainForm = null;
				}

				MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

				Engine.Quit(-1);
			}
		}

		#endregion // Event Logging / Forwarding


		#region Bootstrapper events

		/// <summary>
		/// Each override below forwards its arguments to the model before calling the base
		/// implementation, so the model sees an event before the base class raises it to any
		/// subscribers.
		/// </summary>
		protected override void OnDetectBegin(DetectBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectBegin(args);
		}

		protected override void OnDetectComplete(DetectCompleteEventArgs args)
		{
			// The model receives the completion first, so when the waiting thread wakes and reads
			// DetectStatus, the model has already processed this event.
			ForwardToModel(args);
			base.OnDetectComplete(args);
            m_logger.Log("Detection complete -> wake up main thread.");
            // Null in list-features and silent mode and after the UI wait has ended, so the signal
            // is skipped in those cases.
            if (m_waitDetectionFinishedEvent != null)
            {
                m_waitDetectionFinishedEvent.Set();
            }
		}

        protected override void OnDetectMsiFeature(DetectMsiFeatureEventArgs args)
        {
            ForwardToModel(args);
            base.OnDetectMsiFeature(args);
        }

		protected override void OnDetectPackageBegin(DetectPackageBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectPackageBegin(args);
		}

		protected override void OnDetectPackageComplete(DetectPackageCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectPackageComplete(args);
		}


		protected override void OnDetectPriorBundle(DetectPriorBundleEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectPriorBundle(args);
		}


		protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectRelatedBundle(args);
		}


		protected override void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectRelatedMsiPackage(args);
		}


		protected override void OnDetectTargetMsiPackage(DetectTargetMsiPackageEventArgs args)
		{
			ForwardToModel(args);
			base.OnDetectTargetMsiPackage(args);
		}


		protected override void OnPlanBegin(PlanBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanBegin(args);
		}

		protected override void OnPlanComplete(PlanCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanComplete(args);
		}


		protected override void OnPlanMsiFeature(PlanMsiFeatureEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanMsiFeature(args);
		}


		protected override void OnPlanPackageBegin(PlanPackageBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanPackageBegin(args);
		}


		protected override void OnPlanPackageComplete(PlanPackageCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanPackageComplete(args);
		}


		protected override void OnPlanRelatedBundle(PlanRelatedBundleEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanRelatedBundle(args);
		}

		protected override void OnPlanTargetMsiPackage(PlanTargetMsiPackageEventArgs args)
		{
			ForwardToModel(args);
			base.OnPlanTargetMsiPackage(args);
		}


		protected override void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnCacheAcquireBegin(args);
		}


		protected override void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnCacheAcquireComplete(args);
		}


		protected override void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
		{
			ForwardToModelNoLog(args);
			base.OnCacheAcquireProgress(args);
		}


		protected override void OnCacheBegin(CacheBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnCacheBegin(args);
		}


		protected override void OnCacheComplete(CacheCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnCacheComplete(args);
		}


		protected override void OnCachePackageBegin(CachePackageBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnCachePackageBegin(args);
		}


		protected override void OnCachePackageComplete(CachePackageCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnCachePackageComplete(args);
		}


		protected override void OnCacheVerifyBegin(CacheVerifyBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnCacheVerifyBegin(args);
		}


		protected override void OnCacheVerifyComplete(CacheVerifyCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnCacheVerifyComplete(args);
		}


		protected override void OnExecuteBegin(ExecuteBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnExecuteBegin(args);
		}


		protected override void OnExecuteComplete(ExecuteCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnExecuteComplete(args);
		}


		protected override void OnExecuteFilesInUse(ExecuteFilesInUseEventArgs args)
		{
			ForwardToModel(args);
			base.OnExecuteFilesInUse(args);
		}


		protected override void OnExecuteMsiMessage(ExecuteMsiMessageEventArgs args)
		{
			ForwardToModelNoLog(args);
			base.OnExecuteMsiMessage(args);
		}


		protected override void OnExecutePackageBegin(ExecutePackageBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnExecutePackageBegin(args);
		}


		protected override void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnExecutePackageComplete(args);
		}


		protected override void OnExecuteProgress(ExecuteProgressEventArgs args)
		{
			ForwardToModelNoLog(args);
			base.OnExecuteProgress(args);
		}


		protected override void OnApplyBegin(ApplyBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnApplyBegin(args);
		}

		protected override void OnApplyComplete(ApplyCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnApplyComplete(args);
		}

        
		protected override void OnRegisterBegin(RegisterBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnRegisterBegin(args);
		}


		protected override void OnRegisterComplete(RegisterCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnRegisterComplete(args);
		}


		protected override void OnUnregisterBegin(UnregisterBeginEventArgs args)
		{
			ForwardToModel(args);
			base.OnUnregisterBegin(args);
		}


		protected override void OnUnregisterComplete(UnregisterCompleteEventArgs args)
		{
			ForwardToModel(args);
			base.OnUnregisterComplete(args);
		}


		/// <summary>
		/// Startup and shutdown go only to the base class and are not forwarded to the model.
		/// </summary>
		protected override void OnStartup(StartupEventArgs args)
		{
			base.OnStartup(args);
		}


		protected override void OnShutdown(ShutdownEventArgs args)
		{
			base.OnShutdown(args);
		}


		protected override void OnElevate(ElevateEventArgs args)
		{
			ForwardToModel(args);
			base.OnElevate(args);
		}

		/// <summary>
		/// Fully qualified because System.IO, imported above, also defines an ErrorEventArgs.
		/// </summary>
		protected override void OnError(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs args)
		{
			ForwardToModel(args);
			base.OnError(args);
		}

		protected override void OnProgress(ProgressEventArgs args)
		{
			ForwardToModel(args);
			base.OnProgress(args);
		}


		protected override void OnResolveSource(ResolveSourceEventArgs args)
		{
			ForwardToModel(args);
			base.OnResolveSource(args);
		}


		protected override void OnRestartRequired(RestartRequiredEventArgs args)
		{
			ForwardToModel(args);
			base.OnRestartRequired(args);
		}


		protected override void OnSystemShutdown(SystemShutdownEventArgs args)
		{
			ForwardToModel(args);
			base.OnSystemShutdown(args);
		}

		#endregion // Bootstrapper events

	}
}
