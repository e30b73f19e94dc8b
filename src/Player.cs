/*
 * Drives a first-person text adventure. Every frame it sphere-casts from the camera to pick the
 * thing under the view, reads keyboard input into an InputField, and turns mouse motion into yaw
 * on playerRoot and pitch on lookRoot. Submitted text is uppercased and passed to getCommand,
 * which looks for a carried item named in the command, picks a verb row from library through
 * FIND_TEXT, and then calls the thing's ACTIVATE or INSPECT or writes a reply to output.
 * Finish_Selection uses the same library and inventory to suggest a completion for the last typed
 * word. Setting win starts the end-screen fade, and holding Escape starts a delayed quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class Player : MonoBehaviour
{

    [SerializeField]
    private Camera cam;
    [SerializeField]
    private Vector2 defaultLookLimits = new Vector2(-70f, 80f);
    [SerializeField]
    private bool invert;
    [SerializeField]
    private float sensitivity = 5f;
    [SerializeField]
    private Transform playerRoot;
    [SerializeField]
    private Transform lookRoot;
    /// <summary>
    /// Raw mouse deltas for this frame, rebuilt in Update before LookAround runs.
    /// </summary>
    private Vector2 mouseLook;
    private Vector2 currentMouseView;
    /// <summary>
    /// Accumulated pitch (x) and yaw (y) in degrees; only x is clamped to defaultLookLimits.
    /// </summary>
    private Vector2 lookAngles;
    [SerializeField]
    private InputField playerInput;
    [SerializeField]
    private Text output;
    [SerializeField]
    private Text highlighted;
    [SerializeField]
    private Text inventory_names;

    /// <summary>
    /// The last object the sphere-cast hit that had a thing component, plus that component. They
    /// keep their values when the cast hits nothing, so commands act on the last highlighted
    /// object.
    /// </summary>
    private GameObject selectedObject;
    private thing selected;

    /// <summary>
    /// Count of filled inventory slots. Slots 0 to inventorySpace-1 are filled in pickup order and
    /// are never emptied.
    /// </summary>
    private int inventorySpace;
    private GameObject[] inventory;
    private float timer;
    /// <summary>
    /// The last submitted command, which the Up arrow restores.
    /// </summary>
    private string lastInput = "";

    [SerializeField]
    private Image endScreen;
    [SerializeField]
    private Text endScreenText;
    [SerializeField]
    private Image StartScreen;
    [SerializeField]
    private Text StartScreenText;

    /// <summary>
    /// Set by getCommand when the GUN object is inspected, taken or tasted; Update consumes it once
    /// to start FadeOut.
    /// </summary>
    private bool win;
    /// <summary>
    /// True while Escape is held; quitGame only quits if this is still true after its wait.
    /// </summary>
    private bool endGame;
    /// <summary>
    /// Verb synonyms for each command. The row index is the command number FIND_TEXT checks, so
    /// reordering rows changes which branch of getCommand handles a word.
    /// </summary>
    private string[][] library = new string[][]
    {
        new string[] {"HELP"},
        new string[] {"INSPECT","LOOK","INVESTIGATE","DESCRIBE","READ","CHECK","SCAN","EXAMINE","SEARCH"},
        new string[] {"ACTIVATE","INTERACT","TRIGGER","TURN","USE","SET","TURN","PUT","MOVE","PUSH","OPEN","START","SWITCH","CHANGE","UNLOCK"},
        new string[] {"TAKE","STEAL","GRAB","NAB","LIFT"},
        new string[] {"ENTER","GO","IN","WALK"},
        new string[] {"BASH","STRIKE","HIT","BREAK","BAT","KNOCK","NAIL","POP","SMACK","WACK","CLOBBER","CLUB","CUDGEL","PELT","POUND","SWAT","THUMP","THWACK"},
        new string[] {"TASTE","BITE","SAMPLE","TEST","EAT"},
        new string[] {"JAZZERCISE","DANCE","GROOVE","SWAG"},
        new string[] {"JAZZERCISE","DANCE","GROOVE","SWAG"},
    };

    /// <summary>
    /// Shows the predicted completion of the current input; Tab copies it into playerInput.
    /// </summary>
    [SerializeField]
    private Text autosuggest;

    private void Start()
    {
        //Game Start
        //Lock the cursor to the screen
        Cursor.lockState = CursorLockMode.Locked;
        //Set the curosr to be inviible
        Cursor.visible = false;
        //Make the "black out" page fade in
        StartCoroutine(FadeIn());
        //Make an array that holds the items that the user has
        inventory = new GameObject[20];

        // Gives the field keyboard focus so typing goes into it without a click.
        playerInput.Select();


    }
    private void Update()
    {
        /*
        in update:

            CONSTANTLY: raycast to select objects and update the "selected object"
            test if key is pressed, do stuff with the keycodes (input fiekd etc)
            look around
            test condiitons at end of the game (win, fade out etc.)

        */


        //highlight
        if (Physics.SphereCast(new Ray(cam.transform.position, cam.transform.forward), 1, out RaycastHit hit))
        {
            // Only objects that carry a thing component replace the selection; other colliders
            // leave it unchanged.
            if (hit.transform.gameObject.GetComponent<thing>() != null)
            {
                selectedObject = hit.transform.gameObject;
                selected = hit.transform.gameObject.GetComponent<thing>();
                highlighted.text = selected.name;
            }
        }


        /*
            if the user wants to escape and/or exit the game, or restart the game
        */

        if (Input.GetKey(KeyCode.Space))
        {
            //close screen
            StartScreen.gameObject.SetActive(false);
            StartScreenText.gameObject.SetActive(false);
        } else if ((Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) && playerInput.text != "")
        {
            // Commands are matched in uppercase, since every library entry is uppercase.
            getCommand(playerInput.text.ToUpper());
            lastInput = playerInput.text.ToUpper();
            print(playerInput.text.ToUpper());
            // Clearing the text also stops a held Enter key from resubmitting on the next frame,
            // because this branch needs non-empty text.
            playerInput.text = "";
            // Re-focuses and clicks the field so the next command can be typed straight away.
            EventSystem.current.SetSelectedGameObject(playerInput.gameObject, null);
            playerInput.OnPointerClick(new PointerEventData(EventSystem.current));
        }
        else if (Input.GetKey(KeyCode.UpArrow))
        {
            // Restores the previous command and puts the caret after it.
            playerInput.text = lastInput;
            playerInput.MoveTextEnd(false);
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Pressing Escape starts a quit that fires after three seconds; releasing it clears
            // endGame, so the pending coroutine does nothing.
            endGame = true;
            StartCoroutine(quitGame());
        } else if (Input.GetKeyUp(KeyCode.Escape))
        {
            endGame = false;
            StartCoroutine(quitGame());
        } else if (Input.anyKeyDown && playerInput.text != "")
        {
            //WHERE THE WORD PREDICTER DOES ITS STUFF

            string[] splitted = playerInput.text.Split(' ');
            if (splitted.Length >= 0)
            {
               // Only the last space-separated word is completed. For example, typing "take ins"
               // sends "INS", and the suggestion becomes "take INSPECT".
               autosuggest.text = Finish_Selection(splitted[splitted.Length - 1].ToUpper());
            }
        }

        // Tab replaces the whole input with the uppercased suggestion when one exists.
        if (Input.GetKey(KeyCode.Tab))
        {
            if (autosuggest.text != "")
            {
                print("IT HAPPENING");
                playerInput.text = autosuggest.text.ToUpper();
                playerInput.MoveTextEnd(false);
            }
        }

        //locking the mouse and such means that mouse input can controll camera
        mouseLook = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        LookAround(mouseLook, sensitivity);
        // win is reset right after FadeOut starts, so each trigger starts the fade only once.
        if (win)
        {
            StartCoroutine(FadeOut());
            win = false;
        }

    }

    /*
    CONTROLLS THE MOUSE
    */
    public void LookAround(Vector2 look, float sensitivity)
    {
        // Swaps the axes so x holds mouse Y (pitch) and y holds mouse X (yaw).
        currentMouseView = new Vector2(look.y, look.x);

        // Without invert the sign is flipped. With sensitivity 5, a mouse Y of 0.2 changes the
        // pitch by -1 degree.
        lookAngles.x += currentMouseView.x * sensitivity * (invert ? 1f : -1f);
        lookAngles.y += currentMouseView.y * sensitivity;

        // Pitch is clamped, to -70..80 by default, so the view cannot flip over; yaw is left
        // unbounded.
        lookAngles.x = Mathf.Clamp(lookAngles.x, defaultLookLimits.x, defaultLookLimits.y);

        // Pitch goes on lookRoot and yaw on playerRoot, so turning rotates the body while tilting
        // rotates only the look child.
        lookRoot.localRotation = Quaternion.Euler(lookAngles.x, 0f, 0f);
        playerRoot.localRotation = Quaternion.Euler(0f, lookAngles.y, 0f);
    }

    private void getCommand(string inputtext)
    {
        lastInput = inputtext;
        int inventoryItem = -1;
        bool inInventoryTalk = false;
        bool withItem = false;
        // Finds the first inventory item named in the command. A preceding WITH, USING or ON marks
        // it as a tool (withItem); any other mention marks the command as being about that item
        // (inInventoryTalk). Adding inventorySpace to i ends the loop at the first match, so only
        // one item is used.
        for (int i = 0; i < inventorySpace; i++) //checks if the player is currently using any items that they have
        {
            if (inputtext.Contains("WITH " + inventory[i].name.ToUpper()) || inputtext.Contains("USING " + inventory[i].name.ToUpper()) || inputtext.Contains("ON " + inventory[i].name.ToUpper()) || inputtext.Contains("IN" + inventory[i].name.ToUpper()))
            {
                print("With item - true! Swaggy!");
                withItem = true;
                inventoryItem = i;
                i += inventorySpace;
            }
            else if (inputtext.Contains(inventory[i].name.ToUpper()))
            {
                inInventoryTalk = true;
                inventoryItem = i;
                i += inventorySpace;
            }
        }
        
        /*Figrue out the right thing to do from the user's words...*/
        if (FIND_TEXT(inputtext, 0))//Help
        {
            output.text = "Commands: Inspect, Taste, Activate, Take, Strike, Enter,\nAdding \"With\" and the name of an item in your inventory will use your item with a possible command.\nGood luck. It's hard.";
        }
        else if (FIND_TEXT(inputtext, 1))//Inspect
        {
            /*
                if the user wants to inspect ("look") at something
            */
            if(inInventoryTalk)
            {
                // An inventory item named in the command is inspected itself, instead of the
                // highlighted object.
                inventory[inventoryItem].GetComponent<thing>().INSPECT(ref output, inInventoryTalk, inventory[inventoryItem].GetComponent<thing>(), inputtext, selectedObject);
            }
            else if (withItem)
            {
                inventory[inventoryItem].GetComponent<thing>().INSPECT(ref output, withItem, inventory[inventoryItem].GetComponent<thing>(), inputtext, selectedObject);
            }
            else if(selectedObject != null)
            {
                selected.INSPECT(ref output, withItem, selected, inputtext, selectedObject);
            }
            else
            {
                output.text = "You need something to actually inspect!";
            }

            // Inspecting anything while the GUN object is selected ends the game.
            if (selectedObject != null && selectedObject.name.Contains("GUN"))
            {
                win = true;
            }
        }
        else if (FIND_TEXT(inputtext, 2))//Activate
        {
            /*
                if the user wants to trigger something, for example open something, be it a cabinet
                etc
            */
            if(withItem) 
            {
                // With a tool, the highlighted object's ACTIVATE receives the tool so it can react
                // to it, such as a door checking for a key.
                selected.ACTIVATE(ref output, withItem, inventory[inventoryItem].GetComponent<thing>(), inputtext, selectedObject);
            }
            else if(inInventoryTalk)
            {
                // Activating an inventory item on its own passes no tool.
                inventory[inventoryItem].GetComponent<thing>().ACTIVATE(ref output, false, null, inputtext, selectedObject);
            }
            else if (selected != null)
            {
                selected.ACTIVATE(ref output, false, null, inputtext, selectedObject);
            }
            else
            {
                output.text = "You need something to actually activate!";
            }
            
        }
        else if (FIND_TEXT(inputtext, 3))//Take
        {
           //if the object is kn the inventory, or if the object is alread in the user's inventory, the user cannot take it again
            if (selected != null && !selected.isLocation && selected.inventoryItem)
            {
                // Only a selected thing marked inventoryItem and not a location can be taken, and
                // naming an item already carried gets a refusal. When all 20 slots are full,
                // neither inner branch writes to output.
                if(inInventoryTalk) 
                {
                    output.text = "You already have this! What the heck, why are you trying to take this? Are you gonna take it and put it in your pocket twice? Dumpy bumpy.";
                }
                //else the item is put into the user's inventory
                else if (inventorySpace < inventory.Length) //you cant carry infiniete items bruh
                {
                    inventory[inventorySpace] = selectedObject;
                    // The object stays in the scene but is hidden and its collider is disabled, so
                    // the sphere-cast can no longer reselect it.
                    selectedObject.GetComponent<Renderer>().enabled = false;
                    selectedObject.GetComponent<Collider>().enabled = false;
                    highlighted.text = "";
                    if (selectedObject.name.Contains("GUN"))
                    {
                        win = true;
                    }
                    // inventory_names lists carried items one per line, in pickup order.
                    inventory_names.text = inventory_names.text + selectedObject.name + "\n";

                    // isInInventory lets a thing's own overrides behave differently once the item
                    // is carried.
                    inventory[inventorySpace].GetComponent<thing>().isInInventory = true; //the inventory is the user's "sack of items"
                    inventorySpace++;
                }
            }
            else //either it's already in the user's inventory, or you can't take it - big deal
            {
                output.text = "You cannot take this. Please don't. It's so dumb.";
            }

        }
        else if (FIND_TEXT(inputtext, 4)) //Enter - actual enter, enter room
        {
            if (selected == null)
            {
                output.text = "You need something to actually enter!";
            }
            else if (selected.isLocation)
            {
                // Entering teleports this GameObject to the location's playerSpot transform.
                gameObject.transform.position = selected.playerSpot.position; //automatically goes into the new room
            }
            else
            {
                output.text = "Please don't enter the " + selected.name;
            }
        }
        else if (FIND_TEXT(inputtext, 5)) //strike - dumb
        {
            if(withItem)
            {
                // Strike only prints text; no object state changes.
                output.text = "Wow! You use the force of " + inventory[inventoryItem].name + " against the " + selected.name + ".";
            }
            else if (selected != null)
            {
                output.text = "With your disgusing tendril fist, you violently thud against the " + selected.name + ".";
            }
            else
            {
                output.text = "You need something to actually strike!";
            }
           
        }
        else if (FIND_TEXT(inputtext, 6)) //TASTE SOMETHING
        {
            if (inInventoryTalk)
            {
                // Tasting shows the thing's taste string and prefers a named inventory item over
                // the highlighted object.
                output.text = inventory[inventoryItem].GetComponent<thing>().taste;
            }
            else if (selected != null)
            {
                output.text = selected.taste;
            }   
            else
            {
                output.text = "You need something to actually taste!";
            }
            if (selectedObject != null && selectedObject.name.Contains("GUN"))
            {
                win = true;
            }
        }
        else if (FIND_TEXT(inputtext, 7)) 
        {
            output.text = "You feel the rhythm and you feel the groove, but while you're jammin', you know there are cooler people out there.";
        } 
        else 
        {
            // Any input that matches no row falls through to here.
            output.text = "Your text is invalid.";
        }
    }

    IEnumerator FadeIn()
    {
        // The start screen stays fully opaque for 15 seconds before it fades.
        yield return new WaitForSeconds(15);
        float count = 1f;
        // Alpha drops by the frame time, so the fade takes about one second and ends slightly
        // below zero.
        while (count >= 0)
        {
            count -= Time.deltaTime;
            StartScreen.color = new Color(StartScreen.color.r, StartScreen.color.g, StartScreen.color.b, count);
            StartScreenText.color = new Color(StartScreenText.color.r, StartScreenText.color.g, StartScreenText.color.b, count);
            yield return null;
        }
    }

    IEnumerator FadeOut()
    {
        float count = 0f;
        // Raises alpha from 0 to 1 over about one second, setting the colour before each frame's
        // yield.
        while (count <= 1f)
        {
            endScreen.color = new Color(endScreen.color.r, endScreen.color.g, endScreen.color.b, count);
            endScreenText.color = new Color(endScreenText.color.r, endScreenText.color.g, endScreenText.color.b, count);
            yield return null;
            count += Time.deltaTime;
        }
    }

    IEnumerator quitGame()
    {
        yield return new WaitForSeconds(3);
        // Application.Quit has no effect inside the editor.
        if (endGame)
        {
            Application.Quit();
        }
    }

    private bool FIND_TEXT(string inputtext, int command)
    {
        // Matching works on whole space-separated words, so "LOOKING" does not match "LOOK". For
        // example, "INSPECT THE TV" matches command 1 through its first word.
        string[] words = inputtext.Split(' ');
        for (int i = 0; i < library[command].Length; i++)
        {
            if (Array.IndexOf(words, library[command][i]) > -1)
            {
                return true;
            }
        }
        return false;
    }

    /*
            The next section is for the text predictions the user sees as the words are input
        */
    
    public string Finish_Selection(string currentWord)
    {
        // Returns an empty string when nothing matches, and Tab treats that as no suggestion.
        string returnWord = "";
        foreach (string[] words in library) 
        {
            foreach (string word in words)
            {
                // Contains matches anywhere in a word, not just at its start. The first hit in
                // library order wins, so library verbs are preferred over inventory names.
                if (word.Contains(currentWord))
                {
                    int index = playerInput.text.ToUpper().LastIndexOf(currentWord);
                    if (index > -1)
                    {
                        // Replaces the last occurrence of the fragment in the typed text with the
                        // full word and keeps the earlier words as typed.
                        returnWord = playerInput.text.Remove(index, currentWord.Length).Insert(index, word);
                    }
                    return returnWord;
                }
            }
        }
        if (inventorySpace > 0) 
        {
            for (int i = 0; i < inventorySpace; i++)
            {
                GameObject item = inventory[i];
                // Inventory names are compared with the uppercased fragment without changing their
                // case.
                if (item.name.Contains(currentWord))
                {
                    print("Yes! It contains " + item);
                    int index = playerInput.text.ToUpper().LastIndexOf(currentWord);
                    if (index > -1)
                    {
                        returnWord = playerInput.text.Remove(index, currentWord.Length).Insert(index, item.name);
                    }
                    return returnWord;
                }
            }
        }
        
        return returnWord;
    }
}
