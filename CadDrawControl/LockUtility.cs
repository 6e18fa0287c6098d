/*
 * Wraps an action or function in a ReaderWriterLockSlim read or write lock and releases the lock
 * even when the delegate throws.
 */
using System;
using System.Threading;

namespace CadDrawControl
{
    public static class LockUtility
    {
        /// <summary>
        /// 書き込みロック処理
        /// </summary>
        /// <param name="action"></param>
        /// <param name="locker"></param>
        public static void Write(Action action, ReaderWriterLockSlim locker)
        {
            // The lock is taken before try, so if entering throws (for example on recursion the
            // lock's policy forbids), no unmatched Exit runs.
            locker.EnterWriteLock();
            try
            {
                action();
            }
            finally
            {
                locker.ExitWriteLock();
            }
        }
        /// <summary>
        /// 読み込みロック処理
        /// </summary>
        /// <param name="action"></param>
        /// <param name="locker"></param>
        public static void Read(Action action, ReaderWriterLockSlim locker)
        {
            locker.EnterReadLock();
            try
            {
                action();
            }
            finally
            {
                locker.ExitReadLock();
            }
        }
        /// <summary>
        /// 読み込みロック処理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <param name="locker"></param>
        /// <returns></returns>
        public static T Read<T>(Func<T> func, ReaderWriterLockSlim locker)
        {
            locker.EnterReadLock();
            try
            {
                // The function's result is returned after finally has released the read lock.
                return func();
            }
            finally
            {
                locker.ExitReadLock();
            }
        }
    }
}
