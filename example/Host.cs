// The console host's side inside one player's load context: builds the scene, runs its first frame, and
// carries out the typed commands of one player (all but wait and net, which Program runs for every player).
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Host
    {
        /// <summary>Starts a player; the function it returns runs one command and answers false once the game quit.</summary>
        public static Func<string, bool> Start(int player, TextWriter output, TextWriter log)
        {
            Engine.player = player;
            Engine.Out = output;
            Engine.Err = log;
            Scene.Build();
            Engine.Load();
            Engine.Frame();
            return Run;
        }

        static bool Run(string line)
        {
            // An empty line gives no words, so words[0] in Command throws and the line is answered
            // as cannot read.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Command(words, line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Missing arguments (mouse 1 2 reads words[3]), bad numbers and unknown key names
                // from Enum.Parse all end here.
                Engine.Out.WriteLine("cannot read: " + line);
            }
            return !Engine.quit;
        }

        static void Command(string[] words, string line)
        {
            // This lookup runs for every command with two or more words, numbers included, but
            // only click, drag and type use the result.
            var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
            // With no second word, words[1] in the message below throws, so a bare drag or type is
            // answered as cannot read.
            if (target == null && (words[0] == "drag" || words[0] == "type"))
            {
                Engine.Out.WriteLine("nothing named " + words[1]);
                return;
            }
            switch (words[0])
            {
                case "frame":
                    Engine.Frame();
                    break;
                case "show":
                    Engine.Out.Write(Engine.Show());
                    break;
                case "click" when target == null:
                    // The rest of the line after "click " goes to PressGui, so names with spaces
                    // pass whole: click New Game asks for "New Game".
                    if (!Engine.PressGui(line.Substring(6))) Engine.Out.WriteLine("nothing named " + line.Substring(6));
                    Engine.Frame();
                    break;
                case "click":
                case "drag":
                    // The pointer is down at the object's position while OnClick or OnDrag is
                    // sent, with a frame on each side; drag's delta is words 2 and 3.
                    Input.Press(target.transform.position, true);
                    Engine.Frame();
                    if (words[0] == "click") UICamera.Notify(target, "OnClick", null);
                    else UICamera.Notify(target, "OnDrag", new Vector2(float.Parse(words[2]), float.Parse(words[3])));
                    Input.Release();
                    Engine.Frame();
                    break;
                case "type":
                    // Words from the third on are rejoined with single spaces, and no frame
                    // follows.
                    target.transform.GetComponentInChildren<UILabel>().text = string.Join(" ", words, 2, words.Length - 2);
                    break;
                case "mouse":
                    // mouse x1 y1 x2 y2 presses at the first point, moves to the second and
                    // releases, with a frame after each step.
                    Input.Press(new Vector3(float.Parse(words[1]), float.Parse(words[2])), false);
                    Engine.Frame();
                    Input.mousePosition = new Vector3(float.Parse(words[3]), float.Parse(words[4]));
                    Engine.Frame();
                    Input.Release();
                    Engine.Frame();
                    break;
                case "scroll":
                    // scroll -3 gives three Scroll(-1) calls, each followed by a frame; scroll 0
                    // does nothing.
                    for (int i = Math.Abs(int.Parse(words[1])); i > 0; i--)
                    {
                        Input.Scroll(Math.Sign(int.Parse(words[1])));
                        Engine.Frame();
                    }
                    break;
                case "pinch":
                    EasyTouch.Pinch(float.Parse(words[1]));
                    Engine.Frame();
                    break;
                case "hold":
                    // The key stays held across later frames until a release command names it.
                    Input.Hold(Enum.Parse<KeyCode>(words[1]));
                    Engine.Frame();
                    break;
                case "release":
                    Input.Release(Enum.Parse<KeyCode>(words[1]));
                    Engine.Frame();
                    break;
                default:
                    Engine.Out.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }
}
