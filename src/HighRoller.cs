/// <summary>
/// The game's own namespace; some scripts import it, nothing is declared in it.
/// </summary>
namespace HighRoller
{
}
