using System;

namespace LANRITRO.AppStarter
{
    internal static class Program
    {
        /// <summary>
        /// Starts the executable in the bin folder next to this launcher, or shows an error dialog
        /// when it is missing or cannot start; exceptions of other types are not caught.
        /// </summary>
        internal static void Main()
        {
            string dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            // GetDirectoryName returns null for a root path, and then Main exits without any
            // message.
            if (dir != null)
            {
                // The path is built from the launcher's own folder rather than the working
                // directory.
                string path = System.IO.Path.Combine(dir, @"bin\Lanritro.VisualTool.exe");
                if (System.IO.File.Exists(path))
                {
                    try
                    {
                        // The launcher does not wait for the started process and returns straight
                        // away.
                        System.Diagnostics.Process.Start(path);
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        ShowMessage(path, ex);
                    }
                    catch (ObjectDisposedException ex)
                    {
                        ShowMessage(path, ex);
                    }
                    catch (System.IO.FileNotFoundException ex)
                    {
                        // The file can still vanish between the Exists check and the start.
                        ShowFileNotFoundMessage(path, ex);
                    }
                }
                else
                    ShowFileNotFoundMessage(path);
            }
        }

        /// <summary>
        /// When ex is null, ex?.Message is null and adds nothing, so the text ends after the
        /// installation hint.
        /// </summary>
        private static void ShowFileNotFoundMessage(string path, Exception ex = null) => System.Windows.Forms.MessageBox.Show("Application not in bin folder.\r\nLocation: " + path + "\r\nPlease check your installation.\r\n" + ex?.Message, "LANRITRO.VisualTool Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);

        private static void ShowMessage(string path, Exception ex) => System.Windows.Forms.MessageBox.Show("Application could not be started.\r\nLocation: " + path + "\r\n" + ex.Message, "LANRITRO.VisualTool Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
    }
}
