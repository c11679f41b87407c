/*
 * Player two's counterpart starts its random-delay animation only when an Animation component
 * exists, and a click selects the piece only when turn() is false.
 */
using UnityEngine;
using System.Collections;

public class player2PieceClicked : MonoBehaviour 
	{

		public AudioSource audioSource;
		GameObject gm;
		float r;
		// Use this for initialization
		void Start () 
		{
			// Random.Range with floats gives a delay from 0 to 1 seconds.
			r = Random.Range(0f, 1f);

			if ( gameObject.GetComponent<Animation>() != null )
			{
				StartCoroutine(startAnimation ());
			}
		}

		IEnumerator startAnimation()
		{
			yield return new WaitForSeconds(r);
			
			gameObject.GetComponent<Animation>().Play();
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}

		void OnMouseDown() 
		{
			gm = GameObject.FindWithTag ("Game Manager");
			audioSource.Play();

			if ( !gm.GetComponent<GameManager>().turn() )
			{
				gm.GetComponent<GameManager>().setClicked( gameObject );
			}
		}
	}
