using UnityEngine;
using UnityEngine.UI;

public class TV : thing
{
    [SerializeField]
    public GameObject channel;
    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
    /*
        if the user activates the tv
        then by default it shows nothing in particular
    */
        output.text = "The TV flashes color, but nothing happens. It's not set to a particular channel right now.";

        /*
            if the user asks for channel 97,
            then the secret channel is made visible
        */
        if (input.Contains("97")) {
            // The check is a substring test, so any input containing 97 shows the channel. Nothing
            // here turns the channel off again.
            output.text = "The TV flickers on with a slow and painful struggle. It shows a concerning number: 1372. You wish you've never seen it.";
            channel.SetActive(true);
        }
        
        /*
            if the item is not null and it compares to the item "paper"
            then the special secret channel is made visible for the user to watch
        */
        if (item != null && item.thingName == "paper") {
            output.text = "The TV flickers on with a slow and painful struggle. It shows a concerning number: 1372. You wish you've never seen it.";
            channel.SetActive(true);
        }

        
    }
}
