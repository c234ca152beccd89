using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: what each one holds, with its fields set as the scene would set them.
/// </summary>
public static class Scenes
{
    static Scenes()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("LevelSelection", LevelSelection);
    }

    // Loads the scene and runs the frames that wake and start it.
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(2);
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>()[0];
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent);
        made.SetActive(active);
        return made;
    }

    static Image LoadingDialog(out Transform dialog)
    {
        dialog = Make("Loading Dialog", null, false).transform;
        return Make("Filler", dialog).AddComponent<Image>();
    }

    static void MainMenu()
    {
        var menu = Make("Main Menu");
        menu.AddComponent<AudioSource>();
        var script = menu.AddComponent<MainMenu>();
        script.LoadingFiller = LoadingDialog(out script.LoadingDailog);
    }

    static void LevelSelection()
    {
        var selection = Make("Level Selection");
        selection.AddComponent<AudioSource>();
        var script = selection.AddComponent<LevelSelection>();
        script.LoadingFiller = LoadingDialog(out script.LoadingDailog);
        script.levelContainers = new GameObject[3];
        script.levelBtns = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            if (i % 4 == 0)
            {
                script.levelContainers[i / 4] = Make("Levels " + (i + 1) + "-" + (i + 4), null, i == 0);
            }
            script.levelBtns[i] = Make("Level " + (i + 1), script.levelContainers[i / 4].transform);
            script.levelBtns[i].AddComponent<Button>().interactable = false;
        }
        script.rightBtn = Make("Right", null, false);
        script.leftBtn = Make("Left");
    }
}
