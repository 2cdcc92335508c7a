/*
 * Lists scheduled tasks that start a program at logon or at boot for the current account, one of
 * its groups or a service account, and switches them on or off through the Task Scheduler library.
 * Enumerate reads each task's principal and triggers and builds entries from its Execute actions.
 * disable and enable later find the task again by the stored Path. An error in a single task goes
 * to the silent crash report, and the scan goes on with the next task.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace VeltaLor.Models.Autostarts
{
    /// <summary>
    /// A startup entry backed by a Task Scheduler task. Path, the task's full path, is used to find
    /// the task again when enabling or disabling it.
    /// </summary>
    public class AutostartScheduledTask : Autostart
    {
        public String Path { get; set; }
        public String Name { get; set; }

        /// <summary>
        /// user tells whether the task runs as the current account itself; enabled mirrors the
        /// task's own Enabled flag when Enumerate builds the entry.
        /// </summary>
        public AutostartScheduledTask(string filePath, string arguments, string displayName, string taskPath, bool user, bool enabled = true)
            : base(filePath, arguments, displayName, user, typeof(AutostartScheduledTask))
        {
            Enabled = enabled;
            Path = taskPath;
            Name = displayName;
        }

        /// <summary>
        /// XmlSerializer can only rebuild a type through a public parameterless constructor like
        /// this one, then sets its properties one by one.
        /// </summary>
        public AutostartScheduledTask() { }

        public static List<Autostart> Enumerate()
        {
            var autostarts = new List<Autostart>();
            var ts = new TaskService();
            // The empty pattern matches every task name, and the true flag searches subfolders as
            // well.
            var tasks = ts.FindAllTasks(new System.Text.RegularExpressions.Regex(""), true);

            var machineName = Environment.MachineName.ToUpper();
            // Identity names look like PREFIX\USER. Only the local machine prefix is removed, so
            // on machine PC1 the name PC1\USER1 becomes USER1, while DOMAIN\USER1 stays as it is.
            // Names are upper-cased so that later comparisons ignore case.
            var userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToUpper().Replace(machineName + "\\", "");
            var prefixedUserName = machineName + "\\" + userName;

            var groups = new List<string>();
            foreach (var group in System.Security.Principal.WindowsIdentity.GetCurrent().Groups)
            {
                // Each group SID is turned into its account name, such as BUILTIN\USERS, and
                // upper-cased to match the group IDs tested below.
                groups.Add(new System.Security.Principal.SecurityIdentifier(group.Value).Translate(typeof(System.Security.Principal.NTAccount)).ToString().ToUpper());
            }

            for (int i = 0; i < tasks.Length; i++)
            {
                Task task;
                try
                {
                    task = tasks[i];
                }
                catch
                {
                    continue;
                }
                if (task == null)
                    continue;

                try
                {
                    // isUser marks a task that runs as the current account itself. user marks any
                    // task that is listed at all, so group and service-account tasks are listed
                    // with isUser false.
                    var isUser = false;
                    var user = false;
                    TaskLogonType logonType;
                    try
                    {
                        // A task whose principal can't be read is skipped without a report.
                        logonType = task.Definition.Principal.LogonType;
                    }
                    catch
                    {
                        continue;
                    }

                    switch (logonType)
                    {
                        case TaskLogonType.InteractiveToken:
                        case TaskLogonType.InteractiveTokenOrPassword:
                        case TaskLogonType.Password:
                        case TaskLogonType.S4U:
                            var usr = task.Definition.Principal.UserId.ToUpper();
                            // A task's UserId may be stored bare or with the machine prefix, so
                            // both forms are tried.
                            if (usr == userName || usr == prefixedUserName)
                            {
                                user = true;
                                isUser = true;
                            }
                            break;
                        case TaskLogonType.Group:
                            var grp = task.Definition.Principal.GroupId.ToUpper();
                            // Example: a GroupId of USERS is tried as USERS, BUILTIN\USERS, NT
                            // AUTHORITY\USERS and PC1\USERS against the current account's group
                            // names.
                            var groupsToCheck = new string[] { grp, "BUILTIN\\" + grp, "NT AUTHORITY\\" + grp, machineName + "\\" + grp };
                            foreach (var gr in groupsToCheck)
                            {
                                if (groups.Contains(gr))
                                {
                                    user = true;
                                }
                            }
                            break;
                        // Service-account tasks are listed whatever account is running the scan.
                        case TaskLogonType.ServiceAccount:
                            user = true;
                            break;
                    }

                    if (user)
                    {
                        foreach (Trigger t in task.Definition.Triggers)
                        {
                            // Only tasks started at logon or at boot count as startup entries.
                            // Tasks with other triggers are ignored.
                            if (t is LogonTrigger || t is BootTrigger)
                            {
                                foreach (var a in task.Definition.Actions)
                                {
                                    if (a.ActionType == TaskActionType.Execute)
                                    {
                                        var exec = a as ExecAction;
                                        // A missing argument string becomes empty, so every entry
                                        // gets a string.
                                        var args = exec.Arguments == null ? "" : exec.Arguments;

                                        // Tasks whose scheduler path contains the program's own
                                        // executable name are left out of the list.
                                        if (!task.Path.Contains("VeltaLor.exe"))
                                        {
                                            try
                                            {
                                                var autostart = new AutostartScheduledTask(exec.Path, args, task.Name, task.Path, isUser, task.Enabled);
                                                autostarts.Add(autostart);
                                            }
                                            catch (Exception e)
                                            {
                                                // The constructor's inputs are put into the report
                                                // so the task that failed can be identified.
                                                var constructorParameters = string.Format("AutostartScheduledTask constructor parameters: \n\nfilePath: {0}\narguments: {1}\ndisplayName: {2}\ntaskPath: {3}\nuser: {4}\nenabled: {5}\n", exec.Path, args, task.Name, task.Path, isUser, task.Enabled);
                                                CrashReport.SilentlyReportCrash(e, constructorParameters);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    string exceptionMessage = "Error getting scheduled task information\n\n";
                    // Each property is read in its own try, because the task that threw may throw
                    // again. Whatever can still be read goes into the report.
                    try
                    {
                        exceptionMessage += "Task Name: " + task.Name + "\n";
                    }
                    catch
                    {
                    }
                    try
                    {
                        exceptionMessage += "Task Path: " + task.Path + "\n";
                    }
                    catch
                    {
                    }
                    try
                    {
                        exceptionMessage += "Task State: " + task.State + "\n";
                    }
                    catch
                    {
                    }
                    try
                    {
                        exceptionMessage += "Task Enabled: " + task.Enabled + "\n";
                    }
                    catch
                    {
                    }
                    CrashReport.SilentlyReportCrash(e, exceptionMessage);
                }
            }

            // The service is disposed once every task has been processed. The entries hold only
            // strings copied from the tasks, not Task objects.
            ts.Dispose();
            return autostarts;
        }

        protected override void getRecommendation()
        {
            // The recommendation starts as DisabledDefault. It becomes EnabledDefault only when
            // CompanyName equals that exact string, and the comparison is case-sensitive.
            Recommendation = Recommendations.DisabledDefault;

            if (CompanyName == "Microsoft Corporation")
            {
                Recommendation = Recommendations.EnabledDefault;
            }
        }

        /// <summary>
        /// The task is looked up by its path. If it is gone, GetTask returns null and this throws,
        /// which repair catches.
        /// </summary>
        protected override void disable()
        {
            using (var ts = new TaskService())
            {
                var task = ts.GetTask(Path);
                task.Enabled = false;
                task.RegisterChanges();
            }
        }

        protected override void enable()
        {
            // The using block disposes the TaskService even when the lookup or the update throws.
            using (var ts = new TaskService())
            {
                var task = ts.GetTask(Path);
                task.Enabled = true;
                task.RegisterChanges();
            }
        }
    }
}
