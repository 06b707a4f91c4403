using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PeldeVex.Tests
{
    /// <summary>
    /// Starts the program as a user does, through Program.Main with no licence key, on a UI thread of its own;
    /// tests run their steps on that thread through Run.
    /// </summary>
    public sealed class App : IDisposable
    {
        public MainForm_Ribbon Form { get; private set; }
        public Exception LastUnhandled { get; set; }
        private readonly Thread _ui;

        public App()
        {
            var ready = new ManualResetEventSlim();
            _ui = new Thread(() =>
            {
                Application.Idle += Ready;
                void Ready(object s, EventArgs e)
                {
                    Form = Application.OpenForms.OfType<MainForm_Ribbon>().FirstOrDefault();
                    if (Form == null || !Form.Visible) return;
                    Application.Idle -= Ready;
                    // The program's handler shows a dialog; the tests take the exception instead.
                    var programHandler = typeof(MainForm_Ribbon).Assembly.GetType("PeldeVex.Program").GetMethod("Application_ThreadException", BindingFlags.NonPublic | BindingFlags.Static);
                    Application.ThreadException -= (System.Threading.ThreadExceptionEventHandler)Delegate.CreateDelegate(typeof(System.Threading.ThreadExceptionEventHandler), programHandler);
                    Application.ThreadException += (_, a) => LastUnhandled = a.Exception;
                    ready.Set();
                }
                var main = typeof(MainForm_Ribbon).Assembly.GetType("PeldeVex.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                main.Invoke(null, new object[] { new string[0] });
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.IsBackground = true;
            _ui.Start();
            if (!ready.Wait(TimeSpan.FromSeconds(120)))
                throw new TimeoutException("The main window did not start.");
        }

        public MAPVXGisViewer Viewer => Form.MAPVXGisViewer;

        /// <summary>
        /// Runs a step on the UI thread, then lets the window handle what the step queued. A message box that opens
        /// meanwhile holds the pump, so the wait for it is bounded and the box can be answered. What a handler threw
        /// meanwhile fails the step, with that exception.
        /// </summary>
        public T Run<T>(Func<T> step)
        {
            T result = (T)Form.Invoke(step);
            Form.BeginInvoke(new Action(Application.DoEvents)).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(5));
            Exception thrown = LastUnhandled;
            LastUnhandled = null;
            if (thrown != null)
                throw new Exception("A handler threw: " + thrown.Message, thrown);
            return result;
        }

        public void Run(Action step) => Run(() => { step(); return 0; });

        /// <summary>
        /// Clicks the ribbon tool with this key in the window's menu, as a user does; it must be shown and enabled.
        /// The click is queued, so a dialog it opens can be answered with Dialog or Answer afterwards.
        /// </summary>
        public void Click(string key)
        {
            ToolStripItem item = Run(() => Find(Form.MainMenuStrip.Items, key));
            Assert.True(item != null, key + " is not in the menu");
            Assert.True(Run(() => item.Enabled && item.Available && item.OwnerItem.Enabled), key + " is not enabled");
            Form.BeginInvoke(new Action(() =>
            {
                try { item.PerformClick(); }
                catch (Exception e) { LastUnhandled = e; }
            }));
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string key)
        {
            // A popup tool that is also a button shows itself first in its own menu: that entry is the one to click.
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripDropDownItem dropDown && Find(dropDown.DropDownItems, key) is ToolStripItem found)
                    return found;
                if (item.Tag is Infragistics.Win.UltraWinToolbars.ToolBase tool && tool.Key == key)
                    return tool is Infragistics.Win.UltraWinToolbars.PopupMenuTool && item is ToolStripDropDownItem popup && popup.DropDownItems.Count > 0 && popup.DropDownItems[0].Tag == null
                        ? popup.DropDownItems[0] : item;
            }
            return null;
        }

        /// <summary>Waits for a window of type T to open, then runs the step on it on the UI thread.</summary>
        public void Dialog<T>(Action<T> step) where T : Form
        {
            T form = WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));
            Run(() => step(form));
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public string Answer(DialogResult answer = DialogResult.OK)
        {
            Form box = WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible));
            string text = Run(() =>
            {
                box.DialogResult = answer;
                return box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) as string;
            });
            // Until the box has closed, the program's code after it has not run.
            WaitFor(() => box.IsDisposed || !box.Visible ? box : null);
            return text;
        }

        /// <summary>Waits for a dialog of Mono's own (file, folder or print dialog) to open.</summary>
        internal Form MonoDialog() => WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Namespace == "System.Windows.Forms"));

        /// <summary>
        /// Answers Mono's file dialog as a user does: types the path into its name box and accepts it (null cancels it),
        /// then waits until it has closed.
        /// </summary>
        public void FileDialog(string path)
        {
            Form box = MonoDialog();
            Run(() =>
            {
                if (path == null)
                {
                    ((Button)box.CancelButton).PerformClick();
                    return;
                }
                var name = All(box).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                ((Button)box.AcceptButton).PerformClick();
            });
            // Until it has closed, the window beneath it takes no clicks.
            for (int i = 0; i < 100 && Run(() => !box.IsDisposed && box.Visible); i++)
                Thread.Sleep(100);
        }

        internal static System.Collections.Generic.IEnumerable<Control> All(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        private T WaitFor<T>(Func<T> find) where T : class
        {
            for (int i = 0; i < 300; i++)
            {
                T found = Run(find);
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            throw new TimeoutException("Nothing opened.");
        }

        public void Dispose()
        {
            try { Form.Invoke(new Action(() => Application.ExitThread())); } catch (Exception) { }
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<App> { }
}
