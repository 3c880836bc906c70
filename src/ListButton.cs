/*
 * Two toggles that slide the menu panels with LeanTween ease-out cubic tweens of 0.7 s, and they
 * only act in the GlobalData.LVL_MENU scene. Each one flips its flag, val or val2, after moving.
 * Opening through ValueChange also sets val2 to false, so the next ValueChange2 call takes its
 * else branch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ListButton : MonoBehaviour {
    public static ListButton Instance;

    public GameObject bar1;
    public GameObject normal;
    public GameObject list;
    public GameObject gameService;
    public GameObject cancel;
    public Image backdrop;
    public Toggle toggle;

    public bool val;
    public bool val2;
    private void Awake() {
        Instance = this;
    }

    void Start() {
    }

    public void ShareScore() {
    }

    /// <summary>
    /// Turns the Image on normal back on. It is called by name 0.4 s into a 0.7 s slide.
    /// </summary>
    void MakeFalse() {
        normal.GetComponent<Image>().enabled = true;
    }

    public void ValueChange() {
        // The early return leaves val unchanged, so the toggle state only advances inside the menu
        // scene.
        if (SceneManager.GetActiveScene().name != GlobalData.LVL_MENU) return;

        // If val is true, bar1 is activated and moved to y 0 and list moves to -310. Otherwise
        // bar1 goes to y 500 and list to -730. gameService ends at y 0 in both cases.
        if (val == true) {
            bar1.gameObject.SetActive(val);

            LeanTween.moveLocalY(bar1, 0.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(list, -310.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(gameService, 0.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            val2 = false;
        } else {
            LeanTween.moveLocalY(bar1, +500.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(gameService, 0.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(list, -730.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            Invoke("MakeFalse", .4f);
        }

        val = !val;
    }
    public void ValueChange2() {
        if (SceneManager.GetActiveScene().name != GlobalData.LVL_MENU) return;

        // If val2 is true, gameService goes to y 0 and bar1 to 310. Otherwise gameService goes to
        // 500 and bar1 to 0.
        if (val2 == true) {
            LeanTween.moveLocalY(gameService, 0.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(bar1, +310.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
        } else {
            LeanTween.moveLocalY(gameService, +500.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(bar1, 0.0f, 0.7f).setEase(LeanTweenType.easeOutCubic);
            Invoke("MakeFalse", .4f);
        }

        val2 = !val2;
    }
}
