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
        // The lerp time counts from enable, so the delay also counts toward the distance covered.
        // With speed 2 and delay 1, the object is already 2 units along when it starts moving.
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
            // Vector2.Lerp drops z, so the object's z becomes 0 while it moves.
            gameObject.transform.position = Vector2.Lerp(startPosition.position, endPosition.position, fractionOfJourney);

            // Only x is checked to end the move. A path that changes only in y never ends and
            // keeps recomputing its position.
            if (Mathf.Abs(gameObject.transform.position.x - endPosition.position.x) <= 0.01)
            {
                hasLerpEnded = true;
            }
        }
    }

    private IEnumerator WaitForDelay()
    {
        yield return new WaitForSeconds(delay);
        hasDelayEnded = true;
    }
}
