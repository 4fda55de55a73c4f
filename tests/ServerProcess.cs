/*
 * Runs the server executable under mono from the solution root and keeps what it prints. The
 * constructor returns only after the first printed line, and Dispose ends the process. Mono is
 * also used on its own to run the command-line tool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    // The activation server stand-in, started on port 3128 for one test; Output holds the requests it printed.
    sealed class ServerProcess : IDisposable
    {
        internal static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        internal ServerProcess(string args = "")
        {
            ManualResetEvent listening = new ManualResetEvent(false);
            process = Mono("stubs/ActivationServer/bin/Debug/net48/ActivationServer.exe " + args);
            // Every line sets the event, and the server prints its first line only after it starts
            // listening. The lock is needed because lines are appended on a reader thread while
            // Output may be reading them.
            process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); listening.Set(); };
            process.BeginOutputReadLine();
            Assert.True(listening.WaitOne(30000), "the server stand-in didn't start");
        }

        internal string Output
        {
            get { lock (output) return output.ToString(); }
        }

        // Starts mono from the project's root, as the README does.
        internal static Process Mono(string args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", args) { WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = "stubs/registry";
            return Process.Start(info);
        }

        private static string FindRoot(string dir)
        {
            // TrimEnd makes each step go up one level: "/r/tests/bin/" becomes "/r/tests/bin",
            // whose directory is "/r/tests".
            return File.Exists(Path.Combine(dir, "Program.sln")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        public void Dispose()
        {
            // Waiting for the exit frees the port before the next test starts its own server.
            process.Kill();
            process.WaitForExit();
        }
    }
}
