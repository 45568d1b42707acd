using UnityEngine;

/// <summary>
/// Holds the particles spawned on the title screen as its children.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    /// <summary>
    /// Clears the particles left on the title screen.
    /// </summary>
    public void ResetParticleManager()
    {
        foreach (Transform particle in transform)
        {
            Destroy(particle.gameObject);
        }
    }
}
