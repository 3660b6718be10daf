// The host: does the engine's part for the scripts in src/. It builds the scene's objects, starts
// them, sets the control that each input line names, runs a frame and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

static class Host
{
    private static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    private static readonly MonsterController[] slots = new MonsterController[8];
    private static Output output;
    private static PlayerInfo info;

    /// <summary>
    /// The CR dropdown's entries: value 0 is 1/4, 1 is 1/2, 2 is 3/4, then CR + 2.
    /// </summary>
    private static readonly string[] crEntries = new[] { "1/4", "1/2", "3/4" }
        .Concat(Enumerable.Range(1, 30).Select(n => n.ToString())).ToArray();

    static void Main()
    {
        output = Add<Output>(new GameObject("Output"));
        info = Add<PlayerInfo>(new GameObject("Player info"));
        info.playerCountDD.onValueChanged += info.updateCount;
        info.playerLvlDD.onValueChanged += info.updateLevel;
        GameObject monsters = new GameObject("Monster Info");
        for(int i = 0; i < slots.Length; i++)
        {
            MonsterController slot = slots[i] = Add<MonsterController>(new GameObject("Monster" + (i + 1), monsters));
            slot.countDD.onValueChanged += slot.count_changed;
            slot.crDD.onValueChanged += slot.CR_Changed;
            slot.monNameIF.onValueChanged += slot.name_Change;
            slot.xpIF.onValueChanged += slot.XP_Changed;
            slot.noteIF.onValueChanged += slot.note_Change;
        }
        Call("Start");
        Frame();
        string line;
        while((line = Console.ReadLine()) != null)
        {
            Run(() => Act(line));
            Frame();
        }
    }

    /// <summary>
    /// Adds the script with a new control in each of its TextMesh Pro fields, as the scene holds them.
    /// </summary>
    private static T Add<T>(GameObject gameObject) where T : MonoBehaviour, new()
    {
        T script = gameObject.AddComponent<T>();
        foreach(FieldInfo field in typeof(T).GetFields().Where(f => f.FieldType.Namespace == "TMPro"))
        {
            field.SetValue(script, Activator.CreateInstance(field.FieldType));
        }
        scripts.Add(script);
        return script;
    }

    /// <summary>
    /// Calls a private message method such as Start or Update on each script that has it.
    /// </summary>
    private static void Call(string method)
    {
        foreach(MonoBehaviour script in scripts)
        {
            MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            if(found != null)
            {
                Run(() => found.Invoke(script, null));
            }
        }
    }

    /// <summary>
    /// As Unity's console does, prints an exception as one line and goes on.
    /// </summary>
    private static void Run(Action action)
    {
        try
        {
            action();
        }
        catch(Exception e)
        {
            Exception shown = e is TargetInvocationException ? e.InnerException : e;
            Console.WriteLine(shown.GetType().Name + ": " + shown.Message);
        }
    }

    private static void Act(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch(words[0])
        {
            case "players": info.playerCountDD.value = int.Parse(rest) - 1; return;
            case "level": info.playerLvlDD.value = int.Parse(rest) - 1; return;
            case "file": output.fileName.text = rest; return;
            case "save": output.SaveEncounter(); return;
            case "load": output.LoadEn(); return;
        }
        MonsterController slot = slots[int.Parse(words[0]) - 1];
        words = rest.Split(' ', 2);
        string entry = words.Length > 1 ? words[1] : "";
        switch(words[0])
        {
            case "name": slot.monNameIF.text = entry; break;
            case "xp": slot.xpIF.text = entry; break;
            case "note": slot.noteIF.text = entry; break;
            case "count": slot.countDD.value = int.Parse(entry); break;
            case "save": slot.SaveMonster(); break;
            case "cr":
                int value = Array.IndexOf(crEntries, entry);
                if(value < 0)
                {
                    throw new ArgumentException("the CR dropdown has no entry " + entry);
                }
                slot.crDD.value = value;
                break;
            default: throw new ArgumentException("unknown action: " + line);
        }
    }

    private static void Frame()
    {
        Call("Update");
        Console.WriteLine("Party: {0} players at level {1}. Easy {2}, Medium {3}, Hard {4}, Deadly {5}",
            info.playerCountDD.value + 1, info.playerLvlDD.value + 1, output.easy.text, output.med.text, output.hard.text, output.deadly.text);
        foreach(MonsterController slot in slots.Where(s => !string.IsNullOrEmpty(s.monNameIF.text) || s.countDD.value != 0))
        {
            Console.WriteLine("{0}: {1}, {2} xp, CR {3}, count {4}, note {5}",
                slot.name, slot.monNameIF.text, slot.xpIF.text, crEntries[slot.crDD.value], slot.countDD.value, slot.noteIF.text);
        }
        Console.WriteLine("Total {0} x {1} = {2}, CR {3}: {4}", output.TotExp.text, output.Multi.text, output.EXp.text, output.CR.text, output.ER.text);
        Console.WriteLine();
    }
}
