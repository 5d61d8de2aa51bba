/*
 * Walks a legacy-Animation character to target with a NavMeshAgent, playing runAnim while path
 * remains and stopping with idleAnim once the remaining distance is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class civilianAI : MonoBehaviour {
	// Use this for initialization
	public Transform target;
	private UnityEngine.AI.NavMeshAgent navMeshAgent;
	public AnimationClip runAnim;
	public AnimationClip idleAnim;


    void Start () {
		navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
	}
	
	// Update is called once per frame
	void Update () {
		navMeshAgent.destination = target.position;
		if (navMeshAgent.remainingDistance <= 0f) {
			navMeshAgent.Stop ();
			GetComponent<Animation> ().Play (idleAnim.name, PlayMode.StopAll);
		} else 
        {
                navMeshAgent.Resume();
                GetComponent<Animation>().Play(runAnim.name, PlayMode.StopAll);
        }
     
    }
}
