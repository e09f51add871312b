namespace torreTo.Droid.Helpers
{
    /// <summary>
    /// Gives the full path of a file kept in the app's local storage; App.Database asks it where
    /// the SQLite file lives.
    /// </summary>
    public interface IFileDataBaseHelper
    {
        string GetLocalFilePath(string filename);
    }
}
