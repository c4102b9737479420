using UnityEngine;

public class Box : MonoBehaviour
{

    float pushPower = 0.7f;

    /// <summary>
    /// Unity sends OnControllerColliderHit only to scripts on the CharacterController's object.
    /// This pushes whatever rigidbody the controller runs into.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody boxRigitBody = hit.gameObject.GetComponent<Collider>().attachedRigidbody;

        //  dont move if there is no rigidbody or it is kinematic
        if (boxRigitBody == null || boxRigitBody.isKinematic)
        {
            return;
        }
        //   We dont want to push object below us
        if (hit.moveDirection.y < -0.3f)
        {
            return;
        }
        //   Push only along x and z
        Vector3 pushDirection = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
        // Velocity is replaced, not added: at most 0.7 along the horizontal move direction.
        boxRigitBody.velocity = pushDirection * pushPower;

    }
}
