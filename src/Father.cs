using UnityEngine;

/// <summary>
/// The Father: bullets take his health, and he opens the doors he walks into.
/// </summary>
public class Father : MonoBehaviour
{
    public int health = 10;
    public GameObject impactParticle;

    public void TakeDamage()
    {
        health--;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Door"))
        {
            col.GetComponent<Door>().InteractDoor_AI();
        }
    }
}
