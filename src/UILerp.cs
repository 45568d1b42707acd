using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lerps a UI image for a set duration.
/// </summary>
public class UILerp : MonoBehaviour {

    public Transform startPosition;
    public Transform endPosition;
    public float speed;
    public float delay;

    private float elapsedTime;
    private float startTime;
    private float journeyLength;

    /// <summary>
    /// Makes sure the timer is reset whenever the gameobject turns back on.
    /// </summary>
    private void OnEnable()
    {
        // The lerp time counts from the end of the delay (see WaitForDelay).
        startTime = Time.time;
        journeyLength = Vector3.Distance(startPosition.position, endPosition.position);
        hasDelayEnded = false;
        hasLerpEnded = false;

        // The object snaps to the start so a re-enable replays the move from the beginning.
        gameObject.transform.position = startPosition.position;

        StartCoroutine(WaitForDelay());
    }

    private bool hasDelayEnded;
    private bool hasLerpEnded;

    /// <summary>
    /// Moves the object toward the end position once the delay has ended.
    /// </summary>
    private void Update()
    {
        if (hasDelayEnded && !hasLerpEnded)
        {
            float distCovered = (Time.time - startTime) * speed;
            // If the start and end coincide, journeyLength is 0 and the fraction is not a finite
            // number.
            float fractionOfJourney = distCovered / journeyLength;
            gameObject.transform.position = Vector3.Lerp(startPosition.position, endPosition.position, fractionOfJourney);

            // The move ends once the object has reached the end position.
            if (Vector3.Distance(gameObject.transform.position, endPosition.position) <= 0.01)
            {
                hasLerpEnded = true;
            }
        }
    }

    private IEnumerator WaitForDelay()
    {
        yield return new WaitForSeconds(delay);
        startTime = Time.time;
        hasDelayEnded = true;
    }
}
