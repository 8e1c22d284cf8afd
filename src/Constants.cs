namespace Torritix.Remediation.Agent.Plugin.Skills
{
    /// <summary>
    /// This class contains agent constants.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Folder name of PowershellScripts
        /// </summary>
        public const string PowershellDirectoryName = "PowerShellScripts";
        /// <summary>
        /// This struct contains the Skills plugin constants.
        /// </summary>
        public struct Skills
        {
            /// <summary>
            /// Id of skills plugin.
            /// </summary>
            public const string Id = "A560BF16-B925-43C3-99A8-8BEB982BD40F";
        }

        /// <summary>
        /// Struct contains constants for the subagent plugin.
        /// </summary>
        public struct SubAgentControlClient
        {
            /// <summary>
            /// SubAgentControl Id
            /// </summary>
            public const string Id = "{D2CA9267-AFA8-45AA-82F4-9BC36031E4A3}";
        }

        /// <summary>
        /// Struct contains constants for the instrumentation SDK.
        /// </summary>
        public struct InstrumentationSdk
        {
            /// <summary>
            /// SDK plugin Id
            /// </summary>
            public const string Id = "{8b6c68f2-2ea7-4081-9747-6f58b486cd52}";
        }

        /// <summary>
        /// Struct contains constants for the instrumentation subagent plugin.
        /// </summary>
        public struct InstrumentationSubAgent
        {
            /// <summary>
            /// SAA plugin Id
            /// </summary>
            public const string Id = "{e651db2f-1d81-49fd-bdd1-de9a3e198cd1}";
        }
    }
}
