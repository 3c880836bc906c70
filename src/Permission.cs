/*
 * Makes sharing a score message wait on the Android write-storage permission. OpenPermissionPopup
 * shows a dialog when the permission is missing: accepting leads to AskWritePermission and the
 * system request, and the other button shares straight away. The permission events then choose the
 * next step: granted and denied forever both share, while a one-time denial reopens the dialog.
 * The user therefore stays in that loop until they accept or pick share anyway.
 */
using UnityEngine;
using System.Linq.Expressions;

public class Permission : MonoBehaviour
{
    public static Permission Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable stops the static events from calling into
    /// a disabled or destroyed component.
    /// </summary>
    private void OnEnable()
    {
        AndroidNativeActivity.OnPermissionGranted += OnPermissionGranted;
        AndroidNativeActivity.OnPermissionDeniedOnce += OnPermissionDenied;
        AndroidNativeActivity.OnPermissionDeniedForever += OnPermissionDeniedForever;
    }

    private void OnDisable()
    {
        AndroidNativeActivity.OnPermissionGranted -= OnPermissionGranted;
        AndroidNativeActivity.OnPermissionDeniedOnce -= OnPermissionDenied;
        AndroidNativeActivity.OnPermissionDeniedForever -= OnPermissionDeniedForever;
    }

    public void OpenPermissionPopup()
    {
        if (!AndroidNativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)) 
        {
            string neg_txt = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share_anyway));
            string pos_txt = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.accept));
            string title = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.access_permission));
            string message = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.needs_read_write));
            AndroidNativeActivity.ShowAndroidAlertDialog(title, message, pos_txt, neg_txt, () => { AskWritePermission(); }, () => { Share(); });
            return;
        }
        Share();
    }

    public void AskWritePermission()
    {
        if (!AndroidNativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            AndroidNativeActivity.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
        else
        {
            Share();
        }
    }

    private void OnPermissionGranted(string permission)
    {
        Share();
    }

    private void OnPermissionDenied(string permission)
    {
        OpenPermissionPopup();
    }

    private void OnPermissionDeniedForever(string permission)
    {
        Share();
    }

    public string Replace100(string str, int index, int length, string replace)
    {
        return str.Remove(index, Mathf.Min(length, str.Length - index))
                .Insert(index, replace);
    }

    public void Share()
    {
        // A high score below 1 leaves nothing to boast about, so a plain invitation is shared
        // instead.
        if (Stat.GetHighScore() < 1)
        {
            SocialService.Instance.Share(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)),
            Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)));
        }
        else
        {
            string share_text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.just_managed_a_score));

            // The localized text must contain the literal "100" as a placeholder; otherwise
            // IndexOf returns -1, which Remove rejects.
            int index = share_text.IndexOf("100");
            share_text = Replace100(share_text, index, 3, Stat.GetBestScore());

            SocialService.Instance.Share(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)), share_text);
        }
    }
}
