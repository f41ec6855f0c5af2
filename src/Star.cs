/*
 * Spawns a star particle effect as a child of this object and plays it half a second after
 * StarParticle is called.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    protected ParticleSystem starParticleSystem;

    void Awake()
    {
        GameObject particleGO = (GameObject)Instantiate(Resources.Load("starsParticle"), transform.localPosition, Quaternion.identity);
        
        starParticleSystem = particleGO.GetComponent<ParticleSystem>();
        starParticleSystem.gameObject.transform.parent = this.transform;
        starParticleSystem.gameObject.transform.localPosition = Vector3.zero;
    }

    public void StarParticle()
    {
        // Invoke finds the method by name, so renaming PlayStarParticle would silently stop the
        // effect.
        Invoke("PlayStarParticle", 0.5f);
    }

    private void PlayStarParticle()
    {
        starParticleSystem.Play();
    }
}
