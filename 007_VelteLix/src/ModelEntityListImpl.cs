/*
 * Exposes a remote list of model entities as an IEnumerable of T, with list operations forwarded
 * by name through APIEngine.RunMethod and their results cast to T, int, string or string[].
 * Enumeration is lazy: each MoveNext asks APIEngine.RunListIterator for the item at the next
 * index, so items are fetched one by one rather than copied up front. An int reply from the
 * iterator marks the enumerator invalid, after which both MoveNext and Reset throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VelteLix.Engine;

namespace VelteLix
{
    public class ModelEntityListImpl<T> : ModelEntityImpl, ModelEntityList<T>
    {
        #region Enumerator
        /// <summary>
        /// Keeps a position, a validity flag and the last item; position starts at -1 so the first
        /// MoveNext requests index 0.
        /// </summary>
        internal class ModelEntityListEnumerator : IEnumerator<T>, IDisposable
        {
            internal ModelEntityListImpl<T> List { get; private set; }
            internal int OrigSize { get; private set; }

            private int position = -1;
            private bool valid = true;
            private T current;

            internal ModelEntityListEnumerator(ModelEntityListImpl<T> list)
            {
                List = list;
                // Calling size() here costs one engine call each time an enumerator is created,
                // before any item is read.
                this.OrigSize = list.size();
            }

            public T Current
            {
                get { return current; }
            }

            public void Dispose()
            { }

            object IEnumerator.Current
            {
                get { return current; }
            }

            public bool MoveNext()
            {
                if (!valid)
                {
                    throw new InvalidOperationException("List has been modified.");
                }
                // Example: with three items, indexes 0, 1 and 2 return entities; if index 3 comes
                // back null, MoveNext returns false.
                Object result = APIEngine.RunListIterator<T>(this, position + 1);
                if (result is int)
                {
                    valid = false;
                    throw new InvalidOperationException("List has been modified.");
                }
                // position advances even on the final null reply, so a further MoveNext asks for
                // the index after it, and Current becomes that null cast to T.
                position++;
                current = (T)result;
                return !(result == null);
            }

            public void Reset()
            {
                if (!valid)
                {
                    throw new InvalidOperationException("List has been modified.");
                }
                // Reset makes no engine call; the next MoveNext simply starts again at index 0.
                current = default(T);
                position = -1;
            }
        }
        #endregion
        internal ModelEntityListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    public IEnumerator<T> GetEnumerator() {
          // Each call builds a fresh enumerator, so separate foreach loops keep their own
          // positions and validity.
          return new ModelEntityListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
          return new ModelEntityListEnumerator(this);
    }

    public void clear() {
      	APIEngine.RunMethod(this, "clear", new Object[]{});
    }

    public T copy(string newTag, string tag) {
      	return (T) APIEngine.RunMethod(this, "copy", new Object[]{(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag});
    }

    public T copy(string newTag, string tag, string model) {
      	return (T) APIEngine.RunMethod(this, "copy", new Object[]{(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag, (int)APIConstants.PLString, model});
    }

    public T copyTo(string newTag, string tag, string insertAfter) {
      	return (T) APIEngine.RunMethod(this, "copyTo", new Object[]{(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag, (int)APIConstants.PLString, insertAfter});
    }

    public T duplicate(string newTag, string tag) {
      	return (T) APIEngine.RunMethod(this, "duplicate", new Object[]{(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag});
    }

    public T duplicateTo(string newTag, string tag, string insertAfter) {
      	return (T) APIEngine.RunMethod(this, "duplicateTo", new Object[]{(int)APIConstants.PLString, newTag, (int)APIConstants.PLString, tag, (int)APIConstants.PLString, insertAfter});
    }

    public T get(string tag) {
      	return (T) APIEngine.RunMethod(this, "get", new Object[]{(int)APIConstants.PLString, tag});
    }

    public int index(string tag) {
      	return (int) APIEngine.RunMethod(this, "index", new Object[]{(int)APIConstants.PLString, tag});
    }

    public void remove(string tag) {
      	APIEngine.RunMethod(this, "remove", new Object[]{(int)APIConstants.PLString, tag});
    }

    public int size() {
      	// The cast to int throws if the engine returns null or any boxed type other than int.
      	return (int) APIEngine.RunMethod(this, "size", new Object[]{});
    }

    public string[] tags() {
      	return (string[]) APIEngine.RunMethod(this, "tags", new Object[]{});
    }

    public string uniquetag(string tag) {
      	return (string) APIEngine.RunMethod(this, "uniquetag", new Object[]{(int)APIConstants.PLString, tag});
    }
    }
}
