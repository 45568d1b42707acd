using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        //Do nothing if there is no camera
        if (Camera.current == null)
            return;

        // The camera's position is taken at this object's own height, so the object only turns
        // around the y axis.
        this.transform.LookAt(new Vector3(Camera.current.transform.position.x,this.transform.position.y, Camera.current.transform.position.z));
    }
}
