using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BriraVo.Communication;
using BriraVo.Communication.Phy.Uart;
using BriraVo.Communication.Parse.HDLC;

namespace BriraVo.ZIGBEE
{
    public partial class Device
    {
        public class ZIGBEEPort : Equipment.DevicePort<ADataSet>
        {
            /// <summary>
            /// Write-only. 1 drives the RTS line through a "CtrlRts" operation that is passed value
            /// == 0, so any value other than 0 drives the line as 1 does (only 1 gets the macOS DTR step).
            /// </summary>
            public uint Rts
            {
                set
                {
                    // On Mono under macOS, DTR is set to 1 before RTS is raised and set back to 0
                    // afterwards, to stop asynchronous sends from hanging. Keep these steps in
                    // this order around the RTS call.
                    if (1 == value && EnvInfo.RunningMono && EnvInfo.PlatformOS.OSX == EnvInfo.Platform)
                        {
                            //In OSX Mono and RTS leads the program to hang when transmitting asynchronosly. So, I tweaked the code in order to avoid this problem.
                            Dtr = 1;
                        }
                    this.Perform(new Operation("CtrlRts", value == 0));
                    if (1 == value && EnvInfo.RunningMono && EnvInfo.PlatformOS.OSX == EnvInfo.Platform)
                    {
                        //In OSX Mono and RTS leads the program to hang when transmitting asynchronosly. So, I tweaked the code in order to avoid this problem.
                        Dtr = 0;
                    }
                }
            }
            /// <summary>
            /// Write-only. It follows the same rule as Rts: the "CtrlDtr" operation is passed value
            /// == 0.
            /// </summary>
            public uint Dtr
            {
                set
                {
                    this.Perform(new Operation("CtrlDtr", value == 0));
                }
            }
            /// <summary>
            /// Supported Phy (Physical layer) : typeof(Uart) (= Uart)
            ///</summary>
            /// <remarks>
            /// Use this variable if you need to modify or create a new SupportedPhyDrivers
            /// </remarks>

            private Dictionary<Type, Dictionary<string, string>> m_supportedPhyDrivers = new Dictionary<Type,Dictionary<string,string>> {
                            { typeof(Uart), new Dictionary<string, string> { { "baud", "38400" }, { "databits", "8" },
                                                                             { "stopbits", "1" }, { "parity", "none" }, { "flow", "none" } } },
            };

            /// <summary>
            /// Only the UART is offered, at 38400 baud with 8 data bits, no parity, 1 stop bit and
            /// no flow control.
            /// </summary>
            public override Dictionary<Type, Dictionary<string, string>> SupportedPhyDrivers
            {
                get { return m_supportedPhyDrivers; }
            }

            /// <summary>
            /// Constructor for ZIGBEEPort
            /// </summary>
            public ZIGBEEPort() : base(new Uart(), new HdlcParser(new ProtocolHdlc() ) )
            {
            }


            /// <summary>
            /// Send the item as an asynchronous task
            /// </summary>
            /// <param name="item">Item that can be sent using the underlying hardware connection</param>
            public Task SendAsync(ADataSet item, CancellationToken token) { return TaskEx.Run(() => this.Send(item, token), token); }

            /// <summary>
            /// Receive an item (possibly of any type) as an asynchronous task
            /// </summary>
            /// <param name="nTimeout">A binding timeout. If no timeout is specified, the default one is used instead</param>
            public Task<ADataSet> ReceiveAsync(int nTimeout, CancellationToken token)
            {
                // An item that is already queued is returned at once with a timeout of 0 and no
                // worker task. Only when none is waiting does the blocking receive run on the
                // thread pool.
                ADataSet item;
                if (TryReceive(out item, 0, token)) return TaskEx.FromResult(item);
                return TaskEx.Run(() => this.Receive(nTimeout, token), token);
            }

            /// <summary>
            /// Receive an item of a given type as an asynchronous task
            /// </summary>
            /// <param name="nTimeout">A binding timeout. If no timeout is specified, the default one is used instead</param>
            /// <param name="typeItem">Type of the item to pop among the received ones</param>
            /// <exception cref="TimeoutException">The operation exceeded the specified timeout (if any)</exception>
            public Task<ADataSet> ReceiveAsync(int nTimeout, Type typeItem, CancellationToken token) { return ReceiveAsync(nTimeout, typeItem, false, token); }

            /// <summary>
            /// Receive an item of a given type as an asynchronous task
            /// </summary>
            /// <param name="timeout">A binding timeout. If no timeout is specified, the default one is used instead</param>
            /// <param name="tItem">Type of the item to pop among the received ones</param>
            /// <exception cref="TimeoutException">The operation exceeded the specified timeout (if any)</exception>
            public Task<ADataSet> ReceiveAsync(int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
            {
                ADataSet item;
                // bKeepPrecedingItems is passed to both the fast path and the blocking path, so the
                // items ahead of a match are kept or dropped the same way whichever path finds it.
                if (TryReceive(out item, 0, tItem, bKeepPrecedingItems, token)) return TaskEx.FromResult(item);
                return TaskEx.Run(() => this.Receive(timeout, tItem, bKeepPrecedingItems, token), token);
            }

            /// <summary>
            /// Same as ReceiveAny(), but executed in a dedicated asynchronous task
            /// </summary>
            public Task<ADataSet> ReceiveAnyAsync(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
            {
                ADataSet item;
                if (TryReceiveAny(out item, 0, typeItems, bKeepPrecedingItems, token)) return TaskEx.FromResult(item);
                return TaskEx.Run(() => this.ReceiveAny(timeout, typeItems, bKeepPrecedingItems, token), token);
            }

            /// <summary>
            /// Same as ReceiveAll(), but executed in a dedicated asynchronous task
            /// </summary>
            public Task<IEnumerable<ADataSet>> ReceiveAllAsync(int nTimeout, IEnumerable<Type> typeItems, CancellationToken token)
            {
                IEnumerable<ADataSet> items;
                // This always passes true for bOrderMatters, so it waits for one item of each type in
                // the order of typeItems and takes them all out of the queue.
                if (TryReceiveAll(out items, 0, typeItems, true, token)) return TaskEx.FromResult(items);
                // The explicit type argument makes the lambda produce IEnumerable<ADataSet> rather
                // than whatever type ReceiveAll returns.
                return TaskEx.Run<IEnumerable<ADataSet>>(() => this.ReceiveAll(nTimeout, typeItems, true, token), token);
            }
        }
    }
}
