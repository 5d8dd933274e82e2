using System;
using System.Collections.Generic;
using System.Text;
using BriraVo.Communication;
using BriraVo.Communication.Parse.Common;
using BriraVo.Communication.Phy.Uart;

namespace Ports
{
    // Opens a Uart on each end of a serial line (e.g. a socat pty pair) and passes messages
    // through ParsedPorts: sent byte by byte (ByteParser), received as data sets
    // (BytesToDataSetParser), one per byte on end B and one per buffer on end A.
    // Usage: Ports.exe <end A> <end B>
    internal static class Program
    {
        private static ParsedPort<byte, ADataSet, byte[]> OpenPort(string name, bool bSplitBytes)
        {
            var uart = new Uart();
            uart.Init(new Dictionary<string, string> { { "name", name }, { "baud", "115200" }, { "parity", "none" }, { "stopbits", "1" } });
            var port = new ParsedPort<byte, ADataSet, byte[]>(uart, new ByteParser(), new BytesToDataSetParser(bSplitBytes));
            if (!port.Open())
                throw new InvalidOperationException("Cannot open " + name);
            return port;
        }

        private static void SendText(ParsedPort<byte, ADataSet, byte[]> port, string text)
        {
            foreach (byte b in Encoding.ASCII.GetBytes(text))
                port.Send(b);
        }

        // Collects data sets until length bytes are in (a TimeoutException after 2 s without one).
        private static string ReceiveText(ParsedPort<byte, ADataSet, byte[]> port, int length, out int sets)
        {
            var bytes = new List<byte>();
            for (sets = 0; bytes.Count < length; sets++)
                bytes.AddRange(port.Receive(2000).StructToBytes());
            return Encoding.ASCII.GetString(bytes.ToArray());
        }

        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: Ports.exe <end A> <end B>");
                return 2;
            }

            var a = OpenPort(args[0], false);
            var b = OpenPort(args[1], true);
            int sets;
            foreach (var message in new[] { "hello", "ping 42", "bye" })
            {
                SendText(a, message);
                Console.WriteLine("A -> B: \"{0}\" in {1} data sets", ReceiveText(b, message.Length, out sets), sets);
                string reply = "ack:" + message;
                SendText(b, reply);
                Console.WriteLine("B -> A: \"{0}\" in {1} data sets", ReceiveText(a, reply.Length, out sets), sets);
            }
            a.Close();
            b.Close();
            return 0;
        }
    }
}
