/*
 * One game in the More Games list: MoreGames fills in its store link and its picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamesCell : MonoBehaviour
{
	public string url;
	public RawImage image;
}
