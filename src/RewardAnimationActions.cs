/*
 * PingPongAnimator scrubs its two clips by hand using unscaled time, so they play even when the
 * time scale is zero. Hit reverses direction only after the current clip has reached its end.
 * PlayAnimation plays any clip by name.
 */
using UnityEngine;

public class PingPongAnimator : MonoBehaviour
{
	public string ping;
	public string pong;

	private string to;

	private Animation anim;

	private void Awake()
	{
		anim = GetComponent<Animation>();
		to = "pong";

		// Starts on the last frame of pong, so the first Hit plays ping from its beginning.
		anim.Play(pong);
		anim[pong].time = anim[pong].length;
		anim.enabled = true;
		anim.Sample();
		anim.enabled = false;
	}

	private void Update() 
	{		
		if (to == "pong" && anim[pong].time < anim[pong].length)
		{
			anim[pong].time += Time.unscaledDeltaTime;
			// Enabling, sampling and disabling applies this pose without letting the Animation
			// advance by itself.
			anim.enabled = true;
			anim.Sample();
			anim.enabled = false;
		}
		else if (to == "ping" && anim[ping].time < anim[ping].length)
		{
			anim[ping].time += Time.unscaledDeltaTime;
			anim.enabled = true;
			anim.Sample();
			anim.enabled = false;
		}
		else
		{
			if (anim.isPlaying) 
			{
				anim.Stop();
			} 
		}
	}

	public void Hit()
	{
		if (to == "pong" && anim[pong].time >= anim[pong].length)
		{
			to = "ping";

			anim.Play(ping);
			anim[ping].time = 0f;
		}
		else if (to == "ping" && anim[ping].time >= anim[ping].length)
		{
			to = "pong";

			anim.Play(pong);
			anim[pong].time = 0f;
		}
		else
		{
			return;
		}
	}
}

public class PlayAnimation : MonoBehaviour
{
    public void PlayAnimByName(string animName)
    {
        Animation animation = GetComponent<Animation>();
        animation.Play(animName);
    }
}
