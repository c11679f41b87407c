/*
 * Plays this object's sound on click, then passes the object to the tagged game and menu managers.
 */
using UnityEngine;

	public class mouseClick : MonoBehaviour 
	{
		GameObject gm;
		GameObject mm;

		void OnMouseDown()
		{
			if ( gameObject.GetComponent<AudioSource>() != null )
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
			DoMagic();
		}

		public void DoMagic() 
		{
			gm = GameObject.FindWithTag("Game Manager");
			// Each manager is looked up on every click and skipped when its tag finds nothing, so
			// either may be absent.
			if (gm) 
				{
					gm.GetComponent<GameManager>().setClicked(gameObject);
				}

			mm = GameObject.FindWithTag("Menu Manager");
			if (mm) 
			{
				mm.GetComponent<MenuControlleriTween>().ObjectClicked(gameObject);
			}
		}
	}
