/*
 * Lets any thread queue actions, which one thread later runs in the order they were queued.
 */
using System;
using System.Collections.Generic;

namespace Britenia.Utilities
{
    public class CrossThreadCommandQueue
    {
        protected Queue<Action> _commandQueue;
        public CrossThreadCommandQueue() { _commandQueue = new Queue<Action>(); }

        public virtual void Enqueue(Action command)
        {
            lock (_commandQueue)
            {
                _commandQueue.Enqueue(command);
            }
        }

        public virtual void Execute()
        {
            while (_commandQueue.Count > 0)
            {
                Action command;
                lock (_commandQueue)
                {
                    command = _commandQueue.Dequeue();
                }
                // Runs outside the lock, so a command may enqueue more work, which this same loop
                // then runs before returning.
                command();
            }
        }
    }
}
