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
        public string Url { get; set; }
        public Func<RequestContext, bool> IsAvailable { get; set; }
        public int SortIndex { get; set; }
    }

    public class UrlMenuItem : MenuItem
    {
        /// <summary>
        /// The path is the item's place in a menu tree, e.g. "/global/cms/name"; the stand-in's
        /// global menu is flat and does not use it.
        /// </summary>
        public UrlMenuItem(string text, string path, string url)
        {
            Text = text;
            Url = url;
        }
    }
}
