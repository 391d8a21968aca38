/*
 * Pooled hero projectile: ToFly sends it along a three-point arc to a random point at x = 3. If
 * Attack runs first it damages the enemy at its own position and hides itself; if the path
 * finishes, DestoryShell hides it without damage.
 */
using UnityEngine;

public class Shell : MonoBehaviour {

	public HeroAI Hero;

	public void ToFly( HeroAI hero ) {
		Hero = hero;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		transform.rotation = Quaternion.identity;

		Vector2 pos = transform.position;
		Vector2 target = new Vector3( 3, Random.Range( -1.5f, 0 ), 0 );
		Vector2 middle = ( target - pos )/2 + pos;
		middle.y = Random.Range( -0.8f, -0.3f );
		iTween.MoveTo( gameObject, iTween.Hash( 
			"path", new Vector3[]{
				pos,
				middle,
				target
			}, 
			"speed", 12.0f, 
			"easetype", iTween.EaseType.easeInOutSine,
			"movetopath", false,
			"oncomplete", "DestoryShell",
			"oncompletetarget", gameObject
		) );
	}

	public void Attack () {
		iTween.Stop( gameObject );
		Hero.AttackRange( transform.position );
		gameObject.SetActive( false );
		AudioManager.Play ( AudioList.FX_Hit, 1 );
	}

	public void DestoryShell () {
		gameObject.SetActive( false );
	}
}
