/*
 * Builds a list of game cells from the games JSON that MoreGamesService cached on disk, skipping
 * the entry whose second field equals BUILD_ID. Each remaining entry clones the cell template
 * under parent and takes its link from the fourth field and its texture from the third field plus
 * .png.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class MoreGames : MonoBehaviour
{
	public const string BUILD_ID = "com.ralvetro.swing";
	public GameObject parent;
	public GameObject cell;

	private List<GameObject> gamesList = new List<GameObject>();

	void Start() {
		ParseJSON(MoreGamesService.GetJSON(), (success) => {
			// Do Nothing
		});
	}
	
	void ParseJSON(string jsonString, Action<bool> success) {
		JSONNode jsonNode = JSON.Parse(jsonString)["moreGames"];

		for (int i = 0; i < jsonNode.Count; i++) {
			string bundleId = jsonNode[i][1];
			if (bundleId != BUILD_ID) {
				CreateItem(MoreGamesService.GetURL(jsonNode[i]) , jsonNode[i][2]);
			}
			// The callback fires only on the last entry, so an empty list never reports success.
			if (i == jsonNode.Count - 1) {
				success(true);
			}
		}
	}

	void CreateItem(string url, string imageName) {
		GameObject childItem = Instantiate(cell);
		childItem.transform.SetParent(parent.transform);
		childItem.transform.localPosition = Vector3.zero;
		childItem.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
		childItem.GetComponent<GamesCell>().url = url;
		childItem.GetComponent<GamesCell>().image.texture = MoreGamesService.GetTexture(imageName + ".png");
		childItem.gameObject.SetActive(true);
		gamesList.Add(childItem);
	}
}
