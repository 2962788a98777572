/*
 * Wraps two Dynamic Data Store stores: one holds the single plugin settings object, the other
 * holds per-property settings keyed by page type id and property name. The constructor opens each
 * store, or creates it if it is missing. Reads refresh the store first so they see saved changes.
 * Lookups that find nothing return a new, unsaved object instead of null, so callers can fill it
 * in and pass it to the save methods. The two Update methods remap a store to the current shape of
 * its class and then reopen the cached store.
 */
using System;
using System.Linq;
using EPiServer.Data.Dynamic;

namespace EPiServer.modules.DorvoRix.Data
{
    public class DdsFactory
    {
        private DynamicDataStore _generalSettingDataStore;
        private DynamicDataStore _propertySettingDataStore;

        public DdsFactory()
        {
            _propertySettingDataStore = DynamicDataStoreFactory.Instance.GetStore(typeof(PropertySetting)) ?? DynamicDataStoreFactory.Instance.CreateStore(typeof(PropertySetting));
            _generalSettingDataStore = DynamicDataStoreFactory.Instance.GetStore(typeof(PluginSettings)) ?? DynamicDataStoreFactory.Instance.CreateStore(typeof(PluginSettings));
        }

        /// <summary>
        /// Only the first stored item is used; a returned new PluginSettings has no identity yet,
        /// so saving it adds a record.
        /// </summary>
        public PluginSettings GetGeneralSetting()
        {
            _generalSettingDataStore.Refresh();
            var retObj = _generalSettingDataStore.Items<PluginSettings>();
            if (retObj.Count() <= 0)
            {
                //new id
                return new PluginSettings();
            }
            return retObj.ToList()[0];
        }

        public void SaveGeneralSetting(PluginSettings generalSetting)
        {
            _generalSettingDataStore.Save(generalSetting);
            _generalSettingDataStore.Refresh();
        }

        /// <summary>
        /// Commits the store definition against the current PluginSettings class, then replaces the
        /// cached field so later calls use the remapped store.
        /// </summary>
        public void UpdateGeneralSettingDds()
        {
            var ddstore = DynamicDataStoreFactory.Instance.GetStore(typeof(PluginSettings)); 
            ddstore.StoreDefinition.Remap(typeof(PluginSettings));
            ddstore.StoreDefinition.CommitChanges();
            ddstore.Refresh();
            _generalSettingDataStore = DynamicDataStoreFactory.Instance.GetStore(typeof(PluginSettings)) ?? DynamicDataStoreFactory.Instance.CreateStore(typeof(PluginSettings));
        }

        public PropertySetting GetPropertySetting(int pageTypeId, string propertyName)
        {
            _propertySettingDataStore.Refresh();
            var retObj = _propertySettingDataStore.Items<PropertySetting>().Where(item => item.PageTypeId == pageTypeId && item.PropertyName == propertyName);
            if (retObj.Count() <= 0)
            {
                return new PropertySetting(pageTypeId, propertyName);
            }
            return retObj.ToList()[0];
        }

        public void SavePropertySetting(PropertySetting propertySetting)
        {
            _propertySettingDataStore.Save(propertySetting);
        }

        public void DeletePropertySetting(PropertySetting propertySetting)
        {
            _propertySettingDataStore.Delete(propertySetting);
        }

        public void UpdatePropertySettingDds()
        {
            var ddstore = DynamicDataStoreFactory.Instance.GetStore(typeof(PropertySetting));
            ddstore.StoreDefinition.Remap(typeof(PropertySetting));
            ddstore.StoreDefinition.CommitChanges();
            ddstore.Refresh();
            _propertySettingDataStore = DynamicDataStoreFactory.Instance.GetStore(typeof(PropertySetting)) ?? DynamicDataStoreFactory.Instance.CreateStore(typeof(PropertySetting));
        }
    }
}
