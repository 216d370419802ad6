/*
 * Drives a launch action without a user interface by chaining engine phases. When detection
 * completes, it sets the feature requests and starts planning, and when planning completes, it
 * starts applying. A non-zero status from either phase aborts instead.
 */
using System;
using System.Reflection;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace VimbaBootstrapperUI
{
    public class SilentOperationModel : InstallModel
    {
        private Logger m_logger;

        public SilentOperationModel(Engine engine, LaunchAction action)
            : base(engine, action)
        {
            m_logger = new Logger(engine, "SilentOperationModel");
        }

        public override void OnDetectComplete(DetectCompleteEventArgs args)
        {
            // The MethodLogger logs entry with the event args' public properties and logs exit
            // when the using block ends.
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnDetectComplete(args);
                // A non-zero Status is a failure code and is passed on to Abort.
                if (args.Status != 0)
                {
                    Abort(args.Status);
                }
                else
                {
                    // Feature states must be set before Plan so the plan includes them. An
                    // install takes the application development level, the full SDK.
                    if (this.Action == LaunchAction.Install)
                    {
                        SetFeaturesRequestedState(InstallLevel.Developer);
                    }
                    else
                    {
                        SetFeaturesRequestedState(this.Action);
                    }
                    // Planning finishes by raising OnPlanComplete below.
                    Engine.Plan(this.Action);
                }
            }
        }

        public override void OnPlanComplete(PlanCompleteEventArgs args)
        {
            using (new MethodLogger(m_logger, MethodInfo.GetCurrentMethod().Name, args))
            {
                base.OnPlanComplete(args);
                if (args.Status != 0)
                {
                    Abort(args.Status);
                }
                else
                {
                    // IntPtr.Zero passes no parent window handle to Apply.
                    Engine.Apply(IntPtr.Zero);
                }
            }
        }
    }
}
