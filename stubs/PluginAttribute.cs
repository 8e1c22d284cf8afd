// Stand-in for the host's framework, which can't be had: only the members the plug-in uses.
using System;

namespace Torritix.Client.Framework.Common.Annotations
{
    /// <summary>
    /// Marks a class as a plug-in of the agent, by its id and name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        /// <summary>
        /// Initializes the attribute with the plug-in's id and name.
        /// </summary>
        public PluginAttribute(string id, string name)
        {
        }

        /// <summary>
        /// Version of the plug-in.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Description of the plug-in.
        /// </summary>
        public string Description { get; set; }
    }
}
