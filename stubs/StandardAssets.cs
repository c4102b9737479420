// Stand-ins for the two Standard Assets classes that src/ uses: the vignette image effect holds its
// settings (nothing is rendered), and the first-person controller is a behaviour that can be switched off.
namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity;
        public float blur;
        public float chromaticAberration;
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : UnityEngine.MonoBehaviour { }
}
