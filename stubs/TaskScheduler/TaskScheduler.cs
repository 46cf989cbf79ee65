// Stand-in for the Microsoft.Win32.TaskScheduler wrapper of Windows' Task Scheduler service, which
// this machine lacks. It holds only the members that SkyScheduler calls and keeps each task as a
// plain-text file: one folder a task folder under LocalApplicationData/TaskScheduler.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Win32.TaskScheduler
{
    [Flags]
    public enum DaysOfTheWeek
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }

    [Flags]
    public enum WhichWeek
    {
        FirstWeek = 1,
        SecondWeek = 2,
        ThirdWeek = 4,
        FourthWeek = 8,
        LastWeek = 16
    }

    [Flags]
    public enum MonthsOfTheYear
    {
        AllMonths = 0xFFF
    }

    public class TaskService : IDisposable
    {
        internal static string Root
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler"); }
        }

        // Maps a scheduler path such as \SkyLink\name to its place under Root.
        private static string ToLocal(string path)
        {
            return Path.Combine(Root, path.Trim('\\').Replace('\\', Path.DirectorySeparatorChar));
        }

        public TaskFolder RootFolder
        {
            get { return new TaskFolder(Root); }
        }

        public TaskFolder GetFolder(string folderName)
        {
            string dir = ToLocal(folderName);
            return Directory.Exists(dir) ? new TaskFolder(dir) : null;
        }

        public Task GetTask(string taskPath)
        {
            string file = ToLocal(taskPath);
            return File.Exists(file) ? new Task(file) : null;
        }

        public Task FindTask(string name, bool searchAllFolders)
        {
            if (!Directory.Exists(Root))
                return null;
            string[] files = Directory.GetFiles(Root, name, searchAllFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            return files.Length > 0 ? new Task(files[0]) : null;
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        /// <summary>
        /// Does nothing in this stub, whereas the library's TaskService releases its connection to
        /// the Task Scheduler service here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        private readonly string dir;

        internal TaskFolder(string dir)
        {
            this.dir = dir;
        }

        public Task[] Tasks
        {
            get
            {
                string[] files = Directory.GetFiles(this.dir);
                Array.Sort(files);
                return Array.ConvertAll(files, f => new Task(f));
            }
        }

        /// <summary>
        /// The sddlForm argument is ignored in this stub, so no security descriptor is set; the
        /// library applies the given SDDL to the new folder.
        /// </summary>
        public TaskFolder CreateFolder(string subFolderName, string sddlForm, bool exceptionOnExists)
        {
            string sub = Path.Combine(this.dir, subFolderName);
            if (exceptionOnExists && Directory.Exists(sub))
                throw new IOException("The folder " + subFolderName + " already exists.");
            Directory.CreateDirectory(sub);
            return new TaskFolder(sub);
        }

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            string file = Path.Combine(this.dir, path);
            File.WriteAllText(file, definition.ToText());
            return new Task(file);
        }

        public void DeleteTask(string name, bool exceptionOnNotExists = true)
        {
            string file = Path.Combine(this.dir, name);
            if (exceptionOnNotExists && !File.Exists(file))
                throw new FileNotFoundException("The task " + name + " does not exist.", file);
            File.Delete(file);
        }
    }

    public class Task
    {
        private readonly string file;

        internal Task(string file)
        {
            this.file = file;
        }

        public string Name
        {
            get { return Path.GetFileName(this.file); }
        }

        public TaskFolder Folder
        {
            get { return new TaskFolder(Path.GetDirectoryName(this.file)); }
        }

        /// <summary>
        /// Starts the stored action now, as the scheduler does on demand; quotes around the
        /// program's path are dropped, the arguments are passed as they stand.
        /// </summary>
        public void Run()
        {
            string path = null;
            string arguments = null;
            foreach (string line in File.ReadAllLines(this.file))
            {
                if (path == null && line.StartsWith("Path="))
                    path = line.Substring("Path=".Length);
                else if (arguments == null && line.StartsWith("Arguments="))
                    arguments = line.Substring("Arguments=".Length);
            }
            // Only the first Path and Arguments lines are used and WorkingDirectory is never read,
            // so the program starts in the caller's current directory. The library instead has the
            // service run the task's actions in their working directories and returns a
            // RunningTask.
            Process.Start(new ProcessStartInfo(path.Trim('"'), arguments) { UseShellExecute = false });
        }

        /// <summary>
        /// Shows the stored definition as editable text; OK saves the text back into the task.
        /// </summary>
        public void ShowEditor()
        {
            using (Form form = new Form())
            {
                TextBox text = new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = File.ReadAllText(this.file) };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Text = this.Name;
                form.Controls.Add(text);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.CancelButton = cancel;
                if (form.ShowDialog() == DialogResult.OK)
                    File.WriteAllText(this.file, text.Text);
            }
        }
    }

    public class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public class TaskDefinition
    {
        public TaskDefinition()
        {
            this.RegistrationInfo = new TaskRegistrationInfo();
            this.Triggers = new List<Trigger>();
            this.Actions = new List<ExecAction>();
        }

        public TaskRegistrationInfo RegistrationInfo { get; private set; }

        public List<Trigger> Triggers { get; private set; }

        public List<ExecAction> Actions { get; private set; }

        /// <summary>
        /// The stored form: one Name=value line a value, each trigger and action opened by its kind.
        /// </summary>
        internal string ToText()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Description=" + this.RegistrationInfo.Description);
            List<object> items = new List<object>(this.Triggers);
            items.AddRange(this.Actions);
            foreach (object item in items)
            {
                sb.AppendLine("Kind=" + item.GetType().Name);
                foreach (PropertyInfo p in item.GetType().GetProperties())
                {
                    object value = p.GetValue(item, null);
                    if (value is int[])
                        value = string.Join(",", (int[])value);
                    else if (value is DateTime)
                        value = ((DateTime)value).ToString("s");
                    sb.AppendLine(p.Name + "=" + value);
                }
            }
            return sb.ToString();
        }
    }

    public abstract class Trigger
    {
        public DateTime StartBoundary { get; set; }
    }

    public class DailyTrigger : Trigger
    {
        /// <summary>
        /// A new DailyTrigger here starts with DaysInterval 0, whereas the library's constructor
        /// defaults it to 1.
        /// </summary>
        public short DaysInterval { get; set; }
    }

    public class WeeklyTrigger : Trigger
    {
        public short WeeksInterval { get; set; }

        public DaysOfTheWeek DaysOfWeek { get; set; }
    }

    public class MonthlyTrigger : Trigger
    {
        /// <summary>
        /// DaysOfMonth starts null and MonthsOfYear 0 in this stub; the library's MonthlyTrigger
        /// defaults to day 1 of all months.
        /// </summary>
        public int[] DaysOfMonth { get; set; }

        public MonthsOfTheYear MonthsOfYear { get; set; }
    }

    public class MonthlyDOWTrigger : Trigger
    {
        public WhichWeek WeeksOfMonth { get; set; }

        public DaysOfTheWeek DaysOfWeek { get; set; }

        public MonthsOfTheYear MonthsOfYear { get; set; }
    }

    public class ExecAction
    {
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            this.Path = path;
            this.Arguments = arguments;
            this.WorkingDirectory = workingDirectory;
        }

        public string Path { get; set; }

        public string Arguments { get; set; }

        public string WorkingDirectory { get; set; }
    }
}
