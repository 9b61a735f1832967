/*
 * Runs the desktop application as a single instance: Main takes a named system mutex and calls Go
 * only if this process created it. Go clears trace output, logs the command-line arguments and
 * passes a lone argument to the main window as the file to open. When DEMO is false and activation
 * is needed, the activation dialog must succeed before the window starts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;


namespace WelriTec
{
    static class Program
    {
        public static Boolean DEMO = true;
        public static void TellAboutDemo()
        {
            // Only shows a message box; it returns nothing and changes no state.
            System.Windows.Forms.MessageBox.Show("Ta funkcja dostępna jest w pełnej wersji programu. Zapraszamy na http://shop.example/");
        }


        private static void Go(string[] args)
        {
            Boolean enable_file_trace_log = false;
            Boolean enable_console_trace_log = false;
            // Clearing also removes the default listener, so trace output goes only to listeners
            // added below.
            Trace.Listeners.Clear();
            if (enable_file_trace_log)
            {
                string fpath = Path.Combine(Path.GetTempPath(), "MÓWik_Print_log.txt");
                TextWriterTraceListener twtl = new TextWriterTraceListener(fpath);
                twtl.Name = "TextLogger";
                twtl.TraceOutputOptions = TraceOptions.ThreadId | TraceOptions.DateTime;

                Trace.Listeners.Add(twtl);
            }
            if (enable_console_trace_log)
            {
                ConsoleTraceListener ctl = new ConsoleTraceListener(false);
                ctl.TraceOutputOptions = TraceOptions.DateTime;
                Trace.Listeners.Add(ctl);
                Trace.AutoFlush = true;
            }

            string to_open = null;
            if (args == null)
            {
                Trace.WriteLine("args is null");
            }
            else
            {
                Trace.Write("args length is ");
                Trace.WriteLine(args.Length);
                int i = 0;
                foreach (string arg in args)
                {
                    Trace.Write("args index ");
                    Trace.Write(i);
                    Trace.Write(" is [");
                    Trace.Write(arg);
                    Trace.WriteLine("]");
                    i++;
                }
                // Any other count, zero or several, leaves to_open null, and ToOpen is set to
                // null.
                if (args.Length == 1)
                {
                    to_open = args[0];
                }
            }

            // Must run before any form is created, including the activation dialog below.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!DEMO && Activator.NeedsActivation())
            {
                // A cancelled activation returns before the main window exists, so the application
                // exits.
                if (!Activate()) return;
            }
            main_window = new MainWindow();
            main_window.ToOpen = to_open;
            Application.Run(main_window);
        }

        [STAThread]
        static void Main(string[] args)
        {
            bool createdNew;
            // With initiallyOwned true, a newly created mutex is held by this thread; when
            // createdNew is false the name already exists and this thread gets no ownership.
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(true, "mowik_print_run_lock", out createdNew))
            {
                if (createdNew)
                {
                    Go(args);
                    // Reached only after Application.Run returns, so the lock is held for the
                    // whole session.
                    mutex.ReleaseMutex();
                }
                else
                {
                    MessageBox.Show("An application instance is already running ");
                }
            }
        }

        static MainWindow main_window = null;

        private static Boolean Activate()
        {
            Activator activator = new Activator();
            if (DialogResult.OK == activator.ShowDialog())
            {
                Trace.WriteLine("Activator done");
                return true;
            }
            else
            {
                MessageBox.Show("Aplikacja musi zostać aktywowana, by móc z niej korzystać.");
                return false;
            }
        }
    }
}
