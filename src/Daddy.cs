/*
 * Makes a NavMeshAgent chase the player every frame and sets its speed from the distance: over 20
 * it runs, between 5 and 10 it walks, between 2 and 5 it walks slowly, and under 1.8 it stops. Any
 * other distance keeps the last speed. The animator bools are set before the speed is updated, so
 * they reflect the speed chosen on the previous frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class Daddy : MonoBehaviour
{
    public Transform player;
    NavMeshAgent myAgent;
    Animator anim;
    const float runSpeed = 3;
    const float walkSpeed = 1;
    const float sWalkSpeed = 0.5f;
    const float zeroSpeed = 0;
    // Start is called before the first frame update
    void Start()
    {
        myAgent =  GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        myAgent.destination = player.position;
        //animation conttrol
        float dist = Vector3.Distance(player.position, transform.position);
        // Each branch matches only an exact constant; a speed set to any other value leaves the
        // animator bools unchanged.
        if(myAgent.speed==runSpeed)
        {
            anim.SetBool("swalk", false);
            anim.SetBool("walk", false);
            anim.SetBool("run", true);
            
        }
        if (myAgent.speed == walkSpeed)
        {
            anim.SetBool("swalk", false);
            anim.SetBool("walk", true);
            anim.SetBool("run", false);
        }
        if(myAgent.speed.Equals(sWalkSpeed))
        {
            anim.SetBool("swalk", true);
            anim.SetBool("walk", false);
            anim.SetBool("run", false);
        }
        if(myAgent.speed.Equals(zeroSpeed))
        {
            anim.SetBool("swalk", false);
            anim.SetBool("walk", false);
            anim.SetBool("run", false);
        }

        

        // Example: at distance 15 no branch matches, so an agent that started running beyond 20
        // keeps running until it comes within 10.
        if (dist > 20)
        {
            myAgent.speed = runSpeed;
        }
        if(dist < 10 && dist >5)
        {
            myAgent.speed = walkSpeed;
        }
        if(dist > 2 && dist < 5)
        {
            myAgent.speed = sWalkSpeed;

        }
        if(dist < 1.8f)
        {
            myAgent.speed = zeroSpeed;
        }


    }
}
