using UnityEngine;
using SVGImporter;

public class MenuController : MonoBehaviour
{
	public SVGRenderer menuToShow; //menu to open
	public Vector3 positionToShow; //pos to place newly opened menu
	public SVGRenderer menuToHide; //previous menu
	public Vector3 positionToHide; //move previous menu to
	public float speed;
	public bool hideAfterPressed; //for buttons

	bool hidingActiveMenu;
	bool showing;

	void Start ()
	{
		hidingActiveMenu = false;
		showing = false;

		menuToShow = menuToShow.GetComponent<SVGRenderer>();
		menuToHide = menuToHide.gameObject.GetComponent<SVGRenderer>();
	}

	void OnMouseDown ()
	{
		print ("Exit Button was pressed");
		// Moves the "Active Menu" tag from the hidden menu to the shown one so other scripts can
		// find whichever menu is current by tag.
		menuToHide.gameObject.tag = "Untagged";
		hidingActiveMenu = true;
		menuToShow.gameObject.tag = "Active Menu";

		if (hideAfterPressed == true) {
			gameObject.GetComponent<Renderer> ().enabled = false;
		}
	}
		



    /// <summary>
    /// Two phases: the old menu slides to positionToHide, and only after it has arrived does the
    /// new menu slide to positionToShow, both at `speed` units per second.
    /// </summary>
    void Update()
    {
        if (hidingActiveMenu == true)
        {
			menuToHide.gameObject.transform.position = Vector3.MoveTowards (new Vector3 (menuToHide.gameObject.transform.position.x, menuToHide.gameObject.transform.position.y, menuToHide.gameObject.transform.position.z), positionToHide, speed * Time.smoothDeltaTime);
			print ("Hiding");
        }

		// Only a menu being hidden switches to showing once it arrives, so that a menu resting at
		// positionToHide does not start this button's menu without a click.
		if (hidingActiveMenu == true && menuToHide.gameObject.transform.position == positionToHide)
        {
			print ("Menu hidden");
            hidingActiveMenu = false;
            showing = true;
        }

        if (showing == true)
        {
			menuToShow.gameObject.transform.position = Vector3.MoveTowards (new Vector3 (menuToShow.gameObject.transform.position.x, menuToShow.gameObject.transform.position.y, menuToShow.gameObject.transform.position.z), positionToShow, speed * Time.smoothDeltaTime);
			print ("Showing");
        }

		if (menuToShow.gameObject.transform.position == positionToShow)
        {
			print ("Menu shown");
			showing = false;

			// Checks the object's name, not its tag; the exit button reappears only when a menu
			// named "Main Menu" arrives.
			if (menuToShow.gameObject.name == "Main Menu") {
				GameObject.FindGameObjectWithTag ("Exit Button").GetComponent<Renderer> ().enabled = true;
			}
        }
    }
}
