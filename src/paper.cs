using UnityEngine;
using UnityEngine.UI;

public class paper : thing
{
    //reference to the new form of the paper - where it's unwrinkled
    [SerializeField]
    public GameObject unwrinkledPaper;
    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        /*
            if the item isn't in the user's inventory (the user can't unwrinkle something they don't have)
            then the paper will be shown with the special unwricnkled paper- and the og paper is deactivated
        */
        if (!isInInventory)
        {
            // The swap only happens while the paper is still in the scene. Once taken, activating
            // shows text only.
            unwrinkledPaper.SetActive(true);
            GetComponent<MeshRenderer>().enabled = false;
        }
        output.text = activation;
    }

    public override void INSPECT(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        //if the player asks `to look at the item, agian, the item is shown
        output.text = description;
        // Inspecting the paper in the scene also swaps it for the unwrinkled version.
        if (!isInInventory)
        {
            unwrinkledPaper.SetActive(true);
            GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
