/*
 * Runs actions on the thread that pumps it. BeginInvoke may be called from any thread; Update,
 * called each frame by MainThread, runs the queued actions in order on the main thread.
 */
using System;
using System.Collections.Generic;

public class InvokePump
{
    private readonly object m_lock = new object();
    private Queue<Action> m_queue = new Queue<Action>();

    public void BeginInvoke(Action action)
    {
        lock (m_lock)
        {
            m_queue.Enqueue(action);
        }
    }

    public void Update()
    {
        Queue<Action> pending;
        lock (m_lock)
        {
            if (m_queue.Count == 0)
                return;
            pending = m_queue;
            m_queue = new Queue<Action>();
        }

        while (pending.Count > 0)
        {
            pending.Dequeue()();
        }
    }
}
