/*
 * Buffers outgoing messages and sends them one at a time on a background thread, which polls a
 * concurrent queue every 5 ms and awaits the owner's SendMessageDequeued for each item. One int
 * holds the state: Start works only from Stopped, Stop only from Started, and Close is final,
 * dropping the queue and the owner. Enqueue accepts items only while Started, and a failed send
 * stops the queue.
 */
using MelriVan.Models.Network.Messages;
using MelriVan.Models.Network.Wrappers;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace MelriVan.Models.Network
{
    public class SendQueue
    {
        public enum SendQueueStateEnum
        {
            Started = 1,
            Stopped = 0,
            Closed = 2,
        }

        public WSWrapper Owner
        {
            get; private set;
        }

        /// <summary>
        /// Kept as an int so that Stop and Close can change it atomically with Interlocked.
        /// </summary>
        private int StateInternal = (int)SendQueueStateEnum.Stopped;

        public SendQueueStateEnum State { get { return (SendQueueStateEnum)StateInternal; } }

        private ConcurrentQueue<MessageToSend> InnerQueue
        {
            get; set;
        }

        private Thread SendThread
        {
            get; set;
        }

        public SendQueue(WSWrapper owner)
        {
            Owner = owner;
            // Creates the first, empty queue; the state stays Stopped until Start.
            RecreateCache(false);
        }

        public void Start(bool recreateCache)
        {
            // Only Stopped passes this check, so a Closed queue is never restarted.
            if (StateInternal != (int)SendQueueStateEnum.Stopped)
                return;

            SendThreadStop();
            RecreateCache(recreateCache);

            SendThread = new Thread(() => DequeueWaitForItem())
            {
                IsBackground = true,
            };
            // Started is set before the thread runs, as the send loop ends once it sees another state.
            StateInternal = (int)SendQueueStateEnum.Started;
            SendThread.Start();
        }

        public void Stop()
        {
            // CompareExchange lets only one caller move Started to Stopped. Every other caller
            // returns at once, including the send loop after a failed send.
            int oldState = Interlocked.CompareExchange(ref StateInternal, (int)SendQueueStateEnum.Stopped, (int)SendQueueStateEnum.Started);

            if (oldState != (int)SendQueueStateEnum.Started)
                return;

            SendThreadStop();
        }

        public void Close()
        {
            int oldState = Interlocked.Exchange(ref StateInternal, (int)SendQueueStateEnum.Closed);

            if (oldState == (int)SendQueueStateEnum.Closed)
                return;

            SendThreadStop();
            // With the queue gone, IsEmpty reports true, the send loop exits and Enqueue returns
            // false.
            InnerQueue = null;
            Owner = null;
        }

        public bool IsEmpty { get => InnerQueue == null || InnerQueue.IsEmpty; }

        private void SendThreadStop()
        {
            int iWaitingCycle = 0;
            Thread sendThread = SendThread;

            if (sendThread == null)
                return;
            // Waits up to five 5 ms rounds, about 25 ms, for the loop to notice the state change.
            while (sendThread.IsAlive && iWaitingCycle < 5)
            {
                Thread.Sleep(5);
                iWaitingCycle++;
            }
            if (sendThread.IsAlive)
            {
                // .NET (Core) has no Thread.Abort; there the loop ends by itself, as the state is no longer Started.
                try { sendThread.Abort(); }
                catch (PlatformNotSupportedException) { }
            }
            SendThread = null;
        }

        private void RecreateCache(bool force)
        {
            // The old queue is replaced only when none exists, or when forced while it still holds
            // items. For example, Start(true) after a Stop with 3 pending messages discards them,
            // while Start(false) keeps them and sends them later.
            if (InnerQueue == null || ((force) && InnerQueue.Count > 0))
                InnerQueue = new ConcurrentQueue<MessageToSend>();
        }

        public bool Enqueue(MessageToSend item)
        {
            // Close may null the queue at any moment, so it is read once.
            var queue = InnerQueue;
            if (StateInternal != (int)SendQueueStateEnum.Started || queue == null)
                return false;
            queue.Enqueue(item);
            return true;
        }

        private async void DequeueWaitForItem()
        {
            MessageToSend item = null;

            while (InnerQueue != null)
            {
                // Polls instead of blocking, and leaves the wait once the state is no longer
                // Started; the next check then ends the loop without sending.
                while (InnerQueue?.TryDequeue(out item) == false)
                {
                    Thread.Sleep(5);
                    if (StateInternal != (int)SendQueueStateEnum.Started)
                        break;
                }
                if (StateInternal != (int)SendQueueStateEnum.Started)
                    break;
                var owner = Owner;
                if (owner == null)
                    break;
                // A failed send stops the whole queue; later items stay queued until the next
                // Start.
                if (await owner.SendMessageDequeued(item) == false)
                    Stop();
            }
        }
    }
}
