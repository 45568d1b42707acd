using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        //Do nothing if there is no camera
        if (Camera.main == null)
            return;

        // The camera's position is taken at this object's own height, so the object only turns
        // around the y axis.
        this.transform.LookAt(new Vector3(Camera.main.transform.position.x,this.transform.position.y, Camera.main.transform.position.z));
    }
}
