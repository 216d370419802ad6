using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace VimbaBootstrapperUI
{
  /// <summary>
  /// Defines additional information for the installer features.
  /// </summary>
  public class FeatureInfo
  {
    public FeatureInfo(string packageId, string featureId, FeatureState detectedState)
    {
      this.PackageId = packageId;
      this.FeatureId = featureId;
      this.DetectedState = detectedState;
      // Stays Unknown until the caller sets a requested state.
      RequestedState = FeatureState.Unknown;
    }

    /// <summary>The id of the wix package the feature belongs to</summary>
    public string PackageId { get; private set; }

    /// <summary>The id of the wix feature</summary>
    public string FeatureId { get; private set; }

    /// <summary>The state that has been detected for the wix feature</summary>
    public FeatureState DetectedState { get; private set; }

    /// <summary>The state that the user wants for the wix feature</summary>
    public FeatureState RequestedState { get; set; }

    /// <summary>Is the user allowed to select this wix feature</summary>
    public bool UISelectable { get; set; }
  }//class FeatureInfo


  /// <summary>
  /// Defines additional information for the installer packages;
  /// </summary>
  public class PackageInfo
  {
    public PackageInfo(string packageId)
    {
      this.PackageId = packageId;
      Features = new Dictionary<string, FeatureInfo>();
      DetectedState = PackageState.Unknown;
      RequestedState = RequestState.None;
    }

    public string PackageId { get; private set; }
    public Dictionary<string, FeatureInfo> Features { get; private set; }
    public PackageState DetectedState { get; set; }
    public RequestState RequestedState { get; set; }
  }//class PackageInfo


  /// <summary>
  /// Introduces a way for the user to select a kind of application 
  /// (Demonstration or Firmware Updater).
  /// </summary>
  public partial class ApplicationsSelector: Form
  {
    InstallLevel level;

    public ApplicationsSelector()
    {
      InitializeComponent();
    }

    public InstallLevel Level
    {
      get { return level; }
      set { level = value; }
    }

    /// <summary>
    /// The OK button's DialogResult is OK, so the form closes as soon as this handler returns; the
    /// value set here is the one the caller sees.
    /// </summary>
    private void m_btnOk_Click(object sender, EventArgs e)
    {
      if(rb_Demo.Checked)
      {
        level = InstallLevel.Demo;
      }
      if(rb_FWUpdate.Checked)
      {
        level = InstallLevel.FWUpdate;
      }
      // rb_Demo starts checked, so this branch runs only if neither option is checked; Level then
      // keeps its previous value and the caller gets Cancel.
      if ((!rb_Demo.Checked) && (!rb_FWUpdate.Checked))
      {
        DialogResult = DialogResult.Cancel;
        return;
      }
      DialogResult = DialogResult.OK;
    }//m_btnOk_Click



    private void tlp_applications_Paint(object sender, PaintEventArgs e)
    {

    }
  }


}//namespace VimbaBootstrapperUI
