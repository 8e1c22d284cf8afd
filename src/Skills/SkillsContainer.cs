using System;
using Lamar;

namespace Torritix.Remediation.Skills
{
    /// <summary>
    /// Holds the one container of the skills.
    /// </summary>
    public static class SkillsContainer
    {
        /// <summary>
        /// The container, built on first use.
        /// </summary>
        private static readonly Lazy<IContainer> Container = new(() => new Container(registry =>
        {
            registry.Injectable<SkillSettings>();
            registry.For<ISkill>().Use<PowerShellSkill>();
        }));

        /// <summary>
        /// Gets the container of the skills; each call's settings are injected into a nested container of it.
        /// </summary>
        /// <returns>the container.</returns>
        public static IContainer GetContainer() => Container.Value;
    }
}
