/*
 * Start instantiates platformCount copies of oneRef as children. OnValidate gives every child the
 * same size, color and sorting order and fans them over 180°. Non-zero index platforms spin until
 * OnCollision runs, which pans the parent camera and spawns the next platform.
 */
using System;
using UnityEngine;

public class Platform : MonoBehaviour
{
	#region Variables

	public Transform horizontal;

	public GameObject oneRef;

	[Range(1, 10)]
	public float scale = 1;

	public Color color = Color.white;

	public float angularSpeed = 1;

	public int platformCount = 2;

	public int depth;

	public int index;

	Transform[] platformList;

	bool canRotate = true;

	Vector3 toPosition = Vector3.zero;
	Collision lastCollision;

	#endregion Variables

    void Start()
    {
		for(int i = 0; i < platformCount; i++) 
        {
			GameObject obj = Instantiate(oneRef, transform);
            obj.SetActive(true);
		}
		OnValidate();
    }

	void OnValidate()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localScale = new Vector3(0.7f, 3f * scale, 1);
			transform.GetChild(i).GetComponent<SpriteRenderer>().color = color;
			transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = depth;
			// 180 / childCount is integer division: 3 children sit at 0°, 60° and 120°; 7 children
			// step by 25° up to 150°.
			transform.GetChild(i).localEulerAngles = new Vector3(0, 0, i * (180 / transform.childCount));
		}
	}

	void Update()
	{
		if(canRotate && index != 0)
			transform.Rotate(new Vector3(0, 0, angularSpeed * Time.deltaTime));
	}

	void OnCollision(Collision col)
	{
		if(col == lastCollision)
			return;

		lastCollision = col;

		toPosition = PlatformsManager.Instance.parentCamera.position + new Vector3(0, -0.9f, 0.9f);
		LeanTween.move(PlatformsManager.Instance.parentCamera.gameObject, toPosition, 0.3f);
		PlatformsManager.Instance.SpawnOne();
		canRotate = false;
	}
}
