using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SkyScheduler.Tests
{
    /// <summary>
    /// Drives the forms as a user would under Mono: a private registry and task store, the
    /// forms' own controls, and a timer that answers the windows an action opens.
    /// </summary>
    internal static class Ui
    {
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "skyscheduler-tests-" + Guid.NewGuid());
        public static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        public const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\EAST\SkyLink";

        static Ui()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
            Directory.CreateDirectory(Home);
        }

        public static string Store
        {
            get { return Path.Combine(Home, "TaskScheduler", "SkyLink"); }
        }

        /// <summary>A shown Form1 over an empty task store, with the runner stand-in registered.</summary>
        public static Form1 NewForm1()
        {
            if (Directory.Exists(Store))
                Directory.Delete(Store, true);
            Registry.SetValue(Key, "ExePath", Path.Combine(Repo, "stubs", "skylink"));
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        /// <summary>Registers the form's current settings under the name, confirming; returns the stored task.</summary>
        public static string Register(Form1 form, string name)
        {
            if (Get<TextBox>(form, "macroFileName").TextLength == 0)
                Get<TextBox>(form, "macroFileName").Text = Path.Combine(Home, name + ".slm");
            Get<TextBox>(form, "taskName").Text = name;
            List<string> seen = Answer(() => Click(form, "btn_Regist"), Press(DialogResult.Yes), Press(DialogResult.OK));
            Assert.Equal(new[] { "タスクを登録します。よろしいですか？", "タスクを登録しました。" }, seen);
            return File.ReadAllText(Path.Combine(Store, name));
        }

        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                System.Threading.Thread.Sleep(100);
            return condition();
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
        }

        /// <summary>
        /// Runs the action while each window it opens is handed, in turn, to the next answer;
        /// a window beyond the answers is closed. Returns each window's message or title.
        /// </summary>
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            int mine = ++depth;
            List<string> seen = new List<string>();
            List<Form> handled = Application.OpenForms.Cast<Form>().ToList();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f));
                    if (top == null || depth != mine)
                        return;
                    handled.Add(top);
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    seen.Add(text != null ? (string)text.GetValue(top) : top.Text);
                    if (seen.Count <= answers.Length)
                        answers[seen.Count - 1](top);
                    else
                        top.Close();
                };
                timer.Start();
                try
                {
                    action();
                }
                finally
                {
                    depth--;
                }
            }
            return seen;
        }

        private static int depth;

        /// <summary>Opens the task list from Form1, runs the steps in it, then closes it.</summary>
        public static void InList(Form1 form, Action<tasklist> steps)
        {
            Exception failure = null;
            Answer(() => Click(form, "btn_list"), f =>
            {
                try
                {
                    steps((tasklist)f);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                f.Close();
            });
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>Holds the Control key down, or lets it go, in Mono's X11 keyboard state.</summary>
        public static void Ctrl(bool down)
        {
            Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            object keyboard = x11.GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
            keys[(int)Keys.ControlKey] = (byte)(down ? 0x80 : 0);
        }

        public static Action<Form> Press(DialogResult result)
        {
            return f => f.DialogResult = result;
        }

        public static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in All<T>(c))
                    yield return inner;
            }
        }
    }
}
