using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Vellebex.Maze.Tests
{
    /// <summary>
    /// One window thread with a message loop, as Program.Main gives the program; the program's
    /// windows are made and touched only on it. The tests run in the build output folder, as the
    /// README's start command does.
    /// </summary>
    public static class WindowThread
    {
        private static readonly Control _Control = Start();

        private static Control Start()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Control control = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static T Invoke<T>(Func<T> func)
        {
            return (T)_Control.Invoke(func);
        }

        public static void Invoke(Action action)
        {
            _Control.Invoke(action);
        }

        /// <summary>Starts the action on the window thread without waiting for it, as a click would.</summary>
        public static void Post(Action action)
        {
            _Control.BeginInvoke(action);
        }

        public static Form[] OpenForms()
        {
            return Invoke(() => Application.OpenForms.Cast<Form>().ToArray());
        }

        /// <summary>Waits for a message box to open and returns it.</summary>
        public static Form WaitForMessageBox()
        {
            Form box = null;
            WaitFor(() => (box = OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null);
            return box;
        }

        /// <summary>Answers the message box with its first button, as a user would, and returns its text.</summary>
        public static string Answer(Form box)
        {
            return Invoke(() =>
            {
                var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                ((Button[])box.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box))[0].PerformClick();
                return text;
            });
        }

        public static void CloseAll()
        {
            Invoke(() =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    form.Close();
                }
            });
        }

        /// <summary>Waits until the condition holds, for at most two minutes.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.Now.AddMinutes(2);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// Changes a shipped file in the build output for one test and puts the original back after it.
    /// </summary>
    public sealed class ChangedFile : IDisposable
    {
        private readonly string _Path;
        private readonly byte[] _Original;

        private ChangedFile(string path)
        {
            _Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            _Original = File.Exists(_Path) ? File.ReadAllBytes(_Path) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(_Path));
        }

        public static ChangedFile Write(string path, string text)
        {
            var file = new ChangedFile(path);
            File.WriteAllText(file._Path, text);
            return file;
        }

        /// <summary>BASE_MAP.xml with the edit applied.</summary>
        public static ChangedFile BaseMap(Action<XDocument> edit)
        {
            var file = new ChangedFile("Resource/Map/BASE_MAP.xml");
            var document = XDocument.Load(file._Path);
            edit(document);
            document.Save(file._Path);
            return file;
        }

        public void Dispose()
        {
            if (_Original == null)
            {
                File.Delete(_Path);
            }
            else
            {
                File.WriteAllBytes(_Path, _Original);
            }
        }
    }
}
