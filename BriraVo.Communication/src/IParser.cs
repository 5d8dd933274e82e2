using BriraVo.Utility.Logging;

namespace BriraVo.Communication
{
    //
    //  TPhy is the type of Buffer managed by the hosting Physical driver
    //
    public interface IParser<TMsg, TPhy> : ILogging
    {
        //
        //  Callback to allow this layer to send data from those layers
        //  This allows to use the layer in a standalone basis without linking it to a Physical driver directly
        //
        dCallOnSend<TPhy> OnSendCallback { get; set; }

        //
        //  Callback to allow results after the parser processes a transaction
        //
        dCallOnReceive<TMsg> OnReceiveCallback { get; set; }

        //
        //  Callback to allow this layer to signal to the hosting port
        //
        dCallOnOperation OnOperationCallback { get; set; }

        /// <summary>
        /// SymmetricParsedPort never calls Init, so whoever owns the parser must initialise it.
        /// </summary>
        bool Init();

        /// <summary>
        /// Called by the port before it detaches callbacks or replaces the parser, so any work in
        /// progress must end here.
        /// </summary>
        void Stop();

        /// <summary>
        /// Bound to the driver's OnReceiveCallback while the port is open, so it runs on whatever
        /// thread the driver delivers data on.
        /// </summary>
        bool ParseReceived(TPhy item);
        bool ParseToSend(TMsg item);
        bool ParseOperation(Operation operation);
    }
}
