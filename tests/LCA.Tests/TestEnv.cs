/*
 * Shared setup for the tests. TestEnv points ComSpec and PATH at the stubs folder, makes data
 * folders and reaches private members by reflection. Responder answers dialogs from a WinForms
 * timer while tests wait in modal loops or in Pump, and Logger runs logger.py on a free port.
 * Parallel test runs are turned off for the assembly, because the tests share environment
 * variables, the UI culture and Application.OpenForms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace belnofen.security.dl30.LCA.Tests
{
    /// <summary>
    /// The stand-ins the program finds on this machine (cmd for ComSpec, rundll32.exe and openssl
    /// on PATH), temporary data folders, and reflection on the forms' private members.
    /// </summary>
    internal static class TestEnv
    {
        public static readonly string Stubs;

        static TestEnv()
        {
            // Walks up from the test assembly's folder until a parent contains a stubs folder.
            DirectoryInfo di = new FileInfo(typeof(TestEnv).Assembly.Location).Directory;
            while (!Directory.Exists(Path.Combine(di.FullName, "stubs")))
                di = di.Parent;
            Stubs = Path.Combine(di.FullName, "stubs");
            // Runs once, before the first use of TestEnv, so every program run in the tests finds
            // the stubs first; the ':' separator is the Unix one.
            Environment.SetEnvironmentVariable("ComSpec", Path.Combine(Stubs, "cmd"));
            Environment.SetEnvironmentVariable("PATH", Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        public static string NewDataFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "lca-test-" + Guid.NewGuid().ToString("N"));
            // Each folder has a unique name and starts with the openssl, TMP and TMP/SSL
            // subfolders.
            foreach (string sub in new[] { "openssl", "TMP", "TMP/SSL" })
                Directory.CreateDirectory(Path.Combine(path, sub));
            return path;
        }

        public static object Get(object target, string field)
        {
            // Only fields are found, on the object's runtime type; private fields declared in a
            // base class are not.
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(Type type, object target, string method, params object[] args)
        {
            try
            {
                return type.GetMethod(method, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Throws the exception the method itself raised, not the reflection wrapper.
                throw e.InnerException;
            }
        }

        /// <summary>Clicks a button as a user would, after the current message is handled.</summary>
        public static void Click(Form form, string button)
        {
            Button b = (Button)Get(form, button);
            // Posted rather than run at once, so the click happens after the current Responder
            // tick or handler returns. A modal dialog the click opens then does not block the
            // caller.
            form.BeginInvoke((MethodInvoker)b.PerformClick);
        }

        /// <summary>Clicks a toolbar button of the main window.</summary>
        public static void Press(FMain2 main, string button)
        {
            ((ToolStripButton)Get(main, button)).PerformClick();
        }

        /// <summary>Runs the message loop until the condition holds.</summary>
        public static void Pump(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                // Fails the test after 60 seconds; each pass handles pending messages, then sleeps
                // 20 ms.
                Assert.True(sw.Elapsed.TotalSeconds < 60, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static string OpenSsl(string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("openssl", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(psi))
            {
                // Standard output is read to its end, then standard error, and both are returned
                // together.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        public static LCA NewCA(string path)
        {
            LCA lca = new LCA { O = "Acme" };
            // The LCA is saved as non-empty only after CreateLCA succeeds.
            Assert.True(SSLProcess.CreateLCA(new DirectoryInfo(path), lca));
            lca.IsEmpty = false;
            Common.SaveLCA(path, ref lca);
            return lca;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port; the listener is stopped so the
            // port is free again for the caller.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }

    /// <summary>
    /// Answers the dialogs the program opens, as a user would: each message box is recorded and
    /// answered (OK or Yes unless an answer is queued), and each other dialog that comes on top
    /// runs the next step given for its type.
    /// </summary>
    internal sealed class Responder : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread, also inside the message loops of modal dialogs,
        /// so steps run while ShowDialog waits.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// Each step holds a form type name, a readiness check and the action, and steps run
        /// strictly in queue order.
        /// </summary>
        private readonly Queue<Tuple<string, Func<Form, bool>, Action<Form>>> _steps = new Queue<Tuple<string, Func<Form, bool>, Action<Form>>>();
        /// <summary>
        /// Message boxes already answered, so one that is still closing is not recorded twice.
        /// </summary>
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private int _wait;
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();

        public Responder()
        {
            _timer.Tick += OnTick;
            _timer.Start();
        }

        public int Pending { get { return _steps.Count; } }

        /// <summary>Queues a step for the next dialog of type T on top, once ready says so.</summary>
        public Responder On<T>(Action<T> step, Func<T, bool> ready = null) where T : Form
        {
            return On(typeof(T).Name, f => step((T)f), f => ready == null || ready((T)f));
        }

        public Responder On(string formType, Action<Form> step, Func<Form, bool> ready = null)
        {
            _steps.Enqueue(Tuple.Create(formType, ready ?? (f => true), step));
            return this;
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Post-decrement: after a step sets _wait to 3, the next three ticks, about 150 ms,
            // are skipped, giving the step's effects time to show.
            if (_wait-- > 0)
                return;
            // The 90 seconds run from when the Responder was created, not from the last step.
            if (_clock.Elapsed.TotalSeconds > 90)
            {
                // Past any step's time: every dialog is closed, so the test fails instead of hanging.
                foreach (Form f in new ArrayList(Application.OpenForms))
                    if (f.Modal)
                        f.DialogResult = DialogResult.Abort;
                return;
            }
            Form top = null;
            // The last visible, unanswered form in OpenForms, which lists forms in order of
            // opening, is taken as the top one.
            foreach (Form f in new ArrayList(Application.OpenForms))
                if (f.Visible && !_answered.Contains(f))
                    top = f;
            if (top == null)
                return;
            // Mono's message box form; its text and buttons are read from private fields.
            if (top.GetType().Name == "MessageBoxForm")
            {
                _answered.Add(top);
                Messages.Add((string)TestEnv.Get(top, "msgbox_text"));
                MessageBoxButtons buttons = (MessageBoxButtons)TestEnv.Get(top, "msgbox_buttons");
                // A queued answer is used first; otherwise Yes for Yes/No boxes and OK for the
                // rest.
                top.DialogResult = Answers.Count > 0 ? Answers.Dequeue()
                    : buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
            }
            else if (_steps.Count > 0 && _steps.Peek().Item1 == top.GetType().Name && _steps.Peek().Item2(top))
            {
                // Reached only when the front step names the top form's type and its check passes,
                // so steps are never skipped or reordered.
                _steps.Dequeue().Item3(top);
                _wait = 3;
            }
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }

    /// <summary>The logger stand-in (stubs/logger.py), run in its own folder.</summary>
    internal sealed class Logger : IDisposable
    {
        private readonly Process _process;
        public readonly int Port = TestEnv.FreePort();
        public readonly string Folder;

        public Logger(string folder, string id, string password, string extra = "")
        {
            Folder = folder;
            // logger.py writes into received under its working folder, which is why
            // WorkingDirectory is the given folder.
            ProcessStartInfo psi = new ProcessStartInfo("python3",
                string.Format("\"{0}\" --id {1} --password {2} --out received --port {3} {4}", Path.Combine(TestEnv.Stubs, "logger.py"), id, password, Port, extra))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            _process = Process.Start(psi);
            // Blocks until the first output line, which must start with logger ready, so the tests
            // send only once the logger listens.
            Assert.StartsWith("logger ready", _process.StandardOutput.ReadLine());
        }

        public byte[] Received(string name)
        {
            return File.ReadAllBytes(Path.Combine(Folder, "received", name));
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
