// Stand-in for EPiServer CMS: admin plug-ins and the system page base class.
using System;

namespace EPiServer.PlugIn
{
    public enum PlugInArea
    {
        AdminMenu
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class GuiPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public PlugInArea Area { get; set; }
        public string Url { get; set; }
        public string LanguagePath { get; set; }
    }
}

namespace EPiServer.UI
{
    public class SystemMessageContainer
    {
        public string Heading { get; set; }
        public string Description { get; set; }
        public string HelpFile { get; set; }
    }

    public interface ISystemMessageSink
    {
        SystemMessageContainer SystemMessageContainer { get; }
    }

    /// <summary>
    /// A page of the admin UI; its master page shows the message container's heading.
    /// </summary>
    public class SystemPageBase : PageBase, ISystemMessageSink
    {
        private readonly SystemMessageContainer systemMessageContainer = new SystemMessageContainer();

        public SystemMessageContainer SystemMessageContainer
        {
            get { return systemMessageContainer; }
        }
    }
}
