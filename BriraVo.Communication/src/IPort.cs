using System;
using System.Collections.Generic;
using System.Threading;
using BriraVo.Utility.Logging;

namespace BriraVo.Communication
{
    //
    //  Generic interface to code a port that process data types
    //
    //  TInMsg is the type of datastream this port is intended to send through the port.
    //  TOutMsg is the type of datastream this port is intended to Receive through the port.
    //
    public interface IPort<TInMsg, TOutMsg> : ILogging
    {
        #region Port Base Functions
        //
        //  Determines if the port is open / connexion is established
        //
        bool IsOpen { get; }

        //
        //  Opens the port to start communicating.
        //
        bool Open();

        //
        //  Closes the port, ending any active communication.
        //
        bool Close();

        //
        //  Clears all data in the read queue to avoid messing with previous operations
        //
        void NewOperation();
        #endregion

        #region SEND methods
        //
        //  Pushes a new message of TInMsg type to be sent.
        //  This function blocks until the message is sent or the given CancellationToken is requested
        //
        void Send(TInMsg item, CancellationToken token);

        //
        //  Pushes a new message of TInMsg type to be sent.
        //  This function blocks until the message is sent.
        //
        void Send(TInMsg item);

        //
        //  Pushes a new message of TInMsg type to be sent.
        //  This function doesn't wait until the message is sent, therefore
        //  the only report possile is if the package went to the Send queue or not.
        //
        bool TrySend(TInMsg item, CancellationToken token);

        //
        //  Pushes a new message of TInMsg type to be sent.
        //  This function doesn't wait until the message is sent, therefore
        //  the only report possile is if the package went to the Send queue or not.
        //
        bool TrySend(TInMsg item);
        #endregion

        #region RECEIVE methods
        //
        //  Callback used by below layer to push a new message of TOutMsg type to be processed.
        //  This function should return true when all processing can be left below. This is to
        //  manage cases where sometimes messages are nested (such as break messages, which can be
        //  nested inside anything else, or ASYNC messages)
        //
        bool Received(TOutMsg item);
        #endregion

        //
        //  Pushes a specific operation to the port to manage either chip status or physical internals.
        //  Operations should all be detailed in the Operation class.
        //  This interface just holds the callbacks.
        //
        void Perform(Operation operation, CancellationToken token);
        /// <summary>
        /// Convenience overload that performs the operation without a cancellation token.
        /// </summary>
        void Perform(Operation operation);
        /// <summary>
        /// Returns false instead of throwing when the operation cannot be parsed or performed.
        /// </summary>
        bool TryPerform(Operation operation, CancellationToken token);
        /// <summary>
        /// Convenience overload of TryPerform without a cancellation token.
        /// </summary>
        bool TryPerform(Operation operation);

        #region Methods that interface with the queue
        /////////
        //  The following part is to abstract away the message queue inside this port
        //
        //  Gets an item out of the queue. This function is blocking until an item
        //  can be retrieved.
        TOutMsg Receive(CancellationToken token);

        //  Gets an item out of the queue. This function is blocking until an item
        //  can be retrieved.
        TOutMsg Receive();

        //  Outputs if an item could be retrieved, waiting without time limit
        bool TryReceive(out TOutMsg item, CancellationToken token);

        //  Outputs if an item could be retrieved, waiting without time limit
        bool TryReceive(out TOutMsg item);

        //  Wait up to <timeout> ms to get an item out of the queue.
        TOutMsg Receive(int timeout, CancellationToken token);

        //  Wait up to <timeout> ms to get an item out of the queue.
        TOutMsg Receive(int timeout);

        //  Wait up to <timeout> ms to get an item out of the queue.
        bool TryReceive(out TOutMsg item, int timeout, CancellationToken token);

        //  Wait up to <timeout> ms to get an item out of the queue.
        bool TryReceive(out TOutMsg item, int timeout);

        /// Generic interface to dequeue ////
        //  Get a specific item type out of the queue but keep all preceding items in the queue.
        TOutMsg Receive(Type tItem, bool bKeepPrecedingItems, CancellationToken token);

        //  Get a specific item type out of the queue but keep all preceding items in the queue.
        TOutMsg Receive(Type tItem, bool bKeepPrecedingItems);

        //  Get a specific item type out of the queue but keep all preceding items in the queue.
        bool TryReceive(out TOutMsg item, Type tItem, bool bKeepPrecedingItems, CancellationToken token);

        //  Get a specific item type out of the queue but keep all preceding items in the queue.
        bool TryReceive(out TOutMsg item, Type tItem, bool bKeepPrecedingItems);

        //  Wait up to <timeout> ms to get either a specific item type or an operation
        TOutMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token);

        //  Wait up to <timeout> ms to get either a specific item type or an operation
        TOutMsg Receive(int timeout, Type tItem, bool bKeepPrecedingItems);

        //  Wait up to <timeout> ms to get either a specific item type or an operation
        bool TryReceive(out TOutMsg item, int timeout, Type tItem, bool bKeepPrecedingItems, CancellationToken token);

        //  Wait up to <timeout> ms to get either a specific item type or an operation
        bool TryReceive(out TOutMsg item, int timeout, Type tItem, bool bKeepPrecedingItems);

        /// Generic interface to multidequeue ////
        //  Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        TOutMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token);

        //  Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        TOutMsg ReceiveAny(int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems);

        //  Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        bool TryReceiveAny(out TOutMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems, CancellationToken token);

        //  Get any item type out of the queue but keep all preceding items in the queue. Operations are not returned, and must be gotten directly by the user.
        bool TryReceiveAny(out TOutMsg result, int timeout, IEnumerable<Type> typeItems, bool bKeepPrecedingItems);

        //  Get all instances of the passed item type out of the queue.
        IEnumerable<TOutMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token);

        //  Get all instances of the passed item type out of the queue.
        IEnumerable<TOutMsg> ReceiveAll(int timeout, IEnumerable<Type> typeItems, bool bOrderMatters);

        //  Get all instances of the passed item type out of the queue.
        bool TryReceiveAll(out IEnumerable<TOutMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters, CancellationToken token);

        //  Get all instances of the passed item type out of the queue.
        bool TryReceiveAll(out IEnumerable<TOutMsg> result, int timeout, IEnumerable<Type> typeItems, bool bOrderMatters);
        #endregion
    }
}
