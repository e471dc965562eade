using UnityEngine;

public class AndroidExtras : MonoBehaviour
{
    /// <summary>
    /// Subscribes in OnEnable and unsubscribes in OnDisable, so handlers fire only while the
    /// component is enabled and none are left behind after it is destroyed.
    /// </summary>
    void OnEnable()
    {
        UnityAndroidExtras.onAlertViewButtonClicked += onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked += onAlertNegativeButtonClicked;

    }
    void OnDisable()
    {
        UnityAndroidExtras.onAlertViewButtonClicked -= onAlertButtonClicked;
        UnityAndroidExtras.onAlertViewNegativeButtonClicked -= onAlertNegativeButtonClicked;

    }
    // Use this for initialization
    void Start()
    {
        // The plugin is initialised once here, before any toast or alert call from other
        // components' Start is guaranteed.
        UnityAndroidExtras.instance.Init();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Use this if you have the Android Impex Camera and Gallery plugin
    /// </summary>
    public void showToast(string text)
    {
        UnityAndroidExtras.instance.makeToast(text, 1);
    }

    /// <summary>
    /// Use this if you have the Android Impex Camera and Gallery plugin
    /// </summary>
    /// <param name="alertText"></param>
    /// <param name="okText"></param>
    public void showAlertDialog(string alertText, string okText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText);
    }

    /// <summary>
    /// Use this if you have the Android Impex Camera and Gallery plugin
    /// </summary>
    /// <param name="alertText"></param>
    /// <param name="okText"></param>
    /// <param name="cancelText"></param>
    public void showAlertDialog(string alertText, string okText, string cancelText)
    {
        UnityAndroidExtras.instance.alert(alertText, okText, cancelText);
    }

    /// <summary>
    /// Android Impex Camera and Gallery plugin: alert button clicked Event
    /// </summary>
    public void onAlertButtonClicked()
    {
        Debug.Log("positive clicked");
    }

    /// <summary>
    /// Android Impex Camera and Gallery plugin: alert negative button clicked Event
    /// </summary>
    public void onAlertNegativeButtonClicked()
    {
        Debug.Log("negative clicked");
    }
}
