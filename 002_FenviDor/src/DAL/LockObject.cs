/*
 * Holds a new lock object together with an integer count that the constructor sets to one.
 */
using System;

namespace FenviDor.DAL
{
    /// <summary>
    /// 锁对象及其引用计数
    /// </summary>
    internal class LockObject
    {
        public Object LockObj { get; set; }

        public Int32 LockCount { get; set; }

        public LockObject()
        {
            LockObj = new Object();
            LockCount = 1;
        }
    }
}
