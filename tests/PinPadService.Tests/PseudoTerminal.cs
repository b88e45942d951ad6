using System.Diagnostics;

namespace PinPadService.Tests
{
    /// <summary>
    /// A pair of linked pseudo-terminals made by socat: the library opens PortName, the stand-in DevicePortName
    /// </summary>
    public sealed class PseudoTerminal : IDisposable
    {
        private readonly Process socat;

        public PseudoTerminal()
        {
            // A GUID in the link names keeps pairs made at the same time from clashing in the temp
            // folder.
            var name = Path.Combine(Path.GetTempPath(), "pinpad-" + Guid.NewGuid().ToString("N"));
            this.PortName = name + "-host";
            this.DevicePortName = name + "-device";
            // raw,echo=0 passes bytes unchanged and does not echo them back to the sender.
            this.socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={this.PortName} pty,raw,echo=0,link={this.DevicePortName}") { RedirectStandardError = true });
            // socat makes the links after it starts, so the code polls for them. It gives up after
            // 101 waits of 50 ms, about 5 s.
            for (var wait = 0; !(File.Exists(this.PortName) && File.Exists(this.DevicePortName)); wait++)
            {
                if (wait > 100)
                {
                    throw new InvalidOperationException("socat did not make the pseudo-terminals");
                }

                Thread.Sleep(50);
            }
        }

        public string PortName { get; }

        public string DevicePortName { get; }

        /// <summary>
        /// What the job threw, run on a thread of its own so that a job that hangs on the line fails the test instead
        /// </summary>
        public static Exception ExceptionOf(Action job)
        {
            Exception error = null;
            // Record.Exception gives null when the job ends without throwing.
            var thread = new Thread(() => error = Xunit.Record.Exception(job));
            thread.Start();
            // After 30 s the test fails, but the thread is left running.
            Xunit.Assert.True(thread.Join(TimeSpan.FromSeconds(30)), "the job hangs");
            return error;
        }

        public void Dispose()
        {
            // WaitForExit makes sure socat has exited before the process object is disposed.
            this.socat.Kill();
            this.socat.WaitForExit();
            this.socat.Dispose();
        }
    }
}
