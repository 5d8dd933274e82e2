using System;
using System.Threading;
using System.Collections.Generic;
using BriraVo.Utility.Logging;
using BriraVo.Utility.Threading;

namespace BriraVo.Communication
{

    // Generic Port that handles parsing and has the same datatype for both send and receive
    // TMsg is the message datatype sent and received by the port while TPhy is the physical datatype of the IPhyDriver to be used 
    public class SymmetricParsedPort<TMsg, TPhy> : Logging, ISymmetricParsedPort<TMsg, TPhy>, IDisposable
    {
        // Message queue filled by Received and emptied by Receive
        protected TimedBlockingQueue<TMsg, Type> m_messageQueue = new TimedBlockingQueue<TMsg, Type>((i, t) => t.IsInstanceOfType(i));

        // Parser use to convert TMsg to TPhy and the other way around, as required.
        protected IParser<TMsg, TPhy> m_parser = null;
        public IParser<TMsg, TPhy> Parser
        {
            get
            {
                return m_parser;
            }
            set
            {
                SetParser(value);
            }
        }

        // Physical driver handling physical connexion
        protected IPhyDriver<TPhy> m_phyDriver = null;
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

        // Update logger
        public override ILogger Logger
        {
            get
            {
                return m_logger;
            }

            set
            {
                m_logger = value;
                // Forward the logger to the parser and driver already attached, so all three
                // layers log to the same place; parts attached later only get it when their own
                // logger is null.
                if (m_parser != null) { m_parser.Logger = m_logger; }
                if (m_phyDriver != null) { m_phyDriver.Logger = m_logger; }
            }
        }

        // Constructor by default, uses setters to complete the port
        protected SymmetricParsedPort()
        {
            // Both fields are null already, so the port cannot be opened until Parser and
            // PhyDriver have been assigned through their setters.
            m_phyDriver = null;
            m_parser = null;
        }

        // Constructor with parser
        protected SymmetricParsedPort(IParser<TMsg, TPhy> parser)
        {
            // A null parser is rejected up front; SetParser would otherwise fail in its logging
            // call on parser.ToString().
            if (parser == null)
            {
                throw new ArgumentException("Parser argument for SymmetricParsedPort constructor is null.");
            }

            m_phyDriver = null;
            SetParser(parser);
        }

        // Constructor with physical driver
        protected SymmetricParsedPort(IPhyDriver<TPhy> phyDriver)
        {
            if (phyDriver == null)
            {
                throw new ArgumentException("Phy driver argument for SymmetricParsedPort constructor is null.");
            }

            // SetPhyDriver throws if the driver is already open, so a port never takes over a
            // driver that is already running.
            SetPhyDriver(phyDriver);
            m_parser = null;
        }

        // Constructor with both physical driver and parser
        public SymmetricParsedPort(IPhyDriver<TPhy> phyDriver, IParser<TMsg, TPhy> parser)
        {
            if (phyDriver == null)
            {
                throw new ArgumentException("Phy driver argument for SymmetricParsedPort constructor is null.");
            }

            if (parser == null)
            {
                throw new ArgumentException("Parser argument for SymmetricParsedPort constructor is null.");
            }

            // The driver is set before the parser; the port is not open at this point, so
            // SetParser does not wire any callbacks here.
            SetPhyDriver(phyDriver);
            SetParser(parser);
        }

        // True if the port is opened
        public virtual bool IsOpen
        {
            get
            {
                // With no driver attached the port reports closed rather than throwing, so Close
                // and Dispose on an empty port only log and return.
                if (m_phyDriver != null)
                {
                    return m_phyDriver.IsOpen;
                }
                else
                {
                    return false;
                }
            }
        }

