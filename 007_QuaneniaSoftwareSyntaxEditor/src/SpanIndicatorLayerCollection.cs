using System;
using System.Collections;
using System.Threading;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class SpanIndicatorLayerCollection : ICollection
    {
        private Document document;
        private ArrayList layers;

        internal SpanIndicatorLayerCollection(Document document)
        {
            this.document = document;
            layers = new ArrayList();
        }

        internal bool HasFontChange
        {
            get
            {
                foreach (SpanIndicatorLayer spanIndicatorLayer in this)
                {
                    if (spanIndicatorLayer.HasFontChange)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void AddDisappearingSpanIndicator(int milliseconds, TextRange textRange)
        {
            AddDisappearingSpanIndicator(new DisappearingSpanIndicator(milliseconds), textRange);
        }

        public void AddDisappearingSpanIndicator(DisappearingSpanIndicator indicator, TextRange textRange)
        {
            SpanIndicatorLayer spanIndicatorLayer;
            object syncRoot;
            int x = 17;
            spanIndicatorLayer = this[Module.a("", x)];
            if (spanIndicatorLayer == null)
            {
                spanIndicatorLayer = new SpanIndicatorLayer(Module.a("", x), 700);
                Add(spanIndicatorLayer);
            }
            Monitor.Enter(syncRoot = spanIndicatorLayer.SyncRoot);
            try
            {
                if (spanIndicatorLayer.Count > 0)
                {
                    spanIndicatorLayer.Clear();
                }
                spanIndicatorLayer.Add(indicator, textRange);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
        }

        public int Add(SpanIndicatorLayer layer)
        {
            object syncRoot;
            int x = 2;
            if (layer.IsBound)
            {
                throw new ArgumentException(Module.a("", x));
            }
            if (!layers.Contains(layer))
            {
                Monitor.Enter(syncRoot = layer.SyncRoot);
                try
                {
                    layers.Add(layer);
                    layer.a(document);
                    layers.Sort(new DisplayPriorityComparer());
                }
                finally
                {
                    Monitor.Exit(syncRoot);
                }
            }
            return layers.IndexOf(layer);
        }

        public void Clear()
        {
            int count;
            count = Count - 1;
            while (count >= 0)
            {
                Remove(this[count]);
                count--;
            }
        }

        public bool Contains(string key)
        {
            return IndexOf(key) != -1;
        }

        public void CopyTo(System.Array array, int index)
        {
            layers.CopyTo(array, index);
        }

        public int Count
        {
            get
            {
                return layers.Count;
            }
        }

        public virtual IEnumerator GetEnumerator()
        {
            return layers.GetEnumerator();
        }

        public SpanIndicator[] GetIndicatorsForTextRange(TextRange textRange, bool onlyVisible)
        {
            ArrayList arrayList;
            SpanIndicatorLayer spanIndicatorLayer;
            SpanIndicator[] array;
            arrayList = new ArrayList();
            IEnumerator enumerator = GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    spanIndicatorLayer = (SpanIndicatorLayer)enumerator.Current;
                    if (onlyVisible && !spanIndicatorLayer.Visible)
                    {
                        continue;
                    }
                    arrayList.AddRange(spanIndicatorLayer.GetIndicatorsForTextRange(textRange));
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    IDisposable disposable2 = disposable;
                    disposable2.Dispose();
                }
            }
            array = new SpanIndicator[arrayList.Count];
            arrayList.CopyTo(array);
            return array;
        }

        public int IndexOf(string key)
        {
            int count;
            count = 0;
            while (count < layers.Count)
            {
                if (this[count].Key != key)
                {
                    count++;
                    continue;
                }
                return count;
            }
            return -1;
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return layers.IsSynchronized;
            }
        }

        public void Remove(SpanIndicatorLayer layer)
        {
            object syncRoot;
            Monitor.Enter(syncRoot = layer.SyncRoot);
            try
            {
                layer.Clear();
                layer.a((Document)null);
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
            layers.Remove(layer);
        }

        public object SyncRoot
        {
            get
            {
                return layers.SyncRoot;
            }
        }

        public SpanIndicatorLayer this[int index]
        {
            get
            {
                return (SpanIndicatorLayer)layers[index];
            }
        }

        public SpanIndicatorLayer this[string key]
        {
            get
            {
                int num;
                num = IndexOf(key);
                if (num != -1)
                {
                    return this[num];
                }
                return null;
            }
        }

        private class DisplayPriorityComparer : IComparer
        {
            public int Compare(object value1, object value2)
            {
                return ((SpanIndicatorLayer)value1).DisplayPriority.CompareTo(((SpanIndicatorLayer)value2).DisplayPriority);
            }
        }
    }
}
