/*
 * Lets tests call code that opens modal windows. A WinForms timer ticks inside whatever message
 * loop is running, modal ones included. Each tick handles at most one visible form, either with
 * the next armed answer or by recording and cancelling a message box nobody armed. Tests arm
 * answers with Then, Answer or SaveAs before the call that opens the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CustomReportsInt.Tests
{
    /// <summary>
    /// Answers the dialogs a job opens, as a user would, from a timer in their modal loop. Message
    /// boxes nobody armed an answer for are recorded and closed, so no test waits on one.
    /// </summary>
    static class Ui
    {
        public static readonly List<string> Messages = new List<string>();
        static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
        /// <summary>
        /// The framework's internal message box form, looked up by name so boxes can be told apart
        /// from other forms.
        /// </summary>
        static readonly Type messageBox = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");
        static Timer timer;

        public static void Reset()
        {
            answers.Clear();
            Messages.Clear();
            // The timer is created once and restarted on each Reset, and answers left over from an
            // earlier test are dropped.
            if (timer == null)
            {
                timer = new Timer { Interval = 50 };
                timer.Tick += Tick;
            }
            timer.Start();
        }

        /// <summary>The next dialog of type T is handled by act.</summary>
        public static void Then<T>(Action<T> act) where T : Form
        {
            // BeginInvoke posts act, so it runs after this tick returns.
            answers.Enqueue(f => { if (f.GetType() != typeof(T)) return false; f.BeginInvoke(act, f); return true; });
        }

        /// <summary>The next message box is answered with result.</summary>
        public static void Answer(DialogResult result)
        {
            answers.Enqueue(f => f.GetType() == messageBox && Close(f, result));
        }

        static bool Close(Form f, DialogResult result)
        {
            // Records the box's private text, and setting DialogResult ends its modal loop.
            Messages.Add((string)messageBox.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            f.DialogResult = result;
            return true;
        }

        static void Tick(object sender, EventArgs e)
        {
            // Newest forms are tried first. Only the head answer is tried, so answers must be
            // armed in the order their dialogs appear.
            foreach (Form f in Enumerable.Reverse(Application.OpenForms.Cast<Form>().ToArray()))
            {
                if (!f.Visible) continue;
                if (answers.Count > 0 && answers.Peek()(f)) { answers.Dequeue(); return; }
                if (f.GetType() == messageBox) { Close(f, DialogResult.Cancel); return; }
            }
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(object owner, string field)
        {
            object control = Get<object>(owner, field);
            if (control is ToolStripItem item) item.PerformClick(); else ((Button)control).PerformClick();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>The next save dialog writes to path.</summary>
        public static void SaveAs(string path)
        {
            // BeginInvoke's result is never null, so the match counts as handled once the fill-in
            // is posted.
            answers.Enqueue(f => f.GetType().Name == "DialogForm" && f.BeginInvoke((Action)(() => SaveAs(f, path))) != null);
        }

        static void SaveAs(Form dialog, string path)
        {
            // The file name box is taken to be the last plain ComboBox, and the Save button is
            // matched with its '&' mnemonic stripped.
            ComboBox name = All(dialog).OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox));
            name.Text = path;
            All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }
    }
}
