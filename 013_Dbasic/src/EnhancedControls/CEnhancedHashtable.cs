/*
 * Keeps string key-value pairs in the order they were added, for script code that reads them both
 * by key and by position. table maps each key to a PInt holding the pair's index in list, and list
 * holds the DictionaryEntry pairs. Add, AddOrUpdate and Remove keep the two collections in step.
 */
namespace Dbasic.EnhancedControls
{
    using Dbasic;
    using System;
    using System.Collections;
    using System.Windows.Forms;

    public class CEnhancedHashtable : IEnhancedControl
    {
        private string name;
        private Hashtable table;
        private ArrayList list;

        public CEnhancedHashtable(string name)
        {
            this.table = new Hashtable();
            this.list = new ArrayList();
            this.name = name;
        }

        /// <summary>
        /// table.Add runs first, so a duplicate or null key throws before list changes. The new
        /// index is the list count before the append.
        /// </summary>
        public void Add(string key, string value)
        {
            this.table.Add(key, new PInt(this.list.Count));
            this.list.Add(new DictionaryEntry(key, value));
        }

        public void AddOrUpdate(string key, string value)
        {
            object position = this.table[key];
            if (position != null)
            {
                // An existing key keeps its position; only its value is replaced.
                this.list[((PInt) position).intValue] = new DictionaryEntry(key, value);
            }
            else
            {
                this.Add(key, value);
            }
        }

        public void Clear()
        {
            this.table.Clear();
            this.list.Clear();
        }

        public bool Contains(string key)
        {
            return this.table.Contains(key);
        }

        public int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        public string GetKey(int index)
        {
            return (string) ((DictionaryEntry) this.list[index]).Key;
        }

        public string GetValue(int index)
        {
            return (string) ((DictionaryEntry) this.list[index]).Value;
        }

        public string Item(string key)
        {
            object position = this.table[key];
            if (position == null)
            {
                return "";
            }
            return (string) ((DictionaryEntry) this.list[((PInt) position).intValue]).Value;
        }

        /// <summary>
        /// Removing shifts later pairs down, so every stored index above the removed one is
        /// decremented. With a, b and c at 0, 1 and 2, removing b leaves a at 0 and c at 1. PInt is
        /// a reference type, so changing its field updates the value held in table without
        /// modifying the Hashtable during enumeration.
        /// </summary>
        public bool Remove(string key)
        {
            object position = this.table[key];
            if (position != null)
            {
                this.table.Remove(key);
                int intValue = ((PInt) position).intValue;
                this.list.RemoveAt(intValue);
                foreach (DictionaryEntry entry in this.table)
                {
                    PInt pInt = (PInt) entry.Value;
                    if (pInt.intValue > intValue)
                    {
                        pInt.intValue--;
                    }
                }
                return true;
            }
            return false;
        }

        public string propName
        {
            get
            {
                return this.name;
            }
        }

        private class PInt
        {
            public int intValue;

            public PInt(int value)
            {
                this.intValue = value;
            }
        }
    }
}
