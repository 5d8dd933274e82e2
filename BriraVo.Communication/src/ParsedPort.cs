using System;
using System.Collections.Generic;
using System.Threading;
using BriraVo.Utility.Logging;
using BriraVo.Utility.Threading;

namespace BriraVo.Communication
{
    /// <summary>
    /// Provides an interface to communicate with an in and out parser.
    /// </summary> 
    /// <typeparam name="TInMsg">Type of messages that the port handles from above.</typeparam>
    /// <typeparam name="TOutMsg">Type of messages that the port hands up from below.</typeparam>
    /// <typeparam name="TPhy">TInternal typed messages that insolve parsers.</typeparam>    
    public class ParsedPort<TInMsg, TOutMsg, TPhy> : Logging, IParsedPort<TInMsg, TOutMsg, TPhy>
    {
        /// <summary>
        /// A queued message matches a requested type when it is an instance of that type or of a
        /// type derived from it.
        /// </summary>
        private static readonly Func<TOutMsg, Type, bool> _TypeCompareFunc = (i, t) => t.IsInstanceOfType(i);

        /// <summary>
        /// Outgoing messages and operations go through the in parser and down to the driver;
        /// received items go up through the out parser into the queue.
        /// </summary>
        protected IParser<TInMsg, TPhy> m_inParser = null;
        protected IParser<TOutMsg, TPhy> m_outParser = null;
        protected IPhyDriver<TPhy> m_phyDriver = null;
        protected TimedBlockingQueue<TOutMsg, Type> m_messageQueue = new TimedBlockingQueue<TOutMsg, Type>(_TypeCompareFunc);

        /// <summary>
        /// Leaves the port with no parts, so a derived class must set all three before Open, or
        /// Open throws.
        /// </summary>
        protected ParsedPort()
        {
            m_phyDriver = null;
            m_inParser = null;
            m_outParser = null;
        }

        /// <summary>
        /// Instantiates a ParsedPort with a parser connected to a physical interface. 
        /// </summary>
        /// <remarks>Either physical driver is set later, or a Port can be used indirectly to perform operations.</remarks>
        /// <param name="inParser">parser for in handling.</param>
        /// <param name="outParser">parser for out handling.</param>
        protected ParsedPort(IParser<TInMsg, TPhy> inParser, IParser<TOutMsg, TPhy> outParser)
        {
            if (inParser == null)
            {
                throw new ArgumentException("In Parser argument for ParsedPort constructor is null.");
            }
            if (outParser == null)
            {
                throw new ArgumentException("Out Parser argument for ParsedPort constructor is null.");
            }
            // The driver is null here, so IsOpen is false and the parser setters below do not try
            // to wire callbacks to a driver.
            m_phyDriver = null;
            SetInParser(inParser);
            SetOutParser(outParser);
        }

        /// <summary>
        /// Instantiates a ParsedPort with a physical driver as its physical interface.
        /// </summary>
        protected ParsedPort(IPhyDriver<TPhy> phyDriver)
        {
            if (phyDriver == null)
            {
                throw new ArgumentException("Phy driver argument for ParsedPort constructor is null.");
            }
            // The driver is set before the parsers here, so the parsers are null while
            // SetPhyDriver runs and there are no parser callbacks to clear.
            SetPhyDriver(phyDriver);
            m_inParser = null;
            m_outParser = null;
        }

        /// <summary>
        /// Instantiates a ParsedPort with parsers connected to a physical interface. 
        /// </summary> 
        /// <param name="phyDriver">The physical driver.</param>
        /// <param name="inParser">parser for in handling.</param>
        /// <param name="outParser">parser for out handling.</param>
        public ParsedPort(IPhyDriver<TPhy> phyDriver, IParser<TInMsg, TPhy> inParser, IParser<TOutMsg, TPhy> outParser)
        {
            if (phyDriver == null)
            {
                throw new ArgumentException("Phy driver argument for ParsedPort constructor is null.");
            }
            if (inParser == null)
            {
                throw new ArgumentException("In Parser argument for ParsedPort constructor is null.");
            }
            if (outParser == null)
            {
                throw new ArgumentException("Out Parser argument for ParsedPort constructor is null.");
            }
            // The driver comes first so that the parser setters see it, though IsOpen is false at
            // this point and no callbacks are wired yet.
            SetPhyDriver(phyDriver);
            SetInParser(inParser);
            SetOutParser(outParser);
        }

