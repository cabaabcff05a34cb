using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Drives Windows Forms code that runs its own modal and wait loops: a timer, ticking inside
    /// those loops, hands each visible form to a handler until the handler says it is dealt with.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static Ui()
        {
            // An exception in a handler leaves the code's loops instead of showing a dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        }

        internal static void Run(Action body, Func<Form, bool> handle)
        {
            var busy = new HashSet<Form>();
            var timer = new Timer { Interval = 100 };
            DateTime deadline = DateTime.Now.AddSeconds(150);
            timer.Tick += (s, e) =>
            {
                if (DateTime.Now > deadline)
                {
                    timer.Stop();
                    throw new TimeoutException("The forms were not all handled in time.");
                }
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    // Marked until handled; Mono reuses a dialog's form, so hiding it clears the mark.
                    if (!form.Visible || !Shown(form) || !busy.Add(form))
                        continue;
                    Form shown = form;
                    EventHandler hidden = null;
                    hidden = (o, a) =>
                    {
                        if (shown.Visible)
                            return;
                        busy.Remove(shown);
                        shown.VisibleChanged -= hidden;
                    };
                    form.VisibleChanged += hidden;
                    // Posted, not called: Mono does not tick a timer again while its Tick runs,
                    // and a handler may open a modal form that needs handling too.
                    form.BeginInvoke((Action)(() =>
                    {
                        if (handle(shown))
                            return;
                        busy.Remove(shown);
                        shown.VisibleChanged -= hidden;
                    }));
                }
            };
            timer.Start();
            try
            {
                body();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Whether Mono's form has finished loading and raised Shown; a form is not handed over
        /// while its Load runs.
        /// </summary>
        private static bool Shown(Form form)
        {
            return (bool)typeof(Form).GetField("shown_raised", Any).GetValue(form);
        }

        /// <summary>
        /// The text of Mono's message box form, or null for any other form.
        /// </summary>
        internal static string MessageText(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", Any);
            return text == null ? null : (string)text.GetValue(form);
        }

        internal static T Get<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        internal static void Click(Control form, string name)
        {
            Get<Button>(form, name).PerformClick();
        }

        /// <summary>
        /// Types text into a box one key at a time, as the keyboard does.
        /// </summary>
        internal static void Type(TextBox box, string text)
        {
            foreach (char key in text)
                Call(box, "WndProc", Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero));
        }

        internal static object Field(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetField(name, Any).GetValue(target is Type ? null : target);
        }

        internal static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
        }

        internal static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(90);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        internal static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "pt" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
