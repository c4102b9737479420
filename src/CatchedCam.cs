/*
 * Turns this camera toward lookPos every frame, and plays an explosion particle when asked.
 */
using UnityEngine;

public class CatchedCam : MonoBehaviour
{
    public Transform lookPos;
    public float smoothSpeed;
    public ParticleSystem explosionParticle;

    // Update is called once per frame
    void Update()
    {
       Quaternion LookOnLookAt = Quaternion.LookRotation(lookPos.position - transform.position);
        // Slerp with deltaTime*smoothSpeed eases the turn; a larger smoothSpeed turns faster.
        transform.rotation = Quaternion.Slerp(transform.rotation, LookOnLookAt, Time.deltaTime * smoothSpeed);
    }

    public void ExplosionParticle()
    {
        explosionParticle.Play();

    }
}
