using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriraVo.Communication;
using BriraVo.ZIGBEE;
using Xunit;
using static BriraVo.ZIGBEE.ProtocolHdlc;

namespace Zigbee.Tests
{
    // Device and ZIGBEEPort's async calls against the board stand-in (stubs/board) on its MAC link.
    // Needs the pty shim preloaded (tests/run.sh does it).
    public class DevicePortTests : IDisposable
    {
        private const ulong MacAddress = 0x0123456789ABCDEF;
        private static readonly string Board = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/board"));
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "zigbee-board-" + Guid.NewGuid().ToString("N"));

        public DevicePortTests()
        {
            // The start-up values are the ones the test later expects back: MAC
            // 0x0123456789ABCDEF, channel 11 and trim 1 = A1B2C3D4.
            Run("start.sh", m_dir + " --mac-address 0x" + MacAddress.ToString("X16") + " --channel 11 --status 0x00 --trim 1=A1B2C3D4");
        }

        public void Dispose()
        {
            Run("stop.sh", m_dir);
            // Run asserts a zero exit code first, so the directory is deleted only after stop.sh
            // has succeeded.
            Directory.Delete(m_dir, true);
        }

        private static void Run(string script, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("sh", Path.Combine(Board, script) + " " + arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        private string SysState()
        {
            return File.ReadAllText(Path.Combine(m_dir, "sys.txt"));
        }

        [Fact]
        public async Task AsyncSendAndReceivesThenResetAgainstTheBoard()
        {
            var device = new Device();
            Device.ZIGBEEPort port = device.zPort;
            // The port is opened at 38400 baud on the COM7 entry inside this test's directory.
            port.InitPhyDriver(new Dictionary<string, string> { { "name", Path.Combine(m_dir, "COM7") }, { "baud", "38400" } });
            Assert.True(port.Open());
            var token = CancellationToken.None;
            try
            {
                // SendAsync + ReceiveAsync by type: the MIB get of the MAC long address.
                await port.SendAsync(new MibMessage((ushort)MibEntry.MIB_MAC_LONG_ADDRESS_ID), token);
                var address = (MibMessage_MAC_LONG_ADDRESS)await port.ReceiveAsync(5000, typeof(MibMessage_MAC_LONG_ADDRESS), token);
                Assert.Equal(MacAddress, address.Value);

                // ReceiveAnyAsync: the first of the types given.
                await port.SendAsync(new MibMessage((ushort)MibEntry.MIB_PHY_IEEE_CURRENT_CHANNEL_ID), token);
                // The MIB error type is listed first, yet the reply must be the channel message,
                // holding the start-up channel 11.
                var channel = await port.ReceiveAnyAsync(5000, new[] { typeof(MibErrorMessage), typeof(MibMessage_PHY_IEEE_CURRENT_CHANNEL) }, false, token);
                Assert.Equal(11, Assert.IsType<MibMessage_PHY_IEEE_CURRENT_CHANNEL>(channel).Value);

                // ReceiveAllAsync: one of each type, in the order given; the trim reply decodes its value.
                await port.SendAsync(new SysStatusRequest(), token);
                var get = new getUserTrim();
                get.Data.trimType = 1;
                await port.SendAsync(get, token);
                // Both requests are sent before either reply is read. ReceiveAllAsync must return
                // the status confirm first and then the trim confirm.
                var all = (await port.ReceiveAllAsync(5000, new[] { typeof(SysStatusConfirm), typeof(getUserTrimConfirm) }, token)).ToList();
                Assert.Equal(2, all.Count);
                Assert.IsType<SysStatusConfirm>(all[0]);
                var trim = Assert.IsType<getUserTrimConfirm>(all[1]);
                Assert.Equal(1, trim.Data.trimType);
                Assert.Equal(1, trim.Data.Status);
                // The trim value decodes to the bytes of A1B2C3D4 given at start-up, which
                // Hex.Text renders dash-separated.
                Assert.Equal("A1-B2-C3-D4", Hex.Text(trim.Data.TrimValue));

                // A receive with nothing coming times out.
                await Assert.ThrowsAsync<TimeoutException>(() => port.ReceiveAsync(300, typeof(SysStatusConfirm), token));

                // Reset and ResetAsync send the system reset (cortex) that the board counts; it sends no reply.
                device.Reset();
                // With no reply to wait for, each reset is confirmed by polling sys.txt until the
                // count reaches 1 and then 2.
                WaitFor(() => SysState().Contains("resets 1"));
                await device.ResetAsync(token);
                WaitFor(() => SysState().Contains("resets 2"));
                Assert.Contains("last_reset_code 0x01", SysState());
            }
            finally
            {
                port.Close();
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 50 ms and fails after 5 s.
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "timed out waiting for the board");
                Thread.Sleep(50);
            }
        }
    }
}
