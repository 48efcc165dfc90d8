/// <summary>
/// Named-file storage for the local save data, handed on to FileHelper (files under
/// Global.PersistentDataPath).
/// </summary>
public static class DataAccess
{
    private static readonly IDataAccess mDataAccess = new FileHelper();

    public static string Read(string name)
    {
        return mDataAccess.Read(name);
    }

    public static void Write(string name, string content)
    {
        mDataAccess.Write(name, content);
    }

    public static void Delete(string name)
    {
        mDataAccess.Delete(name);
    }

    public static bool Exists(string name)
    {
        return mDataAccess.Exists(name);
    }
}
