// The start: registers the scenes and prefabs (Scenes.cs), loads the first scene (Menu, or the one named), then runs
// the game loop on typed commands, one a line (see the README).
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Last text printed for each Text or TextMesh component, so PrintTexts reports only changes;
    /// entries are never removed.
    /// </summary>
    static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Runs one typed command, then prints the texts that changed; false once the player quits.</summary>
    public static bool Run(string line)
    {
        // RemoveEmptyEntries drops repeated spaces, so "  frames  3 " gives frames and 3; a blank
        // line gives no words and lands on case null.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // When a case's arguments fail to parse, as in frames abc, the command falls to default
        // and prints the usage line.
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "frames" when words.Length > 1 && int.TryParse(words[1], out int n): Frames(n, words.Skip(2)); break;
            case "click" when words.Length > 1: Click(words[1]); break;
            case "show" when words.Length > 1: Show(words[1]); break;
            case "join" when words.Length > 1:
                if (!PhotonNetwork.RemotePlayerEnters(words[1])) Console.WriteLine("There is no open room to enter.");
                break;
            case "leave" when words.Length > 1:
                if (!PhotonNetwork.RemotePlayerLeaves(words[1])) Console.WriteLine(words[1] + " is not in the room.");
                break;
            case "spawn" when words.Length > 4 && int.TryParse(words[2], out int role) && float.TryParse(words[3], out float x) && float.TryParse(words[4], out float z):
                Spawn(words[1], role, new Vector3(x, 0, z));
                break;
            case "quit": return false;
            default: Console.WriteLine("Commands: frames N [KEY ...], click NAME, show NAME, join NICK, leave NICK, spawn NICK ROLE X Z, quit"); break;
        }
        // Runs after every command but quit, blank and unknown ones included.
        PrintTexts();
        return true;
    }

    /// <summary>
    /// All tokens are parsed before any frame runs, so one unknown token aborts the command with no
    /// frame played; every frame gets the same held keys and mouse values.
    /// </summary>
    static void Frames(int count, IEnumerable<string> keys)
    {
        var held = new List<KeyCode>();
        float mouseX = 0, mouseY = 0;
        foreach (string key in keys)
        {
            // Substring(7) drops the seven-character prefix MouseX= or MouseY=, and a later token
            // of either overrides an earlier one; key names match KeyCode ignoring case.
            if (key.StartsWith("MouseX=") && float.TryParse(key.Substring(7), out float x)) mouseX = x;
            else if (key.StartsWith("MouseY=") && float.TryParse(key.Substring(7), out float y)) mouseY = y;
            else if (Enum.TryParse(key, true, out KeyCode code)) held.Add(code);
            else { Console.WriteLine("No key " + key); return; }
        }
        // Texts print after each frame, so a change undone within the run still shows; a count of
        // zero or less plays nothing.
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(held, mouseX, mouseY);
            PrintTexts();
        }
    }

    // that player's avatar, as its client makes it, then the role its owner sends (PUN hands a new copy the buffered RPCs)
    static void Spawn(string nickName, int role, Vector3 at)
    {
        GameObject avatar = PhotonNetwork.RemoteInstantiate(nickName, "PhotonPrefabs/PlayerAvatar", at, Quaternion.identity);
        // Null means the nickname is no remote player in the current room; an exception from the
        // RPC goes to standard error instead of ending the loop.
        if (avatar == null) Console.WriteLine(nickName + " is not in the room.");
        else try { avatar.GetComponent<PhotonView>().RPC("RPC_AddChar", RpcTarget.All, role); }
            catch (Exception e) { Console.Error.WriteLine(e); }
    }

    static void Click(string name)
    {
        // The first active object with the name wins; a Button is preferred to an
        // IPointerClickHandler, and an object with neither is ignored silently.
        GameObject target = Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (target == null) Console.WriteLine("No active " + name + " to click.");
        else if (target.GetComponent<Button>() != null) target.GetComponent<Button>().onClick.Invoke();
        else target.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
    }

    static void Show(string name)
    {
        GameObject target = Engine.Objects.FirstOrDefault(g => g.name == name);
        Console.WriteLine(target == null ? "No " + name + "."
            : name + " at " + target.transform.position + ", angles " + target.transform.eulerAngles + ", active " + target.activeInHierarchy);
    }

    static void PrintTexts()
    {
        foreach (GameObject g in Engine.Objects)
            foreach (Component c in new Component[] { g.GetComponent<Text>(), g.GetComponent<TextMesh>() })
            {
                if (c == null) continue;
                string text = c is Text t ? t.text : ((TextMesh)c).text;
                // A component first seen with empty text prints nothing; afterwards any change
                // prints, even back to empty, which shows the object's name and a colon alone.
                if (shown.TryGetValue(c, out string old) ? old == text : text == "") continue;
                shown[c] = text;
                Console.WriteLine(g.name + ": " + text);
            }
    }
}
