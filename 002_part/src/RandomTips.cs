/*
 * Each time the object is enabled, its Text shows one tip picked at random; the int overload of
 * Random.Range excludes the upper bound, so every index stays inside the array.
 */
using UnityEngine;
using UnityEngine.UI;
public class RandomTips : MonoBehaviour {
	
	string[] tips = {
						"Headshot makes zombies easier to kill.",
						"Don't Stick to one place try move on to safe place then shoot.",
						"Zombie Boss - tougher to kill go for headshot.",
						"Keep an eye on crawling zombies.",
						"Use bullets with care else you will be in trouble.",
						"Shot Gun is very powerful semi-automatic gun which can blow zombies in a single shot.",
						"Sniper Gun - you can zoom feature for accuracy."
					};
	void OnEnable () {
		GetComponent<Text>().text = "Tip : " + tips[UnityEngine.Random.Range(0,tips.Length)];
	}
}
