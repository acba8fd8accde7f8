/*
 * Contract exposing a version string through GetVersion.
 */
namespace SelteTec.Contracts
{
    public interface IUnitMessageReceiver
    {
        string GetVersion();
    }
}
