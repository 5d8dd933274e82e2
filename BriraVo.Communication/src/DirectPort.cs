using System;
using System.Collections.Generic;
using System.Threading;
using BriraVo.Utility.Logging;
using BriraVo.Utility.Threading;

namespace BriraVo.Communication
{
    /// <summary>
    /// Provides an interface to communicate with a physical driver.
    /// </summary> 
    public class DirectPort<TMsg> : Logging, ISymmetricPort<TMsg>
    {
        /// <summary>
        /// A queued message matches a requested type when it is an instance of that type or of a
        /// type derived from it, so asking for a base type also matches derived messages.
        /// </summary>
        private static readonly Func<TMsg, Type, bool> _TypeCompareFunc = (i, t) => t.IsInstanceOfType(i);

        protected IPhyDriver<TMsg> m_phyDriver = null;
        /// <summary>
        /// Received messages are held here until a caller dequeues them; all the Receive methods
        /// read from this one queue.
        /// </summary>
        protected TimedBlockingQueue<TMsg, Type> m_messageQueue = new TimedBlockingQueue<TMsg, Type>(_TypeCompareFunc);

        protected DirectPort()
        {
            // This constructor leaves the port without a driver, so a derived class must call
            // SetPhyDriver before Open, or Open throws.
            m_phyDriver = null;
        }
        
        /// <summary>
        /// Instantiates a DirectPort with a physical driver as its physical interface.
        /// </summary>
        public DirectPort(IPhyDriver<TMsg> phyDriver)
        {
            if (phyDriver == null)
            {
                throw new ArgumentException("Phy driver argument for DirectPort constructor is null.");
            }
            SetPhyDriver(phyDriver);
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
            if (m_phyDriver == null)
            {
                throw new InvalidOperationException("No physical driver instantiated before opening the port.");
            }

            // Opening an open port is reported and returns false instead of throwing, so callers
            // can tell it apart from a driver failing to open.
            if (IsOpen == true)
            {
                Log("Trying to open a port that is already open.", Detail.Normal, Severity.Notice);
                return false;
            }

            Log(string.Format("Opening the port with Physical Driver {0}.", m_phyDriver.ToString()), Detail.Verbose);

            // The receive callback is wired up before the driver opens, so no item that arrives
            // during or just after opening is lost.
            m_phyDriver.OnReceiveCallback = Received;
            return m_phyDriver.Open();
        }

        /// <summary>
        /// Closes the port.
        /// </summary> 
        virtual public bool Close()
        {
            // With no driver set, IsOpen is false, so Close returns here and the driver is never
            // dereferenced.
            if (IsOpen == false)
            {
                Log("Trying to close a port that is not open.", Detail.Normal, Severity.Notice);
                return false;
            }

            Log("Closing the port.", Detail.Verbose);

            // The callback is cleared before the driver closes, so items that arrive while closing
            // do not reach the queue.
            m_phyDriver.OnReceiveCallback = null;            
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
            // Flushing drops every queued message, so replies left over from an earlier exchange
            // are not mistaken for answers to the new one.
            m_messageQueue.Flush();
        }

        /// <summary>
        /// Sends a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        virtual public void Send(TMsg item, CancellationToken token)
        {
            // The token is passed on, but the driver send below takes no token, so sending cannot
            // be cancelled.
            if (!TrySend(item, token))
            {
                throw new ApplicationException("Failed to send the packet");
            }
        }
        /// <summary>
        /// Sends a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        virtual public void Send(TMsg item)
        {
            Send(item, CancellationToken.None);
        }

        /// <summary>
        /// Tries to send a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        /// <returns>true if successful, else false.</returns>
        virtual public bool TrySend(TMsg item, CancellationToken token)
        {
            // Sending goes straight to the driver, so a port with no driver throws a null
            // reference here.
            return m_phyDriver.Send(item);
        }
        /// <summary>
        /// Tries to send a message.
        /// </summary> 
        /// <param name="item">Message to send.</param> 
        /// <returns>true if successful, else false.</returns>
        virtual public bool TrySend(TMsg item)
        {
            return TrySend(item, CancellationToken.None);
        }

