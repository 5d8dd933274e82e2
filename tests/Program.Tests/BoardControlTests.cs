using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ncs36510SerialPorts;
using Xunit;

namespace Program.Tests
{
    // The board-control calls of Ncs36510SerialPort.
    [Collection("board")]
    public class BoardControlTests : IDisposable
    {
        private readonly BoardFixture board;
        /// <summary>
        /// Only the MAC link is named here; open fills in the PHY link itself (COM8, as
        /// SerialPortTests checks).
        /// </summary>
        private readonly Ncs36510SerialPort port = new Ncs36510SerialPort { macPortName = "COM7" };

        public BoardControlTests(BoardFixture board)
        {
            this.board = board;
            Assert.True(port.open());
        }

        public void Dispose()
        {
            port.closePorts();
        }

        // The test-mode calls return before the board answers; waits for the board's state.
        private void WaitFor(string file, string text)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 20 ms and fails once 5 s pass without the file containing text. The
            // file's current contents go into the failure message.
            while (!board.State(file).Contains(text))
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, file + " never held " + text + ": " + board.State(file));
                Thread.Sleep(20);
            }
        }

        // The program's log lines that tell of a test-mode call whose confirm never came.
        private static int Timeouts()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NCS36510.log");
            // Counts the lines of NCS36510.log, next to the test binaries, that mention a confirm
            // or set3 timeout. A missing log counts as zero, so tests compare counts before and
            // after.
            return File.Exists(log) ? File.ReadAllLines(log).Count(line => line.Contains("Timeout on confirm reception") || line.Contains("Timeout on set3")) : 0;
        }

        [Fact]
        public async Task StatusResetAndPhyLinkReachTheBoard()
        {
            Assert.StartsWith("Received Status: 0x00", port.BootloaderStatus());
            port.write("hello\n");
            Assert.Equal("ERROR: unknown command 'hello'", port.singleRead());
            // The reset count is the second word on the second line of sys.txt. For example,
            // "resets 4" must read "resets 5" after the reset.
            int resets = int.Parse(board.State("sys.txt").Split('\n')[1].Split(' ')[1]);

            // Reset yields a task whose result is another task; awaiting both waits for the whole
            // reset before sys.txt is checked.
            await await port.Reset();

            Assert.Contains("resets " + (resets + 1), board.State("sys.txt"));
            // After a reset the program looks for the board again on closed ports.
            port.closePorts();
            Assert.Equal("found", port.getCurrentStateBoard());
            port.closePorts();
            Assert.Equal("found", port.getCurrentErrorStateBoard());
            port.closePorts();
            // An empty working directory holds no COM7 or COM8 links, so the board cannot be found
            // there. The finally restores the fixture's directory for the other tests.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(board.Dir, "empty")).FullName;
            try
            {
                Assert.Equal("not found", port.getCurrentErrorStateBoard());
            }
            finally
            {
                Environment.CurrentDirectory = board.Dir;
            }
        }

        [Theory]
        [InlineData(true, "1A3", "32kHz enabled 1 trim 031A0000")]  // odd length: the lone digit is the first byte
        [InlineData(false, "1A2B", "32MHz enabled 1 trim 2B1A0000")] // even length: pairs from the last byte back
        public void TrimTestModePacksTheHexDigits(bool kHz, string trim, string state)
        {
            // The log count is taken first, so the final check passes only if none of the calls
            // here added a timeout line.
            int timeouts = Timeouts();
            if (kHz)
            {
                port.fenable32KHzTestMode();
                WaitFor("testmode.txt", "32kHz enabled 1");
                port.fset32KHzTrimTestMode(trim);
                WaitFor("testmode.txt", state);
                port.fdisable32KHzTestMode();
            }
            else
            {
                port.fenable32MHzTestMode();
                WaitFor("testmode.txt", "32MHz enabled 1");
                port.fset32MHzTrimTestMode(trim);
                WaitFor("testmode.txt", state);
                port.fdisable32MHzTestMode();
            }
            WaitFor("testmode.txt", (kHz ? "32kHz" : "32MHz") + " enabled 0");
            Thread.Sleep(1200); // each call waits up to 1 s for its confirm
            Assert.Equal(timeouts, Timeouts());
        }

        [Fact]
        public void SetRtsOnAClosedPortFails()
        {
            // SetRts returns "success" while the port is open and "ERROR" once closePorts has run;
            // both open checks then report false.
            Assert.Equal("success", port.SetRts(1));

            port.closePorts();

            Assert.Equal("ERROR", port.SetRts(1));
            Assert.False(port.openMacPortCheck());
            Assert.False(port.openPhyPortCheck());
        }
    }
}
