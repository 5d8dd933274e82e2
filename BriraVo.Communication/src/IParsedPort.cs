using BriraVo.Utility.Logging;
namespace BriraVo.Communication
{
    //
    //  TInMsg is the type of datastream this port is intended to Send
    //  TOutMsg is the type of datastream this port is intended to Receive
    //  TPhy is the type of buffer the hosting Physical driver is using
    //
    public interface IParsedPort<TInMsg, TOutMsg, TPhy> : IPort<TInMsg, TOutMsg>, ILogging
    {
        //  Contains the parser hosted by the port
        IParser<TInMsg, TPhy> InParser { get; set; }
        /// <summary>
        /// In and out messages use separate parsers here, unlike the single Parser of the symmetric
        /// port.
        /// </summary>
        IParser<TOutMsg, TPhy> OutParser { get; set; }
    }
}