        /// <summary>
        /// Gets whether the port and therefore its interfaces have been opened.
        /// </summary>
        virtual public bool IsOpen
        {
            get
            {
                if (m_phyDriver != null)
                {
                    return m_phyDriver.IsOpen;
                }
                return false;
            }
        }

        /// <summary>
        /// Opens the port.
        /// </summary>        
        /// <returns>true if opened, else false.</returns>
        /// <remarks>Needed in the (likely unlikely) case where the interface itself needs parameter configuration before opened.</remarks>       
        virtual public bool Open()
        {
            // All three parts are required; a missing one throws instead of returning false,
            // because it is a setup error and not a device failure.
            if (m_inParser == null)
            {
                throw new InvalidOperationException("No in parser instantiated before opening the port.");
            }
            if (m_outParser == null)
            {
                throw new InvalidOperationException("No out parser instantiated before opening the port.");
            }
            if (m_phyDriver == null)
            {
                throw new InvalidOperationException("No physical driver instantiated before opening the port.");
            }

            if (IsOpen == true)
            {
                Log("Trying to open a port that is already open.", Detail.Normal, Severity.Notice);
                return false;
            }

            Log(string.Format("Opening the port with Physical Driver {0}, In Parser {1}, Out Parser {2}.", m_phyDriver.ToString(), m_inParser.ToString(), m_outParser.ToString()), Detail.Verbose);

            // The callbacks run top to bottom: the in parser sends and performs through the
            // driver, the driver hands received items to the out parser, and the out parser queues
            // them here.
            m_inParser.OnSendCallback       = m_phyDriver.Send;
            m_inParser.OnOperationCallback  = m_phyDriver.Perform;
            m_outParser.OnReceiveCallback   = Received;
            // This link is wired last, once the out parser can already deliver to the queue, so
            // nothing arrives at a parser that has nowhere to send.
            m_phyDriver.OnReceiveCallback   = m_outParser.ParseReceived;
            // Every callback is set before the driver opens, so items that arrive straight after
            // opening are not dropped.
            return m_phyDriver.Open();
        }

        /// <summary>
        /// Closes the port.
        /// </summary> 
        virtual public bool Close()
        {
            if (IsOpen == false)
            {
                Log("Trying to close a port that is not open.", Detail.Normal, Severity.Notice);
                return false;
            }

            Log("Closing the port.", Detail.Verbose);

            // Stop already clears each parser's callbacks, so the next lines mainly clear the
            // driver's callback into the out parser.
            m_inParser.Stop();
            m_outParser.Stop();

            m_inParser.OnSendCallback       = null;
            m_inParser.OnOperationCallback  = null;
            m_outParser.OnReceiveCallback   = null;
            // The driver's callback is cleared before the driver closes, so late items never reach
            // a stopped parser.
            m_phyDriver.OnReceiveCallback   = null;
            return m_phyDriver.Close();
        }

        /// <summary>
        /// Notifies the port that a new operation is starting.
        /// </summary> 
        /// <remarks>
        /// Often, this will mean a flush of residual messages is needed
        /// to free up the port for communication in the new operation.
        /// </remarks>
        virtual public void NewOperation()
        {
            m_messageQueue.Flush();
        }

        /// <summary>
        /// Sends a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        virtual public void Send(TInMsg item, CancellationToken token)
        {
            if (!TrySend(item, token))
            {
                throw new ApplicationException("Failed to send the packet");
            }
        }
        /// <summary>
        /// Sends a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        virtual public void Send(TInMsg item)
        {
            Send(item, CancellationToken.None);
        }

        /// <summary>
        /// Tries to send a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        /// <returns>true if successful, else false.</returns>
        virtual public bool TrySend(TInMsg item, CancellationToken token)
        {
            // Sending is handed to the in parser, which reaches the driver only through its send
            // callback; that callback is null until the port is open.
            return m_inParser.ParseToSend(item);
        }
        /// <summary>
        /// Tries to send a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        /// <returns>true if successful, else false.</returns>
        virtual public bool TrySend(TInMsg item)
        {
            return TrySend(item, CancellationToken.None);
        }

