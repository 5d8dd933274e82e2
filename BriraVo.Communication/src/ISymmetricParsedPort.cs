using BriraVo.Utility.Logging;
namespace BriraVo.Communication
{
    //
    //  Generic type of port that takes a custom type and handle passing it into the right media and
    //  data type. TMsg is the message type whereas TPhy is the physical buffer type
    //  This port also handles parsing
    //
    public interface ISymmetricParsedPort<TMsg, TPhy> : ISymmetricPort<TMsg>, ILogging
    {
        //  Contains the parser hosted by the port
        IParser<TMsg, TPhy> Parser { get; set; }
    }
}
