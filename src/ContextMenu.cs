/*
 * Slides the shared menu panel off to PV.VECTOR_M1000 and the score to PV.VECTOR_0 with
 * Action2.Move over 1.5 s. Only the first instance to wake is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextMenu : MonoBehaviour {

    public static ContextMenu Instance;
    public GameObject commonParent;
    public GameObject mainButtonsParent;
    public GameObject score;
    public Image UISound;

    private void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public void HideCommonMenu() {
        StartCoroutine(Action2.Move(commonParent, PV.VECTOR_M1000, 1.5f));
        // During the tutorial the menu hides but the score stays where it is.
        if (!GlobalData.isInTutorial) {
            ShowGamePlayUI();
        }
    }

    public void ShowGamePlayUI() {
        StartCoroutine(Action2.Move(score, PV.VECTOR_0, 1.5f));
    }


    public void ShowReviveOption() {
        BonusCurrency.Instance.ShowIncentiveIcons();
    }
}
