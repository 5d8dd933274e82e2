using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NCS36510;
using ncs36510SerialPorts;
using Xunit;

namespace Program.Tests
{
    // Flashing a .bin file at a base address and writing the FIB from the form.
    [Collection("board")]
    public class FlashTests : IDisposable
    {
        private readonly BoardFixture board;
        private readonly Ncs36510SerialPort port = new Ncs36510SerialPort { macPortName = "COM7" };
        private readonly CompleteForm form;

        public FlashTests(BoardFixture board)
        {
            this.board = board;
            // Creating a control installs the window's context on this thread; nothing pumps it here.
            SynchronizationContext context = SynchronizationContext.Current;
            form = new CompleteForm();
            // Putting the earlier context back keeps the test's own awaits from being posted to
            // the form's unpumped context, where they might never resume.
            SynchronizationContext.SetSynchronizationContext(context);
            Assert.True(port.open());
            Field("usbPort", port);
        }

        public void Dispose()
        {
            port.closePorts();
            form.Dispose();
        }

        private void Field(string name, object value)
        {
            typeof(CompleteForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        // The flash tab's fields, as its buttons read them from the boxes.
        private void Fields(params string[] nameValue)
        {
            // Arguments come as name, value pairs, so an odd count throws on nameValue[i + 1].
            for (int i = 0; i < nameValue.Length; i += 2)
                Field(nameValue[i], nameValue[i + 1]);
        }

        private int FibWrites()
        {
            // The count is compared before and after a command, so writes from earlier tests on
            // the shared board do not matter.
            return board.State("board.log").Split('\n').Count(line => line.Contains("FIB write"));
        }

        [Theory]
        [InlineData(5000)] // two pages, then 14 packets of 64 and one of 8
        [InlineData(100)]  // shorter than a page: one packet of 64 and one of 36
        public async Task FlashFileWritesTheFileAtTheBaseAddress(int size)
        {
            byte[] image = new byte[size];
            new Random().NextBytes(image);
            string file = Path.Combine(board.Dir, "image" + size + ".bin");
            File.WriteAllBytes(file, image);
            Fields("binFileValue", file, "baseAddress", "3000");

            // The outer await only sees flashFile start; the second await waits for the inner
            // task, which ends when flashing is done.
            await await form.flashFileAsync();

            byte[] flash = File.ReadAllBytes(Path.Combine(board.Dir, "flash.bin"));
            // The image must sit at offset 0x3000 because baseAddress "3000" is parsed as hex.
            Assert.Equal(image, flash.Skip(0x3000).Take(size).ToArray());
        }

        [Fact]
        public async Task SetFibCommandSendsTheFiveValues()
        {
            Fields("baseAddress", "3000", "length", "1388", "crcRead", "ABCD1234", "version", "2", "checkSum", "5A5A");

            await await form.setFibCommandAsync();

            Assert.Equal("address_base 0x00003000\nsize 0x00001388\ncrc 0xABCD1234\nrevision 0x00000002\nchecksum 0x00005A5A\n", board.State("fib.txt"));
        }

        [Fact]
        public async Task SetFibCommandWithAFieldThatIsNotHexSendsNothing()
        {
            Fields("baseAddress", "3000", "length", "1388", "crcRead", "XYZ", "version", "2", "checkSum", "5A5A");
            int before = FibWrites();

            await await form.setFibCommandAsync();

            // "XYZ" fails the hex parse, so setFibCommand returns before sending and the count
            // stays the same.
            Assert.Equal(before, FibWrites());
        }
    }
}
