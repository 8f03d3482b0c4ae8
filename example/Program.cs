// The start: does the engine's part. It registers the two scene builds, loads MenuScene and reads
// one command a line until ExitGame or the end of input, printing the screen after each:
//   Component.Method [arg]   taps the button wired to that method (arg: a number or an object's name)
//   wait SECONDS             runs frames for that much game time
//   touch NAME [OTHER]       OTHER (default Player) meets NAME, as the physics engine reports it
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static bool running;

    static Example() => Application.quitting += () => running = false;

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line);
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static string Start()
    {
        SceneManager.builds["MenuScene"] = Scenes.BuildMenu;
        SceneManager.builds["GameScene"] = Scenes.BuildGame;
        running = true;
        SceneManager.LoadScene("MenuScene");
        Engine.Step(0);
        return Screen();
    }

    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait")
        {
            for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / Engine.step); i > 0; i--) Engine.Step(Engine.step);
        }
        else if (words[0] == "touch")
        {
            Touch(Find(words[1]), Find(words.Length > 2 ? words[2] : "Player"));
        }
        else
        {
            string[] call = words[0].Split('.');
            UnityEngine.Object target = UnityEngine.Object.FindObjectOfType(typeof(Scenes).Assembly.GetType(call[0], true))
                ?? throw new ArgumentException("no active " + call[0]);
            MethodInfo method = target.GetType().GetMethod(call[1]) ?? throw new ArgumentException("no method " + words[0]);
            object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject)
                ? Find(words[1]) : Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        Engine.Step(0);
        return Screen();
    }

    /// <summary>
    /// OnTriggerEnter to both when either has a trigger collider, else OnCollisionEnter then
    /// OnCollisionStay.
    /// </summary>
    static void Touch(GameObject thing, GameObject other)
    {
        Collider thingCollider = thing.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>();
        if (thingCollider.isTrigger || otherCollider.isTrigger)
        {
            thing.SendMessage("OnTriggerEnter", otherCollider);
            other.SendMessage("OnTriggerEnter", thingCollider);
            return;
        }
        foreach (string message in new[] { "OnCollisionEnter", "OnCollisionStay" })
        {
            thing.SendMessage(message, new Collision { gameObject = other });
            other.SendMessage(message, new Collision { gameObject = thing });
        }
    }

    static GameObject Find(string name) =>
        GameObject.Find(name) ?? GameObject.Find(name + "(Clone)") ?? throw new ArgumentException("no active " + name);

    /// <summary>
    /// The texts of active objects, the active panels, the bars' widths, the player's position and
    /// velocity.
    /// </summary>
    static string Screen()
    {
        List<string> lines = new List<string>
        {
            "texts: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.gameObject.name + "=" + t.text)),
            "panels: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(n => n.EndsWith("Panel"))),
        };
        Image[] bars = UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.gameObject.name.EndsWith("Bar")).ToArray();
        if (bars.Length > 0) lines.Add("bars: " + string.Join(", ", bars.Select(b => b.gameObject.name + "=" + b.rectTransform.rect.width.ToString("0.#", CultureInfo.InvariantCulture))));
        GameObject player = GameObject.Find("Player");
        if (player != null) lines.Add($"player: position {player.transform.position}, velocity {player.GetComponent<Rigidbody>().velocity}");
        return string.Join(Environment.NewLine, lines);
    }
}
