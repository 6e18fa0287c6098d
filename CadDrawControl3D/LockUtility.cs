/*
 * Runs a callback while holding a ReaderWriterLockSlim write or read lock. The lock is released in
 * finally, so an exception thrown by the callback still frees it.
 */
using System.Threading;
using System;

namespace CadDrawControl3D
{
    public static class LockUtility
    {
        public static void Write(Action action, ReaderWriterLockSlim locker)
        {
            locker.EnterWriteLock();

            try
            {
                action.Invoke();
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }

        public static void Read(Action action, ReaderWriterLockSlim locker)
        {
            locker.EnterReadLock();

            try
            {
                action.Invoke();
            }
            finally
            {
                locker.ExitReadLock();
            }
        }

        /// <summary>
        /// The result of func is read while the read lock is held, and it is returned after the
        /// lock has been released.
        /// </summary>
        public static T Read<T>(Func<T> func, ReaderWriterLockSlim locker)
        {
            locker.EnterReadLock();

            try
            {
                return func();
            }
            finally
            {
                locker.ExitReadLock();
            }
        }
    }
}
