using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The room as Unity's scene held it: the objects and fields that the scripts read, nothing else.
// The player starts outside, facing away from the house; the things' texts stay at thing's defaults.
public static class Room
{
    /// <summary>
    /// Clears the scene and the keyboard first, so each call gives a fresh room; the tests build
    /// again between runs.
    /// </summary>
    public static Player Build()
    {
        Application.NewScene();
        Keyboard.Clear();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Player player = new GameObject("Player").AddComponent<Player>();
        Transform look = Child("look", player.transform, new Vector3(0, 1.6f, 0));
        Set(player, "cam", Child("camera", look, new Vector3(0, 0, 0)).gameObject.AddComponent<Camera>());
        Set(player, "playerRoot", player.transform);
        Set(player, "lookRoot", look);
        Set(player, "playerInput", new GameObject("playerInput").AddComponent<InputField>());
        T UI<T>(string field) where T : Graphic, new()
        {
            T ui = new GameObject(field).AddComponent<T>();
            Set(player, field, ui);
            return ui;
        }
        UI<Text>("output");
        UI<Text>("highlighted");
        UI<Text>("inventory_names");
        UI<Text>("autosuggest");
        UI<Image>("StartScreen").color = new Color(0, 0, 0, 1);
        UI<Text>("StartScreenText").text = "Press Space to start.";
        UI<Image>("endScreen").color = new Color(0, 0, 0, 0);
        Text end = UI<Text>("endScreenText");
        end.text = "You found the gun.";
        end.color = new Color(1, 1, 1, 0);

        // outside, behind the player: the door turns on its hinge, 2 to the side of its middle
        frontDoor door = Thing<frontDoor>("FRONT DOOR", new Vector3(-2, 1.6f, -6), 0.5f);
        door.thingName = "door";
        // With the door unturned, x -2 plus this 2 puts the collider's middle at x 0, z -6.
        door.GetComponent<Collider>().center = new Vector3(2, 0, 0);
        thing hallway = Thing<thing>("HALLWAY", new Vector3(0, 1.6f, -9), 0.5f);
        hallway.isLocation = true;
        // It has no parent, so (0, 0, -30) is a world position: the tests expect ENTER to leave
        // the player at z -30, 5 short of the TV and drawer at z -35.
        hallway.playerSpot = Child("playerSpot", null, new Vector3(0, 0, -30));
        Thing<welcomeMat>("WELCOME MAT", new Vector3(0, 0, -3), 0.4f);
        // Under the mat: same x and z, lower down.
        key doorKey = Thing<key>("KEY", new Vector3(0, -0.25f, -3), 0.25f, true);
        doorKey.thingName = "key";
        Set(doorKey, "door", door);

        // inside, ahead of the spot: the TV on the drawer; the paper to the left; the cabinet to the right
        Thing<TV>("TV", new Vector3(0, 1.6f, -35), 0.3f).channel = Hidden("channel");
        Set(Thing<drawer>("DRAWER", new Vector3(0, 0, -35), 0.3f), "moveable_Drawer", Child("moveable_Drawer", null, new Vector3(0, 0, -35)).gameObject);
        paper note = Thing<paper>("PAPER", new Vector3(5, 1.6f, -30), 0.3f, true);
        note.thingName = "paper";
        note.unwrinkledPaper = Hidden("unwrinkledPaper");
        cabinet_and_safe cabinet = Thing<cabinet_and_safe>("CABINET", new Vector3(-5, 1.6f, -30), 1);
        Set(cabinet, "door", new GameObject("cabinet door"));
        Set(cabinet, "vault", new GameObject("vault door"));
        Thing<thing>("GUN", new Vector3(-6.5f, 1.6f, -30), 0.3f, true);
        return player;
    }

    // what a player sees of a text or an image: its text, "(shown)", or "" when it is hidden
    public static string Seen(Graphic graphic)
    {
        // A Text whose text is empty also reads as hidden.
        return !graphic.gameObject.activeSelf || graphic.color.a <= 0 ? "" : graphic is Text text ? text.text : "(shown)";
    }

    /// <summary>
    /// Every thing gets a sphere collider so Physics.SphereCast can find it; radius is that
    /// sphere's.
    /// </summary>
    static T Thing<T>(string name, Vector3 position, float radius, bool inventoryItem = false) where T : thing, new()
    {
        T thing = new GameObject(name).AddComponent<T>();
        thing.transform.localPosition = position;
        thing.gameObject.AddComponent<Collider>().radius = radius;
        if (inventoryItem)
        {
            // TAKE turns both off
            thing.inventoryItem = true;
            thing.gameObject.AddComponent<MeshRenderer>();
        }
        return thing;
    }

    /// <summary>
    /// A null parent makes localPosition the world position.
    /// </summary>
    static Transform Child(string name, Transform parent, Vector3 localPosition)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        child.localPosition = localPosition;
        return child;
    }

    // the art is not here: a blank image stands for it
    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.AddComponent<Image>();
        hidden.SetActive(false);
        return hidden;
    }

    // as Unity's loading sets a script's private [SerializeField] fields
    static void Set(object script, string field, object value)
    {
        // A private field declared on a base class is not found, and a wrong name gives null, so
        // this throws a NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
