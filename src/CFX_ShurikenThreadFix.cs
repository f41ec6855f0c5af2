/*
 * Turns off emission on every child particle system in Awake, then one frame later turns emission
 * back on and restarts each system along with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour {

    private ParticleSystem[] systems;

    private void Awake() {
        systems = GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem ps in systems) {
            ps.enableEmission = false;
        }

        StartCoroutine("WaitFrame");
    }

    private IEnumerator WaitFrame() {
        yield return null;

        foreach (ParticleSystem ps in systems) {
            ps.enableEmission = true;
            ps.Play(true);
        }
    }

}
