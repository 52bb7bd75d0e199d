using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace FarmFrenzy.Tests
{
    // The program started as the README starts it: the host's own build on a fresh data folder, fed a player's commands
    // one at a time, each answered with what the host printed for it. With cheats, it runs from a copy of the build whose
    // streaming assets hold the game's tester cheat file.
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// Sent after every command; the host's echo of it, "&gt; " plus this text, marks where
        /// that command's answer ends.
        /// </summary>
        private const string End = "objects <end of command>";
        /// <summary>
        /// The copy is made once and shared by every cheat game in the run; it copies every file of
        /// the build.
        /// </summary>
        private static readonly Lazy<string> CheatBuild = new Lazy<string>(() =>
        {
            var copy = Path.Combine(Path.GetTempPath(), "ff-cheats-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(copy, Path.GetRelativePath(AppContext.BaseDirectory, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // An empty file: its presence in StreamingAssets is what puts the cheat file in place.
            File.WriteAllText(Path.Combine(copy, "StreamingAssets", "GoneWithTheWind"), "");
            return copy;
        });

        private readonly string _build;
        private Process _process;

        public Game(bool cheats = false)
        {
            // Without cheats the host runs straight from the tests' own output folder.
            _build = cheats ? CheatBuild.Value : AppContext.BaseDirectory;
            Start();
        }

        /// <summary>
        /// A fresh folder for each Game, used as both the data folder and HOME; Dispose deletes it.
        /// </summary>
        public string Data { get; } = Path.Combine(Path.GetTempPath(), "ff-game-" + Guid.NewGuid().ToString("N"));

        // The game's saved profiles, where its ProfileProvider keeps them on Linux.
        public string Profiles => Path.Combine(Data, "Farm Frenzy Refreshed", "SE");

        // Runs the commands and returns what they printed; a command the host refuses ("! ...") fails the test. A press
        // that meets the frame in which a tutorial step holds clicks (as each step does, even with tutorials off, when a
        // goods or animal it waits for happens to come) is pressed again two frames on, as a player would.
        public string Do(params string[] commands)
        {
            var output = new StringBuilder();
            foreach (var command in commands)
            {
                var answer = Try(command);
                // A refused click is retried only once; a second refusal falls through to the
                // check below.
                if (answer.Contains(" does not take clicks now.")) answer = Try("frames 2", command);
                // Only lines that start with "! " count as refusals; other text in the answer does
                // not fail the test.
                var refused = answer.Split('\n').FirstOrDefault(l => l.StartsWith("! "));
                if (refused != null) throw new InvalidOperationException($"{refused} in:\n{output}{answer}");
                output.Append(answer);
            }

            return output.ToString();
        }

        // Runs the commands and returns what they printed, refusals included.
        public string Try(params string[] commands)
        {
            var output = new StringBuilder();
            foreach (var command in commands)
            {
                _process.StandardInput.WriteLine(command);
                _process.StandardInput.WriteLine(End);
                // Without the flush the host may not see the command, and ReadLine below would
                // wait forever.
                _process.StandardInput.Flush();
                string line;
                while ((line = _process.StandardOutput.ReadLine()) != "> " + End)
                    output.AppendLine(line ?? throw new InvalidOperationException("The host ended:\n" + output));
            }

            return output.ToString();
        }

        // A new player who names themself on the splash's name window.
        public Game NewPlayer(string name)
        {
            Do("wait 10", "type InputField " + name, "press Ok", "wait 1");
            return this;
        }

        // Turns tutorials off in the main screen's settings: only the dialogs show then.
        public Game TutorialsOff()
        {
            Do("press MainScreenBottom/Settings", "wait 1", "toggle TutorialToggle off", "press SettingsWindow/Hide", "wait 1");
            return this;
        }

        // Closes the tutorial dialogs that show, one after another, in the level or on the map.
        public void CloseDialogs()
        {
            // Each pass waits three seconds, lists the Close buttons and presses the first; the
            // loop ends when none is listed.
            for (string close; (close = Do("wait 3", "buttons TutorialWindow/Close").Split('\n').FirstOrDefault(l => l.StartsWith("  "))) != null;)
                Do("press " + close.Trim());
        }

        // Lets game time run, half a second at a time, until the answer to the command shows the text (or, with shows
        // false, stops showing it), at most for the seconds given; returns the last answer.
        public string Until(string text, string ask = "texts", int seconds = 60, bool shows = true)
        {
            var answer = Do(ask);
            // Two half-second waits per second, so 60 seconds means at most 120 waits. On timeout
            // it returns without failing, and the caller's assert decides.
            for (var i = 0; i < seconds * 2 && answer.Contains(text) != shows; i++) answer = Do("wait 0.5", ask);
            return answer;
        }

        // Waits until goods of that name lie in the field, gives them two seconds to land, then picks one up.
        public void PickUp(string goods)
        {
            Until("  " + goods + "\n", "objects " + goods);
            // "#1" picks the first of several goods with the same name.
            Do("wait 2", "click " + goods + "#1", "wait 1");
        }

        // Plays the calendar's selected day: its briefing hidden, its tutorial dialogs closed.
        public void StartDay()
        {
            Do("press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
            CloseDialogs();
        }

        // Plays the calendar's selected day and wins it with the tester cheat (key Alpha1), after the seconds given (a later
        // win gives fewer stars), then goes back to the map.
        public string WinDay(int seconds = 0)
        {
            StartDay();
            // With 0 the cheat wins at once, for the best time grade.
            if (seconds > 0) Do("wait " + seconds);
            var won = Do("key Alpha1", "wait 3", "texts");
            Do("press CompleteNext", "wait 3");
            CloseDialogs();
            return won;
        }

        // Quits and starts the program again on the same data folder.
        public void Restart()
        {
            Stop();
            Start();
        }

        public void Dispose()
        {
            Stop();
            // Deleted only after Stop, so the host no longer uses the folder.
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
        }

        private void Start()
        {
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in new[] { Path.Combine(_build, "FarmFrenzy.Host.dll"), "--data", Data }) info.ArgumentList.Add(arg);
            info.Environment["HOME"] = Data; // the player's home, where the game puts its documents folder
            _process = Process.Start(info);
            // Standard error is redirected and drained, then discarded, so a full pipe never
            // blocks the host.
            _process.ErrorDataReceived += (_, _) => { };
            _process.BeginErrorReadLine();
            // Waits for the host's first answer, so a Game is ready once constructed; Try is used
            // so a refusal here does not throw.
            Try("frames 1");
        }

        private void Stop()
        {
            if (_process == null) return;
            _process.StandardInput.WriteLine("quit");
            _process.StandardInput.Close();
            // The host gets ten seconds to quit after "quit" and the closed input, then it is
            // killed.
            if (!_process.WaitForExit(10000)) _process.Kill();
            _process.Dispose();
            _process = null;
        }
    }
}
