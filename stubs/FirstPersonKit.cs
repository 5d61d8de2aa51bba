// Stand-in for the first-person shooter kit the game is built on: the player, its walker,
// weapons, head bobs, mouse look, camera kick and the level fade. Called members only.
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public bool zoomButton;

    /// <summary>Lowers hitPoints; at 0 the GameControls object hears PlayerIsDead.</summary>
    public void ApplyDamage(float damage)
    {
        if (hitPoints <= 0)
            return;
        hitPoints -= damage;
        if (hitPoints <= 0)
        {
            hitPoints = 0;
            GameObject.FindWithTag("GameControls").SendMessage("PlayerIsDead");
        }
    }
}

public class FPSRigidBodyWalker : MonoBehaviour
{
    public float inputX;
    public float inputY;
}

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder = new GameObject[0];
    public int childNum;
    public bool switchGun;

    /// <summary>Activates the chosen weapon, deactivates the others and records its index.</summary>
    public IEnumerator SelectWeapon(int index)
    {
        for (int i = 0; i < weaponOrder.Length; i++)
            weaponOrder[i].SetActive(i == index);
        childNum = index;
        yield break;
    }
}

public class WeaponBehavior : MonoBehaviour
{
    public bool haveWeapon;
}

public class VerticalBob : MonoBehaviour { }

public class HorizontalBob : MonoBehaviour { }

public class SmoothMouseLook : MonoBehaviour
{
    public static SmoothMouseLook instance;
    public float xRot;
    public float yRot;

    void Awake() { instance = this; }
}

public class CameraKick : MonoBehaviour { }

public class LevelLoadFade : MonoBehaviour
{
    /// <summary>The fades asked for, as colour and length; no level is loaded from here.</summary>
    public readonly System.Collections.Generic.List<(Color color, float length)> fades = new System.Collections.Generic.List<(Color, float)>();

    public void FadeAndLoadLevel(Color color, float fadeLength, bool reloadLevel, bool quit) => fades.Add((color, fadeLength));
}
