using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationSpeed : MonoBehaviour
{
    public float speed = 1f;
    public float offset = 0.0f;
    public bool realTimeScale = false;

    Animation anim;
    string state;
    
    void Start()
    {
        anim = GetComponent<Animation>();
        state = anim.clip.name;
        anim[state].speed = speed;
        // The offset is a fraction of the clip length. For example, 0.25 on a 2 s clip starts at
        // 0.5 s.
        anim[state].time = offset * anim[state].length;
    }

    void Update()
    {
        // The manual mode advances by unscaled time, so the animation still moves while
        // Time.timeScale is 0.
        if (!realTimeScale)
            return;
        anim.enabled = true; // explicitly enable animation if the object is not active. This is the desired behaviour because we want to drive the animation state manually in this script
        anim[state].time += Time.unscaledDeltaTime;
        anim.Sample(); // explicitly sample the current state
        anim.enabled = false; // explicitly disable animation if the object is not active. Also returns the animation state to its previous state          
    }

}
