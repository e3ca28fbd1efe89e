// Working replacement of the UnityScript.Lang runtime (Array, UnityRuntimeServices, UnityBuiltins):
// only the members the game calls, with their real behaviour.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    /// <summary>A list of objects that grows when an index past its end is set.</summary>
    [Serializable]
    public class Array : IEnumerable
    {
        private readonly ArrayList items;

        public Array() { items = new ArrayList(); }

        public Array(int capacity) { items = new ArrayList(new object[capacity]); }

        public Array(params object[] values) { items = new ArrayList(values); }

        public int length { get { return items.Count; } }

        public object this[int index]
        {
            get { return items[index]; }
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }

        public void Add(object value) { items.Add(value); }

        public void Clear() { items.Clear(); }

        public IEnumerator GetEnumerator() { return new Enumerator(this); }

        /// <summary>Walks the array and can put a changed value back at its current place.</summary>
        internal class Enumerator : IEnumerator
        {
            private readonly Array owner;
            private int index = -1;

            public Enumerator(Array owner) { this.owner = owner; }

            public object Current { get { return owner[index]; } }

            public bool MoveNext() { return ++index < owner.length; }

            public void Reset() { index = -1; }

            public void Update(object value) { owner[index] = value; }
        }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object value)
        {
            return ((IEnumerable)value).GetEnumerator();
        }

        /// <summary>Puts a changed element back where the enumerator stands (a value copy was changed).</summary>
        public static void Update(IEnumerator enumerator, object value)
        {
            if (enumerator is Array.Enumerator arrayEnumerator) arrayEnumerator.Update(value);
        }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(float value) { return (int)Math.Floor(value); }
    }
}
