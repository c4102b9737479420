/*
 * Reacts to a projectile touching things: a trigger contact with a "father"-tagged collider calls
 * TakeDamage on its Father, spawns that Father's impact particle for 2 seconds and plays the hit
 * sound.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
   
    private void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("father"))
        {
            col.GetComponent<Father>().TakeDamage();

            GameObject partice = Instantiate(col.GetComponent<Father>().impactParticle, transform.position, Quaternion.identity);
            Destroy(partice, 2);

            AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.hitFather, 1f));
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        // The particle prefab comes from whatever Father FindObjectOfType returns, so every solid
        // hit spawns it; the impact sound is skipped for "father" colliders.
        GameObject partice = Instantiate(FindObjectOfType<Father>().impactParticle, transform.position, Quaternion.identity);
        Destroy(partice, 2);
        if (!col.collider.CompareTag("father"))
        {
            AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.bulletImpact, 1f));

        }
    }
}
