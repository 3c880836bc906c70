/*
 * Keeps a local copy of the more-games JSON and its PNG images under the persistent data path,
 * which MoreGames reads through the static helpers. On the first run it copies the bundled JSON
 * and images from Resources. Later runs download the JSON and, only when it differs from the
 * cached file, download every image in turn. Images and their names are collected in two parallel
 * lists and written out with the JSON. After that the flag is set and the object destroys itself.
 * Awake sets the shared static path, so the static readers need an instance to have woken first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

public class MoreGamesService : MonoBehaviour
{
	private const string IS_FIRST_TIME = "FirstTimeMoreGames";
	
	private static string path;
	private string json = string.Empty;
	private List<byte[]> imageByteList = new List<byte[]>();
	private List<string> imageNameList = new List<string>();

	void Awake() {
		InitPath();
	}
	
	void Start () {
		UpdateJSON();
	}

	/// <summary>
	/// The first-run branch saves without checking isUpdated, while the remote branch saves only
	/// when every image downloaded and destroys the object on any failure or when nothing changed.
	/// </summary>
	private void UpdateJSON() {
		if (IsFirstTimeUserOpened()) {
			GetJSONFromResources((isDone) => {
				if (isDone) {
					GetImagesFromResources((isUpdated) => {
						Save();
					});
				} else {
					Destroy(gameObject);
				}
			});
		} else {
			GetJSONFromRemote((isDone) => {
				if (isDone) { 
					GetImagesFromRemote((isUpdated) => {
						if (isUpdated) {
							Save();
						} else {
							Destroy(gameObject);
						}
					});
				} else {
					Destroy(gameObject);
				}
			});
		}
	}

	public static string GetJSON() {
		return File.ReadAllText(path + "_MoreGames/games.json");
	}

	#region MoreGames from Resources
	
	private void GetJSONFromResources(Action<bool> isDone) {
		try {
			json = Resources.Load("_MoreGames/games").ToString();
			isDone(true);
		} catch (Exception e) {
		}
	}

	/// <summary>
	/// Textures load synchronously, so the counter reaches Count within the loop and isUpdated
	/// fires once, on the last entry; with zero entries it never fires.
	/// </summary>
	private void GetImagesFromResources(Action<bool> isUpdated) {
		JSONNode jsonNode = JSON.Parse(json)["moreGames"];
		int imageProgress = 0;
	
		for (int i = 0; i < jsonNode.Count; i++) {
			GetTextureFromResources(jsonNode[i][2], (done) => {
				imageProgress++;
				if (imageProgress == jsonNode.Count) {
					isUpdated(true);
				}
			});
		}
	}

	private void GetTextureFromResources(string imageName, Action<bool> done) {
		// Re-encodes the bundled texture as PNG so it is written to disk the same way as a
		// downloaded image.
		Texture2D texture2D = (Texture2D) Resources.Load("_MoreGames/_ActiveDir/" + imageName);
		byte[] bytes = texture2D.EncodeToPNG();
		imageByteList.Add(bytes);
		imageNameList.Add(imageName);
		done(true);
	}
	
	#endregion
	
	#region MoreGames from Remote
	
	private void GetJSONFromRemote(Action<bool> isDone) {
		StartCoroutine(GettingJSONFromRemote((jsonData) => {
			if (jsonData != string.Empty) {
				json = jsonData;
				// Passes true only when the downloaded JSON differs from the cached file, so
				// unchanged data skips the image downloads.
				isDone(!IsAlreadyUpdated());
			} else {
				isDone(false);
			}
		}));
	}

	private IEnumerator GettingJSONFromRemote(Action<string> jsonData) {
		WWW www = new WWW("https://www.gamestudio.example/common/more.php");
		www.threadPriority = ThreadPriority.Low;
		yield return www;
		
		if (www.error == null) {
			jsonData(www.text);
		} else {
			jsonData(string.Empty);
		}
	}

	private bool IsAlreadyUpdated() {
		string contents = string.Empty;

		// Without a cache directory, contents stays empty and is compared against the new JSON; a
		// read failure counts as not yet updated.
		if (Directory.Exists(path + "_MoreGames/")) {
			try {
				contents = File.ReadAllText(path + "_MoreGames/games.json");
			} catch (Exception e) {
				return false;
			}
		}
		
		return contents.Equals(json);
	}

	private void GetImagesFromRemote(Action<bool> isUpdated) {
		StartCoroutine(DownloadImage(JSON.Parse(json)["moreGames"], (isDone) => {
			isUpdated(isDone);
		}));
	}

	/// <summary>
	/// Fetches one image at a time into the parallel lists; the first error stops the loop and
	/// reports false, and images already fetched stay in the lists.
	/// </summary>
	private IEnumerator DownloadImage(JSONNode jsonNode, Action<bool> isDone) {
		int i = 0;
		bool isCompleted = true;
		
		while (i < jsonNode.Count) {
			string imageName = jsonNode[i][2];
			WWW www = new WWW("https://www.gamestudio.example/common/images/" + imageName + ".png");
			www.threadPriority = ThreadPriority.Low;
			yield return www;
			
			if (www.error == null) {
				imageByteList.Add(www.bytes);
				imageNameList.Add(imageName);
			} else {
				isCompleted = false;
				break;
			}
			
			i++;
			yield return null;
		}

		if (isCompleted) {
			isDone(true);
		} else {
			isDone(false);
		}
	}
	
	#endregion

	private void Save() {
		for (int i = 0; i < imageByteList.Count; i++) {
			Save(imageByteList[i], imageNameList[i]);
		}

		Save("games.json", json);
		
		// The flag is set only after writing, so a run interrupted before this point repeats the
		// Resources copy next time.
		SetFlagToFirstTimeUserOpened();
		
		Destroy(gameObject);
	}
	
	private void Save(byte[] bytes, string fileName) {
		if (!Directory.Exists(path + "_MoreGames/")) {
			Directory.CreateDirectory(path + "_MoreGames");
			Directory.CreateDirectory(path + "_MoreGames/_ActiveDir");
		} else if (!Directory.Exists(path + "_MoreGames/_ActiveDir/")) {
			Directory.CreateDirectory(path + "_MoreGames/_ActiveDir");
		}
		File.WriteAllBytes(path + "_MoreGames/_ActiveDir/" + fileName+ ".png", bytes);
	}
	
	private void Save(string fileName, string contents) {
		if (!Directory.Exists(path + "_MoreGames")) {
			Directory.CreateDirectory(path + "_MoreGames");
		}
		File.WriteAllText(path + "_MoreGames/" + fileName, contents);
	}
	
	private bool IsFirstTimeUserOpened() {
		// GetInt yields 0 for an unset key, so this holds until SetFlagToFirstTimeUserOpened
		// stores 1.
		return PlayerPrefs.GetInt(IS_FIRST_TIME) == 0;
	}

	private void SetFlagToFirstTimeUserOpened() {
		PlayerPrefs.SetInt(IS_FIRST_TIME, 1);
	}
	
	public static string GetURL(JSONNode jsonNode) {
		return jsonNode[3];
	}

	public static Texture2D GetTexture(string imageName) {
		byte[] bytes = File.ReadAllBytes(path + "_MoreGames/_ActiveDir/" + imageName);
		// LoadImage resizes the texture to the decoded PNG's dimensions.
		Texture2D texture = new Texture2D(1, 1);
		texture.LoadImage(bytes);
		return texture;
	}

	public void InitPath() {
		path = Application.persistentDataPath + "/";
	}

}
