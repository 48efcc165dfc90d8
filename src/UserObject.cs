using System;
using System.Reflection;

/// <summary>
/// Base of the game's Parse records. The public fields a record class declares are its columns;
/// the Parse class name is the record class's name.
/// </summary>
public class UserObject<T> where T : UserObject<T>, new()
{
    public string ObjectId { get; protected set; }

    protected DateTime? UpdatedAt { get; private set; }

    private static FieldInfo[] Columns
    {
        get { return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly); }
    }

    /// <summary>
    /// Makes a record from one query row; the row's columns fill the same-named fields.
    /// </summary>
    public static T GetUserObject(DataObject dataObject)
    {
        T userObject = new T();
        userObject.ObjectId = dataObject.ObjectId;
        userObject.UpdatedAt = dataObject.UpdatedAt;
        foreach (FieldInfo column in Columns)
        {
            object value;
            if (dataObject.TryGetValue(column.Name, out value) && value != null)
            {
                column.SetValue(userObject, column.FieldType.IsEnum
                    ? Enum.ToObject(column.FieldType, Convert.ToInt32(value))
                    : Convert.ChangeType(value, column.FieldType));
            }
        }
        return userObject;
    }

    /// <summary>
    /// Saves the record: a new row the first time, the same row after that.
    /// </summary>
    public MyTask<DataObject> SaveAsync()
    {
        DataObject dataObject = new DataObject(typeof(T).Name) { ObjectId = ObjectId };
        foreach (FieldInfo column in Columns)
        {
            object value = column.GetValue(this);
            dataObject[column.Name] = column.FieldType.IsEnum ? Convert.ToInt32(value) : value;
        }
        MyTask<DataObject> task = ParseHelper.SaveParseObjectAsync(dataObject);
        task.ContinueWith(t =>
        {
            if (t.IsSuccess && t.Result != null)
            {
                ObjectId = t.Result.ObjectId;
                UpdatedAt = t.Result.UpdatedAt;
            }
        });
        return task;
    }
}
