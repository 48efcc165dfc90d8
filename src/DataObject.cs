using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One Parse row without the Parse SDK: its class name and its fields. The server's "objectId"
/// and "updatedAt" come in as entries; ObjectId and UpdatedAt read them.
/// </summary>
public class DataObject : Dictionary<string, object>
{
    private string mObjectId;

    public DataObject(string className)
    {
        ClassName = className;
    }

    public DataObject(string className, Dictionary<string, object> data) : base(data)
    {
        ClassName = className;
    }

    public string ClassName { get; private set; }

    /// <summary>
    /// The "objectId" entry if there is one, else the id set here (null for a row not yet saved).
    /// </summary>
    public string ObjectId
    {
        get
        {
            object id;
            return TryGetValue("objectId", out id) && id != null ? id.ToString() : mObjectId;
        }
        set
        {
            mObjectId = value;
        }
    }

    /// <summary>
    /// The "updatedAt" entry: a DateTime from the SDK, or an ISO 8601 string from REST.
    /// </summary>
    public DateTime? UpdatedAt
    {
        get
        {
            object value;
            if (!TryGetValue("updatedAt", out value) || value == null)
            {
                return null;
            }
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime updatedAt;
            if (DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out updatedAt))
            {
                return updatedAt;
            }
            return null;
        }
    }
}
