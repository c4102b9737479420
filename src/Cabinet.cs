using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cabinet : MonoBehaviour
{
    Animator anim;
    public bool open;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame, so setting open from elsewhere also moves the cabinet.
        anim.SetBool("open", open);
    }

    public void Interact()
    {
        StartCoroutine(_Interact());
    }

    /// <summary>
    /// Sound starts at once and the state flips 0.4 s later. Each call queues its own flip.
    /// </summary>
    IEnumerator _Interact()
    {
        AudioManager.Instance.StartCoroutine(AudioManager.Instance.PlaySound(AudioManager.Instance.cabinetOpen, 1f));
        yield return new WaitForSeconds(0.4f);
        open = !open;
    }
}
