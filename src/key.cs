using UnityEngine;
using UnityEngine.UI;
public class key : thing
{
    //reference to the thing that this key can unlock
    [SerializeField]
    private frontDoor door;
    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        /*
            if the selected object is named "door"
            the key tell the door that it can move and "open"
            it also outputs a special text
        */
        if (selectedObject.GetComponent<thing>().thingName == "door")
        {
            door.move = true;
            activation = "The door opens, silent. It's more unsettling than it would have been if it creaked loudly.";
            output.text = activation;
        }
        /*
            if it cannot open the door, the key's usual text is shown
        */
        else
        {
            output.text = activation;
        }
    }
}