        /// <summary>
        /// Handles a received (up parsed) message arriving out the interface below.
        /// </summary> 
        /// <param name="item">(Application) Item received from below</param>
        /// <returns>true if (further) parsing succeeds (or applies), else false.</returns>
        virtual public bool Received(TOutMsg item)
        {
            m_messageQueue.Enqueue(item);
            // Enqueueing cannot fail here, so the out parser always sees the item as accepted.
            return true; // always success
        }

        /// <summary>
        /// Performs a device operation.
        /// </summary> 
        /// <param name="operation">Operation to perform.</param> 
        virtual public void Perform(Operation operation, CancellationToken token)
        {
            if (!TryPerform(operation, token))
            {
                throw new ApplicationException("Failed to parse the operation");
            }
        }

        /// <summary>
        /// Performs a device operation.
        /// </summary> 
        /// <param name="operation">Operation to perform.</param> 
        virtual public void Perform(Operation operation)
        {
            Perform(operation, CancellationToken.None);
        }

        /// <summary>
        /// Tries to perform a device operation.
        /// </summary> 
        /// <param name="operation">Operation to perform.</param> 
        /// <returns>true if successful, else false.</returns>
        virtual public bool TryPerform(Operation operation, CancellationToken token)
        {
            // The in parser turns the operation into driver calls through its operation callback;
            // the token is not passed on.
            return m_inParser.ParseOperation(operation);
        }
        /// <summary>
        /// Tries to perform a device operation.
        /// </summary> 
        /// <param name="operation">Operation to perform.</param> 
        /// <returns>true if successful, else false.</returns>
        virtual public bool TryPerform(Operation operation)
        {
            return TryPerform(operation, CancellationToken.None);
        }

        /// <summary>
        /// Receives a message.
        /// </summary> 
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(CancellationToken token)
        {
            // A timeout of -1 means wait with no limit, so only the token can end this wait.
            return m_messageQueue.Dequeue(Timeout.Infinite, token);
        }
        /// <summary>
        /// Receives a message.
        /// </summary> 
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive()
        {
            return Receive(CancellationToken.None); // overload that does not do anything cancellable
        }

        /// <summary>
        /// Tries to receive a message.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, Timeout.Infinite, token);
        }
        /// <summary>
        /// Tries to receive a message.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item)
        {
            return TryReceive(out item, CancellationToken.None); // overload that does not do anything cancellable
        }

        /// <summary>
        /// Receives a message with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param>
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(int timeout, CancellationToken token)
        {
            return m_messageQueue.Dequeue(timeout, token);
        }
        /// <summary>
        /// Receives a message with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param> 
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(int timeout)
        {
            return Receive(timeout, CancellationToken.None);
        }
            
