/*
 * Turns this object to face Target each frame, doing nothing while Target is unassigned.
 */
using UnityEngine;

public class LookAtBehaviour : MonoBehaviour
{
    public Transform Target;

    void Start()
    {

    }

    void Update()
    {
        if (Target != null)
        {
            this.transform.LookAt(Target);
        }
    }
}
