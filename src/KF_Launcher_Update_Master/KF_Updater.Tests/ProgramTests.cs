/*
 * Runs the updater's entry point in-process with one URL argument and checks what it leaves
 * behind. The first test serves fixed bytes from a local HttpListener and expects both files under
 * the fixed launcher folder to hold them. The second test captures console output, targets a port
 * with no listener, and expects error text without success text. Both tests change process-wide
 * state, the current directory and Console.Out.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Updater;
using Xunit;

namespace KF_Updater.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void RunDownloadsTheUpdateArchive()
        {
            byte[] archive = Encoding.ASCII.GetBytes("update archive");
            using HttpListener server = new HttpListener();
            server.Prefixes.Add("http://localhost:8089/");
            server.Start();
            // Background loop answers every request with the same body, so any path the updater
            // requests receives the archive bytes.
            Task.Run(() => { while (true) server.GetContext().Response.Close(archive, false); });
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);

            // The string array is wrapped in an object array so it binds as the single args
            // parameter of Main.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "http://localhost:8089/Update/archive/master.zip" } });

            // Absolute paths, so the results do not depend on the temporary working directory.
            Assert.Equal(archive, File.ReadAllBytes(@"C:\Program Files\CivLife-Launcher\Updates.zip"));
            Assert.Equal(archive, File.ReadAllBytes(@"C:\Program Files\CivLife-Launcher\master.zip"));
        }

        [Fact]
        public void RunReportsNoSuccessWhenNothingListens()
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);

            // Port 1 is expected to refuse the connection, driving the download error branch.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "http://localhost:1/master.zip" } });

            Assert.Contains("Error: Error downloading from the update", output.ToString());
            Assert.DoesNotContain("Successfully", output.ToString());
            Assert.DoesNotContain("Update successfully installed", output.ToString());
        }
    }
}
