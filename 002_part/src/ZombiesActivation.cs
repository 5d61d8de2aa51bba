/*
 * Each frame, once CharacterDamage's static death counter is zero or more, re-enables the inactive
 * entry of zombiesToBeActivated at that counter's index.
 */
using UnityEngine;

public class ZombiesActivation : MonoBehaviour {


    public GameObject[] zombiesToBeActivated;
    public GameObject[] zombiesActivationPoint;
	private int rand;

	void Start () {
		
	}
	

	void Update () {
        if (CharacterDamage.counterzombieDeath >= 0)
        {
			for (int i = 0; i < zombiesToBeActivated.Length; i++) {
				if (!zombiesToBeActivated[CharacterDamage.counterzombieDeath].activeInHierarchy)
					zombiesToBeActivated[CharacterDamage.counterzombieDeath].SetActive(true);
			}
        }
	}
}
