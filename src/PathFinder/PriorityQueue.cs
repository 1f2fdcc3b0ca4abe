using System.Collections.Generic;

namespace Assets.Scripts.PathFinder
{
    /// <summary>
    /// Binary heap that pops the item the comparer orders first (for NodeComparer, the lowest F).
    /// Each item keeps its slot in the heap in Index, so Update can move an item whose key changed.
    /// </summary>
    public class PriorityQueue<T> where T : IIndexedObject
    {
        private readonly List<T> _heap = new List<T>();
        private readonly IComparer<T> _comparer;

        public PriorityQueue(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        public void Push(T item)
        {
            item.Index = _heap.Count;
            _heap.Add(item);
            SiftUp(item.Index);
        }

        public T Pop()
        {
            T first = _heap[0];
            int last = _heap.Count - 1;
            Swap(0, last);
            _heap.RemoveAt(last);
            if (_heap.Count > 0)
            {
                SiftDown(0);
            }
            return first;
        }

        /// <summary>
        /// Puts back in order an item already in the heap whose key has changed.
        /// </summary>
        public void Update(T item)
        {
            SiftUp(item.Index);
            SiftDown(item.Index);
        }

        public void Clear()
        {
            _heap.Clear();
        }

        private void SiftUp(int index)
        {
            while (index > 0)
            {
                int parent = (index - 1) / 2;
                if (_comparer.Compare(_heap[index], _heap[parent]) >= 0)
                {
                    return;
                }
                Swap(index, parent);
                index = parent;
            }
        }

        private void SiftDown(int index)
        {
            while (true)
            {
                int smallest = index;
                int left = 2 * index + 1;
                int right = left + 1;
                if (left < _heap.Count && _comparer.Compare(_heap[left], _heap[smallest]) < 0)
                {
                    smallest = left;
                }
                if (right < _heap.Count && _comparer.Compare(_heap[right], _heap[smallest]) < 0)
                {
                    smallest = right;
                }
                if (smallest == index)
                {
                    return;
                }
                Swap(index, smallest);
                index = smallest;
            }
        }

        private void Swap(int a, int b)
        {
            T itemA = _heap[a];
            T itemB = _heap[b];
            itemA.Index = b;
            itemB.Index = a;
            _heap[a] = itemB;
            _heap[b] = itemA;
        }
    }
}
