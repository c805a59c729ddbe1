/*
 * Drives a tutorial checkpoint: each instance registers itself with guimanager on Start and, for
 * the arrows type, starts with only the arrow buttons shown. When the player enters its trigger,
 * it shows just the buttons its type unlocks, disables its collider so it fires once, and becomes
 * the level's last spawn point. SetButtonStates releases held left/right input before toggling the
 * seven buttons.
 */
using UnityEngine;

// add this script to a collider object
// it's gonna represent tutorial points in the st1
// when player reach the point mesagge appears

public class Tutorial : MonoBehaviour
{
    public enum Functionality
    {
        arrows,
        jump,
        shuriken,
        dash,
        invisibility,
        shield
    }
    public Functionality functionality;
    // Use this for initialization
    void Start()
    {
        guimanager.instance.tutorial = this;
        // Zero is the first enum value, arrows.
        if (functionality == 0)
        {
            SetButtonStates(true, false, false, false, false, false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D hit)
    {

        if (hit.tag == "Player")
        {
            switch (functionality)
            {

                // Arrows has no case here, so entering an arrows point changes no buttons but
                // still records the spawn point.
                case Functionality.jump:
                    SetButtonStates(true, true, false, false, false, false);
                    break;
                case Functionality.shuriken:
                    SetButtonStates(false, false, true, false, false, false);
                    break;
                case Functionality.dash:
                    SetButtonStates(false, false, false, true, false, false);
                    break;
                case Functionality.invisibility:
                    // Invisibility and shield keep the arrows visible alongside their button;
                    // shuriken and dash hide them.
                    SetButtonStates(true, false, false, false, true, false);
                    break;
                case Functionality.shield:
                    SetButtonStates(true, false, false, false, false, true);
                    break;
                default:
                    break;
            }

            GetComponent<Collider2D>().enabled = false;
            FindObjectOfType<LevelManager>().lastspawn = this.transform;
        }
    }

    // Show and hide Buttons
    public void SetButtonStates(bool arrows, bool jump, bool shuriken, bool dash, bool invisibility, bool shield)
    {
        guimanager.instance.LeftRightRelease();
        guimanager.instance.btns.leftarrow.gameObject.SetActive(arrows);
        guimanager.instance.btns.rightarrow.gameObject.SetActive(arrows);
        guimanager.instance.btns.jump.gameObject.SetActive(jump);
        guimanager.instance.btns.shurikenbtn.gameObject.SetActive(shuriken);
        guimanager.instance.btns.dashbtn.gameObject.SetActive(dash);
        guimanager.instance.btns.invibtn.gameObject.SetActive(invisibility);
        guimanager.instance.btns.shieldbtn.gameObject.SetActive(shield);
    }
} // end of class
