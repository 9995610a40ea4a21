/*
 * Downloads, stores and loads asset bundles through a single persistent instance. On wake it loads
 * the encrypted bundle list saved on disk and fetches any missing icons; on Start it requests the
 * list from the primary server, falls back to the mirror, and saves and reloads a newer list. A
 * bundle download first fetches and saves the bundle's descriptor, then streams the file with a
 * WebClient whose handlers only set fields. Update polls those fields to report progress and, once
 * the file is finished, validates it and calls the caller's callbacks. Static actions announce
 * list, icon and bundle events to listeners such as the list view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;

using Velnotia;
using Velnotia.BoomLib;
using Velnotia.Notifications;
using Velnotia.SimEngine;

using UnityEngine;
using UnityEngine.Networking;

using Debug = UnityEngine.Debug;
using UnityLogger;
using System.IO;

public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so callers all reach the same
    /// instance.
    /// </summary>
    public static AssetBundleManager Instance;

    static AssetBundleManager()
    {
        Log = LogManager.GetLogger("AssetBundleManager");
    }
	private static ILog Log;

    /// <summary>
    /// Scene name taken from the bundle loaded by LoadBundle; emptied again by UnloadBundle.
    /// </summary>
    public static string BundleSceneName = string.Empty;

    /// <summary>
    /// These actions are static, so listeners subscribe without holding the instance. Each is
    /// raised through InvokeAction, which skips it when nothing is subscribed.
    /// </summary>
    public static Action OnBundleListUpdated;
    public static Action OnListDownloadStarted;
    public static Action OnListDownloadEnded;

    public static Action<string> OnIconDownloaded;

    public static Action<string> OnBundleDownloaded;

    /// <summary>
    /// Both collections hold the same items from the saved list: the dictionary answers name
    /// lookups for downloads, and the list keeps file order for the view and the icon work.
    /// LoadSavedBundles rebuilds them together.
    /// </summary>
    private readonly Dictionary<string, BundleItem> _availableBundles = new Dictionary<string, BundleItem>();
    private readonly List<BundleItem> _bundles = new List<BundleItem>();
    public string LoadedBundleName { get; private set; }
    public List<BundleItem> Bundles
    {
        get { return _bundles; }
    }

    private const bool IsDebug = false;
    /// <summary>
    /// Seconds allowed per request, counted by adding Time.deltaTime each frame, so each server
    /// gets about 15 s before the next step.
    /// </summary>
    private const float DOWNLOAD_TIMEOUT = 15f;

    private const string PrimaryServerUrl = "https://bundles-one.example";
    private const string MirrorServerUrl = "https://bundles-two.example";
    
    /// <summary>
    /// Callbacks of the one current bundle download; a new DownloadBundle call replaces them, and
    /// CheckDownloadCompleted clears them once the result has been reported.
    /// </summary>
    private BundleDonwloadCallbacks _actions;
    private float _downloadProgress;
    private bool _isDownloading;

    /// <summary>
    /// The WebClient handlers write _downloadProgress, _downloadCompletedEvent and
    /// _downloadCompleted, and Update reads them each frame, so the caller's callbacks run from
    /// Update rather than from the client's events.
    /// </summary>
    private WebClient _client;
    private AsyncCompletedEventArgs _downloadCompletedEvent;
    private bool _downloadCompleted;
    private string _currentBundle;

    private AssetBundle _loadedBundle;
    private bool _listDownloadInProgress;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // The object is moved to the root before it is kept across scene loads.
        transform.parent = null;
        
        Velnotia.SimEngine.Utils.DontDestroyOnLoad(gameObject);

        // Order matters: stale version folders are removed first, the saved list then fills
        // _bundles, and only then can missing icons be found from it.
        CheckForOldFiles();
        LoadSavedBundles();
        DownloadMissingIcons();
    }

    private void Start()
    {
        // Start runs after Awake, so the saved list is already loaded and announced while this
        // network request is pending.
        LoadedBundleName = string.Empty;
        DownloadBundleList();
    }

    private void VarDump()
    {
        string bundle = "snowscene";

        Log.Info("List path: " + BundleUtils.GetBundleListPath());
        Log.Info("Bundle path: " + BundleUtils.GetBundlePath(bundle));
        Log.Info("Desc path: " + BundleUtils.GetBundleDescriptorPath(bundle));
        Log.Info("Icon path: " + BundleUtils.GetBundleIconPath(bundle));

        Log.Info("List url: " + NetworkUtils.GetRelativeBundleListUrl());
        Log.Info("Bundle url: " + NetworkUtils.GetRelativeBundleUrl(bundle));
        Log.Info("Desc url: " + NetworkUtils.GetRelativeBundleDescUrl(bundle));
        Log.Info("Icon url: " + NetworkUtils.GetRelativeBundleIconUrl(bundle));
    }

    private void Update()
    {
        // Progress is pushed to the caller every frame while a download runs, as a 0–1 fraction
        // set by DownloadProgressCallback.
        if (_isDownloading)
        {
            _actions.OnUpdateProgress(_downloadProgress);
        }

        // The flag is cleared before handling, so each completion is processed once; the client is
        // disposed before the result is checked.
        if (_downloadCompleted)
        {
            _downloadCompleted = false;
            if (_client != null)
            {
                _client.Dispose();
                _client = null;
            }
            CheckDownloadCompleted();
        }
    }

    public void OnDestroy()
    {
        // A bundle file that is still being fetched is cancelled when the manager is destroyed.
        if (_client != null)
        {
            _client.CancelAsync();
        }
    }

    private void OnEnable()
    {
        OnIconDownloaded += IconDownloaded;
    }

    private void OnDisable()
    {
        OnIconDownloaded -= IconDownloaded;
    }

    private void LoadSavedBundles()
    {
        // Both collections are cleared first, so a missing or unreadable file leaves them empty;
        // listeners are notified in every case, including the empty one.
        _availableBundles.Clear();
        _bundles.Clear();

        string path = BundleUtils.GetBundleListPath();
        if (!FileUtils.FileExists(path))
        {
            InvokeAction(OnBundleListUpdated);
            return;
        }

        AssetBundleList bundlesFromFile = LoadList(path);
        if (bundlesFromFile != null)
        {
            foreach (BundleItem bundle in bundlesFromFile.bundles)
            {
                _bundles.Add(bundle);
                // Names must be unique within the list, because Dictionary.Add throws on a
                // repeated key.
                _availableBundles.Add(bundle.name, bundle);
            }
        }
        InvokeAction(OnBundleListUpdated);
    }

    private AssetBundleList LoadList(string listPath)
    {
        // Used both for the saved list and, in ListDonwloaded, to read the old version before it
        // is overwritten.
        return FileUtils.EncryptedJsonFileToObject<AssetBundleList>(listPath);
    }

    public void DownloadBundleList()
    {
        // The flag blocks a second list request while one is running; ListDonwloaded or
        // ListDonwloadFailed clears it.
        if (!_listDownloadInProgress)
        {
            _listDownloadInProgress = true;
            StartCoroutine(DownloadBundleListRoutine());
        }
    }

    IEnumerator DownloadBundleListRoutine()
    {
        InvokeAction(OnListDownloadStarted);
        float timePassed = 0f;
        bool timeOut = false;


        string bundleListUrl1 = NetworkUtils.GetBundleListUrl(PrimaryServerUrl);

        UnityWebRequest www = UnityWebRequest.Get(bundleListUrl1);
        www.Send();
        
        // The wait ends when the request finishes or after DOWNLOAD_TIMEOUT seconds counted across
        // frames; a timeout abandons the request and moves on.
        while (!www.isDone)
        {
            timePassed += Time.deltaTime;
            if (timePassed > DOWNLOAD_TIMEOUT)
            {
                Log.Info("Download 1 timeout");
                timeOut = true;
                break;
            }
            yield return null;
        }

        // A successful primary response ends the routine; an error or a timeout falls through to
        // the mirror with fresh timeout counters.
        if (!www.isError && !timeOut)
        {
            ListDonwloaded(www.downloadHandler.text);
            www.Dispose();
            yield break;
        }
        www.Dispose();

        timeOut = false;
        timePassed = 0f;


        string bundleListUrl2 = NetworkUtils.GetBundleListUrl(MirrorServerUrl);

        UnityWebRequest www2 = UnityWebRequest.Get(bundleListUrl2);
        www2.Send();
        
        while (!www2.isDone)
        {
            timePassed += Time.deltaTime;
            if (timePassed > DOWNLOAD_TIMEOUT)
            {
                Log.Info("Download timeout 2");
                timeOut = true;
                break;
            }
            yield return null;
        }
        
        // The failure is reported only when both servers fail, and the saved list stays in use.
        if (www2.isError || timeOut)
        {
            www2.Dispose();
            ListDonwloadFailed();
        }
        else
        {
            ListDonwloaded(www2.downloadHandler.text);
            www2.Dispose();
        }
    }
    private void ListDonwloadFailed()
    {
        _listDownloadInProgress = false;
        InvokeAction(OnListDownloadEnded);
        Log.Err("List donwload failed");
    }

    private void ListDonwloaded(string downloadedJson)
    {
        // The in-progress flag is cleared and OnListDownloadEnded is raised before parsing, so
        // listeners learn that the request ended even when the JSON turns out to be unusable.
        _listDownloadInProgress = false;
        InvokeAction(OnListDownloadEnded);

        AssetBundleList list = FileUtils.FromJson<AssetBundleList>(downloadedJson);
        if (list == null)
        {
            Log.Err("Downloaded json is corrupted");
            return;
        }

        string localListPath = BundleUtils.GetBundleListPath();

        // If we' ve got new version, delete old bundle files
        if (FileUtils.FileExists(localListPath))
        {
            AssetBundleList localList = LoadList(localListPath);
            // A newer server version removes the v1 subdirectory: with local version 1 and server
            // version 2, DeleteVersionFiles(1) deletes "v1". An equal or lower version, or an
            // unreadable local list, deletes nothing.
            if (localList != null && list.version > localList.version)
            {
                DeleteVersionFiles(1);
            }
        }

        // The downloaded list replaces the saved one and is read back, so the in-memory lists and
        // the listeners reflect it; icons are then requested for every bundle.
        FileUtils.ObjToEncryptedJsonFile(list, BundleUtils.GetBundleListPath());

        LoadSavedBundles();
        DownloadNewIcons();
    }

    public void DownloadBundle(string name, BundleDonwloadCallbacks actions)
    {
        // Preconditions: the name must be in the current list and every callback must be set;
        // otherwise only a log entry is written and no callback runs.
        if (!BundleCanBeDownloaded(name))
        {
            Log.Info("This bundle can't be downloaded");
            return;
        }

        if (!actions.Valid())
        {
            Log.Err("One of actions is null");
            return;
        }

        _actions = actions;
        _downloadProgress = 0f;

        // The descriptor routine runs first and starts the file download itself when it succeeds.
        StartCoroutine(StartDownload(_availableBundles[name]));
    }

    IEnumerator StartDownload(BundleItem bundle)
    {
        // Set before the descriptor request, so Update already reports 0 progress while the
        // descriptor is fetched.
        _isDownloading = true;

        string descriptorUrl = NetworkUtils.GetBundleDescUrl(PrimaryServerUrl, bundle.name);

        UnityWebRequest www = UnityWebRequest.Get(descriptorUrl);
        www.Send();
        
        float timePassed = 0f;
        bool timeOut = false;
        while (!www.isDone)
        {
            timePassed += Time.deltaTime;
            if (timePassed > DOWNLOAD_TIMEOUT)
            {
                timeOut = true;
                break;
            }
            yield return null;
        }

        if ((!www.isError) && !timeOut)
        {

            // Descriptor donwloaded
            string contents = www.downloadHandler.text;
            BundleDescriptor descriptor = FileUtils.FromJson<BundleDescriptor>(contents);

            // A descriptor is accepted only when it parses and has a non-empty hash, and it is
            // saved before the file download starts.
            if (descriptor != null && !descriptor.IsEmpty())
            {
                BundleUtils.SaveBundleDescriptor(bundle.name, descriptor);

                www.Dispose();
                DownloadBundleFile(bundle);
                yield break; // Exit, bundle donwloading started
            }

            Log.Err("Descriptor downloaded [server 1] but is corrupted");
        }

        www.Dispose();
        Log.Err("Descriptor download failed from [server 1]");

        // Try to download from other server
        descriptorUrl = NetworkUtils.GetBundleDescUrl(MirrorServerUrl, bundle.name);

        timePassed = 0f;
        timeOut = false;

        www = UnityWebRequest.Get(descriptorUrl);
        www.Send();

        while (!www.isDone)
        {
            timePassed += Time.deltaTime;
            if (timePassed > DOWNLOAD_TIMEOUT)
            {
                timeOut = true;
                break;
            }
            yield return null;
        }

        // Mirror attempt: a failure, a timeout or an unusable descriptor here stops the download
        // and calls OnDownloadFailed.
        if (www.isError || timeOut)
        {
            Log.Err("Descriptor download failed from [server 2]");
            www.Dispose();
            _isDownloading = false;
            _actions.OnDownloadFailed();
            yield break;
        }

        // Descriptor donwloaded
        string c2 = www.downloadHandler.text;
        www.Dispose();
        BundleDescriptor desc2 = FileUtils.FromJson<BundleDescriptor>(c2);

        if (desc2 != null && !desc2.IsEmpty())
        {
            BundleUtils.SaveBundleDescriptor(bundle.name, desc2);
            DownloadBundleFile(bundle);
            yield break; // Exit, bundle donwloading started
        }
        else
            Log.Err("Descriptor downloaded but is corrupted");
            
        _isDownloading = false;
        _actions.OnDownloadFailed();
    }
    
    /// <summary>
    /// Uses the primary URL when a HEAD request to it succeeds and otherwise the mirror, which is
    /// not checked. IsUrlExist is synchronous, so this frame waits up to 1000 ms.
    /// </summary>
    void DownloadBundleFile(BundleItem bundle)
    {
        string bundleUrl = NetworkUtils.GetBundleUrl(PrimaryServerUrl, bundle.name);

        if (!IsUrlExist(bundleUrl, 1000))
        {
            Log.Err("Can't download bundle from [server 1]");
            bundleUrl = NetworkUtils.GetBundleUrl(MirrorServerUrl, bundle.name);
        }

        // Remembered for CheckDownloadCompleted, which validates this name and passes it to
        // OnBundleDownloaded.
        _currentBundle = bundle.name;

        _client = new WebClient();
        _client.DownloadFileCompleted += DownloadFileCompleted;
        _client.DownloadProgressChanged += DownloadProgressCallback;

        string savePath = BundleUtils.GetBundlePath(bundle.name);

        // The file is written straight to the bundle path, and results arrive through the two
        // handlers subscribed above.
        _client.DownloadFileAsync(new Uri(bundleUrl), savePath);        
    }

    public bool BundleExistsAndValid(string bundle)
    {
        return BundleUtils.BundleExistsAndValid(bundle);
    }

    public bool BundleCanBeDownloaded(string bundle)
    {
        return _availableBundles.ContainsKey(bundle);
    }

    /// <summary>
    /// Sends a HEAD request; any exception from GetResponse, such as an error status, a refused
    /// connection or the timeout, gives false.
    /// </summary>
    public bool IsUrlExist(string url, int timeOutMs = 1000)
    {
        WebRequest request = WebRequest.Create(url);
        request.Method = "HEAD";
        request.Timeout = timeOutMs;

        try
        {
            var response = request.GetResponse();
            response.Close();
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Both overloads skip a null delegate, which is what a static action with no subscribers is.
    /// </summary>
    private void InvokeAction(Action a)
    {
        if (a != null)
        {
            a();
        }
    }

    private void InvokeAction<T>(Action<T> a, T param)
    {
        if (a != null)
        {
            a(param);
        }
    }

    /// <summary>
    /// Runs from Update after the client's completion handler. It checks for an error first, then
    /// for cancellation, then BundleUtils.TryValidateBundle, and calls exactly one of the caller's
    /// callbacks; only a validated file also raises OnBundleDownloaded.
    /// </summary>
    private void CheckDownloadCompleted()
    {
        Log.Info("Download COMPLETED CALLBACK");

        _isDownloading = false;
        // Without stored event args it returns early and leaves _actions set.
        if (_downloadCompletedEvent == null)
        {
            return;
        }

        if (_downloadCompletedEvent.Error != null)
        {
            Debug.LogError(_downloadCompletedEvent.Error.Message);
            _actions.OnDownloadFailed();
        }
        else if (_downloadCompletedEvent.Cancelled)
        {
            _actions.OnDownloadCancelled();
            Log.Info("Download cancelled");
        }
        else if (BundleUtils.TryValidateBundle(_currentBundle))
        {
            InvokeAction(OnBundleDownloaded, _currentBundle);
            _actions.OnDownloadFinished();
        }
        else // if downloaded hash != desc hash
        {
            _actions.OnDownloadFailed();
        }

        _actions = null;
    }

    /// <summary>
    /// Cancels and drops the client at once, so Update later finds no client to dispose.
    /// </summary>
    public void CancelDownload()
    {
        if (_client != null)
        {
            _client.CancelAsync();
            _client.Dispose();
            _client = null;
        }
    }

    public void LoadBundle(string name)
    {
        _loadedBundle = BundleUtils.GetBundle(name);
        if (_loadedBundle == null)
        {
            LoadedBundleName = string.Empty;
            Log.Err("Can't load bundle [" + name + "]");
            return;
        }

        // The bundle must contain at least one scene. The first path's file name becomes the scene
        // name, so "Assets/Scenes/Snow.unity" gives "Snow".
        string[] scenes = _loadedBundle.GetAllScenePaths();
        BundleSceneName = Path.GetFileNameWithoutExtension(scenes[0]);

        LoadedBundleName = name;
        Log.Info("Bundle Manager: bundle: [" + name + "] , scene: [" + BundleSceneName + "]");
    }
    public void UnloadBundle()
    {
        if (_loadedBundle != null)
        {
            Log.Info("Unloading [" + LoadedBundleName + "] bundle");
            // Unload(true) also unloads objects already loaded from the bundle; all names are
            // reset even when nothing was loaded.
            _loadedBundle.Unload(true);
        }
        _loadedBundle = null;
        _currentBundle = string.Empty;
        BundleSceneName = string.Empty;
        LoadedBundleName = string.Empty;
    }

    /// <summary>
    /// Only stores the result and raises flags; Update does the disposal and callback work on its
    /// next frame.
    /// </summary>
    private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        Log.Info("COMPLETED");
        _downloadCompletedEvent = e;
        _downloadCompleted = true;
        _isDownloading = false;
    }

    private void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
    {
        // ProgressPercentage runs from 0 to 100, so a value of 45 becomes 0.45 for
        // OnUpdateProgress.
        _downloadProgress = e.ProgressPercentage / 100.0f;
    }

    public bool BundleLoaded()
    {
        return _loadedBundle != null;
    }

    private void CheckForOldFiles()
    {
        // Deletes the subdirectories v1 up to v(version-1). With version at 1 the loop runs zero
        // times; at 3 it would delete v1 and v2.
        int version = 1; // Current version
        for (int i = 1; i < version; i++)
            DeleteVersionFiles(i);
    }

    private void DeleteVersionFiles(int version)
    {
        // Version 1 maps to the subdirectory "v1".
        string path = "v" + version.ToString();
        BundleUtils.DeleteBundlesSubdir(path);
    }

    /// <summary>
    /// A bundle counts as missing when no icon file exists at its expected path.
    /// </summary>
    private List<BundleItem> GetMissingIcons()
    {
        var missingIcons = new List<BundleItem>();
       
        foreach (var bundle in _bundles)
        {
            string path = BundleUtils.GetBundleIconPath(bundle.name);
            if (!FileUtils.FileExists(path))
                missingIcons.Add(bundle);
        }
        return missingIcons;
    }

    /// <summary>
    /// Any running icon worker is stopped before a new one starts, so only one worker walks
    /// _imagesToDownload at a time.
    /// </summary>
    void DownloadMissingIcons()
    {
        _imagesToDownload = GetMissingIcons();
        StopIconDownload();
        StartIconDownload();
    }

    void DownloadNewIcons()
    {
        // Assigns the _bundles list itself, so the icon of every bundle is requested again, not
        // only the absent ones.
        _imagesToDownload = _bundles;
        StopIconDownload();
        StartIconDownload();
    }

    IEnumerator _imageDownloadWorker;
    bool _isImageWorkerOn;
    private List<BundleItem> _imagesToDownload = new List<BundleItem>();
    void StartIconDownload()
    {
        _imageDownloadWorker = IconDownloadWorker();
        StartCoroutine(_imageDownloadWorker);
    }

    /// <summary>
    /// StopCoroutine needs the same enumerator that was started, which is why StartIconDownload
    /// keeps it in _imageDownloadWorker.
    /// </summary>
    void StopIconDownload()
    {
        if (_isImageWorkerOn)
        {
            StopCoroutine(_imageDownloadWorker);
            _isImageWorkerOn = false;
        }
    }

    /// <summary>
    /// Icons are fetched one after another, each from the primary server and then from the mirror,
    /// and the result cast expects DownloadImage to yield a bool. OnIconDownloaded is raised for
    /// each success; failing on both servers only logs.
    /// </summary>
    IEnumerator IconDownloadWorker()
    {
        _isImageWorkerOn = true;
        foreach (var bundle in _imagesToDownload)
        {
            string iconPath = BundleUtils.GetBundleIconPath(bundle.name);
            string url = NetworkUtils.GetBundleIconUrl(PrimaryServerUrl, bundle.name);
            
            CoroutineWithData cd = new CoroutineWithData(this, NetworkUtils.DownloadImage(url, iconPath));
            yield return cd.coroutine;

            bool success = (bool)cd.result;
            if (success)
                InvokeAction(OnIconDownloaded, bundle.name);
            else
            {
                url = NetworkUtils.GetBundleIconUrl(MirrorServerUrl, bundle.name);
                cd = new CoroutineWithData(this, NetworkUtils.DownloadImage(url, iconPath));
                yield return cd.coroutine;

                success = (bool) cd.result;
                if (success)
                    InvokeAction(OnIconDownloaded, bundle.name);
                else
                {
                    Log.Err("Failed to download bundle icon from both servers");                            
                }
            }

        }
        _isImageWorkerOn = false;
    }

    private void IconDownloaded(string bundle)
    {
        
    }
}
