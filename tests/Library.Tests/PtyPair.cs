/*
 * Creates two linked pseudo-terminals by starting socat with raw, echo-free pty ends, symlinked as
 * a and b inside a fresh temporary directory. Tests open the paths A and B as serial devices.
 * Dispose kills socat if it still runs, waits for it and deletes the directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Library.Tests
{
    // Two linked pseudo-terminals made by socat, ends A and B; Dispose stops socat.
    public sealed class PtyPair : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ptypair-" + Guid.NewGuid().ToString("N"));
        private readonly Process socat;

        public string A { get { return Path.Combine(dir, "a"); } }
        public string B { get { return Path.Combine(dir, "b"); } }

        public PtyPair()
        {
            Directory.CreateDirectory(dir);
            socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={A} pty,raw,echo=0,link={B}") { UseShellExecute = false });
            // socat creates the links asynchronously, so the constructor polls for up to about 2 s
            // (100 tries of 20 ms). It carries on even if the links never appear.
            for (int i = 0; i < 100 && !(File.Exists(A) && File.Exists(B)); i++)
                Thread.Sleep(20);
        }

        public void Dispose()
        {
            if (!socat.HasExited)
                socat.Kill();
            // Waiting for the exit before the recursive delete makes sure socat has ended before
            // its directory goes.
            socat.WaitForExit();
            Directory.Delete(dir, true);
        }
    }
}
