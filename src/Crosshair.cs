/*
 * Each frame, reads the raycast hit and held-object state from PlayerRaycast and updates the
 * crosshair sprite, an info label and the on-screen action buttons. The sprite becomes
 * bigCrosshair when the hit carries an Obj component or one of the listed interactable tags. The
 * label is then chosen from the hit, and it is cleared whenever the normal sprite shows. Button
 * visibility is set only while something is hit, so with no hit the buttons keep their last state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair : MonoBehaviour
{
    public Image crosshair;

    public Sprite normalCrosshair;
    public Sprite bigCrosshair;

    PlayerRaycast playerRay;

    public Text infoTxt;

    ///////////////////////////
    /// BUTTONS
    /// ///////////////////////
    public GameObject handButton;
    public GameObject dropButton;
    public GameObject keyButton;
    public GameObject crowbarButton;
    public GameObject hideButton;
    public GameObject noHideButton;
    public GameObject fireButton;
    public GameObject axeButton;
    // Start is called before the first frame update
    void Start()
    {
        playerRay = FindObjectOfType<PlayerRaycast>();
        crosshair.sprite = normalCrosshair;
    }

    // Update is called once per frame
    void Update()
    {
        //who to hit crosshair pic and other things
        if(playerRay.hit.transform!=null)
        {
            //crosshair animation
            if (playerRay.hit.transform.GetComponent<Obj>() != null || playerRay.hit.transform.CompareTag("Door") ||
                playerRay.hit.transform.CompareTag("WardrobeDoor")
                || playerRay.hit.transform.CompareTag("food") || playerRay.hit.transform.CompareTag("box") || playerRay.hit.transform.CompareTag("detonator")
                || playerRay.hit.transform.CompareTag("keylock") || playerRay.hit.transform.CompareTag("barrel") || playerRay.hit.transform.CompareTag("cabinet")
                || playerRay.hit.transform.CompareTag("wood"))
            {
                // The sprite chosen here decides everything below it: the label block tests which
                // sprite is assigned, not the hit again.
                crosshair.sprite = bigCrosshair;

            }
            else
            {
                crosshair.sprite = normalCrosshair;
            }
        }
        else
        {
            crosshair.sprite = normalCrosshair;
        }

        // The label checks run in order and a later match overwrites an earlier one, so a hit that
        // has both an Obj component and a listed tag shows the tag's text. The Cabinet check comes
        // last and picks "Close" or "Open" from the cabinet's open flag.
        if (crosshair.sprite == bigCrosshair)
        {
            if (playerRay.hit.transform.GetComponent<Obj>()!=null)
            {
                infoTxt.text = playerRay.hit.transform.GetComponent<Obj>().infoObjName;
            }
            if (playerRay.hit.transform.CompareTag("Door"))
            {
                infoTxt.text = "Door";
            }
            if (playerRay.hit.transform.CompareTag("WardrobeDoor")|| playerRay.hit.transform.CompareTag("barrel"))
            {
                infoTxt.text = "Hide";
            }
            if (playerRay.hit.transform.CompareTag("food"))
            {
                infoTxt.text = "Food";
            }
            if (playerRay.hit.transform.CompareTag("box"))
            {
                infoTxt.text = "You can break with axe";
            }
            if (playerRay.hit.transform.CompareTag("detonator"))
            {
                infoTxt.text = "Detonator";
            }
            if (playerRay.hit.transform.CompareTag("keylock"))
            {
                infoTxt.text = "Keylock";
            }
            if (playerRay.hit.transform.CompareTag("wood"))
            {
                infoTxt.text = "Wood";
            }
            if (playerRay.hit.transform.GetComponent<Cabinet>()!=null)
            {
                if( playerRay.hit.transform.GetComponent<Cabinet>().open)
                {
                    infoTxt.text = "Close";
                }
                else
                {
                    infoTxt.text = "Open";
                }
            }
        }
        // Compares sprite references; when there is no hit, or the hit is not interactable, the
        // label is emptied.
        if (crosshair.sprite==normalCrosshair)
        {
            infoTxt.text = string.Empty;
        }


        //BUTTON CONTROL

        if (playerRay.hit.transform != null)
        {
            //Grab
            if (playerRay.hit.transform.GetComponent<Obj>() != null || playerRay.hit.transform.CompareTag("detonator") || playerRay.hit.transform.CompareTag("food") || playerRay.hit.transform.CompareTag("Door") ||
                playerRay.hit.transform.CompareTag("cabinet"))
            {
                // The hand button covers grab-style actions: Obj components and the detonator,
                // food, Door and cabinet tags.
                handButton.SetActive(true);
            }
            else
            {
                handButton.SetActive(false);
            }
            //Drop
            if (playerRay.moveObjName != string.Empty)
            {
                dropButton.SetActive(true);
            }
            else
            {
                dropButton.SetActive(false);
            }
            //Key
            if (playerRay.hit.transform.CompareTag("keylock"))
            {
                keyButton.SetActive(true);
            }
            else
            {
                keyButton.SetActive(false);
            }

            //Crowbar
            if (playerRay.hit.transform.CompareTag("wood"))
            {
                crowbarButton.SetActive(true);
            }
            else
            {
                crowbarButton.SetActive(false);
            }

            // While not hidden, looking at a wardrobe door or barrel shows the hide button. The
            // block below runs after it and, while hidden, forces the no-hide button on whatever
            // is hit.
            if (playerRay.hit.transform.CompareTag("WardrobeDoor") ||  playerRay.hit.transform.CompareTag("barrel"))
            {
                if(!playerRay.hide)
                {
                    hideButton.SetActive(true);
                    noHideButton.SetActive(false);
                }
                
            }
            if (playerRay.hide)
            {
                hideButton.SetActive(false);
                noHideButton.SetActive(true);
            }

            // The axe button appears only for "box" hits, which the label describes as breakable
            // with the axe.
            if (playerRay.hit.transform.CompareTag("box"))
            {
                axeButton.SetActive(true);
            }
            else
            {
                axeButton.SetActive(false);
            }
            // The fire button follows gunBool alone, whatever the hit target is, but it is still
            // updated only while something is hit.
            if (playerRay.gunBool)
            {
                fireButton.SetActive(true);
            }
            else
            {
                fireButton.SetActive(false);

            }
        }
    }

    /// <summary>
    /// Hides the hide, axe, crowbar and hand buttons; the drop, key, fire and no-hide buttons keep
    /// their state.
    /// </summary>
    public void CLOSE_BUTTONS()
    {
        hideButton.SetActive(false);
        axeButton.SetActive(false);
        crowbarButton.SetActive(false);
        handButton.SetActive(false);

    }

}
