/// <summary>
/// Abstracts named text storage: read, write (optionally under a path), delete, existence checks.
/// </summary>
public interface IDataAccess
{
    string Read(string name);

    void Write(string name, string content);

    void Write(string path, string name, string content);

    void Delete(string name);

    bool Exists(string name);
}
