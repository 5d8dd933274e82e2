using System.Collections.Generic;
using BriraVo.Utility.Logging;

namespace BriraVo.Communication
{
    //
    //  TPhy is the type of buffer where data is send through the provided driver
    //
    public interface IPhyDriver<TPhy> : ILogging
    {
        //
        //  Callback to allow the driver to send data to the parser.
        //  This allows to use the driver in a standalone basis without linking it to a parser directly.
        //
        dCallOnReceive<TPhy> OnReceiveCallback { get; set; }

        //
        //  Determines if the physical port is open
        //
        bool IsOpen { get; }

        //
        //  Pre-initialises the port to place it in a state where opening it is straightforward
        //
        bool Init(Dictionary<string, string> configDict);

        //
        //  Opens the port communication port.
        //
        bool Open();

        //
        //  Closes the communication port and stops any activity
        //
        bool Close();

        //
        //  Sends an item to the communication port
        //
        bool Send(TPhy item);

        //
        //  Sets up pins of the port to perform specific action
        //
        bool Perform(Operation operation);
    }
}
