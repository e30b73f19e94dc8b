using UnityEngine;
using UnityEngine.UI;

public class cabinet_and_safe : thing
{
    
    private bool move;
    private bool moveVault;

    //reference to the doors of the items that you need to open
    [SerializeField]
    private GameObject door;
    [SerializeField]
    private GameObject vault;

    private void Start()
    {
        move = false;
        moveVault = false;
    }

    private void Update()
    {
        //if the dor is allowed to move, then open the cabinet
        if (move && door.transform.rotation.z < 0.7f)
        {
            door.transform.Rotate(Vector3.forward * Time.deltaTime * 40);
        }

        //if the vault is allowed to open, then open the vauds
        if(moveVault && vault.transform.rotation.z < 0.6f)
        {
            vault.transform.Rotate(Vector3.forward * Time.deltaTime * 40);
        }
    }

    public override void ACTIVATE(ref Text output, bool useWithItem, thing item, string input, GameObject selectedObject)
    {
        /*
            if the cabinet is unlocked the user can try inputing a code to get into the vault
            if they put in the right code, the vault door opens
            else the vault stays locked
        */
        if(move) 
        {
            // The code is only checked once the cabinet is open. The first activation just opens
            // it.
            if(input.Contains("1372")) 
            {
                moveVault = true;
                // Disabling the collider stops the sphere cast from selecting the safe again.
                GetComponent<Collider>().enabled = false;
                activation = "It opens.";
            }
            else
            {
                activation = "As you shake the lock and the door, nothing changes. Nothing you do helps. Good luck finding the combination.";
            }
        }
        /*
            else open the cabinet and reveal the vault
        */
        else
        {
            move = true;
            // Renames the GameObject, which is the name shown as the highlighted text.
            name = "SECRET VAULT";
            activation = "The door opens, silent. It's more unsettling than it would have been if it creaked loudly.";
            description = "Within the cabinet was hidden a vault. It's completely locked.";
        }
        output.text = activation;       
    }
}
