// The start: does Unity's part and no more. It builds the scene from blank placeholder prefabs,
// calls Start on each script, then runs one frame per line of standard input with that key down.
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotia;
using UnityEngine;

public class Scene
{
    public readonly List<GameObject> prefabs = new List<GameObject>();
    public ChuckSubInstance chuck;
    public RotateAround rotateAround;
    // Each line read is fed to this event; its listener runs the frame.
    public readonly UnityEventString keyEvent = new UnityEventString();

    /// <summary>
    /// Each test calls Build in the same process, so it first empties the static GameObject.all
    /// list. Without that, Shown would also list objects left over from earlier scenes.
    /// </summary>
    public static Scene Build()
    {
        GameObject.all.Clear();
        Scene scene = new Scene();
        // Every frame lasts a fixed sixtieth of a second; a test sets rotationSpeed to 90 /
        // deltaTime so that one frame turns exactly 90 degrees.
        Time.deltaTime = 1f / 60;

        GameObject sequencer = new GameObject("sequencer");
        scene.chuck = sequencer.AddComponent<ChuckSubInstance>();
        EditView view = sequencer.AddComponent<EditView>();
        // Each array's length comes from EditView and gets one named placeholder per pitch index,
        // such as rainPitch0 and rainPitch1; tests find their clones by that name plus "(Clone)".
        for (int pitch = 0; pitch < view.the_rainPitchPrefab.Length; pitch++)
            view.the_rainPitchPrefab[pitch] = scene.Prefab("rainPitch" + pitch);
        for (int pitch = 0; pitch < view.the_thunderPitchPrefab.Length; pitch++)
            view.the_thunderPitchPrefab[pitch] = scene.Prefab("thunderPitch" + pitch);
        for (int pitch = 0; pitch < view.the_snowPitchPrefab.Length; pitch++)
            view.the_snowPitchPrefab[pitch] = scene.Prefab("snowPitch" + pitch);
        view.the_cloudPrefab = scene.Prefab("cloud");
        view.the_rainPrefab = scene.Prefab("rainPerformance");
        view.the_thunderPrefab = scene.Prefab("thunderPerformance");
        view.the_snowPrefab = scene.Prefab("snowPerformance");
        view.the_umbrellaPrefab = scene.Prefab("umbrella");
        view.the_closedPrefab = scene.Prefab("closed");
        view.the_flashPrefab = scene.Prefab("flash");

        GameObject orbiter = new GameObject("orbiter");
        orbiter.transform.position = new Vector3(20, -4.5f, 0);
        scene.rotateAround = orbiter.AddComponent<RotateAround>();
        scene.rotateAround.rotationSpeed = 30;

        // Start is sent once, only after every prefab field is filled, as Unity calls Start before
        // the first Update.
        sequencer.SendMessage("Start");
        orbiter.SendMessage("Start");
        // Each Invoke is one frame: it sets the key that GetKeyDown compares against, then updates
        // the sequencer and then the orbiter. The key stays set until the next Invoke.
        scene.keyEvent.AddListener(key =>
        {
            Input.keyDown = key;
            sequencer.SendMessage("Update");
            orbiter.SendMessage("Update");
        });
        return scene;
    }

    private GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefabs.Add(prefab);
        return prefab;
    }

    // The active objects of the scene, leaving out the prefabs.
    public IEnumerable<GameObject> Shown()
    {
        // Placeholders are active too, so without the Contains check every template would print
        // alongside its clones.
        return GameObject.all.Where(o => o.activeSelf && !prefabs.Contains(o));
    }
}

public static class Program
{
    public static void Main()
    {
        Scene scene = Scene.Build();
        string line;
        // Frames count from 1, and the loop ends when standard input ends and ReadLine returns
        // null.
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            // Trimming lets a line such as "d\r" still match the key name "d".
            string key = line.Trim();
            scene.keyEvent.Invoke(key);
            Console.WriteLine("frame " + frame + ", key " + key);
            foreach (GameObject shown in scene.Shown())
                Console.WriteLine("  " + shown.name + " at " + shown.transform.position + " scale " + shown.transform.localScale);
            // The ints dictionary keeps the last value of each global, so every frame prints all
            // of them. Events are cleared just after, so each frame lists only those broadcast
            // during it.
            Console.WriteLine("  told ChucK: " + string.Join(", ", scene.chuck.ints.Select(pair => pair.Key + "=" + pair.Value).Concat(scene.chuck.events)));
            scene.chuck.events.Clear();
        }
    }
}
