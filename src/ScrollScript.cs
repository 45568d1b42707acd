/*
 * Sets the Scrollbar on this object to size zero in every Update, undoing any size set elsewhere
 * during the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollScript : MonoBehaviour
{
    [SerializeField]
    private Scrollbar scroll;

    ScrollRect scrollRect;

    void OnEnable()
    {
    }

    void Update()
    {
        gameObject.GetComponent<Scrollbar>().size = 0.00f;
    }

    IEnumerator ChangeSize()
    {
        yield return 0.1f;
        GetComponent<Scrollbar>().size = 0f;
    }
    
}
