namespace BriraVo.Communication
{
    //
    //  Generic interface of a port that sends and receives the same message type TMsg.
    //
    public interface ISymmetricPort<TMsg> : IPort<TMsg, TMsg>
    {
    }
}
