/*
 * Serializable groups of sprites for a character's clothing and body parts, so each set can be
 * filled in through the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Jersey {
	public Sprite Tshirt;
	public Sprite shirtArm;
	public Sprite pant;
	public Sprite sock;
	public Sprite shoe;
}

[System.Serializable]
public class CharacterSprites {
	public Sprite face;
	public Sprite neck;
	public Sprite upperArm;
	public Sprite lowerArm;
	public Sprite thigh;
	public Sprite eyeBrow;
}
