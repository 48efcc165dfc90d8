/*
 * When a looked-up item is missing, chooses between adding it and returning null.
 */
namespace Facebook
{
    public enum IfNotExist
    {
        AddNew = 0,
        ReturnNull = 1,
    }
}
