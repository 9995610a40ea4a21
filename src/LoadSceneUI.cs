using UnityEngine;
using Velnotia;

/// <summary>
/// Window of one downloadable location (bundleName: the one set in the scene, or the one the list
/// opened it for). Opening it for a location not yet downloaded starts the download through
/// AssetBundleManager and shows its progress with a cancel button; a finished download shows the
/// play button, a failed one the failure notice and the download button again.
/// </summary>
public class LoadSceneUI : MonoBehaviour
{
    public static LoadSceneUI Instance;

    public string bundleName;

    public GameObject loadWindow;
    public GameObject downloadingPanel;
    public ProgressBar progressBar;
    public GameObject downloadButton;
    public GameObject playButton;
    public GameObject failedNotice;

    private bool _isDownloading;

    private void Awake()
    {
        Instance = this;
    }

    public void OpenWindowForbundle(string bundle)
    {
        bundleName = bundle;
        loadWindow.SetActive(true);
        failedNotice.SetActive(false);

        if (_isDownloading || BundleUtils.BundleExistsAndValid(bundleName))
        {
            ShowState();
        }
        else
        {
            DownloadBtn();
        }
    }

    public void HideLoadWindow()
    {
        loadWindow.SetActive(false);
    }

    /// <summary>
    /// Starts the location when it is downloaded and valid, otherwise opens its window to
    /// download it.
    /// </summary>
    public void PlayBtn()
    {
        if (BundleUtils.BundleExistsAndValid(bundleName))
        {
            HideLoadWindow();
            LoadingSceneController.LoadBundle(bundleName);
        }
        else
        {
            OpenWindowForbundle(bundleName);
        }
    }

    public void DownloadBtn()
    {
        if (_isDownloading)
        {
            return;
        }

        failedNotice.SetActive(false);
        if (!AssetBundleManager.Instance.BundleCanBeDownloaded(bundleName))
        {
            OnDownloadFailed();
            return;
        }

        _isDownloading = true;
        ShowState();
        progressBar.SetProgress(0f);
        AssetBundleManager.Instance.DownloadBundle(bundleName, new BundleDonwloadCallbacks(OnUpdateProgress, OnDownloadFinished, OnDownloadCancelled, OnDownloadFailed));
    }

    public void CancelBtn()
    {
        AssetBundleManager.Instance.CancelDownload();
    }

    private void OnUpdateProgress(float progress)
    {
        progressBar.SetProgress(progress);
    }

    private void OnDownloadFinished()
    {
        _isDownloading = false;
        progressBar.SetProgress(1f);
        ShowState();
    }

    private void OnDownloadCancelled()
    {
        _isDownloading = false;
        ShowState();
    }

    private void OnDownloadFailed()
    {
        _isDownloading = false;
        failedNotice.SetActive(true);
        ShowState();
    }

    private void ShowState()
    {
        bool downloaded = !_isDownloading && BundleUtils.BundleExistsAndValid(bundleName);
        downloadingPanel.SetActive(_isDownloading);
        playButton.SetActive(downloaded);
        downloadButton.SetActive(!_isDownloading && !downloaded);
    }
}
