/*
 * Stores text files under Global.PersistentDataPath. Write replaces a file's whole content, Read
 * returns that content or null when the file cannot be opened, and Delete and Exists act on the
 * same folder.
 */
using System.IO;

public class FileHelper : IDataAccess
{
    public string Read(string fileName)
    {
        StreamReader sr = null;

        try
        {
            sr = File.OpenText(Global.PersistentDataPath + "//" + fileName);
        }
        catch (System.Exception)
        {
            // Null tells the caller the file is missing or could not be opened.
            return null;
        }

        string data = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();
        return data;
    }

    public void Write(string fileName, string content)
    {
        Write(Global.PersistentDataPath, fileName, content);
    }

    public void Write(string path, string name, string content)
    {
        FileInfo fi = new FileInfo(path + "//" + name);
        StreamWriter sw;
        // An existing file is deleted first, so the new text fully replaces the old content.
        if (!fi.Exists)
        {
            sw = fi.CreateText();
        }
        else
        {
            fi.Delete();
            sw = fi.CreateText();
        }

        // WriteLine appends a line ending, so Read returns content followed by a newline.
        sw.WriteLine(content);
        sw.Close();
        sw.Dispose();
    }

    public void Delete(string name)
    {
        string path = Global.PersistentDataPath + "/" + name;
        if (File.Exists(path)) File.Delete(path);
    }

    public bool Exists(string name)
    {
        string path = Global.PersistentDataPath + "/" + name;
        return File.Exists(path);
    }
}
