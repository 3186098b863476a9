// Replacement for the SRDebugger package: the console service the game's initializer asks for.

namespace SRDebugger.Services
{
    /// <summary>
    /// The debugger's console. The scripts only ask for it to exist (no member is called).
    /// </summary>
    public interface IConsoleService
    {
    }

    internal sealed class ConsoleService : IConsoleService
    {
    }
}
