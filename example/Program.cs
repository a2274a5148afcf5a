// The host's part: loads the first scene, runs frames and plays the game from the commands on
// standard input, one a line; at the end of input it saves PlayerPrefs, as Unity does on quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builders must be registered before the first load runs.
Scenes.Register();
SceneManager.LoadScene("MainMenu");
// LoadScene only records the name, so this first 1/60 s frame builds MainMenu and runs Awake and
// Start before any command is read.
Engine.Step(1 / 60f);
string line;
while ((line = Console.ReadLine()) != null)
{
    // A blank line gives an empty array, which Run treats as no command.
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        Run(w);
    }
    catch (Exception e)
    {
        Console.WriteLine("Error: " + e.Message);
    }
}
PlayerPrefs.Save();

static GameObject Find(string name)
{
    return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
}

static void Run(string[] w)
{
    switch (w.FirstOrDefault())
    {
        case null:
            break;
        case "wait":
            // Whole 1/60 s frames are stepped: "wait 0.5" gives Math.Round(30) = 30 frames, and
            // "wait 0.01" rounds 0.6 up to 1 frame.
            for (int i = 0; i < Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60); i++)
            {
                Engine.Step(1 / 60f);
            }
            break;
        case "call":
            // The optional fourth word names an object that is passed as the message argument;
            // without it, only methods with no parameters can receive the message.
            Find(w[1]).SendMessage(w[2], w.Length > 3 ? Find(w[3]) : null);
            break;
        case "set":
        case "get":
            Member(w);
            break;
        case "enter":
            // The trigger messages pass the second object's first Collider, which is null if it
            // has none.
            Find(w[1]).SendMessage("OnTriggerEnter", Find(w[2]).GetComponent<Collider>());
            break;
        case "exit":
            Find(w[1]).SendMessage("OnTriggerExit", Find(w[2]).GetComponent<Collider>());
            break;
        case "hit":
            Find(w[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = Find(w[2]) });
            break;
        case "mouse":
            // Any first word other than "1" releases button 0, and the scroll axis is 0 when its
            // word is left out.
            Input.mouseHeld = w[1] == "1";
            Input.axes["Mouse X"] = float.Parse(w[2], CultureInfo.InvariantCulture);
            Input.axes["Mouse Y"] = float.Parse(w[3], CultureInfo.InvariantCulture);
            Input.axes["Mouse ScrollWheel"] = w.Length > 4 ? float.Parse(w[4], CultureInfo.InvariantCulture) : 0;
            break;
        case "show":
            Console.WriteLine("scene " + SceneManager.loadedScene);
            foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy))
            {
                Text text = g.GetComponent<Text>();
                Console.WriteLine("  " + g.name + (text ? ": " + text.text : ""));
            }
            break;
        default:
            throw new ArgumentException("unknown command " + w[0]);
    }
}

// set OBJ MEMBER VALUE or get OBJ MEMBER, on the component of OBJ that has the member.
static void Member(string[] w)
{
    // Components are tried in the order they were added, with Transform first, so the first one
    // with a field or property of that name wins.
    foreach (Component c in Find(w[1]).components)
    {
        foreach (MemberInfo m in c.GetType().GetMember(w[2]).Where(m => m is FieldInfo || m is PropertyInfo))
        {
            var field = m as FieldInfo;
            var property = m as PropertyInfo;
            if (w[0] == "get")
            {
                Console.WriteLine(w[1] + " " + w[2] + " = " + (field != null ? field.GetValue(c) : property.GetValue(c)));
                return;
            }
            // Invariant culture reads "2.5" as 2.5 whatever the machine's locale.
            object value = Convert.ChangeType(w[3], field?.FieldType ?? property.PropertyType, CultureInfo.InvariantCulture);
            if (field != null)
            {
                field.SetValue(c, value);
            }
            else
            {
                property.SetValue(c, value);
            }
            return;
        }
    }
    // Reached when no component of the object has a field or property of that name.
    throw new ArgumentException(w[1] + " has no member " + w[2]);
}
