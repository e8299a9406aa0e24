// Stand-in for the resource-file locator of the program that hosts the BelraRio panels: it names
// the file <application folder>/Resources/<type>/<name> with the type's extension. The callers
// check that the file exists or let WPF fail to load it.
using System;
using System.IO;

namespace BelraRio.Framework
{
    public enum ResourceType
    {
        Images,
        Cursor
    }

    public static class ResourceHelper
    {
        public static string GetResource(ResourceType type, string name)
        {
            string extension = type == ResourceType.Cursor ? ".cur" : ".png";
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", type.ToString(), name + extension);
        }
    }
}
