// Stand-in for the Android extras plug-in, not the plug-in: toasts and alert dialogs are printed,
// and the host taps the open dialog's buttons.
using System;
using System.Linq;

public class UnityAndroidExtras
{
    public static readonly UnityAndroidExtras instance = new UnityAndroidExtras();
    public static event Action onAlertViewButtonClicked;
    public static event Action onAlertViewNegativeButtonClicked;

    /// <summary>
    /// The open dialog's button texts, null when none is open.
    /// </summary>
    string[] buttons;

    public void Init()
    {
    }

    public void makeToast(string text, int duration)
    {
        Console.WriteLine("toast: " + text);
    }

    public void alert(string text, string ok)
    {
        Open(text, ok);
    }

    public void alert(string text, string ok, string cancel)
    {
        Open(text, ok, cancel);
    }

    void Open(string text, params string[] buttonTexts)
    {
        buttons = buttonTexts;
        Console.WriteLine("alert: " + text + string.Concat(buttonTexts.Select(b => " [" + b + "]")));
    }

    /// <summary>
    /// The player taps the open dialog's ok or cancel button, which closes it; false when it has none.
    /// </summary>
    public bool Tap(bool ok)
    {
        if (buttons == null || !ok && buttons.Length < 2)
        {
            return false;
        }
        buttons = null;
        (ok ? onAlertViewButtonClicked : onAlertViewNegativeButtonClicked)?.Invoke();
        return true;
    }
}
