/*
 * Contracts for entries that have a key, either a string or a generic type, plus a read-write
 * UsedFlag.
 */
namespace GallaRen.Config
{
    public interface IFmStateKeyEntry
    {
        string GetKey();
        bool UsedFlag { get; set; }
    }

    public interface IStateEntry<TKey>
    {
        TKey GetKey();
        bool UsedFlag { get; set; }
    }
}
