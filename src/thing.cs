/*
 * Base component for interactable objects. Player reads its flags and text fields and calls the
 * two virtual methods, which by default write activation or description into the referenced output
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class thing : MonoBehaviour
{
    public bool inventoryItem;
    [HideInInspector]
    public bool isInInventory; 
    public bool isLocation;
    public Transform playerSpot;

    public string thingName = "Null";
    public string activation = "How can you activate something that hasn't been defined as an activaion?";
    public string description = "This thing should have a description.";
    public string taste = "It tastes bland because you never gave this a taste";

    /// <summary>
    /// Subclasses override this to change state and rewrite activation.
    /// </summary>
    public virtual void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        output.text = activation;
    }

    public virtual void INSPECT(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        output.text = description;
    }
    
}
