/*
 * Each test starts the instrument under stubs/instrument with shell scripts in a fresh temporary
 * directory. It then builds a TestScope on the INSTR path inside that directory, runs the test's
 * action and closes the scope, and only then reads instrument.txt, where the instrument records
 * its state. The instrument is stopped before its directory is deleted, both inside a finally
 * block. TestScope gives its port only a baud default, one accepted vendor and one accepted model.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using BriraVo.Communication.Phy.Uart;
using BriraVo.Equipment;
using Xunit;

namespace Equipment.Tests
{
    // ScpiDevice.Open (identify, check, reset) against the instrument stand-in
    // (stubs/instrument) on a pty; run under LD_PRELOAD=stubs/ptyshim/bin/libptyshim.so.
    public class ScpiDeviceTests
    {
        private class TestScope : ScpiDevice
        {
            private class UartPort : ScpiPort
            {
                public UartPort()
                {
                    m_supportedPhyDrivers[typeof(Uart)] = new Dictionary<string, string> { { "baud", "9600" } };
                    m_drivervendors = new List<string> { "EXAMPLE CO" };
                }
            }

            public TestScope(string portName)
            {
                m_drivermodels.Add("SCOPE-4");
                m_port = new UartPort();
                m_port.PhyDriver = new Uart();
                m_port.InitPhyDriver(new Dictionary<string, string> { { "name", portName } });
            }
        }

        // Starts the stand-in in a fresh directory, opens a TestScope on it, returns the
        // instrument's state file after closing.
        private static string[] OpenOnInstrument(string model, Action<TestScope> use)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries to the directory holding NCS36510.slnx; if no
            // ancestor holds it, GetDirectoryName ends at null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "NCS36510.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string stubs = Path.Combine(root, "stubs", "instrument");
            // The GUID keeps each run's directory apart from any other.
            string dir = Path.Combine(Path.GetTempPath(), "scpi-" + Guid.NewGuid().ToString("N"));
            // Passes the directory and the identity the instrument should report, with the model
            // taken from the test.
            Run(Path.Combine(stubs, "start.sh"), string.Format("\"{0}\" \"Example Co\" \"{1}\" 0001 1.0", dir, model));
            try
            {
                var scope = new TestScope(Path.Combine(dir, "INSTR"));
                try { use(scope); }
                finally { scope.Close(); }
                return File.ReadAllLines(Path.Combine(dir, "instrument.txt"));
            }
            finally
            {
                Run(Path.Combine(stubs, "stop.sh"), "\"" + dir + "\"");
                Directory.Delete(dir, true);
            }
        }

        private static void Run(string script, string args)
        {
            // UseShellExecute false runs sh directly; the script path is quoted so spaces in it
            // survive.
            using (Process p = Process.Start(new ProcessStartInfo("sh", "\"" + script + "\" " + args) { UseShellExecute = false }))
            {
                p.WaitForExit();
                // A failing script fails the test at this point.
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Theory]
        [InlineData("SCOPE-4", true)]
        [InlineData("OTHER-9", false)]
        public void OpenAcceptsOnlyListedModelsAndResetsThem(string model, bool expected)
        {
            bool opened = false;
            string[] state = OpenOnInstrument(model, s => opened = s.Open());
            Assert.Equal(expected, opened);
            // A listed model is reset and cleared once; an unlisted one is neither, so Open sends
            // both only after the model check passes.
            Assert.Contains(expected ? "resets 1" : "resets 0", state);
            Assert.Contains(expected ? "clears 1" : "clears 0", state);
        }

        [Fact]
        public void OpenThrowsWhenIdentityHasNotFourFields()
        {
            Exception e = null;
            // The comma in the model splits the comma-separated identity reply into five fields
            // instead of four.
            OpenOnInstrument("SCOPE,4", s => e = Record.Exception(() => s.Open()));
            // IsType requires exactly Exception, not a subclass.
            Assert.IsType<Exception>(e);
        }
    }
}
