/*
 * Downloads a zip archive from a URL (the first command-line argument or a built-in default) into
 * a launcher folder under Program Files, printing progress with fixed pauses between steps. The
 * same address is fetched twice: first to master.zip before any banner appears, then to
 * Updates.zip once the Updates folder is ensured. DownloadFileWithCheck turns any download
 * exception into a false return, which aborts only the second step. On success the archive is
 * opened with Explorer and the console waits two minutes before exiting.
 */
using System;
using System.Net;

namespace Updater
{
    class Program
    {
        static void Main(string[] args)
        {
            // Starts Here
            string updateAddress = args.Length > 0 ? args[0] : "https://updates.example/Update/archive/master.zip";
            // The base folder must exist before DownloadFile can write master.zip into it.
            if (!System.IO.Directory.Exists (@"C:\Program Files\CivLife-Launcher\"))
            {
                System.IO.Directory.CreateDirectory(@"C:\Program Files\CivLife-Launcher\");
            }

            // A failure here only prints a message; the run continues either way.
            if (!DownloadFileWithCheck(updateAddress, @"C:\Program Files\CivLife-Launcher\master.zip"))
            {
                Console.WriteLine("Error: Faild to Download File");
            }
            else
                Console.WriteLine("Successfully");

            // Title
            Console.Title = "CivLife Auto-Updater";
            Console.BackgroundColor = ConsoleColor.Black;
            Console.ForegroundColor = ConsoleColor.Red;

            Console.WriteLine("CivLife Auto-Updater Developed by Alex, Sam, Robin\n\nThis program checks the CivLife Launcher for new updates\nPlease wait 7 seconds to continue...");
            Console.ResetColor();

            System.Threading.Thread.Sleep(7000);

            // Targeted Folder and Location (Check)

            if (System.IO.Directory.Exists(@"C:\Program Files\CivLife-Launcher\Updates"))
            {
                Console.WriteLine("Folder found...");
                System.Threading.Thread.Sleep(2000);
            }

            else
            {
                // Nothing is created in this branch; creation happens in the check below.
                Console.WriteLine("Folder not found! Folder is being created ...");
                System.Threading.Thread.Sleep(4000);
            }

            // Directory Saved (Save)
            if (!System.IO.Directory.Exists(@"C:\Program Files\CivLife-Launcher\Updates"))
                System.IO.Directory.CreateDirectory(@"C:\Program Files\CivLife-Launcher\Updates");

            Console.WriteLine("Folder Directory Saved!");

            System.Threading.Thread.Sleep(5000);

            // Downloads Update Patch (Patch)

            if (!DownloadFileWithCheck(updateAddress, @"C:\Program Files\CivLife-Launcher\Updates.zip"))
            {
                Console.WriteLine("Error: Error downloading from the update");
                System.Threading.Thread.Sleep(4000);
                return;
            }

            Console.BackgroundColor = ConsoleColor.Black;
            Console.ForegroundColor = ConsoleColor.Red;

            Console.WriteLine("Update successfully installed\nDirectory: C:\\Program Files\\CivLife-Launcher\n\nThe window closes automatically in 120 seconds...");
            Console.WriteLine("Follow Steps\n Step 1: Extract Files inside Update-master to the location of your original launcher.");

            // Passing the zip path to explorer.exe opens the archive for the manual extract step.
            System.Diagnostics.Process.Start("explorer.exe", @"C:\Program Files\CivLife-Launcher\Updates.zip");

            Console.ResetColor();

            System.Threading.Thread.Sleep(120000);
        }

        public static bool DownloadFileWithCheck(string webAddress, string path)
        {
            // An empty WebProxy sends requests directly instead of through the default proxy.
            WebRequest.DefaultWebProxy = new WebProxy();
            WebClient downloader = new WebClient();
            // Any exception, such as a bad URL or an unwritable path, yields false, and the client
            // is disposed on both paths.
            try
            {
                downloader.DownloadFile(webAddress, path);
            }
            catch (Exception)
            {
                downloader.Dispose();
                return false;
            }
            downloader.Dispose();
            return true;
        }
    }
}
