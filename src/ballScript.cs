using UnityEngine;

/// <summary>
/// On each numbered ball (ballsParent/1 .. 15). A pocket hands the ball's number to mainScript;
/// contacts with other balls and rails sound while the ball moves, as the cue ball's do.
/// </summary>
public class ballScript : MonoBehaviour
{
	private Transform thisTransform;
	private Rigidbody thisRigidbody;

	void Awake()
	{
		thisTransform = transform;
		thisRigidbody = GetComponent<Rigidbody>();
	}

	void OnTriggerEnter(Collider collision)
	{
		if(collision.name == "holesTrigger")
		{
			FindObjectOfType<mainScript>().holesTriggerOnEnter(int.Parse(gameObject.name));
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(!mainScript.soundEnabled || thisRigidbody.velocity.magnitude <= mainScript.BALL_STANDING_VEL) return;

		if(collision.collider.tag == "ballTag")
		{
			mainScript.playSoundFX(mainScript.ballHitSound[Random.Range(0,2)], Mathf.Clamp(thisRigidbody.velocity.magnitude/20f, 0.06f, 1f));
		}
		else if(collision.collider.tag == "colSideTag")
		{
			if(mainScript.railHitAudioComponent.isPlaying == false && Vector3.Angle(thisRigidbody.velocity, collision.contacts[0].normal) < 80f)
			{
				mainScript.railHitAudioTransform.position = thisTransform.position;
				mainScript.railHitAudioComponent.volume = Mathf.Clamp(thisRigidbody.velocity.magnitude/45f, .06f, 1f);
				mainScript.railHitAudioComponent.PlayOneShot(mainScript.railHitSound);
			}
		}
	}
}
