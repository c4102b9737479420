/*
 * The first time a "Player"-tagged collider enters this trigger, plays a 4.5-second cut-scene. It
 * sets the animator's "open" bool, disables the first-person controller and the main camera, and
 * shows the animation camera, then restores all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DadySeeCinematic : MonoBehaviour
{
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController playerController;
    public Animator cinematicAnim;
    public GameObject normalCam;
    public GameObject animCam;

    /// <summary>
    /// Set on the first entry and never cleared here, so the cut-scene plays once per instance.
    /// </summary>
    bool animisPlay;
    // Start is called before the first frame update
    void Start()
    {
        animCam.SetActive(false);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && !animisPlay)
        {
            animisPlay = true;
            StartCoroutine(Animation());

        }
    }

    IEnumerator Animation()
    {
        cinematicAnim.SetBool("open", true);
        playerController.enabled = false;
        normalCam.GetComponent<Camera>().enabled = false;

        animCam.SetActive(true);
        yield return new WaitForSeconds(4.5f);
        cinematicAnim.SetBool("open", false);
        playerController.enabled = true;
        normalCam.GetComponent<Camera>().enabled = true;
        animCam.SetActive(false);


    }
}
