/*
 * Gives each thread its own lazily created System.Random, seeded from the tick count and the
 * thread id so threads started on the same tick get different sequences.
 */
using System;
using System.Threading;

public static class ThreadSafeRandom {
    [ThreadStatic]
    private static Random Local;

    public static Random ThisThreadsRandom
    {
        // A ThreadStatic initializer would run on only one thread, so creation is lazy here. The
        // unchecked block lets the seed arithmetic wrap on overflow.
        get { return Local ?? (Local = new Random(unchecked(Environment.TickCount * 31 + Thread.CurrentThread.ManagedThreadId))); }
    }
}
