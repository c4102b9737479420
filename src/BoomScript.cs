/*
 * When its coroutine runs while the pump object is active, plays an explosion: it shows the
 * particles, starts the explosion sound, and after 0.2 seconds hides every object in
 * DestoryObjects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoomScript : MonoBehaviour
{

    public GameObject[] DestoryObjects;
    public GameObject particleEffects;

    public BoxCollider pumpCollider;
    public GameObject pump;

    // Start is called before the first frame update
    void Start()
    {
        // The pump collider starts disabled; DestroyAll disables it again one second after hiding
        // the objects.
        pumpCollider.enabled = false;

    }

    public IEnumerator DestroyAll()
    {
        if (pump.activeInHierarchy)
        {
            particleEffects.SetActive(true);

            AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.explosion, 1f));
            yield return new WaitForSeconds(0.2f);
           foreach(GameObject DestroyObject in DestoryObjects)
            {
                DestroyObject.SetActive(false);

            }
            yield return new WaitForSeconds(1);
            pumpCollider.enabled = false;
        }
    }
}
