namespace Norterio.RushHour.Objects
{
    /// <remarks>
    /// Interface for serialization of objects through a file
    /// </remarks>
    interface IPersistable
    {
        /// <summary>
        /// Implementations read and write their state through the named file.
        /// </summary>
        void Load(string fileName);
        void Save(string fileName);
    }
}
