using CnControls;
using UnityEngine;

/// <summary>
/// On the player's camera. Each frame hunger falls, a ray ahead fills hit, and the touch buttons
/// act on what it hits. The key and crowbar buttons are read by EndGameManager.
/// </summary>
public class PlayerRaycast : MonoBehaviour
{
    const float fullHunger = 100;

    public float hunger = fullHunger;
    public float hungerPerSecond = 1;
    public float reach = 3;
    public RaycastHit hit;

    public string moveObjName = string.Empty;
    // Where a carried object is held, in the player's view: right, low and ahead, like a hand.
    public Vector3 holdOffset = new Vector3(0.3f, -0.4f, 0.6f);
    public bool hide;
    public bool gunBool;

    public GameObject bullet;
    public float bulletSpeed = 20;

    Obj moveObj;

    // Update is called once per frame
    void Update()
    {
        hunger = Mathf.Max(hunger - hungerPerSecond * Time.deltaTime, 0);
        Physics.Raycast(transform.position, transform.forward, out hit, reach);

        if (moveObj != null)
        {
            moveObj.transform.position = transform.position + transform.rotation * holdOffset;
        }

        if (CnInputManager.GetButtonDown("fire") && gunBool)
        {
            // Fired from the gun in hand.
            GameObject shot = Instantiate(bullet, moveObj.transform.position, transform.rotation);
            shot.GetComponent<Rigidbody>().velocity = transform.forward * bulletSpeed;
        }
        if (CnInputManager.GetButtonDown("hand") && hit.transform != null)
        {
            Hand();
        }
        if (CnInputManager.GetButtonDown("drop"))
        {
            Drop();
        }
        if (CnInputManager.GetButtonDown("hide") && hit.transform != null &&
            (hit.transform.CompareTag("WardrobeDoor") || hit.transform.CompareTag("barrel")))
        {
            hide = true;
        }
        if (CnInputManager.GetButtonDown("noHide"))
        {
            hide = false;
        }
        if (CnInputManager.GetButtonDown("axe") && moveObjName == "axe" && hit.transform != null && hit.transform.CompareTag("box"))
        {
            hit.transform.gameObject.SetActive(false);
            AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.woodBreak, 1f));
        }
        gunBool = moveObjName == "gun";
    }

    void Hand()
    {
        if (hit.transform.GetComponent<Obj>() != null)
        {
            // Taking another object lets the first one go. A carried object doesn't block the ray.
            Drop();
            moveObj = hit.transform.GetComponent<Obj>();
            moveObj.GetComponent<Collider>().enabled = false;
            moveObjName = moveObj.name;
        }
        else if (hit.transform.CompareTag("Door"))
        {
            hit.transform.GetComponent<Door>().InteractDoor();
        }
        else if (hit.transform.CompareTag("cabinet"))
        {
            hit.transform.GetComponent<Cabinet>().Interact();
        }
        else if (hit.transform.CompareTag("detonator"))
        {
            BoomScript boom = hit.transform.GetComponent<BoomScript>();
            boom.StartCoroutine(boom.DestroyAll());
        }
        else if (hit.transform.CompareTag("food"))
        {
            hunger = fullHunger;
            Destroy(hit.transform.gameObject);
        }
    }

    void Drop()
    {
        if (moveObj != null)
        {
            moveObj.GetComponent<Collider>().enabled = true;
        }
        moveObj = null;
        moveObjName = string.Empty;
    }
}
