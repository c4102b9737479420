/*
 * Drives a vignette image effect from the player's hunger value, read from PlayerRaycast. When
 * hunger drops below 50, Update starts a coroutine that darkens the vignette for 3 seconds and
 * lets it fade back. The coroutine then waits 25 more seconds before another blink may start.
 * Separately, blur and chromatic aberration step up through fixed hunger bands every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class BlinkEyes : MonoBehaviour
{
    UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignette;
    PlayerRaycast playerRay;
    /// <summary>
    /// Gates the coroutine so only one blink cycle runs at a time; true means a new cycle may
    /// start.
    /// </summary>
    bool blink;
    bool intensty;
    // Start is called before the first frame update
    void Start()
    {
        blink = true;
        playerRay = FindObjectOfType<PlayerRaycast>();
        vignette = GetComponent<VignetteAndChromaticAberration>();
    }

    // Update is called once per frame
    void Update()
    {
        if(playerRay.hunger<50 && blink)
        {
            blink = false;
            StartCoroutine(Blink_Eyes());
        }
        if (intensty)
        {
            // Lerp with deltaTime*2 closes a fraction of the remaining gap each frame, so
            // intensity eases toward 1 rather than reaching it at a fixed time; the fade-out uses
            // half that rate.
            vignette.intensity = Mathf.Lerp(vignette.intensity, 1, Time.deltaTime * 2f);
        }
        if (!intensty)
        {
            vignette.intensity = Mathf.Lerp(vignette.intensity, 0, Time.deltaTime);
        }

        //blur
        if (playerRay.hunger>50)
        {
            vignette.blur = 0f;
            vignette.chromaticAberration = 0f;
        }
        // The comparisons are strict, so hunger of exactly 50, 25 or 7 matches no band and keeps
        // the previous blur and aberration.
        if (playerRay.hunger < 50 && playerRay.hunger > 25)
        {
            vignette.blur = 0.3f;
            vignette.chromaticAberration = 10f;
        }
        if(playerRay.hunger<25&& playerRay.hunger > 7)
        {
            vignette.blur = 0.6f;
            vignette.chromaticAberration = 20f;
        }
        if (playerRay.hunger < 7 )
        {
            vignette.blur = 0.8f;
            vignette.chromaticAberration = 25f;
        } 
    }

    IEnumerator Blink_Eyes()
    {
        intensty = true;
        yield return new WaitForSeconds(3);
        intensty = false;
        yield return new WaitForSeconds(25);
        blink = true;
    }
}