        // Opens the port
        public virtual bool Open()
        {
            // Cannot open the port if there's no parser
            if (m_parser == null)
            {
                throw new InvalidOperationException("No parser instantiated before opening the port.");
            }

            // Not interested in opening the port if there's no physical layer
            if (m_phyDriver == null)
            {
                throw new InvalidOperationException("No physical driver instantiated before opening the port.");
            }

            // Not interested in opening the port if it's already opened
            if (IsOpen)
            {
                Log("Trying to open a port that is already open.", Detail.EXC3, Severity.ERR);
                return false;
            }

            // Log port opened with physical driver and parser given
            Log(string.Format("Opening the port with Physical Driver {0} and Parser {1}.", m_phyDriver.ToString(), m_parser.ToString()), Detail.EXC2);

            // Set the callbacks before opening anything
            m_parser.OnSendCallback = m_phyDriver.Send;
            // The full chain is driver receive, then parser ParseReceived, then port Received,
            // then the queue. Sending goes parser, then driver Send. This must be wired before the
            // driver opens so no incoming data arrives with no handler.
            m_parser.OnOperationCallback = m_phyDriver.Perform;
            m_parser.OnReceiveCallback = Received;
            m_phyDriver.OnReceiveCallback = m_parser.ParseReceived;

            // Open the physical layer
            if (!m_phyDriver.Open())
            {
                // On a failed open the callbacks stay attached; a later Open call assigns them
                // again.
                return false;
            }

            // No parser initialisation when port opens

            return true;
        }

        // Closes the port
        public virtual bool Close()
        {
            // If there is already no port open, log and exit with failure
            if (!IsOpen)
            {
                // Close also runs from Dispose, so disposing a port that was never opened logs
                // this error and then continues.
                Log("Trying to close a port that is not open.", Detail.EXC3, Severity.ERR);
                return false;
            }

            // Log port closed with physical driver and parser
            Log("Closing the port.", Detail.EXC2);

            // Stop parser operation if any activity was ongoing
            m_parser.Stop();

            // Detach the callbacks to avoid processing data that cannot go anywhere if we reopen the port
            m_parser.OnSendCallback = null;
            // Parser and driver are unlinked after the parser stops, so nothing is parsed or
            // queued while the port is closed; Open or SetParser links them again.
            m_parser.OnOperationCallback = null;
            m_parser.OnReceiveCallback = null;
            m_phyDriver.OnReceiveCallback = null;

            // Close the communication port. If this fails the only error we can return is failure
            if (!m_phyDriver.Close())
            {
                // If the driver fails to close, the callbacks are already detached, so the port
                // receives nothing even though the driver may still be open.
                return false;
            }

            return true;
        }

        // Call if a new operation in a while have to be performed. This function ensures a clean state
        // at the beginning of every new operation to avoid receiving late messages or late errors
        // due to parsing/Scheduling
        public virtual void NewOperation()
        {
            // Clean the inQueue assuming that a new operation starts
            m_messageQueue.Flush();
        }

        // Parses and send the TMsg passed in parameter
        public virtual void Send(TMsg item, CancellationToken token)
        {
            // Try to send the item and if fails, throw an exception
            if (!TrySend(item, token))
            {
                // The token is passed on but only reaches the parser's ParseToSend result; a false
                // result becomes an exception here.
                throw new ApplicationException("Failed to send the packet");
            }
        }

        // Parses and send the TMsg passed in parameter
        public virtual void Send(TMsg item)
        {
            // Send runs through the virtual TrySend, so a subclass that overrides TrySend also
            // changes how Send behaves.
            Send(item, CancellationToken.None);
        }

        // Outputs if the message was successfully queued for sent
        public virtual bool TrySend(TMsg item, CancellationToken token)
        {
            // Then return the result of the parser request
            return m_parser.ParseToSend(item);
        }

        // Outputs if the message was successfully queued for sent
        public virtual bool TrySend(TMsg item)
        {
            return TrySend(item, CancellationToken.None);
        }

