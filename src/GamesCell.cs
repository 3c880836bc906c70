/*
 * One game in the More Games list: MoreGames fills in its store link and its picture; pressing
 * the cell opens the link.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamesCell : MonoBehaviour
{
	public string url;
	public RawImage image;

	public void Open()
	{
		Application.OpenURL(url);
	}
}