        /// <summary>
        /// Tries to receive a message with a timeout.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, int timeout, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, timeout, token);
        }
        /// <summary>
        /// Tries to receive a message with a timeout.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, int timeout)
        {
            return TryReceive(out item, timeout, CancellationToken.None);
        }
        
        /// <summary>
        /// Receives a message of request type.
        /// </summary>
        /// <param name="tItem">Type of the message to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            // This waits with no limit for the first message of type tItem or a subtype;
            // bKeepPrecedingItems decides whether the messages skipped before it stay in the
            // queue.
            return m_messageQueue.Dequeue(Timeout.Infinite, tItem, bKeepPrecedingItems, token);
        }
        /// <summary>
        /// Receives a message of request type.
        /// </summary>
        /// <param name="tItem">Type of the message to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(Type tItem, bool bKeepPrecedingItems)
        {
            return Receive(tItem, bKeepPrecedingItems, CancellationToken.None);
        }
        
        /// <summary>
        /// Tries to receive a message of request type.
        /// </summary>
        /// <param name="item">Received message (when true, else default).</param>
        /// <param name="tItem">Type of the mssage to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, Timeout.Infinite, tItem, bKeepPrecedingItems, token);
        }
        /// <summary>
        /// Tries to receive a message of request type.
        /// </summary>
        /// <param name="item">Received message (when true, else default).</param>
        /// <param name="tItem">Type of the mssage to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, Type tItem, bool bKeepPrecedingItems)
        {
            return TryReceive(out item, tItem, bKeepPrecedingItems, CancellationToken.None);
        }

        /// <summary>
        /// Receives a message of request type with a timeout.
        /// </summary>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="tItem">Type of the mssage to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.Dequeue(timeout, tItem, bKeepPrecedingItems, token);
        }
        /// <summary>
        /// Receives a message of request type with a timeout.
        /// </summary>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="tItem">Type of the mssage to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TOutMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems)
        {
            return Receive(timeout, tItem, bKeepPrecedingItems, CancellationToken.None);
        }
        
        /// <summary>
        /// Tries to receive a message of request type with a timeout.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="tItem">Type of the mssage to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, timeout, tItem, bKeepPrecedingItems, token);
        }
        /// <summary>
        /// Tries to receive a message of request type with a timeout.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="tItem">Type of the mssage to receive.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede a message of the request type (if any).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TOutMsg item, int timeout, Type tItem, bool bKeepPrecedingItems)
        {
            return TryReceive(out item, timeout, tItem, bKeepPrecedingItems, CancellationToken.None);
        }

        /// <summary>
        /// Receives a first matching message of request types with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede the matched message (if any).</param>
        /// <returns>
        /// Received messages, null when nothing received.
        /// </returns>
        virtual public TOutMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
        {
            // An empty typeItems matches every message, so this then returns the first message in
            // the queue.
            return m_messageQueue.DequeueAny(timeout, typeItems, bKeepPrecedingItems, token);
        }
        /// <summary>
        /// Receives a first matching message of request types with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede the matched message (if any).</param>
        /// <returns>
        /// Received messages, null when nothing received.
        /// </returns>
        virtual public TOutMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems)
        {
            return ReceiveAny(timeout, typeItems, bKeepPrecedingItems, CancellationToken.None);
        }
        
        /// <summary>
        /// Tries to receive a first matching message of request types with a timeout.
        /// </summary> 
        /// <param name="result">Received message, only valid when returning true.</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede the matched message (if any).</param>
        /// <returns>
        /// true when success and argument result contains the message, else false (and argument is null).
        /// </returns>
        virtual public bool TryReceiveAny(out TOutMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.TryDequeueAny(out result, timeout, typeItems, bKeepPrecedingItems, token);
        }
        /// <summary>
        /// Tries to receive a first matching message of request types with a timeout.
        /// </summary> 
        /// <param name="result">Received message, only valid when returning true.</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bKeepPrecedingItems">Keep or purge messages in the queue that precede the matched message (if any).</param>
        /// <returns>
        /// true when success and argument result contains the message, else false (and argument is null).
        /// </returns>
        virtual public bool TryReceiveAny(out TOutMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems)
        {
            return TryReceiveAny(out result, timeout, typeItems, bKeepPrecedingItems, CancellationToken.None);
        }

        /// <summary>
        /// Receives all messages of request types with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bOrderMatters">Message order counts, if so, a list is returned with multiple results, else a single-entry list is returned.</param>
        /// <returns>
        /// Received messages, null when nothing received due to (any) timeout.
        /// </returns>
        virtual public IEnumerable<TOutMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token)
        {
            // bOrderMatters controls whether this returns several messages in order or a
            // single-entry list.
            return m_messageQueue.DequeueAll(timeout, typeItems, bOrderMatters, token);
        }
        /// <summary>
        /// Receives all messages of request types with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bOrderMatters">Message order counts, if so, a list is returned with multiple results, else a single-entry list is returned.</param>
        /// <returns>
        /// Received messages, null when nothing received due to (any) timeout.
        /// </returns>
        virtual public IEnumerable<TOutMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters)
        {
            return ReceiveAll(timeout, typeItems, bOrderMatters, CancellationToken.None);
        }

        /// <summary>
        /// Tries to receive all messages of request types with a timeout.
        /// </summary> 
        /// <param name="result">Received messages; valid when success, else null (no timeout/exception, but no messages of requested types either).</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bOrderMatters">Message order counts, if so, a list is returned with multiple results, else a single-entry list is returned.</param>
        /// <returns>
        /// true when success and result argument contains the messages, else false (and argument is null).
        /// </returns>
        virtual public bool TryReceiveAll(out IEnumerable<TOutMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token)
        {
            return m_messageQueue.TryDequeueAll(out result, timeout, typeItems, bOrderMatters, token);
        }
        /// <summary>
        /// Tries to receive all messages of request types with a timeout.
        /// </summary> 
        /// <param name="result">Received messages; valid when success, else null (no timeout/exception, but no messages of requested types either).</param>
        /// <param name="timeout">Timeout in ms.</param>
        /// <param name="typeItems">Collection of types of the items to receive; when empty, all types match.</param>
        /// <param name="bOrderMatters">Message order counts, if so, a list is returned with multiple results, else a single-entry list is returned.</param>
        /// <returns>
        /// true when success and result argument contains the messages, else false (and argument is null).
        /// </returns>
        virtual public bool TryReceiveAll(out IEnumerable<TOutMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters)
        {
            return TryReceiveAll(out result, timeout, typeItems, bOrderMatters, CancellationToken.None);
        }


        /// <summary>
        /// Sets the underlying in parser to parse.
        /// </summary> 
        /// <param name="parser">The in parser.</param> 
        virtual protected void SetInParser(IParser<TInMsg, TPhy> parser)
        {
            // Parsers are compared by reference, so only the very same instance counts as
            // unchanged.
            if (m_inParser == parser)
            {
                Log("Trying to set the In parser to the one already used.");
                return;
            }

            if (m_inParser != null)
            {
                // A null parser can get past the check above, and then parser.ToString() throws
                // here or in the else branch before any assignment.
                Log(String.Format("Changing the In parser from {0} to {1}.", m_inParser.ToString(), parser.ToString()));
                
                // The old parser is stopped before it is disposed, so it drops its callbacks and
                // cannot send through the driver afterwards.
                m_inParser.Stop();
                IDisposable disposableParser = m_inParser as IDisposable;
                if (disposableParser != null)
                {
                    disposableParser.Dispose();
                }
            }
            else
            {
                Log(String.Format("Setting the In parser to {0}.", parser.ToString()));
            }

            m_inParser = parser;

            if (m_inParser != null)
            {
                if (m_inParser.Logger == null)
                {
                    m_inParser.Logger = m_logger;
                }
                // When the parser is swapped on an open port, the new one is wired to the driver
                // at once; on a closed port, Open does the wiring.
                if (this.IsOpen == true)
                {
                    m_inParser.OnSendCallback = m_phyDriver.Send;
                    m_inParser.OnOperationCallback = m_phyDriver.Perform;
                }
            }
        }

        /// <summary>
        /// Gets the in parser in use.
        /// </summary>
        public IParser<TInMsg, TPhy> InParser
        {
            get
            {
                return m_inParser;
            }

            set
            {
                SetInParser(value);
            }
        }
        

        /// <summary>
        /// Sets the underlying out parser to parse.
        /// </summary> 
        /// <param name="parser">The out parser.</param> 
        virtual protected void SetOutParser(IParser<TOutMsg, TPhy> parser)
        {
            if (m_outParser == parser)
            {
                Log("Trying to set the Out parser to the one already used.");
                return;
            }

            if (m_outParser != null)
            {
                Log(String.Format("Changing the Out parser from {0} to {1}.", m_outParser.ToString(), parser.ToString()));

                // The driver's callback still points at the old parser's ParseReceived, so it is
                // cleared here before that parser is disposed.
                m_outParser.Stop();
                if (m_phyDriver != null)
                {
                    m_phyDriver.OnReceiveCallback = null;
                }

                IDisposable disposableParser = m_outParser as IDisposable;
                if (disposableParser != null)
                {
                    disposableParser.Dispose();
                }
            }
            else
            {
                Log(String.Format("Setting the Out parser to {0}.", parser.ToString()));
            }

            m_outParser = parser;

            if (m_outParser != null)
            {
                if (m_outParser.Logger == null)
                {
                    m_outParser.Logger = m_logger;
                }
                
                // On an open port the new parser's receive chain is rebuilt in the same order as
                // in Open: the queue first, then the driver.
                if (this.IsOpen == true)
                {
                    m_outParser.OnReceiveCallback = this.Received;
                    m_phyDriver.OnReceiveCallback = m_outParser.ParseReceived;
                }
            }
        }

        /// <summary>
        /// Gets the out parser in use.
        /// </summary>
        public IParser<TOutMsg, TPhy> OutParser
        {
            get
            {
                return m_outParser;
            }

            set
            {
                SetOutParser(value);
            }
        }
        

        /// <summary>
        /// Sets the underlying physical driver to drive.
        /// </summary> 
        /// <param name="phyDriver">The physical driver.</param> 
        virtual protected void SetPhyDriver(IPhyDriver<TPhy> phyDriver)
        {
            if (Object.ReferenceEquals(m_phyDriver,phyDriver))
            {
                Log("Trying to set the physical driver to the one already used.");
                return;
            }

            // The driver can only be swapped while the port is closed, because the parsers'
            // callbacks would otherwise still point at the old driver.
            if (IsOpen == true)
            {
                throw new InvalidOperationException("Cannot change the Physical driver of an open port.");
            }
            if (phyDriver != null)
            {
                if (phyDriver.IsOpen == true)
                {
                    throw new ArgumentException("Cannot assign a physical driver that is already open to a port.");
                }
            }
            else
            {
                throw new ArgumentException("Cannot assign a Null reference physical driver to a port.");
            }


            if (m_phyDriver != null)
            {
                Log(string.Format("Changing the physical driver from {0} to {1}", m_phyDriver.ToString(), phyDriver.ToString()));
                
                // The in parser's callbacks are bound to the old driver's methods, so they are
                // cleared before that driver is disposed.
                if (m_inParser != null)
                {
                    m_inParser.OnSendCallback = null;
                    m_inParser.OnOperationCallback = null;
                }

                // The port owns its driver, so the driver being replaced is disposed and must not
                // be used elsewhere afterwards.
                IDisposable disposableDriver = m_phyDriver as IDisposable;
                if (disposableDriver != null)
                {
                    disposableDriver.Dispose();
                }
            }
            else
            {
                Log(string.Format("Setting the physical driver to {0}", phyDriver.ToString()));
            }

            m_phyDriver = phyDriver;
            if (m_phyDriver != null)
            {
                if (m_phyDriver.Logger == null)
                {
                    m_phyDriver.Logger = m_logger;
                }
            }
        }

        /// <summary>
        /// Gets the physical driver in use.
        /// </summary>
        public IPhyDriver<TPhy> PhyDriver 
        {
            get
            {
                return m_phyDriver;
            }
            
            set
            {
                SetPhyDriver(value);
            }
        }


        /// <summary>
        /// Forwards a Logger to the port and its sub-components.
        /// </summary>
        public override ILogger Logger
	    {
            set
            {
                // Setting the logger here overwrites the logger of every part, unlike the setters,
                // which only fill in a missing one.
                m_logger = value;
                if (m_inParser != null)
                {
                    m_inParser.Logger = m_logger;
                }
                if (m_outParser != null)
                {
                    m_outParser.Logger = m_logger;
                }
                if (m_phyDriver != null)
                {
                    m_phyDriver.Logger = m_logger;
                }
            }
            get
            {
                return m_logger;
            }
	    }

        /// <summary>
        /// Disposes the port's resources.
        /// </summary> 
        public virtual void Dispose()
        {
            // Close runs first so no callback fires into parts while they are being disposed; it
            // returns early if the port is already closed.
            Close();
            IDisposable disposableDriver = m_phyDriver as IDisposable;
            if (disposableDriver != null)
                disposableDriver.Dispose();

            IDisposable disposableInParser = m_inParser as IDisposable;
            if (disposableInParser != null)
                disposableInParser.Dispose();

            IDisposable disposableOutParser = m_outParser as IDisposable;
            if (disposableOutParser != null)
                disposableOutParser.Dispose();
        }

        /// <summary>
        /// Represents the port as a string.
        /// </summary> 
        /// <returns>The port as a string.</returns>
        public override string ToString()
        {
            // If any of the three parts is unset, this throws a null reference.
            return String.Format("PP({0}-{1}-{2})", m_phyDriver.ToString(), m_inParser.ToString(), m_outParser.ToString());
        }
    }
}
