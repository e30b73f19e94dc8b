using UnityEngine;
using UnityEngine.UI;

public class drawer : thing
{
    
    private bool move;
    private Vector3 finalPlace;

    //reference to the drawer the user has to open
    [SerializeField]
    private GameObject moveable_Drawer;

    private void Start()
    {
        //start by not opeing the drawer - automatically sets the locaton the drwer should be at when open
        move = false;
        // The open position is 2.5 units along world x from the starting position.
        finalPlace = new Vector3(moveable_Drawer.transform.position.x + 2.5f, moveable_Drawer.transform.position.y, moveable_Drawer.transform.position.z);
    }

    private void Update()
    {
        //if the drawer is allowed to move, then move the drawer to its final position
        if (moveable_Drawer.transform.position.x < finalPlace.x && move)
         {
            // A fixed step per frame, so the drawer takes about 25 frames to open, whatever the
            // frame rate.
            moveable_Drawer.transform.position = new Vector3(moveable_Drawer.transform.position.x + 0.1f, moveable_Drawer.transform.position.y, moveable_Drawer.transform.position.z);
        }
    }
    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        //if activated - open the drawer
        move = true;
        // The current text is shown before it is replaced. The first activation shows the
        // inspector text, and later ones show the empty-drawer message.
        output.text = activation;
        
        activation = "The drawer is empty, having nothing but disappoinment.";
        description = "A stand for a TV. Rough, and coarse. You wish you never saw it. When you opened it, it was empty. A piece of you is grateful for that.";
    }
}
