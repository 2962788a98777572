/*
 * Initialization module that hooks the Load event of every EPiServer page and injects the module's
 * client scripts for authenticated requests in edit context. Initialize subscribes to PageSetup,
 * each page instance gets its own Load handler, and Uninitialize unsubscribes. Scripts are
 * rendered through ScriptHelper with the properties collected from the current page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using EPiServer;
using EPiServer.Core;
using EPiServer.Framework;
using EPiServer.Framework.Initialization;
using EPiServer.UI;

using EPiServer.modules.DorvoRix.Data;

namespace EPiServer.modules.DorvoRix
{
    [InitializableModule]
    public class Init : IInitializableModule
    {
        public void Initialize(InitializationEngine context)
        {
            PageBase.PageSetup += new PageSetupEventHandler(PageBase_PageSetup);
        }

        private void PageBase_PageSetup(PageBase sender, PageSetupEventArgs e)
        {
            sender.Load += new EventHandler(sender_Load);
        }

        /// <summary>
        /// Edit context is either an edit postback, recognised by the __EVENTTARGET and
        /// __EVENTARGUMENT form fields, or a URL that Util.InEdit accepts. A property is collected
        /// only with an active license, and only when its stored setting type is not None and it is
        /// shown in edit mode. Scripts are rendered when properties were found or the request is an
        /// edit postback, so an edit postback gets them even with an empty list.
        /// </summary>
        private void sender_Load(object sender, EventArgs e)
        {
            PageBase page = sender as PageBase;

            if (!page.Request.IsAuthenticated)
            {
                return;
            }

            List<PropertyInfo> list = new List<PropertyInfo>();

            string eventTarget = page.Request["__EVENTTARGET"];
            string eventArgument = page.Request["__EVENTARGUMENT"];

            bool doEdit = false;

            if (eventTarget != null && eventTarget == "OnPageEditControl" && eventArgument != null && eventArgument == "Edit")
            {
                doEdit = true;
            }

            if (doEdit || Util.InEdit(page.Request.Url))
            {
                if (PluginSettings.Settings.Active)
                {
                    foreach(PropertyData pd in page.CurrentPage.Property)
                    {
                        PropertyInfo pInfo = Util.GetPropertyInfo(page.CurrentPage.PageTypeID, pd.Name, pd.TranslateDisplayName(), doEdit);
                        if(pInfo.PropertySetting.PropertySettingType != PropertySettingType.None)
                        {
                            if (pd.DisplayEditUI)
                            {
                                list.Add(pInfo);
                            }
                        }
                    }
                }
            }

            if (list.Count > 0 || doEdit)
            {
                ScriptHelper.RenderDorvoRixScripts(page, list, doEdit);
            }
        }

        public void Preload(string[] parameters)
        {
        }

        public void Uninitialize(InitializationEngine context)
        {
            // Removing a new delegate for the same instance method detaches the handler added in
            // Initialize, because delegates compare by target and method.
            PageBase.PageSetup -= new PageSetupEventHandler(PageBase_PageSetup);
        }
    }
}
