// Stand-in for EPiServer CMS: the shell's paths and its global menu.
using System;
using System.Collections.Generic;
using System.Web.Routing;

namespace EPiServer.Shell
{
    public class Paths
    {
        public static string ToShellResource(string path)
        {
            return "~/Shell/" + path;
        }
    }
}

namespace EPiServer.Shell.Navigation
{
    public interface IMenuProvider
    {
        IEnumerable<MenuItem> GetMenuItems();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MenuProviderAttribute : Attribute
    {
    }

    public class MenuItem
    {
        public string Text { get; set; }
        /// <summary>
        /// The item's place in the menu, e.g. "/global/cms/name".
        /// </summary>
        public string Path { get; set; }
        public string Url { get; set; }
        public Func<RequestContext, bool> IsAvailable { get; set; }
        public int SortIndex { get; set; }
    }

    public class UrlMenuItem : MenuItem
    {
        public UrlMenuItem(string text, string path, string url)
        {
            Text = text;
            Path = path;
            Url = url;
        }
    }
}
