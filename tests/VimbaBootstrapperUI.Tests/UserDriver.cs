/*
 * Runs in the application's domain and is called from the test thread through remoting. Every
 * action finds a visible form with a handle by its type name, polling every 100 ms for up to 300
 * tries, about 30 s. It then finds the control on that form's UI thread, does the work there
 * through Invoke and hands the result back. A form or control that never appears ends in a
 * TimeoutException that reaches the test. Clicks and closes are posted with BeginInvoke, so the
 * call returns even when they open or end a modal dialog.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GARVIDEX.Common;

namespace VimbaBootstrapperUI.Tests
{
    /// <summary>
    /// Works the bootstrapper application's windows as a user would. It lives in the
    /// application's AppDomain, where the forms are; forms are named by their type name, controls
    /// by their Name, their Text or their type name.
    /// </summary>
    public class UserDriver : MarshalByRefObject
    {
        /// <summary>
        /// A null lease keeps the driver alive as long as its domain, since a test may hold it
        /// across a long run.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private static Form WaitForForm(string typeName)
        {
            for (int i = 0; i < 300; i++)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name == typeName && form.Visible && form.IsHandleCreated)
                    {
                        return form;
                    }
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No window " + typeName + " appeared.");
        }

        private static Control FindControl(Control parent, string name)
        {
            // Depth first: each child is checked before its own children and the first match wins,
            // so a caption such as OK finds a button as well as its Name does.
            foreach (Control child in parent.Controls)
            {
                if (child.Name == name || child.Text == name || child.GetType().Name == name)
                {
                    return child;
                }
                Control found = FindControl(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A null controlName means the form itself; the control may not exist yet, so the search
        /// repeats, each time waiting for the form afresh.
        /// </summary>
        private static object OnUIThread(string formName, string controlName, Func<Form, Control, object> work)
        {
            for (int i = 0; i < 300; i++)
            {
                Form form = WaitForForm(formName);
                // The control tree is searched on the form's own thread.
                Control control = (controlName == null) ? form : (Control)form.Invoke(new Func<Control>(delegate { return FindControl(form, controlName); }));
                if (control != null)
                {
                    return form.Invoke(new Func<object>(delegate { return work(form, control); }));
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No control " + controlName + " in " + formName + ".");
        }

        /// <summary>
        /// True when any other visible modal form is open, since that form would take a click meant
        /// for this one.
        /// </summary>
        private static bool IsUnderModalDialog(string typeName)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().Name != typeName && form.Modal && form.Visible)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clicks without waiting for what the click opens, but once a modal dialog over the window
        /// has closed and the control is enabled, since a click under one or on a disabled control
        /// is lost.
        /// </summary>
        public void Click(string formName, string controlName)
        {
            // After 300 tries the click goes ahead anyway.
            for (int i = 0; i < 300 && (IsUnderModalDialog(formName) || !IsEnabled(formName, controlName)); i++)
            {
                Thread.Sleep(100);
            }
            OnUIThread(formName, controlName, delegate (Form form, Control control)
            {
                // Any control type with a public PerformClick, such as a button or radio button,
                // can be clicked.
                MethodInfo performClick = control.GetType().GetMethod("PerformClick");
                // Posted rather than run inside Invoke, so a dialog the click opens does not block
                // this call.
                return form.BeginInvoke(new MethodInvoker(delegate { performClick.Invoke(control, null); }));
            });
        }

        /// <summary>Types the text into the control and moves the focus on, as the Tab key does.</summary>
        public void Type(string formName, string controlName, string text)
        {
            OnUIThread(formName, controlName, delegate (Form form, Control control)
            {
                control.Focus();
                control.Text = text;
                // Moving the focus on raises the control's validation, so error providers and
                // enabled states reflect the new text.
                return form.SelectNextControl(control, true, true, true, true);
            });
        }

        /// <summary>The control's text; a message box's message when no control is named.</summary>
        public string Text(string formName, string controlName)
        {
            return (string)OnUIThread(formName, controlName, delegate (Form form, Control control)
            {
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                // A form with the private msgbox_text field answers with that message when no
                // control is named; otherwise the control's Text is returned.
                return (control == form && message != null) ? message.GetValue(form) : control.Text;
            });
        }

        public bool IsEnabled(string formName, string controlName)
        {
            return (bool)OnUIThread(formName, controlName, delegate (Form form, Control control) { return control.Enabled; });
        }

        /// <summary>The error that an ErrorProvider of the control's parents shows beside it.</summary>
        public string Error(string formName, string controlName)
        {
            return (string)OnUIThread(formName, controlName, delegate (Form form, Control control)
            {
                // Walks up the parents and lets the first ErrorProvider field found answer, so
                // GetError gives "" when the control has no error; null comes only when no parent
                // holds a provider.
                for (Control parent = control.Parent; parent != null; parent = parent.Parent)
                {
                    foreach (FieldInfo field in parent.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    {
                        ErrorProvider provider = field.GetValue(parent) as ErrorProvider;
                        if (provider != null)
                        {
                            return provider.GetError(control);
                        }
                    }
                }
                return null;
            });
        }

        /// <summary>The node, once the form has filled the tree.</summary>
        private static TreeNode WaitForNode(string formName, string treeName, string nodeName)
        {
            for (int i = 0; i < 300; i++)
            {
                // Find searches all levels and matches a node's Name, not its Text; a node not yet
                // added gives an empty array and another try.
                TreeNode[] nodes = (TreeNode[])OnUIThread(formName, treeName, delegate (Form form, Control control) { return ((TreeView)control).Nodes.Find(nodeName, true); });
                if (nodes.Length > 0)
                {
                    return nodes[0];
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No node " + nodeName + " in " + formName + ".");
        }

        /// <summary>Clicks the state image of the tree node, as a user checks or unchecks it.</summary>
        public void ClickNode(string formName, string treeName, string nodeName)
        {
            TreeNode node = WaitForNode(formName, treeName, nodeName);
            OnUIThread(formName, treeName, delegate (Form form, Control control)
            {
                MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
                // Eight pixels left of the node's bounds, at half its height, is where the state
                // image is clicked; OnMouseDown is virtual, so the tree's own handling runs as for
                // a real click.
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.Left - 8, node.Bounds.Top + node.Bounds.Height / 2, 0);
                return onMouseDown.Invoke(control, new object[] { click });
            });
        }

        public string NodeState(string formName, string treeName, string nodeName)
        {
            TreeNode node = WaitForNode(formName, treeName, nodeName);
            return (string)OnUIThread(formName, treeName, delegate (Form form, Control control)
            {
                // The tests compare the result with Checked, Unchecked and Ambiguous.
                return ((TriStateTreeView)control).GetCheckedState(node).ToString();
            });
        }

        public bool IsVisible(string formName, string controlName)
        {
            return (bool)OnUIThread(formName, controlName, delegate (Form form, Control control) { return control.Visible; });
        }

        /// <summary>Throws the exception while the window paints, where nothing catches it.</summary>
        public void Throw(string formName, string message)
        {
            OnUIThread(formName, null, delegate (Form form, Control control)
            {
                PaintEventHandler paint = null;
                paint = delegate
                {
                    // The handler removes itself first, so only one paint throws.
                    form.Paint -= paint;
                    throw new InvalidOperationException(message);
                };
                form.Paint += paint;
                // The paint comes after Invoke has returned, so the exception surfaces in the
                // message loop rather than in this call.
                form.Invalidate();
                return null;
            });
        }

        public void Close(string formName)
        {
            OnUIThread(formName, null, delegate (Form form, Control control)
            {
                // Posted, so closing a message box ends its modal loop only after this call has
                // returned.
                return form.BeginInvoke(new MethodInvoker(form.Close));
            });
        }
    }
}
