// The stand-in back end (not the product's server): its state, kept in memory, and one handler per
// route of SollaBex.HttpApi, answering with the shapes of the program's response types. Sign-in,
// packages and payment are plain stand-ins: every user is unpaid, and only GrantPackage, called
// in-process by a test, gives a user a package. Solutions are kept as sent; a solution's service
// is paid for by any of the service's packages, and applying a solution of a service outside the
// user's packages is refused. Document tasks do no work: each runs for TaskDuration through the
// task routes and completes, handing the project back as a result commit (GitRemotes.cs).
namespace StandInServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Linq;

    public partial class BackEnd
    {
        /// <summary>
        /// The package codes the program looks for are hidden strings (40784: the subscription it
        /// checks for, 40796: the package it asks the payment address for); its placeholders for
        /// them are "S40784" and "S40796", and the stand-in's packages carry those.
        /// </summary>
        private static readonly Package[] Packages =
        {
            new Package { Id = 1, Title = "Subscription", Description = "Stand-in subscription package", SpecialCode = "S40784", YearPrice = 100m },
            new Package { Id = 2, Title = "Yearly payment", Description = "Stand-in package to pay for", SpecialCode = "S40796", YearPrice = 100m },
        };

        /// <summary>ApplySolution, DiffMerge, EcuDetection, MapsDetection.</summary>
        private static readonly Guid[] TaskTypes =
        {
            new Guid("105C7279-F300-422A-AEE5-1947E9A08B32"),
            new Guid("957DFC66-BF62-4DC0-9E80-AA0FC3718105"),
            new Guid("B186222C-3D04-4FC6-988D-8AA9187329FC"),
            new Guid("CA0107A4-7FD0-4D49-B4F9-D705C2E88B6F"),
        };

        private readonly object sync = new object();
        private readonly List<User> users = new List<User>();
        private readonly Dictionary<string, User> sessions = new Dictionary<string, User>();
        private readonly Dictionary<int, Project> projects = new Dictionary<int, Project>();
        private readonly Dictionary<int, DocumentTask> tasks = new Dictionary<int, DocumentTask>();
        private readonly Dictionary<int, JObject> solutions = new Dictionary<int, JObject>();
        private readonly List<Service> services = new List<Service>
        {
            new Service { Id = 1, Title = "Map detection", Description = "Stand-in service in the subscription", AvailableInPackages = new[] { 1 } },
            new Service { Id = 2, Title = "Solutions", Description = "Stand-in service in the package to pay for", AvailableInPackages = new[] { 2 } },
        };
        private int lastId;

        /// <summary>How long a document task runs before it completes.</summary>
        public TimeSpan TaskDuration { get; set; } = TimeSpan.FromSeconds(1);

        /// <summary>For tests only: gives the user the package. No HTTP route does this.</summary>
        public void GrantPackage(string login, int packageId)
        {
            lock (sync)
                users.Single(u => SameLogin(u.Login, login)).Packages.Add(packageId);
        }

        private void MapRoutes()
        {
            Map("user/register", false, Register);
            Map("user/login", false, Login);
            Map("user/set-password", true, SetPassword);
            Map("packages/all", true, (body, user) => Packages.Select(p => new
            {
                p.Id, p.Title, p.Description, p.YearPrice, IsSubscribed = user.Packages.Contains(p.Id), p.SpecialCode
            }).ToList());
            Map("packages/subscribe", true, Subscribe);
            Map("services/all", true, (body, user) => services);
            Map("solutions/all", true, (body, user) => Locked(() => solutions.Values.ToList()));
            Map("solutions/by-hash", true, (body, user) => Locked(() => solutions.Values.Where(s => (string)s["Hash"] == Text(body, "Hash")).ToList()));
            Map("solutions/create", true, (body, user) => StoreSolution(body, true));
            Map("solutions/update", true, (body, user) => StoreSolution(body, false));
            Map("projects/get", true, (body, user) => Locked(() => projects.Values.Where(p => p.Owner == user).Select(p => p.ToDto()).ToList()));
            Map("projects/create", true, CreateProject);
            Map("projects/update", true, UpdateProject);
            Map("projects/delete", true, DeleteProject);
            Map("tasks/new", true, StartTask);
            Map("tasks/status", true, (body, user) => Locked(() => TaskStatus(FindTask(body, user))));
            Map("tasks/cancel", true, CancelTask);
            Map("tasks/info", true, (body, user) => TaskTypes.Select(t => new { Guid = t, ServiceId = (int?)null, IsAvailable = true }).ToList());
        }

        private object Register(JObject body, User none)
        {
            string login = Text(body, "Email"), password = Text(body, "Password");
            lock (sync)
            {
                if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password) || users.Any(u => SameLogin(u.Login, login)))
                    return new { Success = false };
                var user = new User { Id = ++lastId, Login = login, Password = password };
                users.Add(user);
                return OpenSession(user);
            }
        }

        private object Login(JObject body, User none)
        {
            string login = Text(body, "Login"), password = Text(body, "Password");
            lock (sync)
            {
                var user = users.FirstOrDefault(u => SameLogin(u.Login, login));
                if (user == null || user.Password != password)
                    return new { Success = false };
                return OpenSession(user);
            }
        }

        private object OpenSession(User user)
        {
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = user;
            return new { UserId = user.Id, Success = true, SessionToken = token, IsAdmin = false };
        }

        private User SessionUser(string token)
        {
            lock (sync)
            {
                User user;
                return token != null && sessions.TryGetValue(token, out user) ? user : null;
            }
        }

        private object SetPassword(JObject body, User user)
        {
            string oldPassword = Text(body, "OldPassword"), newPassword = Text(body, "NewPassword");
            lock (sync)
            {
                if (user.Password != oldPassword || string.IsNullOrEmpty(newPassword))
                    return false;
                user.Password = newPassword;
                return true;
            }
        }

        private object Subscribe(JObject body, User user)
        {
            int id = (int?)Field(body, "PackageId") ?? 0;
            if (Packages.All(p => p.Id != id))
                throw new HttpError(404, "No such package: " + id);
            string url = Address + "pay/" + Guid.NewGuid().ToString("N");
            return new { PaymentUrl = url, Methods = new[] { new { Code = "yandex", Url = url } } };
        }

        private object StoreSolution(JObject body, bool create)
        {
            var solution = Field(body, "Solution") as JObject;
            if (solution == null)
                throw new HttpError(400, "No solution");
            solution = (JObject)solution.DeepClone();
            lock (sync)
            {
                int id = create ? ++lastId : (int?)solution["Id"] ?? 0;
                if (!create && !solutions.ContainsKey(id))
                    throw new HttpError(404, "No such solution: " + id);
                solution["Id"] = id;
                solutions[id] = solution;
                return solution;
            }
        }

        private object CreateProject(JObject body, User user)
        {
            lock (sync)
            {
                var project = new Project { Id = ++lastId, Owner = user, SerializedProjectInfo = Text(body, "SerializedProjectInfo") };
                projects.Add(project.Id, project);
                return project.ToDto();
            }
        }

        private object UpdateProject(JObject body, User user)
        {
            var dto = Field(body, "Project") as JObject;
            lock (sync)
            {
                var project = FindProject(dto == null ? 0 : (int?)Field(dto, "Id") ?? 0, user);
                project.SerializedProjectInfo = Text(dto, "SerializedProjectInfo");
                return project.ToDto();
            }
        }

        private object DeleteProject(JObject body, User user)
        {
            lock (sync)
                projects.Remove(FindProject((int?)Field(body, "Id") ?? 0, user).Id);
            return null;
        }

        private object StartTask(JObject body, User user)
        {
            var task = Field(body, "Task") as JObject;
            Guid type;
            if (task == null || !Guid.TryParse(Text(task, "DocumentTaskTypeGuid"), out type) || !TaskTypes.Contains(type))
                throw new HttpError(400, "Unknown document task type");
            lock (sync)
            {
                var project = FindProject((int?)Field(body, "ProjectId") ?? 0, user);
                if (type == TaskTypes[0])
                    CheckPaidFor((int?)Field(task, "SolutionId") ?? 0, user);
                var started = new DocumentTask { Id = ++lastId, Owner = user, Project = project, Type = type, Started = DateTime.UtcNow };
                tasks.Add(started.Id, started);
                return new { started.Id };
            }
        }

        /// <summary>Refuses a solution that is not stored, or whose service none of the user's packages pays for.</summary>
        private void CheckPaidFor(int solutionId, User user)
        {
            JObject solution;
            if (!solutions.TryGetValue(solutionId, out solution))
                throw new HttpError(404, "No such solution: " + solutionId);
            int? serviceId = (int?)solution["ServiceId"];
            var service = services.FirstOrDefault(s => s.Id == serviceId);
            if (service != null && !service.AvailableInPackages.Any(user.Packages.Contains))
                throw new HttpError(402, "The solution's service is in none of your packages");
        }

        /// <summary>The task's status; when it is first seen completed, its project's result is pushed.</summary>
        private object TaskStatus(DocumentTask task)
        {
            var status = task.ToStatus(TaskDuration);
            if (task.Failure == null && task.Elapsed >= TaskDuration && !task.ResultPushed)
            {
                PushTaskResult(task.Project.Id, task.Type);
                task.ResultPushed = true;
            }
            return status;
        }

        private object CancelTask(JObject body, User user)
        {
            lock (sync)
            {
                var task = FindTask(body, user);
                if (task.Elapsed < TaskDuration && task.Failure == null)
                    task.Failure = "Cancelled";
            }
            return null;
        }

        private Project FindProject(int id, User user)
        {
            Project project;
            if (!projects.TryGetValue(id, out project) || project.Owner != user)
                throw new HttpError(404, "No such project: " + id);
            return project;
        }

        private DocumentTask FindTask(JObject body, User user)
        {
            DocumentTask task;
            int id = (int?)Field(body, "Id") ?? 0;
            if (!tasks.TryGetValue(id, out task) || task.Owner != user)
                throw new HttpError(404, "No such task: " + id);
            return task;
        }

        private T Locked<T>(Func<T> read)
        {
            lock (sync)
                return read();
        }

        private static bool SameLogin(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static JToken Field(JObject o, string name) => o.GetValue(name, StringComparison.OrdinalIgnoreCase);

        private static string Text(JObject o, string name) => o == null ? null : (string)Field(o, name);

        private class Package
        {
            public int Id;
            public string Title;
            public string Description;
            public string SpecialCode;
            public decimal YearPrice;
        }

        private class Service
        {
            public int Id;
            public string Title;
            public string Description;
            public int[] AvailableInPackages;
        }

        private class User
        {
            public int Id;
            public string Login;
            public string Password;
            public readonly HashSet<int> Packages = new HashSet<int>();
        }

        private class Project
        {
            public int Id;
            public User Owner;
            public string SerializedProjectInfo;

            public object ToDto() => new { Id, SerializedProjectInfo };
        }

        private class DocumentTask
        {
            public int Id;
            public User Owner;
            public Project Project;
            public Guid Type;
            public DateTime Started;
            public string Failure;
            public bool ResultPushed;

            public TimeSpan Elapsed => DateTime.UtcNow - Started;

            public object ToStatus(TimeSpan duration)
            {
                bool done = Elapsed >= duration;
                int progress = done ? 100 : (int)(Elapsed.Ticks * 100 / Math.Max(1, duration.Ticks));
                string status = Failure != null ? "Failed" : done ? "Completed" : "Running";
                return new { Id, Status = status, Progress = progress, Exception = Failure, Results = (object)null, ProjectHasChanges = false };
            }
        }
    }
}
