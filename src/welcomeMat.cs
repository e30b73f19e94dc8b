using UnityEngine;
using UnityEngine.UI;
public class welcomeMat : thing
{
    
    private bool move;
    private Vector3 finalPlace;

    private void Start()
    {
        //start by not moving the mat
        move = false;
        // The mat slides 10 units along world z, 0.25 per frame, so it takes about 40 frames.
        finalPlace = new Vector3(transform.position.x, transform.position.y , transform.position.z + 10);
    }

    private void Update()
    {
        //if the mat can move, it moves it to the final place, somewhere not in the front door.
        if (transform.position.z < finalPlace.z && move)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.25f);
        }
    }
    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        //if the user asks the mat to be interacted with, the mat can move.
        move = true;
        // The current text is shown before it is replaced, so only the first activation shows the
        // inspector text.
        output.text = activation;
        activation = "You don't need to shift the mat anymore, since you found what you need.";
        description = "This was the mat where you found a key underneath.";
    }
}
