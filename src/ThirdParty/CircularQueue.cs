/*
 * A ring buffer queue that doubles its storage when full instead of rejecting items. head marks
 * the next item to dequeue and tail the next free slot, and Count tells a full buffer from an
 * empty one, since head equals tail in both.
 */
using System;
using UnityEngine;

namespace ThirdParty
{
    public class CircularQueue<T>
    {
        private T[] array;

        private int head;

        private int tail;

        public int Count
        {
            get;
            private set;
        }

        public int Capacity
        {
            get;
            private set;
        }

        public CircularQueue(int InCapacity)
        {
            this.Capacity = InCapacity;
            this.array = new T[this.Capacity];
            this.head = (this.tail = (this.Count = 0));
        }

        public void Clear()
        {
            this.head = (this.tail = (this.Count = 0));
            for (int i = 0; i < this.Capacity; i++)
            {
                this.array[i] = default(T);
            }
        }

        public void Enqueue(T InItem)
        {
            // When full, head equals tail and the items wrap past the end; after resizing, the
            // wrapped prefix 0..head-1 is moved to just past the old end so the items are
            // contiguous again. Example: capacity 4, head 2, items in slots 2,3,0,1; after
            // doubling they sit in 2..5 and tail becomes 6.
            if (this.Count == this.Capacity)
            {
                UnityEngine.Debug.LogWarning("Circular queue is full!");
                int oldCapacity = this.Capacity;
                this.Capacity *= 2;
                Array.Resize<T>(ref this.array, this.Capacity);
                Array.Copy(this.array, 0, this.array, oldCapacity, this.head);
                Array.Clear(this.array, 0, this.head);
                this.tail = oldCapacity + this.head;
            }
            this.array[this.tail] = InItem;
            this.tail = (this.tail + 1) % this.Capacity;
            this.Count++;
        }

        public T Dequeue()
        {
            if (this.Count == 0)
            {
                UnityEngine.Debug.LogError("Circular queue is empty!");
                return default(T);
            }
            T result = this.array[this.head];
            this.array[this.head] = default(T);
            this.head = (this.head + 1) % this.Capacity;
            this.Count--;
            return result;
        }

        public override string ToString()
        {
            string text = "<";
            for (int i = 0; i < this.Capacity; i++)
            {
                text = text + this.array[i] + ",";
            }
            return text;
        }
    }
}
