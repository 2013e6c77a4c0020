// Stand-in for Randomchaos' soft alpha UI mask (RandomchaosLtd.SAUIM): the mask component, with
// nothing to draw here.
using UnityEngine;

namespace RandomchaosLtd.SAUIM
{
    public class SoftMaskScript : MonoBehaviour
    {
    }
}
