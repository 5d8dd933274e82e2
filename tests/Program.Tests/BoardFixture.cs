using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Starts the board stand-in (stubs/board) in a new directory and makes it the working
    /// directory, where the program finds its links COM7 and COM8.
    /// </summary>
    public class BoardFixture : IDisposable
    {
        public const string MacAddress = "0123456789ABCDEF";
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "board-" + Guid.NewGuid().ToString("N"));
        private static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/board"));

        public BoardFixture()
        {
            Run("start.sh", Dir + " --mac-address 0x" + MacAddress + " --channel 11 --trim 0=" + MacAddress + " --trim 1=0000001A --trim 2=00000006 --trim 3=00000000 --trim 4=00000002");
            Environment.CurrentDirectory = Dir;
        }

        // Sends a signal (STOP, CONT) to the board's process, the third in board.pids.
        public void Signal(string signal)
        {
            string pid = State("board.pids").Split('\n')[2];
            using (Process kill = Process.Start(new ProcessStartInfo("kill", "-" + signal + " " + pid) { UseShellExecute = false }))
                kill.WaitForExit();
        }

        public string State(string file)
        {
            return File.ReadAllText(Path.Combine(Dir, file));
        }

        // The trim of that type the board holds, in hex ("-": none).
        public string Trim(int type)
        {
            return State("trims.txt").Split('\n').First(line => line.StartsWith(type + " ")).Split(' ')[1];
        }

        public void Dispose()
        {
            Run("stop.sh", Dir);
        }

        private static void Run(string script, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("sh", Path.Combine(Stubs, script) + " " + arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }

    [CollectionDefinition("board")]
    public class BoardCollection : ICollectionFixture<BoardFixture> { }
}