        /// <summary>
        /// Handles a received (up parsed) message arriving out the interface below.
        /// </summary> 
        /// <param name="item">(Application) Item received from below</param>
        /// <returns>true if (further) parsing succeeds (or applies), else false.</returns>
        virtual public bool Received(TMsg item)
        {
            m_messageQueue.Enqueue(item);
            // Enqueueing cannot fail here, so the driver always sees the item as accepted.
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
            // The token is not used, because the driver's Perform takes no token.
            return m_phyDriver.Perform(operation);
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
        virtual public TMsg Receive(CancellationToken token)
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
        virtual public TMsg Receive()
        {
            return Receive(CancellationToken.None);
        }

        /// <summary>
        /// Tries to receive a message.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TMsg item, CancellationToken token)
        {
            // A timeout of -1 means wait with no limit; a false result with item set to default is
            // the only other outcome.
            return m_messageQueue.TryDequeue(out item, Timeout.Infinite, token);
        }
        /// <summary>
        /// Tries to receive a message.
        /// </summary> 
        /// <param name="item">Received message (when true, else default).</param>
        /// <returns>
        /// true when success and argument contains the result, else false (and argument is empty).
        /// </returns>
        virtual public bool TryReceive(out TMsg item)
        {
            return TryReceive(out item, CancellationToken.None);
        }

        /// <summary>
        /// Receives a message with a timeout.
        /// </summary> 
        /// <param name="timeout">Timeout in ms.</param>
        /// <returns>
        /// Received message.
        /// </returns>
        virtual public TMsg Receive(int timeout, CancellationToken token)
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
        virtual public TMsg Receive(int timeout)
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
        virtual public bool TryReceive(out TMsg item, int timeout, CancellationToken token)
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
        virtual public bool TryReceive(out TMsg item, int timeout)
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
        virtual public TMsg Receive(Type tItem, bool bKeepPrecedingItems, CancellationToken token)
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
        virtual public TMsg Receive(Type tItem, bool bKeepPrecedingItems)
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
        virtual public bool TryReceive(out TMsg item, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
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
        virtual public bool TryReceive(out TMsg item, Type tItem, bool bKeepPrecedingItems)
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
        virtual public TMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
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
        virtual public TMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems)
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
        virtual public bool TryReceive(out TMsg item, int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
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
        virtual public bool TryReceive(out TMsg item, int timeout, Type tItem, bool bKeepPrecedingItems)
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
        virtual public TMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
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
        virtual public TMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems)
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
        virtual public bool TryReceiveAny(out TMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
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
        virtual public bool TryReceiveAny(out TMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems)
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
        virtual public IEnumerable<TMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token)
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
        virtual public IEnumerable<TMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters)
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
        virtual public bool TryReceiveAll(out IEnumerable<TMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token)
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
        virtual public bool TryReceiveAll(out IEnumerable<TMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters)
        {
            return TryReceiveAll(out result, timeout, typeItems, bOrderMatters, CancellationToken.None);
        }


        /// <summary>
        /// Disposes the port's resources.
        /// </summary> 
        virtual public void Dispose()
        {
            // Close runs first so the driver stops passing items up before it is disposed; Close
            // returns early and harmlessly if the port is already closed.
            Close();
            
            IDisposable disposableDriver = m_phyDriver as IDisposable;
            if (disposableDriver != null)
                disposableDriver.Dispose();
        }

        /// <summary>
        /// Sets the underlying physical driver to drive.
        /// </summary> 
        /// <param name="phyDriver">The physical driver.</param> 
        virtual protected void SetPhyDriver(IPhyDriver<TMsg> phyDriver)
        {
            // Setting the same instance again is only logged; the check comes before the open
            // check, so it also works on an open port.
            if (Object.ReferenceEquals(m_phyDriver,phyDriver))
            {
                Log("Trying to set the physical driver to the one already used.");
                return;
            }

            // The driver can only be swapped while the port is closed, because the old driver's
            // callback into this port would otherwise be left wired.
            if (IsOpen == true)
            {
                throw new InvalidOperationException("Cannot change the Physical driver of an open port.");
            }
            if (phyDriver != null)
            {
                // A driver that is already open is refused, because Open would return early and
                // its receive callback would never be wired to this port.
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

                // The port owns its driver, so the driver being replaced is disposed here; it must
                // not be used elsewhere afterwards.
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
                // A logger already set on the driver is kept; the port only fills in a missing
                // one.
                if (m_phyDriver.Logger == null)
                {
                    m_phyDriver.Logger = m_logger;
                }
            }
        }

        /// <summary>
        /// Gets the physical driver in use.
        /// </summary>
        public IPhyDriver<TMsg> PhyDriver 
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
                // Setting the logger here overwrites the driver's logger, unlike SetPhyDriver,
                // which only fills in a missing one.
                m_logger = value;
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
        /// Represents the port as a string.
        /// </summary> 
        /// <returns>The port as a string.</returns>
        public override string ToString()
        {
            // With no driver set, this throws a null reference.
            return String.Format("DP({0})", m_phyDriver.ToString());
        }
    }
}
