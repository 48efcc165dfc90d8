/*
 * Routes log messages to Unity's console, to the browser console on web player, and to an
 * on-screen list of label copies. The static Log methods pass through LogMessage to the single
 * persistent Instance and are dropped while no instance exists. When OpenLog is set, OnLog queues
 * messages under a lock. Update moves queued messages into coloured labels under UITable each
 * frame, once the display has been unlocked by platform or key combination. Buttons wired to the
 * public instance methods toggle the panel, clear labels, pause draining, open the token console
 * and run a test callback.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class Logger : MonoBehaviour
{
  /// <summary>
  /// Cap on labels added per frame and on labels kept in the table.
  /// </summary>
  private const int mMaxLogItemCount = 200;

  public class LogInfo
  {
    public LogType Type;
    public object Message;

    public LogInfo(object message, LogType type)
    {
      Message = message;
      Type = type;
    }
  }

  public enum LogType
  {
    Info,
    Verbose,
    Warning,
    Error
  }

  /// <summary>
  /// The instance.
  /// </summary>
  public static Logger Instance;

  public static Action OnTestButtonClicked;

  /// <summary>
  /// Flag for opening debugging mode.
  /// </summary>
  public bool OpenLog;

  /// <summary>
  /// The logger main.
  /// </summary>
  public GameObject LoggerMain;

  /// <summary>
  /// The log lable.
  /// </summary>
  public UILabel LogLabel;

  /// <summary>
  /// The U ITable.
  /// </summary>
  public UITable UITable;

  /// <summary>
  /// The logger panel of log UI.
  /// </summary>
  public GameObject LoggerPanel;

  /// <summary>
  /// The input bg
  /// </summary>
  public  GameObject InputBg;

  public UILabel InputText;

  public UIInput UserAccessToken;

  /// <summary>
  /// The play and pause button.
  /// </summary>
  public UISprite PlayAndPauseBtn;

  /// <summary>
  /// Queue shared by OnLog and Update; both lock it before touching it.
  /// </summary>
  private List<LogInfo> LogInfoList;

  private bool logStatus = true;

  private bool mIsValidate = false;

  private bool mIsPause = false;

  private void Awake()
  {
    // The first instance survives scene loads; any later one destroys its own object.
    if(Instance == null)
    {
      DontDestroyOnLoad(this.gameObject);
      Instance = this;
    }
    else
    {
      Destroy(transform.gameObject);
    }

    LogInfoList = new List<LogInfo>();
  }
  
  private void Start()
  {
    // LogLabel is hidden because it serves only as the template that Update copies.
    LoggerMain.SetActive(false);
    InputBg.SetActive(false);
    LogLabel.gameObject.SetActive(false);
  }
  
  private void Update()
  {
    if (mIsPause)
    {
      return;
    }

    if (!OpenLog)
    {
      return;
    }

    // The result is cached once true. On other platforms the check repeats every frame until the
    // keys are held together.
    if (!mIsValidate)
    {
      if (!ValidateEncryptionkey())
      {
        return;
      }

      mIsValidate = true;
    }
    
    if (!LoggerMain.activeSelf)
    {
      LoggerMain.SetActive(true);
    } 

    // At most 200 entries are taken per frame, but the whole queue is cleared, so any beyond the
    // first 200 are dropped. While paused the queue keeps growing, because OnLog still adds to it.
    List<LogInfo> tempLogList = null;
    if (LogInfoList.Count > 0)
    {
      lock (LogInfoList)
      {
        tempLogList = new List<LogInfo>(LogInfoList);

        var n = tempLogList.Count > mMaxLogItemCount ? mMaxLogItemCount : tempLogList.Count;
        tempLogList = tempLogList.GetRange(0, n);
        LogInfoList.Clear();
      }
    }

    if (tempLogList != null)
    {
      var textComponents = this.UITable.gameObject.GetComponentsInChildren<UILabel>();
      // When the new labels would push the total above 200, the same number of the oldest labels
      // (or all of them, when fewer are shown) is removed first.
      if (textComponents != null && tempLogList.Count + textComponents.Length > mMaxLogItemCount)
      {
        var textGameObjects = textComponents.Select(c => c.gameObject).ToArray();
        for (int i = 0; i < tempLogList.Count && i < textGameObjects.Length; i++)
        {
          DestroyImmediate(textGameObjects[i], true);
        }
      }

      foreach (var logInfo in tempLogList)
      {
        // Each message gets its own copy of the template, parented to the table and coloured by
        // type: white, green, yellow or red.
        var instance = Instantiate(LogLabel) as UILabel;
        if (instance != null)
        {
          instance.transform.parent = this.UITable.transform;
          instance.gameObject.SetActive(true);
          instance.transform.localScale = new Vector3(1, 1, 1);
          instance.text = Convert.ToString(logInfo.Message);
          switch (logInfo.Type)
          {
            case LogType.Info:
              instance.color = new Color32(255, 255, 255, 255);
              break;
            case LogType.Verbose:
              instance.color = new Color32(0, 255, 0, 255);
              break;
            case LogType.Warning:
              instance.color = new Color32(255, 255, 0, 255);
              break;
            case LogType.Error:
              instance.color = new Color32(255, 0, 0, 255);
              break;
          }

        }
      }

      this.UITable.Reposition();
    }
  }

  private static bool ValidateEncryptionkey()
  {
    bool validateSuccess = false;
    // Phones and the editors pass at once. Elsewhere LeftShift, Space, K and G must all be held in
    // the same frame.
    if (Application.platform == RuntimePlatform.IPhonePlayer ||
      Application.platform == RuntimePlatform.Android ||
      Application.platform == RuntimePlatform.WindowsEditor ||
      Application.platform == RuntimePlatform.OSXEditor)
    {
      validateSuccess = true;
    }
    else
    {
      validateSuccess = Input.GetKey(KeyCode.LeftShift) &&
        Input.GetKey(KeyCode.Space) &&
        Input.GetKey(KeyCode.K) &&
        Input.GetKey(KeyCode.G);
    }

    return validateSuccess;
  }

  public static void LogGACritical(string message)
  {
    GAHelper.NewErrorEvent(GA_Error.SeverityType.critical, message);
    // The message reaches Unity's console twice when an instance exists: once as a plain log here,
    // and once as an error through OnLog.
    Debug.Log(message);
    LogMessage(new LogInfo(message, LogType.Error)); 
  }

  /// <summary>
  /// Impliment as Debug.Log
  /// </summary>
  /// <param name="message"></param>
  public static void Log(object message)
  {
    LogMessage(new LogInfo(message, LogType.Info));
  }
  
  /// <summary>
  /// Impliment as Debug.Log, shown as verbose
  /// </summary>
  /// <param name="message"></param>
  public static void LogVerbose(object message)
  {
    LogMessage(new LogInfo(message, LogType.Verbose));
  }

  /// <summary>
  /// Impliment as Debug.LogWarning
  /// </summary>
  /// <param name="message"></param>
  public static void LogWarning(object message)
  {
    LogMessage(new LogInfo(message, LogType.Warning));
  }

  /// <summary>
  /// Impliment as Debug.LogError
  /// </summary>
  /// <param name="message"></param>
  public static void LogError(object message)
  {
    LogMessage(new LogInfo(message, LogType.Error));
  }

  /// <summary>
  /// Show or hide the log panel
  /// </summary>
  public void ShowLog()
  {
    // logStatus starts true, so the first call hides the panel.
    logStatus = !logStatus;
    this.LoggerPanel.SetActive(logStatus);
  }

  /// <summary>
  /// Clear the logs.
  /// </summary>
  public void ClearLog()
  {
    var textComponents = this.UITable.gameObject.GetComponentsInChildren<UILabel>();
    if (textComponents == null)
    {
      return;
    }

    var textGameObjects = textComponents.Select(c => c.gameObject);
    foreach (var textGameObject in textGameObjects)
    {
      DestroyImmediate(textGameObject, true);
    }

    this.UITable.Reposition();
  }

  /// <summary>
  /// Log UITable will not logged when mIsPause is true
  /// </summary>
  public void PauseLog()
  {
    // Only stops Update from draining the queue; messages keep being recorded.
    mIsPause = !mIsPause;
    PlayAndPauseBtn.spriteName = mIsPause ? "Play" : "Pause"; 
  }

  /// <summary>
  /// Open or close console.
  /// </summary>
  public void OpenOrCloseConsole()
  {
    InputBg.SetActive(!InputBg.activeSelf);
    SetUserAccessToken(FacebookUserProfile.AccessToken);
  }

  /// <summary>
  /// Gets console input.
  /// </summary>
  /// <returns>The console input text.</returns>
  public static string GetConsoleInput()
  {
    if (Instance == null)
    {
      return string.Empty;
    }

    return Instance.InputText.text;
  }

  public static void SetOnTestButtonClickedCallback(Action onClicked)
  {
    // Only one callback is kept; a new one replaces the old.
    OnTestButtonClicked = onClicked;
  }

  public static void SetUserAccessToken(string accessToken)
  {
    if (Instance != null)
    {
      Instance.UserAccessToken.value = accessToken;
    }
  }

  public void OnTestButtonClick()
  {
    if (OnTestButtonClicked != null)
    {
      OnTestButtonClicked();
    }
  }

  private static void LogMessage(LogInfo logInfo)
  {
    if (Instance != null)
    {
      Instance.OnLog(logInfo);
    }
  }

  private void OnLog(LogInfo logInfo)
  {
    // WebGL skips both the Unity console and the on-screen queue. Web player output is decided
    // separately by Global.IsWebPlayer.
    if (Application.platform != RuntimePlatform.WebGLPlayer)
    {
      LogToUnity(logInfo);
      if (OpenLog)
      {
        lock (LogInfoList)
        {
          LogInfoList.Add(logInfo);
        }
      }
    }

    if (Global.IsWebPlayer)
    {
      LogToBrowserConsole(logInfo);
    }
  }

  private static void LogToBrowserConsole(object message)
  {
    if (Global.IsWebPlayer)
    {
      Application.ExternalCall("console.log", message.ToString());
    }
  }

  private static void LogToUnity(LogInfo logInfo)
  {
    switch (logInfo.Type)
    {
      case LogType.Error:
        Debug.LogError(logInfo.Message);
        break;

      case LogType.Warning:
        Debug.LogWarning(logInfo.Message);
        break;
        
      case LogType.Info:
      case LogType.Verbose:
      default:
        Debug.Log(logInfo.Message);
        break;
    }
  }

  private static void LogToBrowserConsole(LogInfo logInfo)
  {
    // The "%c" prefix makes the browser console apply the second argument as CSS styling to the
    // text.
    string logMessage = string.Empty;
    string logStyle = string.Empty;
    switch (logInfo.Type)
    {
      case LogType.Error:
        logMessage = "%c" + logInfo.Message;
        logStyle = "color: red; font-size: large";
        break;

      case LogType.Warning:
        logMessage = "%c" + logInfo.Message;
        logStyle = "color: yellow; font-size: large";
        break;

      case LogType.Verbose:
        logMessage = "%c" + logInfo.Message;
        logStyle = "color: green";
        break;

      case LogType.Info:
        logMessage = "%c" + logInfo.Message;
        logStyle = "color: blue";
        break;
        
      default:
        logMessage = "%c" + logInfo.Message;
        logStyle = "color: blue";
        break;
    }

    Application.ExternalCall("console.log", logMessage, logStyle);
  }
}
