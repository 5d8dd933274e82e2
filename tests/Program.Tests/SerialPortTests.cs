using System;
using System.IO;
using ncs36510SerialPorts;
using Xunit;

namespace Program.Tests
{
    // Finding the board on its two links and reading its MAC address.
    [Collection("board")]
    public class SerialPortTests
    {
        private readonly BoardFixture board;

        public SerialPortTests(BoardFixture board)
        {
            this.board = board;
        }

        [Fact]
        public void OpenFindsTheBoardAndReadsItsMacAddress()
        {
            Ncs36510SerialPort port = new Ncs36510SerialPort { macPortName = "COM7" };
            try
            {
                Assert.True(port.open());
                Assert.Equal("COM7", port.macPortName);
                Assert.Equal("COM8", port.phyPortName);
                // Any 0x prefixes are removed before comparing, so the fixture's 16 hex digits
                // need only appear somewhere in the address text.
                Assert.Contains(BoardFixture.MacAddress, port.macPortAddress.Replace("0x", ""));
            }
            finally
            {
                port.closePorts();
            }
        }

        [Fact]
        public void ClosingTheWindowClosesBothPorts()
        {
            Window window = new Window(board);
            window.Run(() =>
            {
                Ncs36510SerialPort port = window.Field<Ncs36510SerialPort>("usbPort");
                // Reading Handle forces the form's window to be created before Close is called.
                Assert.NotEqual(IntPtr.Zero, window.Form.Handle);

                window.Form.Close();

                Assert.False(port.openMacPortCheck());
                Assert.False(port.openPhyPortCheck());
            });
        }

        [Fact]
        public void OpenWithoutABoardReturnsFalse()
        {
            // The empty subdirectory lacks the COM7 and COM8 links, so open finds no board there.
            string empty = Directory.CreateDirectory(Path.Combine(board.Dir, "empty")).FullName;
            Environment.CurrentDirectory = empty;
            try
            {
                Assert.False(new Ncs36510SerialPort { macPortName = "COM7" }.open());
            }
            finally
            {
                Environment.CurrentDirectory = board.Dir;
            }
        }
    }
}
