using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Remediation.Skills
{
    /// <summary>
    /// A skill that runs by name on an input dictionary and fills an output dictionary.
    /// </summary>
    public interface ISkill
    {
        /// <summary>
        /// Name the skill is run by.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Inputs of the run.
        /// </summary>
        Dictionary<string, object> Input { get; set; }

        /// <summary>
        /// Outputs of the run.
        /// </summary>
        Dictionary<string, object> Output { get; }

        /// <summary>
        /// Runs the skill.
        /// </summary>
        /// <param name="cancellationToken">cancellationToken.</param>
        Task ExecuteAsync(CancellationToken cancellationToken);
    }
}
