/*
 * Tracks the conditions for leaving the level: the purple key's lock opened and three wood boards
 * pried off with the crowbar. Each frame it reads the player's ray hit and held object from
 * PlayerRaycast and handles the "key" and "crowbar" button presses. Once all four flags are set
 * and the player is within 5 units, it loads "EndScene" if the daddy transform is also within 5
 * units. Otherwise it shows a message for 4 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGameManager : MonoBehaviour
{
    /// <summary>
    /// Compared with the name of the held object; holding that object is what lets the "key" button
    /// open the lock.
    /// </summary>
    public string openName;
    public GameObject purpleKey;

    public GameObject wood1;
    public GameObject wood2;
    public GameObject wood3;

    public bool bWood1;
    public bool bWood2;
    public bool bWood3;

    public Transform daddy;
    public GameObject dadyText;
    PlayerRaycast player;
    bool keylock;
    float playerDist;
    float DaddyDist;
    // Start is called before the first frame update
    void Start()
    {
        bWood1 = bWood2 = bWood3 = false;
        player = FindObjectOfType<PlayerRaycast>();

        dadyText.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        playerDist = Vector3.Distance(transform.position, player.transform.position);
        DaddyDist = Vector3.Distance(transform.position, daddy.position);
       
        
        // Button presses count only while the ray hits something, since each action also checks
        // what is hit.
        if(player.hit.transform != null && player.moveObjName!=null)
        {
            //BUTTON
            if (player.moveObjName ==openName && CnControls.CnInputManager.GetButtonDown("key"))
            {
                // The hit object's name must equal purpleKey's name, and keylock makes this run
                // once.
                if(player.hit.transform.name == purpleKey.name && !keylock)
                {
                    keylock = true;
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.openLock, 1f));
                    // The added Rigidbody lets the lock fall under physics; continuous collision
                    // detection reduces the chance of it tunnelling through colliders while
                    // falling.
                    Rigidbody rgp = purpleKey.AddComponent<Rigidbody>();

                    rgp.collisionDetectionMode = CollisionDetectionMode.Continuous;

                }
            }

            if(player.moveObjName=="crowbar")
            {
                //WOOD1 BREAK
                if (CnControls.CnInputManager.GetButtonDown("crowbar") && player.hit.transform.name.Equals("wood1") &&!bWood1)
                {
                    bWood1 = true;
                    Rigidbody rgw1 = wood1.AddComponent<Rigidbody>();
                    rgw1.collisionDetectionMode = CollisionDetectionMode.Continuous;

                    // The impulses are scaled by Time.deltaTime, so their strength depends on
                    // frame time: at 60 fps the upward one is about 1.67 and the forward one about
                    // 0.83, both along this object's axes.
                    rgw1.AddForce(transform.up * Time.deltaTime * 100, ForceMode.Impulse);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.woodBreak, 1f));

                    rgw1.AddForce(transform.forward * Time.deltaTime * 50, ForceMode.Impulse);
                }
                //WOOD2 BREAK
                if (CnControls.CnInputManager.GetButtonDown("crowbar") && player.hit.transform.name.Equals("wood2") && !bWood2)
                {
                    bWood2 = true;
                    Rigidbody rgw2 = wood2.AddComponent<Rigidbody>();
                    rgw2.collisionDetectionMode = CollisionDetectionMode.Continuous;

                    rgw2.AddForce(transform.up * Time.deltaTime * 100, ForceMode.Impulse);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.woodBreak, 1f));

                    rgw2.AddForce(transform.forward * Time.deltaTime * 50, ForceMode.Impulse);

                }
                //WOOD3 BREAK
                if (CnControls.CnInputManager.GetButtonDown("crowbar") && player.hit.transform.name.Equals("wood3") && !bWood3)
                {
                    bWood3 = true;
                    Rigidbody rgw3 = wood3.AddComponent<Rigidbody>();
                    rgw3.collisionDetectionMode = CollisionDetectionMode.Continuous;

                    rgw3.AddForce(transform.up * Time.deltaTime * 100, ForceMode.Impulse);
                    AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.woodBreak, 1f));

                    rgw3.AddForce(transform.forward * Time.deltaTime * 50, ForceMode.Impulse);

                }
            }
        }
      
        if (bWood1 && bWood2 && bWood3 && keylock && playerDist < 5)
        {
            //SCENE CHANGE
            if (DaddyDist < 5)
            {
                SceneManager.LoadScene("EndScene");
            }
            else if(playerDist < 5 && !dadyText.activeInHierarchy)
            {
                dadyText.SetActive(true);
                Invoke("DaddyTextCloser", 4f);
            }
        }
        
    }
    void DaddyTextCloser()
    {
        dadyText.SetActive(false);
    }
}