        // Adds a new received message to the port
        public virtual bool Received(TMsg item)
        {
            // Queue the item
            m_messageQueue.Enqueue(item);
            // Always returns true; nothing is left for the layers below to handle after the item
            // is queued.
            return true;
        }

        // Perform a specific operation if supported by a connection
        // For instance device reset, send special command
        public virtual void Perform(Operation operation, CancellationToken token)
        {
            // Try to send the item and if fails, throw an exception
            if (!TryPerform(operation, token))
            {
                // Only a false result from the parser's ParseOperation reaches this point; the
                // driver's own Perform result is seen only by the parser.
                throw new ApplicationException("Failed to parse the operation");
            }
        }

        // Perform a specific operation if supported by a connection
        // For instance device reset, send special command
        public virtual void Perform(Operation operation)
        {
            Perform(operation, CancellationToken.None);
        }

        // Perform a specific operation if supported by a connection
        // For instance device reset, send special command
        public virtual bool TryPerform(Operation operation, CancellationToken token)
        {
            // The token is ignored; the operation goes through the parser, which may call the
            // driver through OnOperationCallback.
            return m_parser.ParseOperation(operation);
        }

        // Perform a specific operation if supported by a connection
        // For instance device reset, send special command
        public virtual bool TryPerform(Operation operation)
        {
            return TryPerform(operation, CancellationToken.None);
        }

        //
        //  The following part is to abstract away the message queue inside this port
        //
        // Gets an item out of the queue. This function is blocking until an item
        // can be retrieved.
        public virtual TMsg Receive(CancellationToken token)
        {
            // Waits until an item arrives or the token is cancelled; with CancellationToken.None
            // this can block forever if nothing is received.
            return m_messageQueue.Dequeue(Timeout.Infinite, token);
        }
        // Gets an item out of the queue. This function is blocking until an item
        // can be retrieved.
        public virtual TMsg Receive()
        {
            return Receive(CancellationToken.None);
        }

        // Outputs if an item could be retrieved, waiting without time limit
        public virtual bool TryReceive(out TMsg item, CancellationToken token)
        {
            // With an infinite timeout this overload can still block; it returns false only
            // through the queue's own failure paths, such as cancellation.
            return m_messageQueue.TryDequeue(out item, Timeout.Infinite, token);
        }

        // Outputs if an item could be retrieved, waiting without time limit
        public virtual bool TryReceive(out TMsg item)
        {
            return TryReceive(out item, CancellationToken.None);
        }

        // Wait up to <timeout> ms to get an item out of the queue.
        public virtual TMsg Receive(int timeout, CancellationToken token)
        {
            return m_messageQueue.Dequeue(timeout, token);
        }

        // Wait up to <timeout> ms to get an item out of the queue.
        public virtual TMsg Receive(int timeout)
        {
            return Receive(timeout, CancellationToken.None);
        }
        // Wait up to <timeout> ms to get an item out of the queue.
        public virtual bool TryReceive(out TMsg item, int timeout, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, timeout, token);
        }

        // Wait up to <timeout> ms to get an item out of the queue.
        public virtual bool TryReceive(out TMsg item, int timeout)
        {
            return TryReceive(out item, timeout, CancellationToken.None);
        }

        // Get a specific item type out of the queue but keep all preceding items in the queue.
        public virtual TMsg Receive(Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            // The type is matched with IsInstanceOfType, the queue's predicate, so subclasses of
            // tItem match too.
            return m_messageQueue.Dequeue(Timeout.Infinite, tItem, bKeepPrecedingItems, token);
        }

