using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Parse class "UserInfo": one row per Facebook player, used to list the friends who play.
/// </summary>
public class UserInfo : UserObject<UserInfo>
{
    public string FacebookID;
    public string Gender;
    public string UserFullName;

    private List<DynamicInfo> mDynamicInfos = new List<DynamicInfo>();

    /// <summary>
    /// Saves this player's row, updating the row that has the same FacebookID if there is one.
    /// </summary>
    public void Save()
    {
        ParseHelper.GetParseObjectAsync(nameof(UserInfo), "FacebookID", FacebookID).ContinueWith(t =>
        {
            if (t.Result != null)
            {
                ObjectId = t.Result.ObjectId;
            }
            SaveAsync();
        });
    }

    /// <summary>
    /// Fetches the feed rows this friend sent to the player (or to all) and keeps them for
    /// GetDynamicInfos.
    /// </summary>
    public MyTask<List<DynamicInfo>> GetDynamicInfosAsync()
    {
        MyTaskCompletionSource<List<DynamicInfo>> taskSource = new MyTaskCompletionSource<List<DynamicInfo>>();
        ParseHelper.GetDynamicInfosAsync(FacebookID).ContinueWith(t =>
        {
            if (t.IsSuccess)
            {
                mDynamicInfos = t.Result == null
                    ? new List<DynamicInfo>()
                    : t.Result.Select(UserObject<DynamicInfo>.GetUserObject).ToList();
                taskSource.SetSuccess();
            }
            taskSource.SetResult(mDynamicInfos);
        });
        return taskSource.Task;
    }

    public IEnumerable<DynamicInfo> GetDynamicInfos()
    {
        return mDynamicInfos;
    }
}
