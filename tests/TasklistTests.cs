/*
 * Tests the tasklist window opened from Form1: listing, test runs, editing with Ctrl held, and
 * deletion of stored tasks. Each test registers tasks through Form1 with Ui.Register, then works
 * inside the list window through Ui.InList, which rethrows any failure raised there once the
 * window is closed. Messages are gathered with Ui.Answer and asserted after the form is disposed,
 * when the lists are filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SkyScheduler.Tests
{
    public class TasklistTests
    {
        [Fact]
        public void ListShowsTheTasksOfTheFolder()
        {
            using (Form1 form = Ui.NewForm1())
            {
                Ui.Register(form, "b");
                Ui.Register(form, "a");
                string[] items = null;

                Ui.InList(form, list => items = Ui.Get<ListBox>(list, "TaskListBox").Items.Cast<string>().ToArray());

                // Registered as b then a, yet listed as a, b: the order follows the sorted file
                // names, not registration order.
                Assert.Equal(new[] { "a", "b" }, items);
            }
        }

        [Fact]
        public void TestRunHandsTheMacroToTheRunner()
        {
            string log = Path.Combine(Ui.Home, "skylink.log");
            List<string> gone = null;
            using (Form1 form = Ui.NewForm1())
            {
                Ui.Register(form, "run");

                Ui.InList(form, list =>
                {
                    Ui.Get<ListBox>(list, "TaskListBox").SelectedItem = "run";
                    Ui.Click(list, "btn_runTak");
                    // Waits until skylink.log holds the macro path, which the runner at the
                    // registered ExePath received as its argument.
                    Assert.True(Ui.WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Contains(Path.Combine(Ui.Home, "run.slm"))));
                    // With the task file removed behind the list, the selected name no longer
                    // resolves, so the second run shows the not-found message.
                    File.Delete(Path.Combine(Ui.Store, "run"));
                    gone = Ui.Answer(() => Ui.Click(list, "btn_runTak"), Ui.Press(DialogResult.OK));
                });
            }

            Assert.Equal(new[] { "選択されたrunが見つかりません。" }, gone);
        }

        [Fact]
        public void CtrlDoubleClickOpensTheEditorAndKeepsASavedEdit()
        {
            string cwd = Environment.CurrentDirectory;
            // OnDoubleClick is protected, so it is invoked by reflection to raise the list box's
            // double-click.
            MethodInfo doubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
            List<string> plain = null, edited = null, elsewhere = null;
            using (Form1 form = Ui.NewForm1())
            {
                Ui.Register(form, "edit");

                Ui.InList(form, list =>
                {
                    ListBox box = Ui.Get<ListBox>(list, "TaskListBox");
                    box.SelectedItem = "edit";
                    Action open = () => doubleClick.Invoke(box, new object[] { EventArgs.Empty });
                    // Without Ctrl held, a double-click opens no window, so plain stays empty.
                    plain = Ui.Answer(open);
                    Ui.Ctrl(true);
                    try
                    {
                        // From the test binaries' folder the editor opens; from Home the form asks
                        // for the program to be copied to a local disk instead.
                        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        edited = Ui.Answer(open, f =>
                        {
                            // The editor has one text box and an OK button; OK writes the appended
                            // line back into the task file, and its title, the task name, is what
                            // Answer records.
                            Ui.All<TextBox>(f).Single().Text += "Edited=yes\n";
                            Ui.All<Button>(f).Single(b => b.Text == "OK").PerformClick();
                        });
                        Environment.CurrentDirectory = Ui.Home;
                        elsewhere = Ui.Answer(open, Ui.Press(DialogResult.OK));
                    }
                    finally
                    {
                        // Ctrl state and the current directory are process-wide, so both are reset
                        // even when a step fails.
                        Ui.Ctrl(false);
                        Environment.CurrentDirectory = cwd;
                    }
                });
            }

            Assert.Empty(plain);
            Assert.Equal(new[] { "edit" }, edited);
            Assert.Contains("Edited=yes", File.ReadAllText(Path.Combine(Ui.Store, "edit")));
            Assert.Equal(new[] { "プログラムをローカルディスクにコピーして実行してください。" }, elsewhere);
        }

        [Fact]
        public void DeleteAsksAndOnlyYesRemovesTheTask()
        {
            List<string> no = null, yes = null;
            string[] left = null;
            using (Form1 form = Ui.NewForm1())
            {
                Ui.Register(form, "keep");
                Ui.Register(form, "gone");

                Ui.InList(form, list =>
                {
                    ListBox box = Ui.Get<ListBox>(list, "TaskListBox");
                    box.SelectedItem = "gone";
                    // No keeps the file. Yes removes it, shows a second message and leaves only
                    // keep in the list.
                    no = Ui.Answer(() => Ui.Click(list, "btn_delete"), Ui.Press(DialogResult.No));
                    Assert.True(File.Exists(Path.Combine(Ui.Store, "gone")));
                    yes = Ui.Answer(() => Ui.Click(list, "btn_delete"), Ui.Press(DialogResult.Yes), Ui.Press(DialogResult.OK));
                    left = box.Items.Cast<string>().ToArray();
                });
            }

            Assert.Equal(new[] { "タスク「gone」を削除してもよろしいですか？" }, no);
            Assert.Equal(new[] { "タスク「gone」を削除してもよろしいですか？", "タスクを削除しました" }, yes);
            Assert.Equal(new[] { "keep" }, left);
            Assert.False(File.Exists(Path.Combine(Ui.Store, "gone")));
        }
    }
}
