/*
 * Gathers each MSI feature that Burn reports during detection, then, once detection completes,
 * logs the list, shows it in a message box and ends the model so Wait() returns 0.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows.Forms;

namespace VimbaBootstrapperUI
{
  public class ListFeaturesModel : RootModel
  {

    Logger m_logger;
    /// <summary>
    /// Filled in report order by OnDetectMsiFeature and read only in OnDetectComplete.
    /// </summary>
    List<FeatureInfo> m_featureInfos = new List<FeatureInfo>();

    public ListFeaturesModel(Engine engine):base(engine, LaunchAction.Unknown) 
    {
      m_logger = new Logger(engine, GetType().Name);
    }

    public override void OnDetectMsiFeature(DetectMsiFeatureEventArgs args)
    {
      base.OnDetectMsiFeature(args);
      FeatureInfo featureInfo = new FeatureInfo(args.PackageId, args.FeatureId, args.State);
      m_featureInfos.Add(featureInfo);
    }

    public override void OnDetectComplete(DetectCompleteEventArgs args)
    {
      StringBuilder builder = new StringBuilder();
      builder.AppendLine("Found following features:");

      foreach (FeatureInfo info in m_featureInfos)
      {
        builder.AppendFormat("    {0}/{1} = {2}\n", info.PackageId, info.FeatureId, info.DetectedState);
      }
      m_logger.Log(builder.ToString());
      MessageBox.Show(builder.ToString(), "List Features");

      // Runs after the message box closes, so the model ends only once the user dismisses it.
      End();
    }
  }
}
