using UnityEngine;

public class ZRotation : MonoBehaviour
{
    public float rotationSpeed = 20;
	
	// Update is called once per frame
	void Update ()
    {
        transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }
}
