using UnityEngine;
using UnityEngine.UI;

public class frontDoor : thing
{
    
    /// <summary>
    /// Public so a key can start the door opening.
    /// </summary>
    [HideInInspector]
    public bool move;

    private void Start()
    {
        //start by not openeng the door
        move = false;
    }

    private void Update()
    {
        //if the door is allowed to move, then rotate the door until it is open
        if (move) 
        {
            // Stops at quaternion z 0.6, about 74 degrees, and clears move.
            if(transform.rotation.z < 0.6f)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * 40);
            }
            else
            {
                move = false;
            }
        }
    }
    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        /*
            if the user is trying to use with an item and the item is named "key"
            the door can open
        */
        if (useWithItem && item.thingName == "key")
        {
            move = true;
            activation = "The door opens, silent. It's more unsettling than it would have been if it creaked loudly.";
            output.text = activation;
        }
        /*
            it the user cannot open the door with a key, the door remains closed
        */
        else
        {
            output.text = activation;
        }
    }
}
