/*
 * Lets the user choose which packages and features to install in a tri-state tree, and writes each
 * change straight into the shared InstallModel. When the form is shown, it builds two dependency
 * maps from the feature mapping and then adds one node per selectable package for the current
 * architecture, with that package's features as children. Checking a feature also checks what it
 * requires in the same package, and unchecking one clears every feature that depends on it. Each
 * of these programmatic changes raises AfterCheck again, so the rules cascade. Package check
 * changes are deferred with BeginInvoke and then update the package request and the OK button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace VimbaBootstrapperUI
{
    public partial class CustomFeatureSelectionForm : Form
    {
        Logger m_logger;
        /// <summary>
        /// Maps a feature name to the full, transitive list of non-hidden features it requires;
        /// filled by CreateFeatureDependencyMaps and read to fill the requirements box.
        /// </summary>
        Dictionary<string, List<FeatureMapping.Feature>> m_requiredFeatures;
        /// <summary>
        /// Reverse of m_requiredFeatures: maps a feature name to every feature whose transitive
        /// requirements include it, and is used to clear dependents on uncheck. A name with no
        /// dependents has no key.
        /// </summary>
        Dictionary<string, List<FeatureMapping.Feature>> m_dependentFeatures;

        /// <summary>
        /// Only the logger comes in here; Model must be assigned separately before the form is
        /// shown, since OnForm_Shown reads it.
        /// </summary>
        public CustomFeatureSelectionForm(Logger logger)
        {
            m_logger = logger;
            InitializeComponent();
        }

        /// <summary>
        /// Relabels the OK button, which closes the dialog with DialogResult.OK.
        /// </summary>
        public string CommitButtonText
        {
            get { return m_btnOk.Text; }
            set { m_btnOk.Text = value; }
        }

        public InstallModel Model { get; set; }

        #region Form Events
        private void OnForm_Shown(object sender, EventArgs e)
        {
            // The maps are built before any node exists because the select and check handlers
            // index into them.
            CreateFeatureDependencyMaps();
            foreach (PackageInfo pi in Model.Packages.Values)
            {
                // Packages for the other architecture are skipped; the rest are looked up in the
                // mapping by their name with the platform part removed.
                if (Model.IsPackageForCurrentProcessorArchitecture(pi.PackageId))
                {
                    string packageName = Model.GetPackageNameWithoutPlatform(pi.PackageId);
                    FeatureMapping.Package fmPackage = Model.FeatureMapping.GetPackage(packageName);
                    if (fmPackage == null)
                    {
                        m_logger.Log(String.Format("Warning: package '{0}' not found in feature mapping!",
                            packageName));
                    }
                    else if (fmPackage.IsPrerequisite)
                    {
                        m_logger.Log(String.Format("Hide package '{0}', because it is a prerequisite.",
                            packageName));
                    }
                    else
                    {
                        TreeNode nodePackage = new TreeNode(fmPackage.Title);
                        nodePackage.Name = fmPackage.Name;
                        nodePackage.Tag = fmPackage;
                        nodePackage.Checked = (pi.RequestedState == RequestState.Present);
                        m_trvFeatures.Nodes.Add(nodePackage);
                        // Every feature in the whole mapping is tried, and only those listed in
                        // this package's own features become children, so a hidden feature is
                        // logged once for each shown package.
                        foreach (FeatureMapping.Feature fmFeature in Model.FeatureMapping.Features)
                        {
                            if (fmFeature.IsHidden)
                            {
                                m_logger.Log(String.Format("Hide feature '{0}' of package '{1}', because it is marked as hidden.",
                                    fmFeature.Name, pi.PackageId));
                                continue;
                            }

                            if (pi.Features.ContainsKey(fmFeature.Name))
                            {
                                FeatureInfo fi = pi.Features[fmFeature.Name];
                                TreeNode nodeFeature = new TreeNode(fmFeature.Title);
                                string title = fmFeature.Title;
                                // On OS version 6.2 only, every "menu" in a title containing "menu
                                // shortcut" becomes "screen", so "Start menu shortcut" is shown as
                                // "Start screen shortcut".
                                if (title.Contains("menu shortcut") && Environment.OSVersion.Version.Major == 6 &&
                                    Environment.OSVersion.Version.Minor == 2)
                                {
                                    title = title.Replace("menu", "screen");
                                }

                                nodeFeature.Text = title;
                                nodeFeature.Name = fmFeature.Name;
                                nodeFeature.Tag = fmFeature;
                                // Node check states mirror the model's current requests: a feature
                                // starts checked only when its request is Local, and its package
                                // node only when the package request is Present.
                                nodeFeature.Checked = (fi.RequestedState == FeatureState.Local);
                                // Mandatory features can still be clicked in the tree; the greyed
                                // colour and tooltip only signal that OnFeatures_AfterCheck will
                                // put the check back.
                                if (fmFeature.IsMandatory)
                                {
                                    nodeFeature.ForeColor = System.Drawing.SystemColors.ControlDark;
                                    nodeFeature.ToolTipText = "This feature is mandatory!";
                                }
                                nodePackage.Nodes.Add(nodeFeature);
                            }
                        }
                    }
                }
            }
            
            m_trvFeatures.UpdateNodesCheckState();
            m_trvFeatures.ExpandAll();
            // Assumes at least one package node was added above.
            m_trvFeatures.Nodes[0].EnsureVisible();
            // Sets the OK button's enabled state from the initial package states.
            UpdateControls();
        }

        private void OnFeatures_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Cleared first, so a node without a Tag shows no description.
            m_tbDescription.Text = "";
            TreeNode node = m_trvFeatures.SelectedNode;
            if (node != null && node.Tag != null)
            {
                string description;
                if (node.Tag is FeatureMapping.Package)
                {
                    FeatureMapping.Package fmPackage = (FeatureMapping.Package)node.Tag;
                    description = fmPackage.Description;
                }
                else if (node.Tag is FeatureMapping.Feature)
                {
                    FeatureMapping.Feature fmFeature = (FeatureMapping.Feature)node.Tag;
                    description = fmFeature.Description;
                }
                else
                {
                    description = "";
                }

                m_tbDescription.Text = description;

                // Requirement titles come from the precomputed transitive list, so a feature
                // needing B, which needs C, lists both B and C; hidden features never appear.
                if (node.Tag is FeatureMapping.Feature)
                {
                    FeatureMapping.Feature fmFeature = (FeatureMapping.Feature)node.Tag;
                    List<string> list = new List<string>();
                    foreach (FeatureMapping.Feature fmRequiredFeature in m_requiredFeatures[fmFeature.Name])
                    {
                        list.Add(fmRequiredFeature.Title);
                    }

                    m_tbRequiredFeatures.Lines = list.ToArray();
                }
                else
                {
                    m_tbRequiredFeatures.Text = "";
                }
            }
        }

        private void OnFeatures_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Handles feature checks directly and hands package checks to OnPackages_AfterCheck.
        /// Setting Checked on another node from here raises AfterCheck again for that node, so each
        /// rule below cascades through the tree.
        /// </summary>
        private void OnFeatures_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                if (e.Node.Tag is FeatureMapping.Feature)
                {
                    // A feature node's parent is always its package node, as built in
                    // OnForm_Shown.
                    TreeNode parentNode = e.Node.Parent;
                    FeatureMapping.Package fmPackage = (FeatureMapping.Package)parentNode.Tag;
                    FeatureMapping.Feature fmFeature = (FeatureMapping.Feature)e.Node.Tag;

                    GARVIDEX.Common.TriStateTreeView.CheckedState checkedState = m_trvFeatures.GetCheckedState(parentNode);
                    // Unchecking a mandatory feature while its package is not Unchecked is undone
                    // at once, and the handler returns before the model changes; the re-check
                    // re-enters this handler and records Local.
                    if (fmFeature.IsMandatory && !e.Node.Checked && checkedState != GARVIDEX.Common.TriStateTreeView.CheckedState.Unchecked)
                    {
                        e.Node.Checked = true;
                        return;
                    }

                    // The tree keys packages by their platform-free name, while the model needs
                    // the platform-specific name for this machine's architecture.
                    string platformPackageName = fmPackage.GetPlatformPackageName(Model.Is64BitProcessorArchtecture);
                    FeatureInfo fi = Model.GetFeatureInfo(platformPackageName, fmFeature.Name);
                    fi.RequestedState = (e.Node.Checked ? FeatureState.Local : FeatureState.Absent);

                    // Only the directly listed requirements are checked here; each of those checks
                    // re-enters this handler, which then checks their own requirements, so the
                    // whole chain is covered.
                    if (e.Node.Checked && fmFeature.RequiredFeatures != null)
                    {
                        foreach (string featureName in fmFeature.RequiredFeatures)
                        {
                            // A requirement is looked up only inside the same package, as the
                            // model does. A hidden one has no node and is left to the model.
                            TreeNode[] nodes = parentNode.Nodes.Find(featureName, false);
                            // A name matching more than one sibling throws, and a name with no
                            // match is skipped.
                            if (nodes.Length > 1)
                            {
                                throw new Exception("More than one feature found with name '" +
                                    featureName + "'!");
                            }
                            if (nodes.Length == 1 && !nodes[0].Checked)
                            {
                                nodes[0].Checked = true;
                            }
                        }
                    }
                    else if (!e.Node.Checked && m_dependentFeatures.ContainsKey(fmFeature.Name))
                    {
                        // Dependents come from the transitive map. With C requiring B and B
                        // requiring A, unchecking A clears both B and C, and each uncheck
                        // re-enters this handler.
                        foreach (FeatureMapping.Feature dependentFeature in m_dependentFeatures[fmFeature.Name])
                        {
                            TreeNode[] nodes = parentNode.Nodes.Find(dependentFeature.Name, false);
                            if (nodes.Length > 1)
                            {
                                throw new Exception("More than one feature found with name '" +
                                    dependentFeature.Name + "'!");
                            }
                            if (nodes.Length == 1 && nodes[0].Checked)
                            {
                                nodes[0].Checked = false;
                            }
                        }
                    }
                }
                else if (e.Node.Tag is FeatureMapping.Package)
                {
                    // Queued with BeginInvoke, so OnPackages_AfterCheck runs only after this
                    // handler and the current message have returned, and reads the package's
                    // checked state as it stands then.
                    BeginInvoke(new TreeViewEventHandler(this.OnPackages_AfterCheck),
                        new object[] { sender, e });
                }
            }
        }

        /// <summary>
        /// Reached only through the BeginInvoke in OnFeatures_AfterCheck.
        /// </summary>
        private void OnPackages_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null && e.Node.Tag is FeatureMapping.Package)
            {
                GARVIDEX.Common.TriStateTreeView.CheckedState checkedState = m_trvFeatures.GetCheckedState(e.Node);
                FeatureMapping.Package fmPackage = (FeatureMapping.Package)e.Node.Tag;
                string platformPackageName = fmPackage.GetPlatformPackageName(Model.Is64BitProcessorArchtecture);

                // Set package to install/uninstall as required
                if (checkedState == GARVIDEX.Common.TriStateTreeView.CheckedState.Checked ||
                    checkedState == GARVIDEX.Common.TriStateTreeView.CheckedState.Ambiguous)
                {
                    Model.SetPackageRequestedState(
                        platformPackageName,
                        RequestState.Present);
                }
                else
                {
                    // Unchecked, Unavailable and any other state lead to a request for removal.
                    Model.SetPackageRequestedState(
                        platformPackageName,
                        RequestState.Absent);
                }

                // Set all mandatory features
                if (checkedState != GARVIDEX.Common.TriStateTreeView.CheckedState.Unchecked &&
                    checkedState != GARVIDEX.Common.TriStateTreeView.CheckedState.Unavailable)
                {
                    // Every child here is a feature node, so the cast holds; each re-check raises
                    // AfterCheck, which records Local for that feature in the model.
                    foreach (TreeNode child in e.Node.Nodes)
                    {
                        FeatureMapping.Feature fmFeature = (FeatureMapping.Feature)child.Tag;
                        if (fmFeature.IsMandatory && !child.Checked)
                        {
                            child.Checked = true;
                        }
                    }
                }
            }
            // Runs even when the node was not a package, so the OK button is always refreshed.
            UpdateControls();
        }

        private void UpdateControls()
        {
            // OK is enabled when at least one top-level package is Checked or Ambiguous; with no
            // package nodes it stays disabled.
            bool isOkEnabled = false;
            foreach (TreeNode child in m_trvFeatures.Nodes)
            {
                if (m_trvFeatures.GetCheckedState(child) == GARVIDEX.Common.TriStateTreeView.CheckedState.Checked ||
                    m_trvFeatures.GetCheckedState(child) == GARVIDEX.Common.TriStateTreeView.CheckedState.Ambiguous)
                {
                    isOkEnabled = true;
                    break;
                }
            }

            m_btnOk.Enabled = isOkEnabled;
        }

        private void UpdateFeatureTree(object sender, EventArgs e)
        {
            m_trvFeatures.Update();
        }

        private void CreateFeatureDependencyMaps()
        {
            // Both maps are recreated on each call. Every feature in the mapping, hidden or not,
            // gets a key in m_requiredFeatures, possibly with an empty list. Example: A requires B
            // and B requires C gives required A=[B,C], B=[C], C=[] and dependent B=[A], C=[A,B].
            m_requiredFeatures = new Dictionary<string, List<FeatureMapping.Feature>>();
            m_dependentFeatures = new Dictionary<string, List<FeatureMapping.Feature>>();

            foreach (FeatureMapping.Feature fmFeature in Model.FeatureMapping.Features)
            {
                List<FeatureMapping.Feature> requiredFeatures = new List<FeatureMapping.Feature>();
                GetRequiredFeatures(fmFeature, requiredFeatures);
                m_requiredFeatures[fmFeature.Name] = requiredFeatures;

                foreach (FeatureMapping.Feature requiredFeature in requiredFeatures)
                {
                    if (!m_dependentFeatures.ContainsKey(requiredFeature.Name))
                    {
                        m_dependentFeatures[requiredFeature.Name] = new List<FeatureMapping.Feature>();
                    }
                    m_dependentFeatures[requiredFeature.Name].Add(fmFeature);
                }
            }
        }

        /// <summary>
        /// Depth-first walk that appends each required feature once to resultList. A hidden
        /// requirement is not added but is still walked, so visible features it requires are
        /// included; each required name is expected to exist in the mapping.
        /// </summary>
        private void GetRequiredFeatures(FeatureMapping.Feature fmFeature,
            List<FeatureMapping.Feature> resultList)
        {
            if (fmFeature.RequiredFeatures != null)
            {
                foreach (string name in fmFeature.RequiredFeatures)
                {
                    FeatureMapping.Feature fmRequiredFeature = Model.FeatureMapping.GetFeature(name);
                    if (!fmRequiredFeature.IsHidden && !resultList.Contains(fmRequiredFeature))
                    {
                        resultList.Add(fmRequiredFeature);    
                    }
                    GetRequiredFeatures(fmRequiredFeature, resultList);
                }
            }
        }
    }
}
