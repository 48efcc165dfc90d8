using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One asset bundle or picture file and its load and download state. Records are made by
/// ResourcesManager.AddOrGetResource.
/// </summary>
public class Resource
{
    /// <summary>
    /// Local: shipped in StreamingAssets. Remote: downloaded to the persistent data folder.
    /// WWW: loaded like Local. PreDownload: fetched in the background on the web player.
    /// </summary>
    public enum Type
    {
        Local,
        Remote,
        WWW,
        PreDownload
    }

    public enum Status
    {
        OnServer,
        OnDisk,
        Cached
    }

    public enum RemoteDownloadStatus
    {
        NotStart,
        PreDownload,
        StartDownload,
        Downloading,
        Success,
        Failed
    }

    private RemoteDownloadStatus mRemoteDownloadStatus;

    /// <summary>
    /// A Remote resource starts OnDisk if its file was saved before, else OnServer. Shipped
    /// resources start OnDisk; pre-downloads start OnServer.
    /// </summary>
    public Resource(string name, Type type, int levelIndex, bool isMandatoryResourceWhenLoadingLevel)
    {
        ResourceName = name;
        ResourceType = type;
        LevelIndex = levelIndex;
        IsMandatoryResourceWhenLoadingLevel = isMandatoryResourceWhenLoadingLevel;
        if (type == Type.Remote)
        {
            ResourceStatus = DataAccess.Exists(name) ? Status.OnDisk : Status.OnServer;
        }
        else
        {
            ResourceStatus = type == Type.PreDownload ? Status.OnServer : Status.OnDisk;
        }
    }

    public string ResourceName { get; private set; }

    public Type ResourceType { get; private set; }

    public int LevelIndex { get; private set; }

    public bool IsMandatoryResourceWhenLoadingLevel { get; private set; }

    public Status ResourceStatus { get; set; }

    /// <summary>
    /// A change is reported to OnRemoteResourceStatusUpdated.
    /// </summary>
    public RemoteDownloadStatus ResourceRemoteDownloadStatus
    {
        get
        {
            return mRemoteDownloadStatus;
        }
        set
        {
            if (mRemoteDownloadStatus == value)
            {
                return;
            }
            mRemoteDownloadStatus = value;
            if (OnRemoteResourceStatusUpdated != null)
            {
                OnRemoteResourceStatusUpdated(this);
            }
        }
    }

    public bool IsLoading { get; set; }

    public bool Loaded { get; set; }

    public Resource NextResource { get; set; }

    public Resource NextPreDownloadResource { get; set; }

    public Resource PreviousPreDownloadResource { get; set; }

    public List<Resource> ResourceGroup { get; set; }

    public CoroutineTask PreDownloadTask { get; set; }

    public WWW ResourceDownloadTask { get; set; }

    public DateTime StartLoadingTime { get; set; }

    public string ResourceRemoteDownloadUrl { get; set; }

    public UnityEngine.Object[] ResourceContents { get; set; }

    public UIAtlas Atlas { get; set; }

    public string ResourceLocalDownloadUrl
    {
        get { return GetLocalDownloadUrl(ResourceName, ResourceType); }
    }

    public string ResourceLocalFilePath
    {
        get { return GetLocalResourcePath(ResourceName); }
    }

    public event Action<UIAtlas> OnAtlasLoadedEvent;

    public Action<WWW> OnLocalResourceLoaded;

    public Action<Resource> OnRemoteResourceStatusUpdated;

    public void OnAtlasLoaded(UIAtlas atlas)
    {
        Atlas = atlas;
        if (OnAtlasLoadedEvent != null)
        {
            OnAtlasLoadedEvent(atlas);
        }
    }

    /// <summary>
    /// Mean download progress of the group (or of this resource alone), from 0 to 1. A member on
    /// disk, in memory or downloaded counts 1.
    /// </summary>
    public float GetResourceGroupDownloadProgress()
    {
        List<Resource> group = ResourceGroup ?? new List<Resource> { this };
        return group.Sum(r => r.GetDownloadProgress()) / group.Count;
    }

    private float GetDownloadProgress()
    {
        if (ResourceStatus != Status.OnServer || ResourceRemoteDownloadStatus == RemoteDownloadStatus.Success)
        {
            return 1f;
        }
        return ResourceDownloadTask != null ? ResourceDownloadTask.progress : 0f;
    }

    /// <summary>
    /// Where a downloaded file is saved; DataAccess.Exists(name) looks at the same file.
    /// </summary>
    public static string GetLocalResourcePath(string name)
    {
        return Global.PersistentDataPath + "/" + name;
    }

    /// <summary>
    /// The URL to load a file from: the saved copy for Remote, else the StreamingAssets copy.
    /// </summary>
    public static string GetLocalDownloadUrl(string name, Type type)
    {
        if (type == Type.Remote)
        {
            return "file://" + GetLocalResourcePath(name);
        }
        string path = Application.streamingAssetsPath + "/" + name;
        return path.Contains("://") ? path : "file://" + path;
    }
}
