/*
 * Animates a four-part tree and a pair of side pieces with LeanTween. Start sets each part
 * swaying, EnableTree shows the sides and slides and straightens them in, and MoveTree slides them
 * out to ±800.
 */
using UnityEngine;

public class TreeAnime : MonoBehaviour
{

    public GameObject LD;
    public GameObject LU;
    public GameObject RD;
    public GameObject RU;
    public GameObject left;
    public GameObject right;
    void Start()
    {
        SetRandDir(LD);
        SetRandDir(LU);
        SetRandDir(RD);
        SetRandDir(RU);
    }

    void SetRandDir(GameObject go)
    {
        // Range(0, 10) yields 0 to 9, so each sign has even odds. The int angle range gives 8 to
        // 11 degrees, swung back and forth over 2 to 3 seconds.
        int direction = UnityEngine.Random.Range(0, 10) >= 5 ? -1 : 1;
        LeanTween.rotateAroundLocal(go, Vector3.forward,
         UnityEngine.Random.Range(8, 12) * direction, UnityEngine.Random.Range(2f, 3f)).setLoopPingPong().setEaseInOutSine(); ;
    }

    public void EnableTree()
    {
        left.gameObject.SetActive(true);
        right.gameObject.SetActive(true);
        LeanTween.moveLocalX(left, -450f, 0.5f).setDelay(0.5f).setEaseOutBack();
        LeanTween.moveLocalX(right, 370f, 0.5f).setDelay(0.5f).setEaseOutBack();

        LeanTween.rotateZ(left, 0f, 0.4f).setDelay(0.5f);
        LeanTween.rotateZ(right, 0f, 0.4f).setDelay(0.5f);
    }

    public void MoveTree()
    {
        LeanTween.moveLocalX(left, -800f, 0.4f).setDelay(0.5f);
        LeanTween.moveLocalX(right, 800f, 0.4f).setDelay(0.5f);
    }
}
