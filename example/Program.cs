using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Remediation.Agent.Plugin.Skills;

namespace Torritix.Remediation.Agent.Example
{
    /// <summary>
    /// Does the host's part: loads the Skills plugin, runs one skill and stops the plugin.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the skill named by the second argument on the agent data directory of the first,
        /// with the key=value inputs of the others, and prints its output.
        /// </summary>
        /// <param name="args">data directory, skill name, key=value inputs.</param>
        public static async Task Main(string[] args)
        {
            SkillsPlugin plugin = new(new ConsoleAgent(args[0]));
            plugin.Start();
            Dictionary<string, object> input = args.Skip(2).Select(a => a.Split('=', 2)).ToDictionary(p => p[0], p => (object)p[1]);
            Dictionary<string, object> output = await plugin.ExecuteSkillAsync(args[1], input, CancellationToken.None);
            if (output is null)
            {
                Console.WriteLine("No output.");
            }
            else
            {
                foreach (KeyValuePair<string, object> entry in output)
                {
                    Console.WriteLine(entry.Key + "=" + entry.Value);
                }
            }

            plugin.Stop();
        }
    }
}