        // Get a specific item type out of the queue but keep all preceding items in the queue.
        public virtual TMsg Receive(Type tItem, bool bKeepPrecedingItems)
        {
            return Receive(tItem, bKeepPrecedingItems, CancellationToken.None);
        }
        // Get a specific item type out of the queue but keep all preceding items in the queue.
        public virtual bool TryReceive(out TMsg item, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, Timeout.Infinite, tItem, bKeepPrecedingItems, token);
        }

        // Get a specific item type out of the queue but keep all preceding items in the queue.
        public virtual bool TryReceive(out TMsg item, Type tItem, bool bKeepPrecedingItems)
        {
            return TryReceive(out item, tItem, bKeepPrecedingItems, CancellationToken.None);
        }

        // Wait up to <timeout> ms to get either a specific item type or an operation
        public virtual TMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            // With bKeepPrecedingItems true, items queued ahead of the match stay in the queue in
            // their original order for later Receive calls.
            return m_messageQueue.Dequeue(timeout, tItem, bKeepPrecedingItems, token);
        }

        // Wait up to <timeout> ms to get either a specific item type or an operation
        public virtual TMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems)
        {
            return Receive(timeout, tItem, bKeepPrecedingItems, CancellationToken.None);
        }

        // Wait up to <timeout> ms to get either a specific item type or an operation
        public virtual bool TryReceive(out TMsg item, int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.TryDequeue(out item, timeout, tItem, bKeepPrecedingItems, token);
        }

        // Wait up to <timeout> ms to get either a specific item type or an operation
        public virtual bool TryReceive(out TMsg item, int timeout, Type tItem, bool bKeepPrecedingItems)
        {
            return TryReceive(out item, timeout, tItem, bKeepPrecedingItems, CancellationToken.None);
        }

        // Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        public virtual TMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
        {
            // Returns the first queued item that is an instance of any type in typeItems.
            return m_messageQueue.DequeueAny(timeout, typeItems, bKeepPrecedingItems, token);
        }

        // Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        public virtual TMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems)
        {
            return ReceiveAny(timeout, typeItems, bKeepPrecedingItems, CancellationToken.None);
        }

        // Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        public virtual bool TryReceiveAny(out TMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token)
        {
            return m_messageQueue.TryDequeueAny(out result, timeout, typeItems, bKeepPrecedingItems, token);
        }

        // Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        public virtual bool TryReceiveAny(out TMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems)
        {
            return TryReceiveAny(out result, timeout, typeItems, bKeepPrecedingItems, CancellationToken.None);
        }

        // Get all instances of the passed item type out of the queue.
        public virtual IEnumerable<TMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token)
        {
            // With bOrderMatters the queue may require the types to appear in the given order; the
            // exact rule is defined by TimedBlockingQueue.DequeueAll.
            return m_messageQueue.DequeueAll(timeout, typeItems, bOrderMatters, token);
        }

        // Get all instances of the passed item type out of the queue.
        public virtual IEnumerable<TMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters)
        {
            return ReceiveAll(timeout, typeItems, bOrderMatters, CancellationToken.None);
        }

        // Get all instances of the passed item type out of the queue.
        public virtual bool TryReceiveAll(out IEnumerable<TMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token)
        {
            return m_messageQueue.TryDequeueAll(out result, timeout, typeItems, bOrderMatters, token);
        }

        // Get all instances of the passed item type out of the queue.
        public virtual bool TryReceiveAll(out IEnumerable<TMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters)
        {
            return TryReceiveAll(out result, timeout, typeItems, bOrderMatters, CancellationToken.None);
        }

        // Sets the parser linked by this port
        protected virtual void SetParser(IParser<TMsg, TPhy> parser)
        {
            // Setting the same instance again is a no-op, so the current parser is not stopped or
            // disposed.
            if (object.ReferenceEquals(m_parser, parser))
            {
                Log("Trying to set the parser to the one already used.");
                return;
            }

            if (m_parser != null)
            {
                // parser.ToString() runs before any null check, so passing null through the Parser
                // setter throws NullReferenceException here.
                Log(string.Format("Changing the parser from {0} to {1}.", m_parser.ToString(), parser.ToString()));
                // Stop current operation
                m_parser.Stop();

                // Detach parser from its phy driver
                if (m_phyDriver != null)
                {
                    // Only the driver's receive link is cut here. The old parser's send and
                    // operation callbacks are left alone because that parser is disposed next.
                    m_phyDriver.OnReceiveCallback = null;
                }

                // Clean the old parser
                if (m_parser is IDisposable)
                {
                    ((IDisposable)m_parser).Dispose();
                }
            }
            else
            {
                Log(string.Format("Setting the parser to {0}.", parser.ToString()));
            }

            // Assign the new parser
            m_parser = parser;

            // Bridge the loggers
            if ((m_parser != null) && (m_parser.Logger == null))
            {
                // A logger the caller set on the parser is kept; the port's logger is only used as
                // a fallback.
                m_parser.Logger = m_logger;
            }

            // Link it to phy only if the port is open, else wait for it to open to avoid useless handling
            if ((m_parser != null) && IsOpen)
            {
                // When the port is closed, wiring is left to Open. Swapping the parser while the
                // port is open re-links it at once so received data keeps flowing.
                m_parser.OnSendCallback = m_phyDriver.Send;
                m_parser.OnOperationCallback = m_phyDriver.Perform;
                m_parser.OnReceiveCallback = Received;
                m_phyDriver.OnReceiveCallback = m_parser.ParseReceived;
            }
        }

        // Sets the phy driver used by the port
        protected virtual void SetPhyDriver(IPhyDriver<TPhy> phyDriver)
        {
            if (object.ReferenceEquals(m_phyDriver, phyDriver))
            {
                Log("Trying to set the physical driver to the one already used.");
                return;
            }

            // The driver cannot be changed while the port is open, because its callbacks and open
            // state belong to the current session.
            if (IsOpen)
            {
                throw new InvalidOperationException("Cannot change the Physical driver of an open port.");
            }

            // Prevent using a null driver or a driver that is already open
            if ((phyDriver != null) && phyDriver.IsOpen)
            {
                // These checks come after the reference-equality test, so assigning the current
                // driver again returns quietly even when it is open.
                throw new ArgumentException("Cannot assign a physical driver that is already open to a port.");
            }
            else if (phyDriver == null)
            {
                throw new ArgumentException("Cannot assign a Null reference physical driver to a port.");
            }

            if (m_phyDriver != null)
            {
                Log(string.Format("Changing the physical driver from {0} to {1}", m_phyDriver.ToString(), phyDriver.ToString()));

                // Detach callbacks from the parser
                if (m_parser != null)
                {
                    // The old driver is disposed, so the parser must not keep delegates bound to
                    // it. Open assigns new ones.
                    m_parser.OnSendCallback = null;
                    m_parser.OnOperationCallback = null;
                }

                // Clean the previous driver
                if (m_phyDriver is IDisposable)
                {
                    ((IDisposable)m_phyDriver).Dispose();
                }
            }
            else
            {
                Log(string.Format("Setting the physical driver to {0}", phyDriver.ToString()));
            }

            // Assign the new driver
            m_phyDriver = phyDriver;

            // Bridge the loggers
            if ((m_phyDriver != null) && (m_phyDriver.Logger == null))
            {
                m_phyDriver.Logger = m_logger;
            }
        }

        // Necessary for IDisposable
        public virtual void Dispose()
        {
            // Close the port before destruction
            Close();
            
            // Then dispose of the phy and the parser
            if (m_phyDriver is IDisposable) ((IDisposable)m_phyDriver).Dispose();
            // Close has already stopped the parser when the port was open. Disposing here covers
            // both parts even when Close returned false.
            if (m_parser is IDisposable) ((IDisposable)m_parser).Dispose();
        }

        // Prettyprint the port
        public override string ToString()
        {
            // Throws if either the driver or the parser is unset, which is possible after the
            // protected constructors.
            return string.Format("SP({0}-{1})", m_phyDriver.ToString(), m_parser.ToString());
        }
    }
}
