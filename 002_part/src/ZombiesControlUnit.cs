/*
 * Manages the enemies that are children of this object. It records each child's start pose,
 * recounts active and chasing enemies every 0.1 s, and in Update wakes more when too few chase and
 * respawns inactive ones when too few are active. The busy flag is set while any of these loops
 * runs. When the level is cleared or failed, the parent and all its children are destroyed
 * immediately.
 */
using UnityEngine;
public class ZombiesControlUnit : MonoBehaviour {
    //zombies needed in the scene
    //string tag name, array with needed number
    public GameObject[] zombiesModel;
    /// <summary>
    /// One entry per child slot; a slot keeps its start position and rotation even when
    /// AddNewZombies puts another object into it.
    /// </summary>
    private GameObject[] zombies;
    private Vector3[] zombiesPosition;
    private Quaternion[] zombiesRotation;


    /// <summary>
    /// Wanted number of chasing enemies, and below it the wanted number of active ones.
    /// </summary>
    public int MinZombiesActive = 3;
    public int MinZombiesCount = 8;

    private int ChasingCount;
    private int zombiesCount;
    private float startTime;
    private bool busy;
    private GameObject allZombies;
    private LevelControl levelControl;


	void Start () {
        allZombies = this.gameObject;

        zombies = new GameObject[allZombies.transform.childCount];
        // Overwrites any Inspector value with the same children in reverse order, e.g. with 4
        // children child 0 lands at index 3 and child 3 at index 0.
        zombiesModel = new GameObject[allZombies.transform.childCount];
        // get Children of AllZombies
        for (int index = 0; index < allZombies.transform.childCount; index++)
        {
            zombies[index] = allZombies.transform.GetChild(index).gameObject;
            zombiesModel[(allZombies.transform.childCount - index - 1) % allZombies.transform.childCount] = allZombies.transform.GetChild(index).gameObject;

        }

        //Keep record of their starting positions
        zombiesPosition = new Vector3[zombies.Length];
        zombiesRotation = new Quaternion[zombies.Length];
        for (int index = 0; index < zombies.Length; index++)
        {
            zombiesPosition[index] = zombies[index].transform.position;
            zombiesRotation[index] = zombies[index].transform.rotation;
        }

        //start by recording the time and by repeatedly counting number of zombies every 0.1s
        startTime = Time.time;
        // Starts counting at once and then every 0.1 s, so the counts used in Update can be up to
        // 0.1 s old.
        InvokeRepeating("RefreshCount", 0, 0.1f);

        levelControl = GameObject.FindGameObjectWithTag("GameControls").GetComponent<LevelControl>();
    }

	void Update () {
        if (!busy && Time.timeScale > 0.1f && (levelControl.gameStatus == GameStatus.Playing || levelControl.gameStatus == GameStatus.Resume ))  
        {
            //make sure we have a certain number of zombbies at at specific distance from involved
            //density
            if (ChasingCount < MinZombiesActive) //player is not chased, activate some zombies
            {
                // Three seconds after Start; ActivateSomeZombies also waits until 5 s after level
                // load.
                if (Time.time - startTime > 3) //grace time fpr deactivation all zombies
                {
                    ActivateSomeZombies();
                }
            }
            else //player is being chased
            {
                print("Player is being chased by " + ChasingCount + " zomibes");
            }

            //make sure we have enough zombies
            //quantity
            if (zombiesCount < MinZombiesCount)
            {
                AddNewZombies();
            }
        }
        else if ((levelControl.gameStatus == GameStatus.Clear) || (levelControl.gameStatus == GameStatus.Failed))
            DestroyImmediate(allZombies);

	}

    /// <summary>
    /// Already-awake active enemies also count and get activationDistance 500; the loop stops once
    /// count + ChasingCount exceeds the minimum, e.g. with 1 chasing and a minimum of 3 it touches
    /// 3.
    /// </summary>
    void ActivateSomeZombies()
    {
        if (Time.timeSinceLevelLoad < 5f)
            return;

        busy = true;
        int count = 0;
        foreach (GameObject zombie in zombies)
        {
            if(zombie.activeInHierarchy)
            {

                if (!zombie.GetComponent<ZombieAI>().amIActive)
                {
                    zombie.GetComponent<ZombieAI>().Activate();
                }
                print("Activating " + zombie.name + " zomibe");
                zombie.GetComponent<ZombieAI>().activationDistance = 500;

                count++;
                if (count + ChasingCount > MinZombiesActive)
                    break;
            }
        }
        busy = false;
    }

    /// <summary>
    /// Walks slots from last to first; each inactive slot takes the first inactive object from
    /// zombiesModel, moves it to that slot's start pose, resets and enables it, and stops when
    /// count + zombiesCount reaches the minimum, e.g. 6 active and a minimum of 8 gives two.
    /// </summary>
    void AddNewZombies()
    {
        busy = true;
        int count = 0;
        for (int i = zombies.Length-1;i>=0;i--)
        {
            
            //we need to add more, so choose from inactive list
            if (!zombies[i].activeInHierarchy)
            {
                print("adding " + zombiesModel[i].name + " zomibe");
                bool emptyZm = false;
                for(int j=0;j<zombiesModel.Length;j++)
                {
                    if(!zombiesModel[j].activeInHierarchy)
                    {
                        zombies[i] = zombiesModel[j];
                        emptyZm = true;
                        break;
                    }
                }

                if(emptyZm)
                {


                    zombies[i].transform.position = zombiesPosition[i];
                    zombies[i].transform.rotation = zombiesRotation[i];
                    //reset their data
                    zombies[i].GetComponent<ZombieAI>().Reset();
                    //activate
                    zombies[i].SetActive(true);
                    count++;
                    if (count + zombiesCount >= MinZombiesCount)
                        break;
                }
            }
            else
            {
                print("zombie is active " + zombies[i].name);
            }
        }
        busy = false;
    }

    /// <summary>
    /// Only active objects count, and ChasingCount includes attackers because isChasing reports
    /// either state.
    /// </summary>
    void RefreshCount()
    {
        busy = true;
        ChasingCount = 0;
        zombiesCount = 0;

        foreach (GameObject zombie in zombies)
        {
            if (zombie.activeInHierarchy)
            {
                zombiesCount++;
                if (zombie.GetComponent<ZombieAI>().isChasing())
                    ChasingCount++;
            }
        }
        busy = false;
    }

}
