/*
 * Component that only holds a reference to a button Image.
 */
using UnityEngine.UI;
public class UIContents : UnityEngine.MonoBehaviour {
    public Image buttonImage;
}
