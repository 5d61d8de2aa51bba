/*
 * Skip-button handler: destroys the object tagged hospitalEnv found at Start, then loads the scene
 * named menu.
 */
using UnityEngine;

public class activeEnv : MonoBehaviour {
    GameObject env;
    // Use this for initialization
    void Start () {
        env = GameObject.FindGameObjectWithTag("hospitalEnv");
    }
	
	public void skipDemo () {
        DestroyImmediate(env);
        Application.LoadLevel("menu");
    }
}
