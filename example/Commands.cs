using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start's commands: what the host sends with UnitySendMessage, the finger, keys, taps on
/// buttons, slider moves and the passing of time; one frame runs after each.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "":
                return;
            case "press":
                Input.mousePosition = Point(rest);
                Input.PressKey(KeyCode.Mouse0);
                break;
            case "move":
                Input.mousePosition = Point(rest);
                break;
            case "release":
                Input.ReleaseKey(KeyCode.Mouse0);
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(rest);
                Input.PressKey(key);
                Engine.RunFrame();
                Input.ReleaseKey(key);
                break;
            case "click":
                Active(rest)?.GetComponent<Button>().onClick.Invoke();
                break;
            case "slide":
                string[] slide = rest.Split(' ');
                Slider slider = Active(slide[0])?.GetComponent<Slider>();
                if (slider != null)
                {
                    slider.value = Number(slide[1]);
                }
                break;
            case "wait":
                int frames = (int)Math.Round(Number(rest) / Time.deltaTime);
                for (int i = 1; i < frames; i++)
                {
                    Engine.RunFrame();
                }
                break;
            case "screen":
                Console.Write(Screen());
                break;
            default:
                string[] target = words[0].Split('.');
                Active(target[0])?.SendMessage(target[1], rest);
                break;
        }
        Engine.RunFrame();
    }

    /// <summary>
    /// What a player would see and hear: the ball's and the touch icon's screen points, the texts,
    /// the images with their sprites, the volume and the clips playing.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        Vector3 ball = Camera.main.WorldToScreenPoint(GameObject.Find("Ball").transform.position);
        screen.AppendLine(Format("Ball at {0:F0} {1:F0}", ball.x, ball.y));
        GameObject icon = GameObject.Find("TouchIcon");
        if (icon != null)
        {
            screen.AppendLine(Format("TouchIcon at {0:F0} {1:F0}", icon.transform.position.x, icon.transform.position.y));
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            screen.AppendLine(text.name + ": " + text.text);
        }
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite != null))
        {
            screen.AppendLine(Format("{0}: image {1}x{2}", image.name, image.sprite.rect.width, image.sprite.rect.height));
        }
        screen.AppendLine(Format("volume: {0:F2}", AudioListener.volume));
        var clips = UnityEngine.Object.FindObjectsOfType<AudioSource>().SelectMany(s => s.playingClips).Select(c => c.name);
        screen.AppendLine("playing: " + string.Join(", ", clips));
        return screen.ToString();
    }

    /// <summary>
    /// The active object of that name; a hidden one can't be reached, as on the phone.
    /// </summary>
    static GameObject Active(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            Console.Error.WriteLine("no active object " + name);
        }
        return found;
    }

    static string Format(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static Vector3 Point(string text)
    {
        string[] xy = text.Split(' ');
        return new Vector3(Number(xy[0]), Number(xy[1]));
    }
}
