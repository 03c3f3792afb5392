/*
 * Starts the tool. During startup it runs inside an AssemblyLoader scope and counts the running
 * processes named AToolRvt. Only when exactly one is found, which is this instance, does it build
 * RvtInfoViewModel from the command-line arguments and show RvtInfoWindow modally. The process
 * then exits in both branches, including the one where the count is not 1.
 */
using System;
using System.Windows;
using File = System.IO.File;

namespace TELRANOR
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private void Application_StartUp(object sender, StartupEventArgs e)
        {
            using (new AssemblyLoader())
            {
                var result = ProcessIsRun();
                if (result == 1)
                {
                    var viewModel = new RvtInfoViewModel(e.Args);
                    var window = new RvtInfoWindow(viewModel);
                    window.ShowDialog();
                    Environment.Exit(1);
                }
                else
                {
                    Environment.Exit(1);
                }
            }
        }

        /// <summary>
        /// Counts every process named AToolRvt, including the current one, so a lone instance
        /// yields 1 and a second launch yields 2 or more.
        /// </summary>
        public int ProcessIsRun()
        {
            var result = 0;
            var processes = System.Diagnostics.Process.GetProcesses();
            foreach (var e in processes)
            {
                if (e.ProcessName.Equals("AToolRvt"))
                {
                    result += 1;
                }
            }
            return result;
        }
    }
}
