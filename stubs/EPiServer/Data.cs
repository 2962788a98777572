// Stand-in for EPiServer CMS: the Dynamic Data Store, kept in memory for the life of the application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EPiServer.Data.Dynamic;

namespace EPiServer.Data
{
    /// <summary>
    /// The id of a stored item; copies of an item share it, so it is compared by reference.
    /// </summary>
    public class Identity
    {
    }
}

namespace EPiServer.Data.Dynamic
{
    public interface IDynamicData
    {
        Identity Id { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class EPiServerDataStoreAttribute : Attribute
    {
        public bool AutomaticallyRemapStore { get; set; }
    }

    public class DynamicDataStoreFactory
    {
        public static readonly DynamicDataStoreFactory Instance = new DynamicDataStoreFactory();

        private readonly Dictionary<Type, DynamicDataStore> stores = new Dictionary<Type, DynamicDataStore>();

        /// <summary>
        /// Null while no store exists for the type.
        /// </summary>
        public DynamicDataStore GetStore(Type type)
        {
            lock (stores)
            {
                DynamicDataStore store;
                stores.TryGetValue(type, out store);
                return store;
            }
        }

        public DynamicDataStore CreateStore(Type type)
        {
            lock (stores)
            {
                if (!stores.ContainsKey(type))
                {
                    stores[type] = new DynamicDataStore();
                }
                return stores[type];
            }
        }
    }

    public class DynamicDataStore
    {
        private static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly List<IDynamicData> items = new List<IDynamicData>();

        public DynamicDataStore()
        {
            StoreDefinition = new StoreDefinition();
        }

        public StoreDefinition StoreDefinition { get; private set; }

        /// <summary>
        /// Nothing is cached outside the store, so there is nothing to read again.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// Copies of the stored items, in the order they were first saved.
        /// </summary>
        public IEnumerable<T> Items<T>()
        {
            lock (items)
            {
                return items.Select(Copy).Cast<T>().ToList();
            }
        }

        /// <summary>
        /// An item with no id gets a new one; the stored item with the same id is replaced.
        /// </summary>
        public void Save(object value)
        {
            IDynamicData item = (IDynamicData)value;
            lock (items)
            {
                if (item.Id == null)
                {
                    item.Id = new Identity();
                }
                int index = items.FindIndex(stored => stored.Id == item.Id);
                if (index < 0)
                {
                    items.Add(Copy(item));
                }
                else
                {
                    items[index] = Copy(item);
                }
            }
        }

        public void Delete(object value)
        {
            lock (items)
            {
                items.RemoveAll(stored => stored.Id == ((IDynamicData)value).Id);
            }
        }

        private static IDynamicData Copy(IDynamicData item)
        {
            return (IDynamicData)CloneMethod.Invoke(item, null);
        }
    }

    public class StoreDefinition
    {
        /// <summary>
        /// Items are kept as objects of their own class, so there is no stored schema to remap.
        /// </summary>
        public void Remap(Type type)
        {
        }

        public void CommitChanges()
        {
        }
    }
}
