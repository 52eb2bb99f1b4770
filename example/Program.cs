/*
 * Reads console commands, one per line, and turns each into engine actions: waiting a number of
 * seconds in fixed frames, sending a message with a typed argument, faking trigger or collision
 * events, or releasing a key. Do splits a line on spaces, dispatches on its first word and steps
 * the engine by one frame afterward. Bad input of the caught kinds prints an error line, and the
 * loop reads on. Argument converts the text after a message name to the type that
 * Engine.ArgumentType reports for the receiver.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: registers the scenes, loads the first and reads the player's input, one command a
/// line, until the input ends or the game quits. Every command but wait is followed by one frame.
/// </summary>
public static class Program
{
    public const float Frame = 1f / 60;

    public static void Main()
    {
        // Scenes must be registered before Load can find the first scene by name.
        Scenes.Register();
        Engine.Load("logo");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    public static void Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            switch (w[0])
            {
                case "wait":
                    // Seconds become a frame count by rounding, e.g. "wait 1" gives round(1 /
                    // (1/60)) = 60 steps; the loop stops early once the game quits, and a count of
                    // zero or less steps nothing.
                    for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Frame); i > 0 && !Engine.quit; i--)
                        Engine.Step(Frame);
                    return;
                case "send":
                    var target = Find(w[1]);
                    // With more than three words, everything after the message name is rejoined
                    // with single spaces and becomes one converted argument.
                    if (w.Length > 3)
                        target.SendMessage(w[2], Argument(target, w[2], string.Join(" ", w.Skip(3))));
                    else
                        target.SendMessage(w[2]);
                    break;
                case "enter":
                case "exit":
                    Active(w[1]).SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(w[2]).GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
                    break;
                case "hit":
                    var obj = Active(w[1]);
                    var other = Find(w[2]);
                    var body = other.GetComponent<Rigidbody>();
                    // Points from other toward obj, so the velocity below pushes other into obj
                    // with the given speed.
                    var way = obj.transform.position - other.transform.position;
                    if (body && w.Length > 3)
                        body.velocity = way / way.magnitude * float.Parse(w[3], CultureInfo.InvariantCulture);
                    obj.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>()), SendMessageOptions.DontRequireReceiver);
                    break;
                case "key":
                    Engine.Release(Enum.Parse<KeyCode>(w[1], true));
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]);
            }
            // Wait returns above because it has already stepped its own frames.
            Engine.Step(Frame);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException)
        {
            // ArgumentException also covers unknown commands, missing or switched-off objects and
            // unparsable key names.
            Console.WriteLine("error: " + e.Message);
        }
    }

    static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException("no object " + name);

    /// <summary>A collider of a switched-off object takes no part in physics.</summary>
    static GameObject Active(string name)
    {
        var go = Find(name);
        return go.activeInHierarchy ? go : throw new ArgumentException(name + " is switched off");
    }

    /// <summary>The value as the receiving method takes it: a scene object, one of its components, a number, a flag or text.</summary>
    static object Argument(GameObject target, string message, string value)
    {
        var type = Engine.ArgumentType(target, message);
        if (type == null || type == typeof(string))
            return value;
        if (type == typeof(GameObject))
            return Find(value);
        if (typeof(Component).IsAssignableFrom(type))
            return Find(value).GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, value, true);
        // Invariant culture makes "2.5" parse with a dot as the decimal point on any machine.
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
