/*
 * Exercises the receive calls of a DirectPort<object> subclass. Items are pushed in with Received
 * and pulled out by type with Receive, ReceiveAny, ReceiveAll or TryReceive, each taking a timeout
 * in milliseconds. A bool flag decides whether items skipped ahead of a match stay queued. Each
 * test builds its own port, so no queue state passes between tests.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BriraVo.Communication;
using Xunit;

namespace Library.Tests
{
    // A port's receive calls through its TimedBlockingQueue.
    public class PortReceiveTests
    {
        /// <summary>
        /// The empty subclass supplies a concrete port type, so every call the tests make comes
        /// from DirectPort&lt;object&gt;.
        /// </summary>
        private class QueuePort : DirectPort<object> { }

        private class Base { }
        private class Derived : Base { }

        [Fact]
        public void TimeoutThrowsAndTryReturnsFalse()
        {
            var port = new QueuePort();
            // A 50 ms wait on an empty port ends in TimeoutException. TryReceive with a zero
            // timeout reports the same miss by returning false and leaving item null.
            Assert.Throws<TimeoutException>(() => port.Receive(50, typeof(string), false));
            object item;
            Assert.False(port.TryReceive(out item, 0));
            Assert.Null(item);
        }

        [Fact]
        public void SubclassMatchesItsBaseType()
        {
            var port = new QueuePort();
            var derived = new Derived();
            port.Received(derived);
            // Matching is by assignability: a Derived instance satisfies a request for
            // typeof(Base).
            Assert.Same(derived, port.Receive(0, typeof(Base), false));
        }

        [Fact]
        public void PrecedingItemsAreKeptOrDropped()
        {
            var port = new QueuePort();
            port.Received("first");
            port.Received(1);
            port.Received("second");
            port.Received(2);
            // The queue is first, 1, second, 2. With the flag true the int 1 is taken and "first"
            // stays, so the untyped Receive next returns it. The request with false then takes 2
            // and discards "second" ahead of it, which leaves the queue empty.
            Assert.Equal(1, port.Receive(0, typeof(int), true));
            Assert.Equal("first", port.Receive(0));
            Assert.Equal(2, port.Receive(0, typeof(int), false));
            object item;
            Assert.False(port.TryReceive(out item, 0));
        }

        [Fact]
        public void WaitsForAnItemThatArrivesLater()
        {
            var port = new QueuePort();
            // The item comes about 100 ms later from a continuation on another thread, well inside
            // the 5000 ms wait.
            Task.Delay(100).ContinueWith(t => port.Received("late"));
            Assert.Equal("late", port.ReceiveAny(5000, new[] { typeof(string) }, false));
        }

        [Fact]
        public void ReceiveAllTakesOneOfEachTypeInOrder()
        {
            var port = new QueuePort();
            port.Received(2);
            port.Received("a");
            port.Received(3);
            // The queue is 2, a, 3. Asking for a string then an int takes "a" and the int after it
            // (3), not the earlier 2. With the flag true the 2 stays queued and is read next.
            Assert.Equal(new object[] { "a", 3 }, port.ReceiveAll(0, new[] { typeof(string), typeof(int) }, true));
            Assert.Equal(2, port.Receive(0));
        }

        [Fact]
        public void TokenCancelsAWait()
        {
            var port = new QueuePort();
            // The token source cancels itself after 100 ms, and the wait is given a timeout of -1.
            // ThrowsAny also accepts subclasses of OperationCanceledException.
            var source = new CancellationTokenSource(100);
            Assert.ThrowsAny<OperationCanceledException>(() => port.Receive(-1, typeof(string), false, source.Token));
        }
    }
}
