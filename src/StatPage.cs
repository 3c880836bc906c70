/*
 * Fills five labels once at Start from the Stat text helpers, so the values don't refresh while
 * the page stays open.
 */
using UnityEngine.UI;
using UnityEngine;

public class StatPage : MonoBehaviour
{
    public Text UIBestScore;
    public Text UIGamePlayed;
    public Text UITotalScore;
    public Text UIAvg;
    public Text UITimeSpent;

	// Use this for initialization
	void Start ()
    {
        UIBestScore.text = Stat.GetBestScore();
        UIGamePlayed.text = Stat.GetTotalGamePlayed();
        UITotalScore.text = Stat.GetTotalScore();
        UIAvg.text = Stat.GetAVG();
        UITimeSpent.text = Stat.GetTimeSpent();
    }
}
