using UnityEngine;

public class hideDeadBody : MonoBehaviour {

    public GameObject deadbody;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
        // The dead body hides as soon as hit points reach zero or below.
        if(GetComponent<CharacterDamage>().hitPoints <= 0f)
        {
            if (deadbody.activeInHierarchy)
                deadbody.SetActive(false);
        }

	
	}
}
