/*
 * Opens and closes a two-way door through the animator bools "open" and "open1", choosing the
 * swing direction by which handle is nearer to whoever interacts. Update records each handle's
 * distance to the player and to the Father found at Start. InteractDoor uses the player distances
 * and InteractDoor_AI uses the Father distances; otherwise the two follow the same steps. A locked
 * door only plays the locked sound.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public GameObject player;
    public GameObject handle1;
    public GameObject handle2;

    public bool locked;

    public Animator anim;

    Father father;

    /// <summary>
    /// Refreshed in every Update; InteractDoor reads these values, so they reflect the positions
    /// from the last frame.
    /// </summary>
    public float handle1Dist; 
    public float handle2Dist;

    /// <summary>
    /// The same measurement taken to the Father object, for InteractDoor_AI.
    /// </summary>
    public float handle1Dist_AI; 
    public float handle2Dist_AI;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        father = FindObjectOfType<Father>();
    }

    // Update is called once per frame
    void Update()
    {
        handle1Dist = Vector3.Distance(handle1.transform.position, player.transform.position);
        handle2Dist = Vector3.Distance(handle2.transform.position, player.transform.position);


        handle1Dist_AI = Vector3.Distance(handle1.transform.position, father.transform.position);
        handle2Dist_AI = Vector3.Distance(handle2.transform.position, father.transform.position);

    }

    public void InteractDoor()
    {
        if (!locked)
        {
            // Being nearer handle1 toggles "open"; otherwise "open1" toggles. Example: handle1 at
            // 1.0 and handle2 at 2.5 flips "open". Equal distances take the "open1" path, and
            // neither cleanup check below fires.
            if(handle1Dist < handle2Dist)
            {
                if (anim.GetBool("open"))
                {
                    anim.SetBool("open", false);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f, 0.1f));

                }
                else
                {
                    anim.SetBool("open", true);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorOpen, 1f));

                }
            }//open = true  when handle 1
            else if (anim.GetBool("open1"))
            {
                anim.SetBool("open1", false);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f,0.1f));

            }
            else
            {
                anim.SetBool("open1", true);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorOpen, 1f));

            }

            // If the door is open toward handle1's side while the interactor is nearer handle2,
            // both bools are cleared. The else branch above has just set "open1", so both the open
            // and the close sounds play in this same call and the door ends up shut.
            if(anim.GetBool("open")&& handle1Dist> handle2Dist)
            {
                anim.SetBool("open1", false);
                anim.SetBool("open", false);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f, 0.1f));

            }
            // The mirror case: "open1" set while nearer handle1. The first branch has just set
            // "open", and this clears both bools.
            if(anim.GetBool("open1") && handle1Dist < handle2Dist)
            {
                anim.SetBool("open", false);
                anim.SetBool("open1", false);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f, 0.1f));
            }
        }
        else
        {
            AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorLocked, 1f));

        }
    }

    /// <summary>
    /// Follows the same steps as InteractDoor, driven by the distances to Father, so the AI can
    /// work the door from either side.
    /// </summary>
    public void InteractDoor_AI()
    {
        if (!locked)
        {
            if (handle1Dist_AI < handle2Dist_AI)
            {
                if (anim.GetBool("open"))
                {
                    anim.SetBool("open", false);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f,0.1f));

                }
                else
                {
                    anim.SetBool("open", true);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorOpen, 1f));

                }
            }//open = true  when handle 1
            else if (anim.GetBool("open1"))
            {
                anim.SetBool("open1", false);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f,0.1f));

            }
            else
            {
                anim.SetBool("open1", true);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorOpen, 1f));

            }

            if (anim.GetBool("open") && handle1Dist_AI > handle2Dist_AI)
            {
                anim.SetBool("open1", false);
                anim.SetBool("open", false);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f, 0.1f));

            }
            if (anim.GetBool("open1") && handle1Dist_AI < handle2Dist_AI)
            {
                anim.SetBool("open", false);
                anim.SetBool("open1", false);
                AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorClose, 1f, 0.1f));
            }
        }
        else
        {
            AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.doorLocked, 1f));

        }
    }


}
