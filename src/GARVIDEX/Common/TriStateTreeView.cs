using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GARVIDEX.Common
{
    /// <summary>
    /// A tree view whose nodes carry a check state: a leaf is checked or unchecked, a parent
    /// follows its children and is ambiguous while only some of them are checked. A node's Checked
    /// is true unless it is unchecked. The states are drawn as state images, one for each state.
    /// </summary>
    public class TriStateTreeView : TreeView
    {
        /// <summary>
        /// The values are the indexes of the state images.
        /// </summary>
        public enum CheckedState
        {
            Unchecked = 0,
            Checked = 1,
            Ambiguous = 2,
            Unavailable = 3
        }

        public enum TriStateStyles
        {
            Standard
        }

        /// <summary>
        /// Parents whose children are following them; their own state is not taken from the
        /// children meanwhile.
        /// </summary>
        private HashSet<TreeNode> m_cascadingNodes = new HashSet<TreeNode>();
        /// <summary>
        /// Parents whose Checked is being set from their children; their children do not follow.
        /// </summary>
        private HashSet<TreeNode> m_followingNodes = new HashSet<TreeNode>();
        private bool m_updatingStates;

        public TriStateTreeView()
        {
            CheckBoxes = false;
            StateImageList = CreateStateImages();
        }

        public TriStateStyles TriStateStyleProperty { get; set; }

        public CheckedState GetCheckedState(TreeNode node)
        {
            return (node.StateImageIndex < 0) ? (node.Checked ? CheckedState.Checked : CheckedState.Unchecked) : (CheckedState)node.StateImageIndex;
        }

        /// <summary>
        /// Sets every node's state from its Checked, or for a parent from its children, without
        /// raising AfterCheck. Meant for nodes that were added with Checked already set.
        /// </summary>
        public void UpdateNodesCheckState()
        {
            m_updatingStates = true;
            try
            {
                foreach (TreeNode node in Nodes)
                {
                    UpdateNodeCheckState(node);
                }
            }
            finally
            {
                m_updatingStates = false;
            }
        }

        private void UpdateNodeCheckState(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                UpdateNodeCheckState(child);
            }
            SetStateFromChildrenOrChecked(node);
        }

        private void SetStateFromChildrenOrChecked(TreeNode node)
        {
            if (node.Nodes.Count == 0)
            {
                node.StateImageIndex = (int)(node.Checked ? CheckedState.Checked : CheckedState.Unchecked);
                return;
            }

            bool anyChecked = false;
            bool allChecked = true;
            foreach (TreeNode child in node.Nodes)
            {
                CheckedState childState = GetCheckedState(child);
                anyChecked |= (childState == CheckedState.Checked || childState == CheckedState.Ambiguous);
                allChecked &= (childState == CheckedState.Checked);
            }
            CheckedState state = allChecked ? CheckedState.Checked : (anyChecked ? CheckedState.Ambiguous : CheckedState.Unchecked);
            node.StateImageIndex = (int)state;
            if (node.Checked != (state != CheckedState.Unchecked))
            {
                node.Checked = (state != CheckedState.Unchecked);
            }
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            if (m_updatingStates)
            {
                return;
            }

            TreeNode node = e.Node;
            if (m_followingNodes.Remove(node))
            {
                // The parent followed its children: tell the listeners, then go on upwards.
                base.OnAfterCheck(e);
                FollowChildren(node.Parent);
                return;
            }

            node.StateImageIndex = (int)(node.Checked ? CheckedState.Checked : CheckedState.Unchecked);
            base.OnAfterCheck(e);

            if (node.Nodes.Count > 0)
            {
                // The node's own state comes first, then each child follows.
                m_cascadingNodes.Add(node);
                try
                {
                    foreach (TreeNode child in node.Nodes)
                    {
                        if (child.Checked != node.Checked || GetCheckedState(child) == CheckedState.Ambiguous)
                        {
                            SetChecked(child, node.Checked, e.Action);
                        }
                    }
                }
                finally
                {
                    m_cascadingNodes.Remove(node);
                }
                FollowChildren(node);
            }
            else
            {
                FollowChildren(node.Parent);
            }
        }

        /// <summary>
        /// Sets the parent's state from its children; a parent whose Checked flips raises
        /// AfterCheck without its children following it again.
        /// </summary>
        private void FollowChildren(TreeNode parent)
        {
            if (parent == null || m_cascadingNodes.Contains(parent))
            {
                return;
            }

            bool wasChecked = parent.Checked;
            m_followingNodes.Add(parent);
            SetStateFromChildrenOrChecked(parent);
            if (parent.Checked == wasChecked)
            {
                m_followingNodes.Remove(parent);
                FollowChildren(parent.Parent);
            }
        }

        /// <summary>
        /// Sets Checked, or raises AfterCheck itself where Checked keeps its value (an ambiguous
        /// node is already Checked).
        /// </summary>
        private void SetChecked(TreeNode node, bool value, TreeViewAction action)
        {
            if (node.Checked != value)
            {
                node.Checked = value;
            }
            else
            {
                OnAfterCheck(new TreeViewEventArgs(node, action));
            }
        }

        /// <summary>
        /// A click on the state image, or the space key, checks an unchecked or ambiguous node and
        /// unchecks a checked one.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TreeNode node = GetNodeAt(e.X, e.Y);
            if (e.Button == MouseButtons.Left && node != null &&
                e.X < node.Bounds.Left && e.X >= node.Bounds.Left - StateImageList.ImageSize.Width - 4)
            {
                Toggle(node, TreeViewAction.ByMouse);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space && SelectedNode != null)
            {
                Toggle(SelectedNode, TreeViewAction.ByKeyboard);
                e.Handled = true;
            }
        }

        private void Toggle(TreeNode node, TreeViewAction action)
        {
            CheckedState state = GetCheckedState(node);
            if (state == CheckedState.Unavailable)
            {
                return;
            }
            TreeViewCancelEventArgs args = new TreeViewCancelEventArgs(node, false, action);
            OnBeforeCheck(args);
            if (!args.Cancel)
            {
                SetChecked(node, state != CheckedState.Checked, action);
            }
        }

        private static ImageList CreateStateImages()
        {
            ImageList images = new ImageList();
            images.ImageSize = new Size(13, 13);
            Rectangle box = new Rectangle(0, 0, 13, 13);
            ButtonState[] buttonStates = { ButtonState.Normal, ButtonState.Checked, ButtonState.Normal, ButtonState.Inactive };
            for (int i = 0; i < buttonStates.Length; i++)
            {
                Bitmap bitmap = new Bitmap(box.Width, box.Height);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    ControlPaint.DrawCheckBox(graphics, box, buttonStates[i] | ButtonState.Flat);
                    if (i == (int)CheckedState.Ambiguous)
                    {
                        graphics.FillRectangle(SystemBrushes.ControlText, 3, 3, 7, 7);
                    }
                }
                images.Images.Add(bitmap);
            }
            return images;
        }
    }
}
