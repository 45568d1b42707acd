/*
 * Scrolls a material's texture by adding uvAnimationRate times frame time to its UV offset every
 * late update.
 */
using UnityEngine;

public class ScrollBehaviour : MonoBehaviour
{
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";
    public int materialIndex = 0;

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        // The offset keeps growing while the renderer is disabled, so scrolling resumes further
        // along.
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
