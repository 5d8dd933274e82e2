using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NCS36510;
using ncs36510SerialPorts;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The window connected to the board, run on a thread of its own with its message loop;
    /// the message boxes it shows are closed as the user would, their "caption: text" kept.
    /// </summary>
    public class Window
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly BoardFixture board;
        public readonly List<string> Boxes = new List<string>();
        public CompleteForm Form { get; private set; }

        public Window(BoardFixture board)
        {
            this.board = board;
        }

        public T Field<T>(string name)
        {
            return (T)typeof(CompleteForm).GetField(name, Private).GetValue(Form);
        }

        // Calls a handler as the window does on a click.
        public void Click(string handler)
        {
            typeof(CompleteForm).GetMethod(handler, Private).Invoke(Form, new object[] { null, EventArgs.Empty });
        }

        // Runs the window's message loop until done holds.
        public void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out; board.log: " + board.State("board.log"));
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void Run(Action test)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                Ncs36510SerialPort port = new Ncs36510SerialPort { macPortName = "COM7" };
                // Mono's WindowsFormsSynchronizationContext hands every await back through one control,
                // made by the first thread of the process that made a control: point it at this thread.
                FieldInfo invoker = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
                object first = null;
                try
                {
                    using (Form = new CompleteForm())
                    using (Control here = new Control())
                    using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        here.CreateControl();
                        first = invoker.GetValue(null);
                        invoker.SetValue(null, here);
                        Assert.True(port.open());
                        typeof(CompleteForm).GetField("usbPort", Private).SetValue(Form, port);
                        closer.Tick += delegate
                        {
                            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                            {
                                Boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", Private).GetValue(box));
                                box.Close();
                            }
                        };
                        closer.Start();
                        test();
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                if (first != null)
                    invoker.SetValue(null, first);
                port.closePorts();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw error;
        }
    }
}
