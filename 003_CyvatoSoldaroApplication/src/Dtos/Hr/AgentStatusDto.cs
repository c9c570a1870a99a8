/*
 * Two shapes of one client add status, one for reading and one for editing, with the same code and
 * name members.
 */
namespace Cyvato.Soldaro.Application.Dtos.Hr
{
    /// <summary>
    /// A client add status.
    /// </summary>
    public class AgentStatusDto
    {
        public int AgentAddStatusCode { get; set; }
        public string AgentAddStatusName { get; set; } = null!;
    }

    public class AgentStatusEditDto
    {
        public int AgentAddStatusCode { get; set; }
        public string AgentAddStatusName { get; set; } = null!;
    }
}
