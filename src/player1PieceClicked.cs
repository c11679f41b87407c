/*
 * Animates player one's piece after a random delay and, on click, plays a sound and selects the
 * piece when turn() is true.
 */
using UnityEngine;
using System.Collections;

public class player1PieceClicked : MonoBehaviour 
	{
	
		GameObject gm;
		public AudioSource audioSource;
		float r;
		// Use this for initialization
		void Start () 
		{
			// Each piece draws its own 0 to 1 second delay, so pieces do not all start animating
			// at once.
			r = Random.Range(0f, 1f);

			StartCoroutine(startAnimation());
		}

		IEnumerator startAnimation()
		{
			yield return new WaitForSeconds(r);

			gameObject.GetComponent<Animation>().Play();
		}
		
		void OnMouseDown() 
		{
			gm = GameObject.FindWithTag ("Game Manager");
			audioSource.Play();

			// Player two's script uses the negated check, so turn() being true means player one
			// moves.
			if ( gm.GetComponent<GameManager>().turn() )
			{
				gm.GetComponent<GameManager>().setClicked( gameObject );
			}
		}
	}
