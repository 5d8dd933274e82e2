using BriraVo.Utility.Logging;

namespace BriraVo.Communication
{
    /// <summary>
    /// Provides a template implementation for a Parser.
    /// </summary>
    /// <typeparam name="TMsg">Type of messages that the parser receives for O[]/I[].</typeparam>
    /// <typeparam name="TPhy">Type of messages that the parser handles physically.</typeparam>
    public abstract class AParser<TMsg, TPhy> : Logging, IParser<TMsg, TPhy>
    {
        /// <summary>
        /// These fields are volatile because a port may assign or clear the callbacks on one thread
        /// while another thread uses them to pass messages up or down.
        /// </summary>
        protected volatile dCallOnSend<TPhy>           m_onSendCallback           = null;
        protected volatile dCallOnReceive<TMsg>        m_onReceiveCallback        = null;
        protected volatile dCallOnOperation            m_onOperationCallback      = null;

        /// <summary>
        /// Handles an item that arrives at the physical interface and needs to be parsed further up the stack.
        /// </summary> 
        /// <param name="item">(Physical) Item to parse upon reception on the interface from below.</param>
        /// <returns>true if (further) parsing succeeds (or applies), else false.</returns>
        abstract public bool ParseReceived(TPhy item);

        /// <summary>
        /// Handles an item that should be sent out the physical interface after being parsed from above.
        /// </summary> 
        /// <param name="item">(Application) Item to parse before sending it out the interface to below.</param>
        /// <returns>true if (further) parsing succeeds (or applies), else false.</returns>
        abstract public bool ParseToSend(TMsg item);

        /// <summary>
        /// Handles a device operation that should be translated to be performed on the physical interface.
        /// </summary> 
        /// <param name="operation">Operation to convert before sending it to the interface below.</param>
        /// <returns>true if (further) parsing succeeds (or applies), else false.</returns>
        abstract public bool ParseOperation(Operation operation);

        /// <summary>
        /// Callback for sending to the interface below.
        /// </summary>
        public dCallOnSend<TPhy> OnSendCallback
        {
            get
            {
                // This may be null before the owning port opens or after Stop, so callers must
                // check before invoking.
                return m_onSendCallback;
            }

            set
            {
                m_onSendCallback = value;
            }
        }
        
        /// <summary>
        /// Callback for receiving frm the interface above.
        /// </summary>
        public dCallOnReceive<TMsg> OnReceiveCallback
        {
            get
            {
                return m_onReceiveCallback;
            }

            set
            {
                m_onReceiveCallback = value;
            }
        }

        /// <summary>
        /// Callback for performing a device operation.
        /// </summary>
        public dCallOnOperation OnOperationCallback
        {
            get
            {
                return m_onOperationCallback;
            }

            set
            {
                m_onOperationCallback = value;
            }
        }
                
        /// <summary>
        /// Initializes the parser.
        /// </summary>
        /// <remarks>
        /// Instantiation and Init are separated to facilitate class usage in fexiable ways;
        /// do not invoke Init directly wheneer using a factory pattern, which will ready the parser through creation.
        /// </remarks> 
        /// <returns>true for success, else false.</returns>
        virtual public bool Init()
        {
            // The base parser needs no setup and always reports success; derived parsers override
            // this when they do need setup.
            return true;
        }

        /// <summary>
        /// Stops the parser and disconnects it from its port.
        /// </summary>
        virtual public void Stop()
        {
            // Stop clears all three callbacks, so after Stop the parser is cut off from the driver
            // and from the port until the port wires it up again.
            Log("Stopping the parser; disconnecting from its port.", Detail.Verbose);
            m_onSendCallback = null;
            m_onReceiveCallback = null;
            m_onOperationCallback = null;
        }
    }
}
