using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public float rotationSpeed;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Degrees per second times frame time keeps orbit speed frame-rate independent.
        transform.RotateAround(new Vector3(0,-4.5f,0), Vector3.up, rotationSpeed * Time.deltaTime);
    }
}
