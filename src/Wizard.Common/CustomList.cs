/*
 * Wraps a List<T> with a cursor for stepping through the items one at a time. CurrentIndex starts
 * at -1. MoveNext and MoveBack move it by one and return false without moving at either end, and
 * SetCurrentIndex jumps to any valid index. Enumeration covers all items and ignores the cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.ABInstaller.Wizard.Common
{
    /// <summary>
    /// A list with a cursor: Current is the item at CurrentIndex, null before the first move.
    /// </summary>
    public class CustomList<T> : IEnumerable<T>, IDisposable where T : class
    {
        private readonly List<T> items;

        public CustomList()
        {
            items = new List<T>();
            CurrentIndex = -1;
        }

        public CustomList(IEnumerable<T> collection)
        {
            items = new List<T>(collection);
            CurrentIndex = -1;
        }

        public int CurrentIndex { get; private set; }

        public T Current
        {
            // Returns null instead of throwing while the cursor is at -1, as it is after
            // construction, Reset or Dispose.
            get { return CurrentIndex >= 0 && CurrentIndex < items.Count ? items[CurrentIndex] : null; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public void Reset()
        {
            CurrentIndex = -1;
        }

        public virtual bool MoveNext()
        {
            if (CurrentIndex + 1 >= items.Count)
                return false;
            CurrentIndex++;
            return true;
        }

        public virtual bool MoveBack()
        {
            // MoveBack never goes below index 0: from 0 it returns false, so it can't bring the
            // cursor back to -1.
            if (CurrentIndex <= 0)
                return false;
            CurrentIndex--;
            return true;
        }

        public bool SetCurrentIndex(int index)
        {
            if (index < 0 || index >= items.Count)
                return false;
            CurrentIndex = index;
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            items.Clear();
            CurrentIndex = -1;
        }
    }
}
