using UnityEngine;

public class loadMain : MonoBehaviour {


    /// <summary>
    /// Switches to the scene named "Main" as soon as this wakes.
    /// </summary>
    void Awake() {
        Application.LoadLevel("Main");
    }

	// Update is called once per frame
	void Update () {
	
	}
}
