/*
 * Shows a fade image through an animator "open" bool; closing starts the animation at once and
 * disables the image one second later through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class Faded : MonoBehaviour
{
    Animator anim;
    public Image fadedImage;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    //open
    public void OpenFaded()
    {
        fadedImage.enabled = true;
        anim.SetBool("open", true);
    }

    public void CloseFaded()
    {
        Invoke("CloseImage", 1);
        anim.SetBool("open", false);
    }

    void CloseImage()
    {
        fadedImage.enabled = false;
    }
}
