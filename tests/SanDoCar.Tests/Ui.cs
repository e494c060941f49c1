using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SanDoCar.Tests
{
    /// <summary>
    /// Runs program code on an STA thread as the user would meet it: every modal window that opens is
    /// handed to a handler, message boxes are recorded and answered No/OK.
    /// </summary>
    public static class Ui
    {
        /// <summary>Texts of the message boxes shown during the last Run.</summary>
        public static readonly List<string> Messages = new List<string>();

        public static void Run(Action action, Action<Form> handle = null)
        {
            Messages.Clear();
            Exception error = null;
            Thread t = new Thread(() =>
            {
                HashSet<Form> seen = new HashSet<Form>();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Visible || !f.Modal || !seen.Add(f)) continue;
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            Messages.Add(text == null ? f.Text : (string)text.GetValue(f));
                            f.Close();
                        }
                        else
                        {
                            // handed on through the message queue, so the handler may open further modal windows
                            Form form = f;
                            form.BeginInvoke((Action)(() =>
                            {
                                try { if (handle != null) handle(form); else form.Close(); }
                                catch (Exception ex) { error = ex; form.Close(); }
                            }));
                        }
                    }
                };
                timer.Start();
                try { action(); } catch (Exception e) { error = e; }
                timer.Dispose();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            if (!t.Join(TimeSpan.FromSeconds(60))) throw new TimeoutException("UI did not finish");
            if (error != null) throw new Exception("UI code failed", error);
        }

        /// <summary>Fills the file name of Mono's open/save dialog window and confirms it.</summary>
        public static void ChooseFile(Form dialog, string fileName)
        {
            All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = fileName;
            dialog.AcceptButton.PerformClick();
        }

        /// <summary>A private field of a form (or of the form it derives from), e.g. one of its controls.</summary>
        public static T Get<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); ; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null) return (T)field.GetValue(owner);
            }
        }

        /// <summary>Clicks a menu item (a private field of the form) as the user would.</summary>
        public static void Click(object owner, string item)
        {
            Get<ToolStripItem>(owner, item).PerformClick();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }
    }
}
