/*
 * Keeps one persistent registry of asset-bundle resources and loads them into memory as UI atlases
 * and other objects. A caller asks for an atlas by name and gets a task. That task completes when
 * a coroutine has fetched the bundle and cached its contents. Bundles are read from a local URL,
 * or from a remote URL that a Parse query or a fixed URL scheme supplies. Update starts those
 * remote downloads and drains a retry list of failed loads, up to a cap. On the web player, a
 * chain of bundles is pre-downloaded one after another in the background, and a foreground remote
 * download of the same bundle first stops and unlinks its pre-download.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Parse;
using System.Threading.Tasks;
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first manager's Awake; any later instance destroys its own GameObject, so this
	/// stays pointing at the first one.
	/// </summary>
	public static ResourcesManager Instance;
	
	#region Private variables
	
	/// <summary>
	/// Registry of every known resource, matched by exact name in GetResource; Update scans it each
	/// frame to start remote downloads. It is created in Start, so it is null until Start has run.
	/// </summary>
	private List<Resource> resourceList;
	/// <summary>
	/// FIFO used by the string overload of LoadAtlasInQueue; LoadResourceInQueue only ever works on
	/// the head, and dequeues it once it is Loaded.
	/// </summary>
	private Queue<Resource> mResourcesLoadingQueue;
	/// <summary>
	/// Resources whose last load failed; ResourcesRetryMonitor restarts the idle ones. An entry
	/// leaves only when a later load of it succeeds.
	/// </summary>
	private List<Resource> mRetryResourceList;
	/// <summary>
	/// Ordered chain of bundles to pre-download on the web player; StopPreDownloadResource removes
	/// entries and relinks the rest.
	/// </summary>
	private List<Resource> mPreDownloadResourceList;
    /// <summary>
    /// Names of bundles whose end-of-load record was reported successfully; UpdateAssetBundleRecord
    /// sends nothing more for these names.
    /// </summary>
    private List<string> mAssetBundleRecordUpdatedList;
    
    /// <summary>
    /// Upper bound on retry loads running at once; GetPreDownloadResourceNameList also uses it as a
    /// loop bound.
    /// </summary>
    private const int mRetryResourceMaxCount = 10;

    #endregion

    /// <summary>
    /// Receives Global.LoadScenePercentage each time a mandatory resource finishes caching.
    /// </summary>
    public Action<float> OnUpdateLoadingProcess;
    
    #region MonoBehaviour Methods
    
	// Use this for initialization
	void Awake ()
    {
        //if there no instance, set it
        if (Instance == null)
        {
            Instance = this;
	        // Keeps the manager, and with it every cached resource, alive across scene loads.
	        DontDestroyOnLoad(gameObject);
        }
        //else self destruct
        else
        {
            Destroy(transform.gameObject);
        }
	}
	
	// Use this for initialization
	void Start () 
    {
        resourceList = new List<Resource>();
        mRetryResourceList = new List<Resource>();
        mResourcesLoadingQueue = new Queue<Resource>();
        mAssetBundleRecordUpdatedList = new List<string>();
		mPreDownloadResourceList = new List<Resource>();
        
        // Background pre-download only happens on the web player; other platforms save remote
        // bundles to disk instead.
        if (Global.IsWebPlayer)
        {
            var resourceNameList = GetPreDownloadResourceNameList();
            PreDownloadResources(resourceNameList);
        }
	}
    
    void Update()
    {
        if (resourceList == null || resourceList.Count == 0)
        {            
            return;
        }
        
        foreach (var resource in resourceList)
        {
            // GetDownloadUri and the Parse callback in GetDownloadUriAsync set StartDownload once
            // a URL is known. Moving the status to Downloading before starting keeps the next
            // frame from starting the same download again.
            if (resource.ResourceRemoteDownloadStatus == Resource.RemoteDownloadStatus.StartDownload)
            {
                resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Downloading;
                DownloadResourceFromRemoteServer(resource);
            }
            else if (resource.ResourceRemoteDownloadStatus == Resource.RemoteDownloadStatus.Failed)
            {
                // A failed URL lookup returns to NotStart; nothing in this loop restarts it.
                resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.NotStart;
            }
        }
        
		// Retries run after the status pass, once per frame.
		ResourcesRetryMonitor();
    }

	/// <summary>
	/// Pre-downloads the resources to local disk.
	/// </summary>
	/// <param name="resourceNameList">Resource name list.</param>
	private void PreDownloadResources(List<string> resourceNameList)
	{
        foreach (var resourceName in resourceNameList)
        {
            // Each name becomes a platform-prefixed ".assetbundle" resource of type PreDownload.
            // If the name is already registered as PreDownload, AddOrGetResource swaps in a fresh
            // object that keeps the old task.
            this.mPreDownloadResourceList.Add(AddOrGetResource(Constants.GetPlatformPrefix() + resourceName + ".assetbundle", Resource.Type.PreDownload));
        }
		
        // Calls the List<Resource> overload, which links the chain and starts its first bundle.
        PreDownloadResources(mPreDownloadResourceList);
	}
	
	/// <summary>
	/// Gets the pre download resource name list.
	/// </summary>
	/// <returns>The pre download resource name list.</returns>
	private List<string> GetPreDownloadResourceNameList ()
	{
		// The order of this list is the order of the downloads. The loops below add 7, 10, 7, 8
		// and 7 names, then 5 single names and 9 levels × 3, so there are 77 names in all.
		var resourceNameList = new List<string>
		{
            "Level1Bg",
            "Level1WheelIcons",
            "Level1Greetings",
            "GreenWinningLinesGroup1",
            "GreenWinningLinesGroup2",
            "GreenWinningLinesGroup3"
        };

        for (var i = 1; i <= 7; i++)
        {
            resourceNameList.Add("SmallWin" + i);
        }
        // The loop bound is the retry cap, 10, which gives NoWin1 to NoWin10.
        for (var i = 1; i <= mRetryResourceMaxCount; i++)        
        {
            resourceNameList.Add("NoWin" + i);
        }
        for (var i = 1; i <= 7; i++)
        {
            resourceNameList.Add("NormalWin" + i);
        }
        for (var i = 1; i <= 8; i++)
        {
            resourceNameList.Add("BigWin" + i);
        }
        for (var i = 1; i <= 7; i++)
        {
            resourceNameList.Add("HugeWin" + i);
        }
        resourceNameList.Add("KingRandomRun");
        resourceNameList.Add("IdleLoop");
        resourceNameList.Add("BlueWinningLinesGroup1");
        resourceNameList.Add("BlueWinningLinesGroup2");
        resourceNameList.Add("BlueWinningLinesGroup3");

        // Levels 2 to 10 with three names each; level 1's names are at the top of the list.
        for (var i = 2; i <= mRetryResourceMaxCount; i++)
        {
            resourceNameList.Add("Level" + i + "Bg");
            resourceNameList.Add("Level" + i + "WheelIcons");
            resourceNameList.Add("Level" + i + "Greetings");
        }

        Logger.Log("PreDownloadResourceNameList:\n" + string.Join("\n", resourceNameList.ToArray()));
		return resourceNameList;
	}
	#endregion
	
	/// <summary>
	/// Monitors and restarts the loading tasks if they were failed before.
	/// </summary>
    private void ResourcesRetryMonitor ()
	{
        if (!mRetryResourceList.Any())
		{
			return;
		}

        // Only free slots are filled. Example: the cap is 10 and 3 retries are still loading, with
        // 8 idle, so 7 of the idle ones restart this frame. Each start sets IsLoading at once, so
        // the next frame counts them as loading and does not restart them.
        var currentLoadingCount = mRetryResourceList.Count(r => r.IsLoading);
        var resourceCanRunCount = mRetryResourceMaxCount - currentLoadingCount;
        var resourcesCanRetryLoading = mRetryResourceList.Where(r => !r.IsLoading)
                                                         .Take(resourceCanRunCount);

        if (resourcesCanRetryLoading.Any())
		{
            // The lazy Take query is copied so the loop doesn't enumerate mRetryResourceList while
            // the loads it starts may change that list.
            var retryLoadingResources = new List<Resource>(resourcesCanRetryLoading);
			
            foreach (var retryResource in retryLoadingResources)
			{
				Logger.Log("Retry loading resource: " + retryResource.ResourceName);

				// Each type is restarted the way it first loaded. A resource of any other type
				// stays in the list without being restarted.
				if (retryResource.ResourceType == Resource.Type.Remote)
				{
					DownloadResourceFromRemoteServer(retryResource);
				}
				else if (retryResource.ResourceType == Resource.Type.Local)
				{
					DownloadResourceFromLocalDisk(retryResource);
				}
                else if (retryResource.ResourceType == Resource.Type.PreDownload)
                {
                    PreDownloadResource(retryResource);
                }
			}
		}
	}
	
	/// <summary>
	/// Loads the resources based on queue.
	/// </summary>
	private void LoadResourceInQueue()
	{
		// The same lock is taken in LoadAtlasInQueue when it enqueues.
		lock (mResourcesLoadingQueue)
		{
			if (mResourcesLoadingQueue.Any())
			{
				// Example: with queue [A, B], a call while A is idle starts A. A later call after
				// A is Loaded dequeues A and starts B in the same call.
				var firstResource = mResourcesLoadingQueue.Peek();
				
				//Next resource
				if (firstResource.Loaded)
				{
					Logger.Log("First resource finish loaded");
					
					mResourcesLoadingQueue.Dequeue();
					if (mResourcesLoadingQueue.Any())
					{
						Resource nextResource = mResourcesLoadingQueue.Peek();
						Logger.Log("Start to load next resource in queue, resource name: " + nextResource.ResourceName);
						DownloadResourceFromLocalDisk(nextResource);
					}
				}
				else if (!firstResource.IsLoading)
				{
					Logger.Log("First resource is in loading");
					DownloadResourceFromLocalDisk(firstResource);
				}
			}
		}
	}

    /// <summary>
    /// Either adds or gets a resource based on resource name.
    /// </summary>
    /// <returns>The or get resource.</returns>
    /// <param name="resourceName">Resource name.</param>
    /// <param name="resourceType">Resource type.</param>
    /// <param name="levelIndex">Level index.</param>
    public Resource AddOrGetResource(string resourceName, Resource.Type resourceType = Resource.Type.Local, int levelIndex = 0, bool isMandatoryResourceWhenLoadingLevel = false)
    {
        // Lookup is by exact name, so names built with and without the platform prefix are
        // separate entries.
        var resource = GetResource(resourceName);

		if (null == resource)
		{
			// Unknown names are appended with the given settings.
			resource = new Resource(resourceName, resourceType, levelIndex, isMandatoryResourceWhenLoadingLevel);
			resourceList.Add(resource);
		}
		else if (resource.ResourceType == Resource.Type.PreDownload)
		{
            // A PreDownload entry is replaced by a new Resource with the caller's type, level and
            // mandatory flag. The running pre-download task is carried over so
            // StopPreDownloadResource can still stop it. The same list slot is reused, but the
            // pre-download chain and the retry list still reference the old object.
            var preDownloadTask = resource.PreDownloadTask;
            var indexInList = resourceList.IndexOf(resource);
			resource = new Resource(resourceName, resourceType, levelIndex, isMandatoryResourceWhenLoadingLevel);
            resource.PreDownloadTask = preDownloadTask;
            resourceList[indexInList] = resource;
		}
        
        return resource;
    }
	
	/// <summary>
	/// Gets the resource based on resource name.
	/// </summary>
	/// <returns>The resource.</returns>
	/// <param name="resourceName">Atlas name.</param>
	public Resource GetResource(string resourceName)
	{
		// Case-sensitive string equality; returns the first match or null.
		return resourceList.FirstOrDefault(r => r.ResourceName.Equals(resourceName));
	}

    /// <summary>
    /// True when no resource is mandatory, including when the registry is empty.
    /// </summary>
    public bool IsAllMandatoryResourcesLoaded ()
    {
        var isAllMandatoryResourcesLoaded = true;
        foreach (var resource in this.resourceList)
        {
            if (resource.IsMandatoryResourceWhenLoadingLevel && !resource.Loaded)
            {
                isAllMandatoryResourcesLoaded = false;
                break;
            }
        }
        return isAllMandatoryResourcesLoaded;
    }
    
	/// <summary>
	/// Checks the resource locally.
	/// </summary>
	/// <returns><c>true</c>, if resource locally was checked, <c>false</c> otherwise.</returns>
    public static bool CheckResourceLocally (string resourceName)
	{
		// Only checks that the named file exists; nothing is loaded.
		return DataAccess.Exists(resourceName);
	}
    
    /// <summary>
    /// Each Constants.Resource pattern is formatted with episodeIndex and then given
    /// ".assetbundle"; no platform prefix is added here, unlike the atlas loaders.
    /// </summary>
    public static string[] GetLevelMainResourceNames(int episodeIndex)
    {
        return new string[]
            {
                string.Format(Constants.Resource.LevelBg + ".assetbundle", episodeIndex),
                string.Format(Constants.Resource.LevelWheelIcons + ".assetbundle", episodeIndex),
                string.Format(Constants.Resource.LevelGreetings + ".assetbundle", episodeIndex),
                string.Format(Constants.Resource.LevelAnimation + ".assetbundle", episodeIndex)
            };
    }

    public static bool CheckIfAllLevelResourcesDownloaded(int episodeIndex)
    {
        var levelResources = GetLevelMainResourceNames(episodeIndex);
        var isLevelResourcesDownloaded = true;
        foreach (var levelResource in levelResources)
        {
            // &= doesn't short-circuit, so all four files are checked even after one is missing.
            isLevelResourcesDownloaded &= CheckResourceLocally(levelResource);
        }
        return isLevelResourcesDownloaded;
    }
	
	/// <summary>
	/// Loads the atlas in queue.
	/// </summary>
	/// <returns>The atlas in queue.</returns>
	/// <param name="atlasName">Atlas name.</param>
    public MyTask<UIAtlas> LoadAtlasInQueue (string atlasName, bool isMandatory = false)
	{
        var taskSource = new MyTaskCompletionSource<UIAtlas>();
        if (string.IsNullOrEmpty(atlasName))
		{
            // An empty name completes the task at once with null, and no resource is registered.
            taskSource.SetResult(null);
			return taskSource.Task;
		}
		
        string resourceName = Constants.GetPlatformPrefix() + atlasName + ".assetbundle";
		// Registered with the default Local type.
		var resource = AddOrGetResource(resourceName, isMandatoryResourceWhenLoadingLevel: isMandatory);
        // The task completes only when OnAtlasLoadedEvent fires. That happens in
        // LoadResourceContentsToCache, and only for the UIAtlas named after the resource.
        resource.OnAtlasLoadedEvent += taskSource.SetResult;
		
		// Only enqueued here; LoadResourceInQueue starts the head of the queue.
		lock(mResourcesLoadingQueue)
		{
            mResourcesLoadingQueue.Enqueue(resource);
		}
		
        return taskSource.Task;
	}
	
    /// <summary>
    /// Links the list into a NextResource chain and starts only the first element; each completed
    /// load then starts the next through LoadNextResource.
    /// </summary>
    public void LoadAtlasInQueue(List<Resource> resourceList)
	{
        if (resourceList == null || !resourceList.Any())
		{
			return;
		}

        var firstResource = resourceList.FirstOrDefault();
        // The first element can be null even when the list is not empty.
        if (firstResource == null)
        {
            return;
        }

        // Example: for [A, B, C] this sets A.Next = B and B.Next = C; C's link is left as it was.
        for (int i = 0; i < resourceList.Count - 1; i++)
        {
            resourceList[i].NextResource = resourceList[i + 1];
        }

        // A Remote resource not yet on disk is fetched from the server; anything else is read from
        // its local URL.
        if (firstResource.ResourceType == Resource.Type.Remote &&
            firstResource.ResourceStatus != Resource.Status.OnDisk)
        {
            DownloadResourceFromRemoteServer(firstResource);
        }
        else //Local
        {
            DownloadResourceFromLocalDisk(firstResource);
        }
	}
	
    public void PreDownloadResources(List<Resource> preDownloadResourceList)
	{
        // An empty list returns before anything is linked or logged.
        if (!preDownloadResourceList.Any()) {
            return;
        }

        Logger.LogVerbose("Start PreDownloadResources");
        
		/**
		 * Set task sequence
		 */
		SetPreDownloadResourceSequence(this.mPreDownloadResourceList);
		
		// Only the first bundle is started; each successful one starts its
		// NextPreDownloadResource.
		PreDownloadResource(preDownloadResourceList[0]);
	}

	private void SetPreDownloadResourceSequence(List<Resource> preDownloadResourceList)
	{
		Logger.Log("SetPreDownloadResourceSequence");
		// Builds a doubly linked chain. Example: for [A, B, C], A.Next = B, B.Prev = A, B.Next = C
		// and C.Prev = B. The first element's Previous and the last element's Next are not
		// written.
		for (var i = 0; i < preDownloadResourceList.Count; i++)
        {
			if (i >= 1)
            {
				preDownloadResourceList[i].PreviousPreDownloadResource = preDownloadResourceList[i - 1];	
			}
			if (i < preDownloadResourceList.Count - 1)
			{
				preDownloadResourceList[i].NextPreDownloadResource = preDownloadResourceList[i + 1];
			}
		}
	}
	
	private void PreDownloadResource (Resource resource)
	{
        // IsLoading is set before the coroutine exists, so the retry monitor counts this resource
        // as busy.
        resource.IsLoading = true;
        // The task is kept on the resource so StopPreDownloadResource can stop it.
        resource.PreDownloadTask = new CoroutineTask(PreDownloadResourcesCoroutine(resource), true);
    }

	private IEnumerator PreDownloadResourcesCoroutine (Resource resource)
	{
        Logger.Log(string.Format("Start to pre download remote resource: {0}, download Url: {1}",
                         resource.ResourceName, resource.ResourceLocalDownloadUrl));

        // Saves the Unity web player WWW object that starts downloading the resource.  The download begins when this
        // constructor is called.
        var downloadTask = new WWW(resource.ResourceLocalDownloadUrl);

        // Assign the ResourceDownloadTask property to the WWW object.  You check the value of this property
        // in the Update method and when it does not equal null, you use it to determine the progress of the download.
        resource.ResourceDownloadTask = downloadTask;

        // Wait until the download finishes.  Return control to Unity.
        yield return downloadTask;

        resource.IsLoading = false;

        // Success needs no error, a loaded bundle and full progress. The bundle is then unloaded
        // at once, including its loaded objects; only the OnDisk status remains.
        if (downloadTask.isDone && downloadTask.error == null && downloadTask.assetBundle != null && downloadTask.progress == 1)
        {
			Logger.LogVerbose(string.Format("Successfully to pre download remote resource {0}", resource.ResourceName));

			resource.ResourceStatus = Resource.Status.OnDisk;
			downloadTask.assetBundle.Unload(true);
			RemoveResourceFromRetryList(resource);
			

			//Load next resource asynchronously
            if (resource.NextPreDownloadResource != null)
            {
				PreDownloadResource(resource.NextPreDownloadResource);
                resource.NextPreDownloadResource = null;
            }
        }
        else
        {
            var errorLog =
                string.Format("Failed to pre download remote reource '{0}', error: {1}", resource.ResourceName, downloadTask.error ?? string.Empty);
			Logger.LogWarning (errorLog);
			AddResourceToRetryList(resource);
        }

        // Runs on both paths, so the WWW is never held after the coroutine ends.
        downloadTask.Dispose();
        resource.ResourceDownloadTask = null;
        resource.PreDownloadTask = null;
	}
	
	private void StopPreDownloadResource (Resource resource)
	{
		Logger.Log("StopPreDownloadResource, resource name: " + resource.ResourceName);
		// Stopping only happens while the task is running; the list cleanup below runs in every
		// case.
		if (resource.PreDownloadTask != null && resource.PreDownloadTask.Running)
        {
            // Stops the background download before a foreground download of the same bundle
            // begins. The stopped download is released, and the pre-download after it starts.
            resource.PreDownloadTask.Stop();
            resource.ResourceDownloadTask.Dispose();
            resource.ResourceDownloadTask = null;
            if (resource.NextPreDownloadResource != null)
            {
                PreDownloadResource(resource.NextPreDownloadResource);
            }
        }
        // Every entry with this name is removed, and the remaining entries are relinked so that
        // the neighbours of a removed entry point at each other.
        lock (mPreDownloadResourceList)
        {
            mPreDownloadResourceList.RemoveAll(r => r.ResourceName.Equals(resource.ResourceName));
            SetPreDownloadResourceSequence(mPreDownloadResourceList);
        }
	}

	
	/// <summary>
	/// Loads the atlas in memory.
	/// </summary>
	/// <returns>The loaded atlas in memory.</returns>
	/// <param name="atlasName">Atlas name.</param>
	/// <param name="isMandatory">Whether the atlas is mandatory when loading a level.</param>
    public MyTask<UIAtlas> LoadAtlasAsync (string atlasName, bool isMandatory = false)
	{
        var taskSource = new MyTaskCompletionSource<UIAtlas>();
        if (string.IsNullOrEmpty(atlasName))
        {
            taskSource.SetResult(null);
            return taskSource.Task;
        }
		
        string resourceName = Constants.GetPlatformPrefix() + atlasName + ".assetbundle";

		// A bundle already saved on disk is registered as Remote and any other as Local. Both are
		// read below from the local URL.
		Resource.Type type;
        if (DataAccess.Exists(resourceName))
        {
            type = Resource.Type.Remote;
        }
		else
        {
            type = Resource.Type.Local;
		}
        var resource = AddOrGetResource(resourceName, type, isMandatoryResourceWhenLoadingLevel: isMandatory);
		// An atlas that is already cached completes the task at once, and nothing is loaded again.
		if (null != resource.Atlas)
		{
            taskSource.SetResult(resource.Atlas);
            return taskSource.Task;
		}

        // The subscription is made before the load starts so the event can't fire first.
        resource.OnAtlasLoadedEvent += taskSource.SetResult;
		
		#region Load Resource
		DownloadResourceFromLocalDisk(resource);
		#endregion

        return taskSource.Task;
	}
	
	/// <summary>
	/// Gets the UIAtlas.
	/// </summary>
	/// <returns>The UIAtlas.</returns>
	/// <param name="atlasName">Atlas name.</param>
    public UIAtlas GetUIAtlas (string atlasName)
	{
        var uiAtlas = GetUIAtlasFromResource(atlasName);
        if (uiAtlas == null)
		{
			Logger.LogWarning(string.Format("Atlas {0} has not been loaded", atlasName));
		}
		return uiAtlas;
	}
	
	/// <summary>
	/// Gets the atlas from resources.
	/// </summary>
	/// <returns>The atlas from resources.</returns>
	/// <param name="atlasName">Atlas name.</param>
	public UIAtlas GetUIAtlasFromResource (string atlasName)
	{
        if (string.IsNullOrEmpty(atlasName))
		{
			return null;
		}
		
		UIAtlas uiAtlas = null;
        string resourceName = Constants.GetPlatformPrefix() + atlasName + ".assetbundle";
		var resource = GetResource(resourceName);
		// When the contents hold several GameObjects, the result comes from the last one. Example:
		// contents [atlasObject, plainObject] give null because plainObject has no UIAtlas.
		if (resource != null && resource.ResourceContents != null && resource.ResourceContents.Any())
		{
			foreach (var resourceContent in resource.ResourceContents)
			{
				var resourceGameObject = resourceContent as GameObject;
                if (resourceGameObject != null)
                {
					 uiAtlas = resourceGameObject.GetComponent<UIAtlas>();
				}
			}
		}
		return uiAtlas;
	}
	
	/// <summary>
	/// Gets the UIAtlas, once it's loaded.
	/// </summary>
	/// <returns>The UIAtlas.</returns>
	/// <param name="atlasName">Atlas name.</param>
    public MyTask<UIAtlas> GetUIAtlasWhenLoaded (string atlasName)
	{
        // If the atlas is not cached and no resource has this name, nothing subscribes and the
        // returned task stays pending.
        var taskSource = new MyTaskCompletionSource<UIAtlas>();
        var uiAtlas = GetUIAtlasFromResource(atlasName);
        if (uiAtlas == null)
		{
            string resourceName = Constants.GetPlatformPrefix() + atlasName + ".assetbundle";
            var resource = GetResource(resourceName);
            if (resource != null)
            {
                resource.OnAtlasLoadedEvent += taskSource.SetResult;
            }
		}
        else
        {
            taskSource.SetResult(uiAtlas);
        }

        return taskSource.Task;
	}
	
	/// <summary>
	/// Unloads atlas materials.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void UnloadAtlasMaterial(Resource resource)
	{
		// Each UIAtlas texture is unloaded and detached from its material; the material itself
		// stays.
		if (resource.ResourceContents != null)
		{
			foreach (var resourceContent in resource.ResourceContents)
			{
				var resourceGameObject = resourceContent as GameObject;
				if (resourceGameObject != null)
				{
					var uiAtlas = resourceGameObject.GetComponent<UIAtlas>();
					if (uiAtlas != null)
					{
						Resources.UnloadAsset(uiAtlas.spriteMaterial.mainTexture);
						uiAtlas.spriteMaterial.mainTexture = null;
					}
				}
			}
		}
	}

    /// <summary>
    /// Unloads the atlas.
    /// </summary>
    /// <param name="atlasName">Atlas name.</param>
    public void UnloadAtlas (string atlasName)
    {
        // Empty names are ignored.
        if (string.IsNullOrEmpty(atlasName))
            return;

        var resourceName = Constants.GetPlatformPrefix() + atlasName + ".assetbundle";
        var resource = GetResource(resourceName);
        if (resource != null)
        {
			UnloadAtlasMaterial(resource);
            resource.Atlas = null;
            // Removing the entry means a later load creates a fresh resource. Collection runs
            // before UnloadUnusedAssets so dropped references are gone before the asset sweep.
            resourceList.Remove(resource);
            GC.Collect();
            Resources.UnloadUnusedAssets();
            Logger.Log("Successfully unload UIAtlas: " + atlasName);
        }
    }
	
	#region Download or Cache Resource Functions
	/// <summary>
	/// Loads the resource ansyc.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void LoadResourceAnsyc (Resource resource)
	{
		// A null resource is ignored.
		if (null != resource)
		{
			switch (resource.ResourceStatus)
			{
				case Resource.Status.OnDisk:
				{
					Logger.Log(string.Format("Load resource {0} from local disk", resource.ResourceName));
					DownloadResourceFromLocalDisk(resource);
					break;
				}
				case Resource.Status.OnServer:
				{
					// A server download is only begun when no WWW is attached, so a repeated call
					// while one is in flight does nothing.
					if (resource.ResourceDownloadTask == null)
					{
						Logger.Log(string.Format("Load resource {0} from remote server", resource.ResourceName));
                        // The URI comes from the episode's AssetBundle row on Parse. Update then
                        // sees StartDownload and begins the download on a later frame.
                        resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.PreDownload;
						GetDownloadUriAsync(resource);
					}
					break;
				}
				// A resource that is already cached needs no work.
				case Resource.Status.Cached:
				default:
					break;
			}
		}	
	}
	
	/// <summary>
	/// Downloads the resource from local.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void DownloadResourceFromLocalDisk(Resource resource)
	{
        // Set before the coroutine starts so the retry and queue logic treat the resource as busy.
        resource.IsLoading = true;
		StartCoroutine(DownloadResourceFromLocalDiskCoroutine(resource));
	}

	/// <summary>
	/// Downloads the resource from remote server.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void DownloadResourceFromRemoteServer(Resource resource)
	{
		// Any background pre-download of the same bundle is stopped first.
		StopPreDownloadResource(resource);
        
        resource.IsLoading = true;
        // Started by name so StopAllRemoteDownloadingTask can stop it by name.
        StartCoroutine("DownloadResourceFromRemoteCoroutine", resource);
    }

    private void UpdateAssetBundleRecord(string assetBundleName, Dictionary<string, object> data, bool endRecord)
    {
        // A record is skipped only after a successful end record. Example: a failed load sends a
        // start record and an end record; a retry sends both again until one end report succeeds.
        if (!mAssetBundleRecordUpdatedList.Contains(assetBundleName))
        {
            RestHelper.Instance.UpdateAssetBundleRestRecord(data, result =>
            {
                if (result && endRecord)
                {
                    mAssetBundleRecordUpdatedList.Add(assetBundleName);
                }
            });
        }
    }

	/// <summary>
	/// Downloads the resource from local coroutine.
	/// </summary>
	/// <returns>The resource from local coroutine.</returns>
	/// <param name="resource">Resource.</param>
    private IEnumerator DownloadResourceFromLocalDiskCoroutine (Resource resource)
	{
        resource.StartLoadingTime = DateTime.Now;
		#region New AssetBundle
        Dictionary<string, object> data = new Dictionary<string, object>();
        var resourceName = resource.ResourceName;
        // A name without ".assetbundle" ends the coroutine here, so that resource is never
        // fetched. For other names the suffix is cut off to form the record keys, for example
        // "<prefix>Level1Bg_StartAt".
        if (resourceName.Contains(".assetbundle"))
            resourceName = resourceName.Substring(0, resourceName.Length - ".assetbundle".Length);
        else
            yield break;

        data.Add(resourceName + "_StartAt", RestHelper.GetUtcTime());
        UpdateAssetBundleRecord(resource.ResourceName, data, false);

        // Tracked by full resource name from here until the WWW finishes.
        TimeoutListener.Add(resource.ResourceName);
		#endregion
		
		Logger.Log(string.Format("Start downloading resource {0} from local URL: {1}",
                         resource.ResourceName, resource.ResourceLocalDownloadUrl));

		// Saves the Unity web player WWW object that starts downloading the resource.  The download begins when this
		// constructor is called.
        var downloadTask = new WWW(resource.ResourceLocalDownloadUrl);

		// Assign the ResourceDownloadTask property to the WWW object.  You check the value of this property
		// in the Update method and when it does not equal null, you use it to determine the progress of the download.
		resource.ResourceDownloadTask = downloadTask;

		// Wait until the download finishes.  Return control to Unity.
		yield return downloadTask;

        TimeoutListener.Remove(resource.ResourceName);
		// Success requires a finished download with no error and full progress.
		if (downloadTask.isDone && downloadTask.error == null && downloadTask.progress == 1)
		{
            Logger.Log("Successfully load local resource " + resource.ResourceName);

            // A bundle with a main asset goes on to LoadResourceContentsToCache, which clears
            // IsLoading when it is done. Any other download is handed as a raw WWW to
            // OnLocalResourceLoaded.
            if (downloadTask.assetBundle != null && downloadTask.assetBundle.mainAsset != null)
            {
                StartCoroutine("LoadResourceContentsToCache", resource);
            }
			else
			{
				resource.IsLoading = false;
                
                if (resource.OnLocalResourceLoaded != null)
                {
					resource.OnLocalResourceLoaded(downloadTask);
				}
			}

            RemoveResourceFromRetryList(resource);
		}
        else
        {
			resource.IsLoading = false;
            var log = string.Format("Failed to download local resource '{0}', sceneloadingUuid: {1}, error: {2}",
                resource.ResourceName, RestHelper.Instance.SceneLoadingRecordUuid, downloadTask.error ?? string.Empty);
            if (resource.ResourceName.Contains(".assetbundle"))
            {
                Logger.LogGACritical(log);
                Logger.LogError(log);
            }
            else
            {
                Logger.LogWarning(log);
            }
            // On failure the WWW is released and the resource is queued for a retry.
            downloadTask.Dispose();
            resource.ResourceDownloadTask = null;
            AddResourceToRetryList(resource);
        }

		Logger.Log("Finished download local resource " + resource.ResourceName);
        #region New AssetBundle
        // The end record is sent after both success and failure, with the elapsed seconds since
        // StartLoadingTime.
        data = new Dictionary<string, object>();
        data.Add(resourceName + "_EndAt", RestHelper.GetUtcTime());
        data.Add(resourceName + "_SpentTime", (DateTime.Now - resource.StartLoadingTime).TotalSeconds);
        UpdateAssetBundleRecord(resource.ResourceName, data, true);
        #endregion
	}

	/// <summary>
	/// Downloads the resource from remote coroutine.
	/// </summary>
	/// <returns>The resource from remote coroutine.</returns>
	/// <param name="resource">Resource.</param>
    private IEnumerator DownloadResourceFromRemoteCoroutine (Resource resource)
	{
		// Only resources with status OnServer are downloaded; for any other status the coroutine
		// ends at once.
		if (resource.ResourceStatus != Resource.Status.OnServer)
			yield break;
		
        Logger.Log(string.Format("Start to download remote resource: {0}, download Url: {1}",
                         resource.ResourceName, resource.ResourceRemoteDownloadUrl));

		// Saves the Unity web player WWW object that starts downloading the resource.  The download begins when this
		// constructor is called.
        var downloadTask = new WWW(resource.ResourceRemoteDownloadUrl);

		// Assign the ResourceDownloadTask property to the WWW object.  You check the value of this property
		// in the Update method and when it does not equal null, you use it to determine the progress of the download.
		resource.ResourceDownloadTask = downloadTask;

        // The web player waits on the WWW directly. Other platforms poll every 0.1 s, marking the
        // status Downloading and firing OnRemoteResourceStatusUpdated each time so that progress
        // can be shown.
        if (Global.IsWebPlayer)
        {
            // Wait until the download finishes.  Return control to Unity.
            yield return downloadTask;
        }
        else
        {

			#region Wait until the download finishes.  Return control to Unity.

			while (!downloadTask.isDone && downloadTask.error == null)
            {
                resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Downloading;
                if (resource.OnRemoteResourceStatusUpdated != null)
                {
                    resource.OnRemoteResourceStatusUpdated(resource);
                }
          
                yield return new WaitForSeconds(0.1f);
            }

			#endregion
        }

        if (downloadTask.isDone && downloadTask.error == null && downloadTask.assetBundle != null && downloadTask.progress == 1)
        {
            Logger.Log(string.Format("Download remote resource {0} successfully", resource.ResourceName));
            resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Success;

			#region Should not execute this block for web player because we cannot save resource on local for web player
            // Off the web player the bytes are written to disk, with status OnDisk when the write
            // succeeds. The next chained resource then starts, and the entry leaves the registry,
            // so a later request re-registers it and reads it from disk.
            if (!Global.IsWebPlayer)
            {
                SaveResourceToLocalDisk(resource);

                resource.IsLoading = false;

                LoadNextResource(resource);

                resourceList.Remove(resource);
            }
            else
            {
                resource.ResourceDownloadTask = downloadTask;
                // On the web player the bundle is cached from memory instead, since it is not
                // saved locally.
                StartCoroutine("LoadResourceContentsToCache", resource);
            }
			#endregion

            RemoveResourceFromRetryList(resource);
        }
        else
        {
            // On failure the WWW is released and the resource goes to the retry list.
            Logger.LogWarning(string.Format("Download remote reource '{0}' failed, error: {1}",
                                    resource.ResourceName, downloadTask.error ?? string.Empty));
			resource.IsLoading = false;
            downloadTask.Dispose();
            resource.ResourceDownloadTask = null;

            AddResourceToRetryList(resource);
        }
	}
	
	/// <summary>
	/// Loads the resource contents to cache.
	/// </summary>
	/// <returns>The resource contents to cache.</returns>
	/// <param name="resource">Resource.</param>
	private IEnumerator LoadResourceContentsToCache (Resource resource)
	{
        // Neither a null resource nor a bundle without a main asset produces contents.
        if (resource == null)
        {
            StopCoroutine("LoadResourceContentsToCache");
            yield break;
        }
        
		var downloadTask = resource.ResourceDownloadTask;
        
        if (downloadTask.assetBundle == null || downloadTask.assetBundle.mainAsset == null)
        {
            StopCoroutine("LoadResourceContentsToCache");
            yield break;
        }


        // Load the resource contents that starts instantiating Unity object in Scene.
        var resourcesName = (downloadTask.assetBundle.mainAsset as GameObject).GetComponent<AssetBundleInfo>().ResourcesName;
        Logger.Log(string.Format("Try to load resources {0} from assetbundle {1}", string.Join(",", resourcesName), resource.ResourceName));
		var resourcesLoaded = new List<UnityEngine.Object>();
        var assets = downloadTask.assetBundle.LoadAllAssets();
        foreach (var resourceContentName in resourcesName)
        {
            var resourceContent = assets.FirstOrDefault(a => a is GameObject && a.name.Equals(resourceContentName));
            if (resourceContent != null)
            {
                Logger.Log(string.Format("Successfully load resource content {0} from resource {1}", resourceContentName, resource.ResourceName));
                resourcesLoaded.Add(resourceContent);
                var uiAtlas = (resourceContent as GameObject).GetComponent<UIAtlas>();
                // An episode's downloaded bundle holds all four of its atlases: only the one named
                // after this resource is its atlas (a load of Level4Animation must not end with Level4Bg).
                if (uiAtlas != null && resource.ResourceName.Equals(Constants.GetPlatformPrefix() + resourceContentName + ".assetbundle"))
                {
                    Logger.LogVerbose("Successfully load UIAtlas from local disk, UIAtlas: " + resourceContentName);
                    resource.OnAtlasLoaded(uiAtlas);
                }
            }
            else
            {
                Logger.Log(string.Format("Failed to load resource content {0} from resource {1}", resourceContentName, resource.ResourceName));
            }
        }

        // Unload(false) frees the bundle but keeps the loaded objects, which ResourceContents now
        // references.
        resource.ResourceContents = resourcesLoaded.ToArray();
        downloadTask.assetBundle.Unload(false);
		resource.ResourceDownloadTask = null;
        
		resource.ResourceStatus = Resource.Status.Cached;
		resource.Loaded = true;
		resource.IsLoading = false;

        //update loading percentage
        if (resource.IsMandatoryResourceWhenLoadingLevel)
        {
            // Each mandatory resource adds 10/N percent, where N is the number of mandatory
            // resources registered at this moment. Example: with 4 mandatory resources each adds
            // 2.5, for 10 points once all are cached.
            var totalMandatoryResources = resourceList.Count(r => r.IsMandatoryResourceWhenLoadingLevel);
            Global.LoadScenePercentage += 10f / totalMandatoryResources;
            if (OnUpdateLoadingProcess != null)
            {
                OnUpdateLoadingProcess(Global.LoadScenePercentage);
            }
        }

		//If have next resource to load. To speed up loading when there is
        //fewer loading tasks, we can load the "next" resource.
		LoadNextResource(resource);
		
        StopCoroutine("LoadResourceContentsToCache");
	}
	
	/// <summary>
	/// Loads the next resource syncronizely from remote server.
	/// </summary>
	/// <param name="resource">Resource.</param>
    private void LoadNextResource(Resource resource)
	{
		// A Remote successor goes through LoadResourceAnsyc, whose status switch picks disk or
		// server; any other successor is read from its local URL. The link is cleared so the
		// successor starts only once.
		if (resource.NextResource != null)
		{
			Logger.Log("LoadNextResource: " + resource.NextResource.ResourceName);
			if (resource.NextResource.ResourceType == Resource.Type.Remote)
			{
				LoadResourceAnsyc(resource.NextResource);
			}
			else
			{
				DownloadResourceFromLocalDisk(resource.NextResource);
			}
			resource.NextResource = null;
		}
	}

	#region Remote resource handlers
	/// <summary>
	/// Gets the download URI.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void GetDownloadUri(Resource resource)
	{
        string platform;
        // Android and iOS get their own folder; every other runtime, editor included, uses the
        // "webplayer" folder.
        if (Application.platform == RuntimePlatform.Android)
        {
            platform = "android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = "ios";
        }
        else
        {
            platform = "webplayer";
        }

	    //Fix Constanto to return Web in Editor
	    string platformDelegate = Constants.GetPlatform();
	    // Platform names containing "Editor" are mapped to "Web", so editor runs use the web
	    // bundle folder.
	    if (platformDelegate.Contains("Editor")) platformDelegate = "Web";
        
        // The URL is a fixed base, then the platform folder, the platform name and the resource
        // name.
        resource.ResourceRemoteDownloadUrl =
              "https://assets.example/bundles/" // Bucket name
            + platform + "/StreamingAssets/" // Root + Platform + Folder name
			+ platformDelegate + "/"
            + resource.ResourceName; // File Name
        // Setting StartDownload hands the resource to Update, which starts the download on its
        // next pass.
        resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.StartDownload;
	}

	/// <summary>
	/// Gets the download URI ansyc.
	/// </summary>
	/// <param name="resource">Resource.</param>
    public void GetDownloadUriAsync(Resource resource)
	{
		// The Parse file name comes from the level index alone, so every resource of one level
		// looks up the same row.
		string resourceParseFileName = string.Format(Constants.AssetBundleParse.LevelAssetBundleName, resource.LevelIndex);
		
		var query = ParseObject.GetQuery(Constants.AssetBundleParse.ClassName).WhereEqualTo(Constants.AssetBundleParse.FileNameKey, resourceParseFileName);
		query.FindAsync().ContinueWith( t => 
		{
			// Only a query that completed without cancellation or fault reads the result;
			// otherwise the status becomes Failed and Update resets it to NotStart.
			if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted)
			{
				Logger.Log("Find resource success, name: " + resourceParseFileName);
				IEnumerable<ParseObject> queryResult = t.Result;
				try
				{
					//File
					var resourceFile = queryResult.First().Get<ParseFile>(Constants.AssetBundleParse.AssetBundleKey);
                    resource.ResourceRemoteDownloadUrl = resourceFile.Url.AbsoluteUri;
					
					if (string.IsNullOrEmpty(resource.ResourceRemoteDownloadUrl))
					{
						Logger.Log("Got empty download Uri");
						resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
					}
					else
					{
						resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.StartDownload;
					}
    			}
				catch (Exception e) when (e is KeyNotFoundException || e is InvalidOperationException)
				{
					Logger.Log("Do NOT find resource file");
					resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
				}
			}
			else
			{
				Logger.Log("Find resource failed");
				resource.ResourceRemoteDownloadStatus = Resource.RemoteDownloadStatus.Failed;
			}
			return;
    	});
	}
	
	/// <summary>
	/// Stops all remote downloading task.
	/// </summary>
	public void StopAllRemoteDownloadingTask()
	{
		// Only non-web-player builds stop anything; on the web player remote downloads keep
		// running.
		if (!Global.IsWebPlayer)
		{
			Logger.Log("Stop all remote resource downloading task.");
			// Coroutines started by name are stopped by name; the local-disk coroutine is started
			// from an IEnumerator and is not stopped here.
			StopCoroutine("DownloadResourceFromRemoteCoroutine");
            StopCoroutine("LoadResourceContentsToCache");
            foreach (var resource in resourceList)
            {
                resource.OnRemoteResourceStatusUpdated = null;
                resource.ResourceDownloadTask = null;
            }
            // Entries still waiting on the server are dropped, except pre-download ones; entries
            // already on disk or cached stay.
            resourceList.RemoveAll(r => r.ResourceStatus == Resource.Status.OnServer && 
                r.ResourceType != Resource.Type.PreDownload);
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// Unloads all resources.
	/// </summary>
	public void UnloadAllResources()
	{
		//Stop all tasks before unloading all resources.
		StopAllCoroutines();
		
        // Atlas textures of every entry are unloaded, but PreDownload entries stay registered.
        if (resourceList.Any())
        {
            foreach (var resource in resourceList)
            {
				//Unload atlas material
				UnloadAtlasMaterial(resource);
            }
            resourceList.RemoveAll(r => r.ResourceType != Resource.Type.PreDownload);
            GC.Collect();
            Resources.UnloadUnusedAssets();
            Logger.Log("Unload all resources successfully");
        }
	}
	
	public void UnloadResourcesExceptSelcetedLevel (int levelIndex)
	{
		// Keeps the given level's resources and every pre-download entry; unlike
		// UnloadAllResources, no atlas texture is unloaded first.
		resourceList.RemoveAll(r => r.LevelIndex != levelIndex && 
			r.ResourceType != Resource.Type.PreDownload);
        GC.Collect();
        Resources.UnloadUnusedAssets();
        Logger.Log("Unload all resources except level " + levelIndex);
	}
	
	/// <summary>
	/// Saves the resource to local disk.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public void SaveResourceToLocalDisk (Resource resource)
	{
		// Requires a finished WWW on the resource. The status becomes OnDisk only when the write
		// succeeds, but the bundle is unloaded and the WWW released in both cases.
		var saveResult = SaveResourceToLocalDisk(resource.ResourceName, resource.ResourceDownloadTask.bytes);
		if (saveResult)
		{
			resource.ResourceStatus = Resource.Status.OnDisk;
		}
		if (resource.ResourceDownloadTask.assetBundle != null)
		{
			resource.ResourceDownloadTask.assetBundle.Unload(true);
		}
		resource.ResourceDownloadTask.Dispose();
		resource.ResourceDownloadTask = null;
	}

    public static bool SaveResourceToLocalDisk(string resourceName, Texture2D texture)
    {
		// The texture is stored as PNG bytes under the resource name.
		return SaveResourceToLocalDisk(resourceName, texture.EncodeToPNG());
    }

    public static bool SaveResourceToLocalDisk(string resourceName, byte[] resourceBytes)
    {
        var isSaveSuccess = false;
        Logger.Log(string.Format("Start to save resource '{0}' to local disk.", resourceName));

        var path = Resource.GetLocalResourcePath(resourceName);
        // An existing file is deleted before the write; the delete sits outside the try, so its
        // exceptions reach the caller instead of giving false.
        if (File.Exists(path))
		{
            Logger.Log(string.Format("Remove old resource '{0}' on path: {1}", resourceName, path));
			File.Delete(path);
		}	
        try
        {
            // The stream is closed even when Write throws.
            using (var fileStream = File.Create(path))
            {
                fileStream.Write(resourceBytes, 0, resourceBytes.Length);
            }
            isSaveSuccess = true;

            Logger.Log(string.Format("Successfully to save resource '{0}' to local disk", resourceName));
        }
        catch (Exception e)
        {
            Logger.Log(string.Format("Failed to save resource '{0}' to local disk, error: {1}",
                                     resourceName, e.Message));
        }
        // False when the write threw; the error message is only logged.
        return isSaveSuccess;
	}

    public static MyTask<Texture2D> GetPictureAsync(string pictureUrl)
	{
        Logger.Log("GetPictureAsync");
        var taskSource = new MyTaskCompletionSource<Texture2D>();

        // An empty URL completes at once with null and does not mark the task successful.
        if (string.IsNullOrEmpty(pictureUrl))
        {
            taskSource.SetResult(null);
        }
        else
        {
            TaskManager.CreateTask(GetPictureEnumerator(pictureUrl, (isSuccess, pic) =>
            {
                if (isSuccess)
                {
                    // Success is flagged first, and the result is then set on both paths.
                    taskSource.SetSuccess();
                }
                taskSource.SetResult(pic);
            })).Start();
        }
        return taskSource.Task;
	}

    /// <summary>
    /// Gets the picture.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="onPictureGot">On picture got.</param>
    private static IEnumerator GetPictureEnumerator (string url, Action<bool, Texture2D> onPictureGot)
	{
        Logger.Log ("GetPictureEnumerator");
		var isSuccess = false;
		var www = new WWW(url);
		yield return www;
		// Any texture received without an error counts as success.
		if (string.IsNullOrEmpty(www.error)
			&& www.texture != null)
		{
            if (www.texture.width == 100 && www.texture.height == 62)
            {
                isSuccess = true;
            }
            else
            {
                isSuccess = true;
            }
		}
		else if (!string.IsNullOrEmpty(www.error))
        {
            Logger.LogWarning("GetPicture failed, error: " + www.error);
        }
        if(onPictureGot != null)
        {
			onPictureGot(isSuccess, www.texture);
		}
	}

    #region Private methods

	/// <summary>
	/// Adds the resource to retry list.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void AddResourceToRetryList(Resource resource)
	{
		lock (mRetryResourceList)
		{
            // Duplicates are skipped, so a resource appears in the list at most once.
            if (!mRetryResourceList.Contains(resource))
			{
				mRetryResourceList.Add(resource);
			}
		}
	}
	
	/// <summary>
	/// Removes the resource from retry list.
	/// </summary>
	/// <param name="resource">Resource.</param>
	private void RemoveResourceFromRetryList(Resource resource)
	{
		lock (mRetryResourceList)
		{
			// Called after every successful load, so a resource leaves the retry list once it
			// loads.
			if (mRetryResourceList.Contains(resource))
			{
				mRetryResourceList.Remove(resource);
			}
		}
	}
    #endregion
}
