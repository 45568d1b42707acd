// Replacement for iTween's ShakePosition: the target's local position jitters within the amount
// for the time given, then returns to where it was.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 origin;
    private Vector3 amount;
    private float remaining;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.GetComponent<iTween>();
        if (shake == null)
        {
            shake = target.AddComponent<iTween>();
            shake.origin = target.transform.localPosition;
        }
        shake.amount = amount;
        shake.remaining = time;
    }

    private void Update()
    {
        remaining -= Time.deltaTime;
        if (remaining <= 0f)
        {
            transform.localPosition = origin;
            Destroy(this);
            return;
        }
        transform.localPosition = origin + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
    }
}
