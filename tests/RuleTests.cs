using System.Linq;
using EPiServer.modules.DorvoRix;
using EPiServer.modules.DorvoRix.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorvoRix.Tests
{
    /// <summary>
    /// The rules the jobs rest on, through the plug-in's own classes and the stand-in's data store.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void GenericNamesMatchIgnoringCaseAndSpaces()
        {
            // The TinyMCE list has a space after its comma, and the keywords list is empty.
            PluginSettings settings = new PluginSettings { GenericSeoTinyMceNames = "MainBody, SecondaryBody", GenericSeoKeywordsNames = "" };

            // Case and the space are ignored, but only whole names match: "Body" is part of
            // MainBody and still fails, and the empty keywords list matches nothing.
            Assert.True(settings.IsGenericSeoTinyMceName("secondarybody"));
            Assert.False(settings.IsGenericSeoTinyMceName("Body"));
            Assert.False(settings.IsGenericSeoTinyMceName(""));
            Assert.False(settings.IsGenericSeoKeywordsName("MainBody"));
        }

        [Fact]
        public void NonGenericPageTypesAreAddedOnceAndRemovedKeepingTheOthersInOrder()
        {
            PluginSettings settings = new PluginSettings();
            settings.SetNonGenericPageType(3, true);
            settings.SetNonGenericPageType(12, true);
            // A second add of 3 changes nothing, so the ids keep the order they were first added:
            // "3,12,7".
            settings.SetNonGenericPageType(3, true);
            settings.SetNonGenericPageType(7, true);
            Assert.Equal("3,12,7", settings.NonGenericPageTypeIds);

            // Removing 12 keeps the remaining ids in their order, giving "3,7".
            settings.SetNonGenericPageType(12, false);
            Assert.Equal("3,7", settings.NonGenericPageTypeIds);
            Assert.False(settings.IsNonGenericPageType(12));
        }

        [Fact]
        public void RoleIsSetByItsExactNameAndOtherwiseNone()
        {
            PropertySetting setting = new PropertySetting(1, "Heading");
            setting.SetPropertySettingType("HeaderH2");
            Assert.Equal(PropertySettingType.HeaderH2, setting.PropertySettingType);

            // The name must match exactly. A name in another case resets the role to None instead
            // of keeping HeaderH2.
            setting.SetPropertySettingType("headerh2");
            Assert.Equal(PropertySettingType.None, setting.PropertySettingType);
        }

        [Fact]
        public void ScriptMappingsGiveOneEntryPerPlainRoleFourForRichContentAndNoneForNone()
        {
            PropertyInfo info = new PropertyInfo { PropertyName = "MainBody", DisplayName = "Main body", Selector = "#MainBodyRow2 textarea|0" };

            info.PropertySetting.PropertySettingType = PropertySettingType.TinyMceContent;
            // TinyMceContent gives four entries, in this order. Split('"')[1] takes the text
            // between the first pair of quotes, which is the contentfield value.
            Assert.Equal(new[] { "content", "headers", "images", "links" }, info.GetScriptMappings().Select(m => m.Split('"')[1]));
            // Each entry ends with a comma, so the entries can be joined into a script array.
            Assert.Equal("{contentfield: \"content\",fieldType: \"tinyMCE\",selector:\"#MainBodyRow2 textarea|0\",name: \"Main body\"},", info.GetScriptMappings()[0]);

            // With Ope set, the entry names the property by propertyName and has no selector or
            // display name.
            info.Ope = true;
            info.PropertySetting.PropertySettingType = PropertySettingType.PageTitle;
            Assert.Equal(new[] { "{propertyName: \"MainBody\",fieldType: \"input\",contentfield: \"title\"}," }, info.GetScriptMappings());

            info.PropertySetting.PropertySettingType = PropertySettingType.None;
            // The None role gives no entries at all.
            Assert.Empty(info.GetScriptMappings());
        }

        [Fact]
        public void GenericNamesGetTheirRoleAndTheirRowsSelector()
        {
            // Page type 100 is not in the non-generic list, so the generic names decide the roles.
            PropertyInfo title = Util.GetPropertyInfo(100, "SEOTitle", "Title", false);
            PropertyInfo body = Util.GetPropertyInfo(100, "MainBody", "Body", false);
            PropertyInfo other = Util.GetPropertyInfo(100, "Author", "Author", false);

            Assert.Equal(PropertySettingType.PageTitle, title.PropertySetting.PropertySettingType);
            // A title is matched by its row's input, and rich text by its row's textarea ("Row2").
            Assert.Equal("#SEOTitleRow input|0", title.Selector);
            Assert.Equal(PropertySettingType.TinyMceContent, body.PropertySetting.PropertySettingType);
            Assert.Equal("#MainBodyRow2 textarea|0", body.Selector);
            // Author is on no generic list, so it gets None.
            Assert.Equal(PropertySettingType.None, other.PropertySetting.PropertySettingType);
        }

        [Fact]
        public void CustomPageTypeTakesTheStoredRoleInsteadOfTheGenericOne()
        {
            DdsFactory ddsFactory = new DdsFactory();
            PropertySetting setting = ddsFactory.GetPropertySetting(101, "SEOTitle");
            setting.SetPropertySettingType("Keywords");
            ddsFactory.SavePropertySetting(setting);
            // Marking 101 non-generic makes its stored roles win over the generic names.
            PluginSettings.Settings.SetNonGenericPageType(101, true);
            try
            {
                Assert.Equal(PropertySettingType.Keywords, Util.GetPropertyInfo(101, "SEOTitle", "Title", false).PropertySetting.PropertySettingType);
                // MainBody has no stored setting for 101, so it gets None despite its generic
                // name.
                Assert.Equal(PropertySettingType.None, Util.GetPropertyInfo(101, "MainBody", "Body", false).PropertySetting.PropertySettingType);
            }
            finally
            {
                // PluginSettings.Settings is shared, so 101 is made generic again even if an
                // assert fails.
                PluginSettings.Settings.SetNonGenericPageType(101, false);
            }
        }

        [Fact]
        public void SavedPropertySettingComesBackUntilDeleted()
        {
            DdsFactory ddsFactory = new DdsFactory();
            PropertySetting setting = new PropertySetting(102, "Heading");
            setting.SetPropertySettingType("HeaderH1");
            ddsFactory.SavePropertySetting(setting);

            // A second factory reads the same store, so the saved role outlives the factory that
            // saved it.
            PropertySetting stored = new DdsFactory().GetPropertySetting(102, "Heading");
            Assert.Equal(PropertySettingType.HeaderH1, stored.PropertySettingType);
            // Settings are keyed by page type and property name, so 103's Heading is unset.
            Assert.Equal(PropertySettingType.None, ddsFactory.GetPropertySetting(103, "Heading").PropertySettingType);

            ddsFactory.DeletePropertySetting(stored);
            PropertySetting deleted = ddsFactory.GetPropertySetting(102, "Heading");
            // After deletion, Get hands back a new, unsaved setting with no id.
            Assert.Null(deleted.Id);
            Assert.Equal(PropertySettingType.None, deleted.PropertySettingType);
        }

        [Fact]
        public void GeneralSettingSavedTwiceStaysOneRecord()
        {
            PluginSettings.Settings.GenericSeoKeywordsNames = "Tags";
            PluginSettings.Settings.Save();
            PluginSettings.Settings.GenericSeoKeywordsNames = "";
            // The second save replaces the first record, because the store replaces an item that
            // has the same id. It also leaves the keywords list empty for later tests.
            PluginSettings.Settings.Save();

            Assert.Single(EPiServer.Data.Dynamic.DynamicDataStoreFactory.Instance.GetStore(typeof(PluginSettings)).Items<PluginSettings>());
            Assert.Equal("", new DdsFactory().GetGeneralSetting().GenericSeoKeywordsNames);
        }
    }
}
