/*
 * Tests the tasks area of the running program end to end over HTTP, then checks the stored rows
 * through the fixture's database reader. TaskRows creates employees, tasks, steps, work times and
 * shifts through the same routes a client would use, and reads each new row's id back by its
 * unique name. TaskTests use TaskRows to cover task editing and notifications, step ordering and
 * status, tickets with attachments and comments, reports, permissions, shifts, holidays, banners,
 * the shared general setting and the shift slot jobs. Every test shares one program through the
 * "program" collection, so each builds its rows under names from Unique and leaves shared settings
 * as it found them.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Cyvato.Soldaro.Core.Entities.TaskModule;
using Microsoft.EntityFrameworkCore;
using Xunit;
using TaskStatus = Cyvato.Soldaro.Core.Entities.TaskModule.TaskStatus;

namespace Cyvato.Soldaro.Tests;

/// <summary>Makes the rows of the tasks area through the program's routes.</summary>
public class TaskRows(ProgramFixture program, HttpClient client)
{
    /// <summary>A task manager: "*" would also hold tasklist.viewByCreate/viewByAssign, which narrow the lists.</summary>
    public static Task<HttpClient> Manager(ProgramFixture program) => program.ClientAs("task-manager", "tasklist.view");

    /// <summary>
    /// Reads the success flag of a JSON answer, for routes that report failure in the body rather
    /// than through the status code.
    /// </summary>
    public static async Task<bool> Ok(Task<HttpResponseMessage> call) => (await call.Json()).GetProperty("success").GetBoolean();

    /// <summary>
    /// Reads totalItems from a paged JSON answer.
    /// </summary>
    public static async Task<int> Total(Task<HttpResponseMessage> call) => (await call.Json()).GetProperty("totalItems").GetInt32();

    /// <summary>
    /// Registers an active employee of type 1 and returns its EmployeeCode; the name must be
    /// unique, or Single throws.
    /// </summary>
    public async Task<int> Employee(string name)
    {
        await client.Post("/api/Employee/Register", new { employeeName = name, isActive = true, employeeType = 1 }).Data();
        // The code is read from the database, not from the response.
        return program.Read(db => db.TbEmployees.Single(e => e.EmployeeName == name).EmployeeCode);
    }

    /// <summary>
    /// Registers a task of type 1 with one assignee and optional followers. It starts on the given
    /// day, or today, and ends two days later, and the task id is read back by the subject.
    /// </summary>
    public async Task<int> Task(string subject, int assignee, int[]? followers = null, DateTime? start = null)
    {
        // DateTime.Today is the local date at midnight, so the test works with whole days.
        var day = start ?? DateTime.Today;
        await client.Post("/api/Task/register", new
        {
            subject, note = "note", dateStart = day, dateEnd = day.AddDays(2), priority = 3, status = 1, taskType = 1,
            taskMasterAssignees = new[] { new { userId = assignee } }, taskMasterFollowers = (followers ?? []).Select(f => new { userId = f }),
        }).Data();
        // The subject must be unique, because the lookup uses Single.
        return program.Read(db => db.TaskMasters.Single(t => t.Subject == subject).Id);
    }

    /// <summary>
    /// Creates a step when id is null and updates that step otherwise; status defaults to 2.
    /// </summary>
    public Task Step(int task, string name, int status = 2, int? id = null) =>
        client.Post("/api/Task/AddUpdateDetailTask", new { id, taskMasterId = task, name, taskStatus = status }).Data();

    public async Task<int> WorkTime()
    {
        // The label is made unique, so several work times can be registered and told apart.
        var name = Unique("10:00 AM");
        await client.Post("/api/WorkTime/Register", new { workTime = name, sortBy = 1, isActive = true }).Data();
        return program.Read(db => db.TbWorkTimes.Single(w => w.WorkTime == name).WorkTimeCode);
    }

    /// <summary>
    /// Registers an active shift with at most five tasks per employee, linking the given users,
    /// work times and followers, and returns the shift id looked up by name.
    /// </summary>
    public async Task<int> Shift(string name, int[] users, int[]? times = null, int[]? followers = null)
    {
        await client.Post("/api/Shift/register", new
        {
            name, sort = 1, isActive = true, maxTaskForEmployee = 5, shiftUsers = users.Select(u => new { userId = u }),
            shiftTimeWorks = (times ?? []).Select(t => new { workTimeId = t }), shiftFollowers = (followers ?? []).Select(f => new { followerId = f }),
        }).Data();
        return program.Read(db => db.Shifts.Single(s => s.Name == name).Id);
    }
}

/// <summary>Tasks and their steps, tickets, reports, shifts, holidays, banners and settings.</summary>
[Collection("program")]
public class TaskTests(ProgramFixture program)
{

    /// <summary>
    /// Counts this employee's notifications whose description equals the subject, which is how the
    /// tests tell who was told.
    /// </summary>
    private int Notifications(int employee, string description) =>
        program.Read(db => db.Notifications.Count(n => n.EmployeeId == employee && n.Description == description));

    /// <summary>
    /// The edit and reassign body: it carries one assignee and the followers as given, and sends no
    /// end date.
    /// </summary>
    private static object TaskBody(int id, string subject, int assignee, params int[] followers) => new
    {
        id, subject, note = "edited", dateStart = DateTime.Today, priority = 4, status = 2, taskType = 1,
        taskMasterAssignees = new[] { new { userId = assignee } }, taskMasterFollowers = followers.Select(f => new { userId = f }),
    };

    [Fact]
    public async Task Task_register_list_edit_reassign_and_delete()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var (a, b, c) = (await rows.Employee(Unique("Ali")), await rows.Employee(Unique("Badr")), await rows.Employee(Unique("Camil")));
        var subject = Unique("Fix pump");
        var id = await rows.Task(subject, a, [b]);
        // Creating the task tells the assignee and the follower once each.
        Assert.Equal((1, 1), (Notifications(a, subject), Notifications(b, subject)));
        // The list is filtered by subject and finds exactly this task.
        Assert.Equal(1, await TaskRows.Total(client.Post("/api/Task", new { pageNumber = 1, pageSize = 10, subject })));
        var read = await client.GetAsync($"/api/Task/{id}").Data();
        Assert.Equal(a, read.GetProperty("taskMasterAssignees")[0].GetProperty("userId").GetInt32());

        // A new assignee tells the old assignee and followers.
        await client.Post($"/api/Task/Edit/{id}", TaskBody(id, subject, c, b)).Data();
        // The old assignee now has a second notification for the same subject.
        Assert.Equal((c, 2), (program.Read(db => db.TaskMasterAssignees.Single(t => t.TaskMasterId == id).UserId), Notifications(a, subject)));
        await client.Post("/api/Task/ReAssignTask", TaskBody(id, subject, a, b, c)).Data();
        // Reassigning puts the first employee back and replaces the followers with the two in the
        // body.
        Assert.Equal((a, 2), program.Read(db => (db.TaskMasterAssignees.Single(t => t.TaskMasterId == id).UserId, db.TaskMasterFollowers.Count(t => t.TaskMasterId == id))));

        await client.Post("/api/Task/UpdatePriority", new { id, priority = 1 }).Data();
        await client.Post("/api/Task/UpdateStatus", new { id, status = 5 }).Data();
        var saved = program.Read(db => db.TaskMasters.Single(t => t.Id == id));
        // Priority 1 is stored as Priority.low and status 5 as Status.complete.
        Assert.Equal((Priority.low, Status.complete), (saved.Priority, saved.Status));

        // DeleteTask answers with NoContent, and the task then drops out of the filtered list.
        Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"/api/Task/DeleteTask/{id}")).StatusCode);
        Assert.Equal(0, await TaskRows.Total(client.Post("/api/Task", new { pageNumber = 1, pageSize = 10, subject })));
        var unassigned = Unique("Unassigned");
        // A task with no assignees or followers is still accepted and stored.
        await client.Post("/api/Task/register", new { subject = unassigned, note = "note", dateStart = DateTime.Today, priority = 3, status = 1, taskType = 1 }).Data();
        Assert.True(program.Read(db => db.TaskMasters.Any(t => t.Subject == unassigned)));
        var gone = await rows.Task(Unique("Scrap"), a, [b]);
        // DeleteRange takes an array of task ids and removes the row itself, not just a flag.
        await client.Post("/api/Task/DeleteRange", new[] { gone }).Data();
        Assert.False(program.Read(db => db.TaskMasters.Any(t => t.Id == gone)));
    }

    [Fact]
    public async Task Task_steps_move_the_task_status_and_keep_a_track()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var id = await rows.Task(Unique("Visit round"), await rows.Employee(Unique("Dana")));
        // Status 1 makes each new step not started, and Sort numbers the steps from 1 in the order
        // they were added.
        foreach (var name in new[] { "first", "second", "third" }) await rows.Step(id, name, 1);
        var steps = program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id).OrderBy(d => d.Sort).Select(d => new { d.Id, d.Sort, d.TaskStatus }).ToList());
        Assert.Equal(new[] { (1, TaskStatus.notStart), (2, TaskStatus.notStart), (3, TaskStatus.notStart) }, steps.Select(s => (s.Sort, s.TaskStatus)));

        // Moving the third step to the first place shifts the others down.
        await client.Post("/api/Task/UpdateTaskDetailsOrder", new { taskMasterId = id, oldTaskDetailId = steps[2].Id, nextTaskDetailId = steps[0].Id }).Data();
        // With the third step moved before the first, the order becomes third, first, second.
        Assert.Equal(new[] { steps[2].Id, steps[0].Id, steps[1].Id }, program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id).OrderBy(d => d.Sort).Select(d => d.Id).ToList()));

        // Starting a step records a track and puts the task in progress; finishing one needs a live order.
        await client.Post("/api/Task/ChangeTaskStatus", new { id = steps[0].Id, taskStatus = 2 }).Data();
        // Starting one step moves the whole task to in progress.
        Assert.Equal(Status.inProgress, program.Read(db => db.TaskMasters.Single(t => t.Id == id).Status));
        // Status 7 is refused for a step, so success is false.
        Assert.False(await TaskRows.Ok(client.Post("/api/Task/ChangeTaskStatus", new { id = steps[0].Id, taskStatus = 7 })));
        var track = await client.GetAsync($"/api/Task/GetTaskTrack/{id}").Data();
        // The track for the started step holds exactly one entry.
        Assert.Single(track.GetProperty("taskDetails").EnumerateArray().Single(d => d.GetProperty("id").GetInt32() == steps[0].Id).GetProperty("taskTracks").EnumerateArray());
        // Finishing with status 4 and an order id that does not exist is refused.
        Assert.False(await TaskRows.Ok(client.Post("/api/Task/ChangeTaskStatus", new { id = steps[0].Id, taskStatus = 4, orderId = 999999 })));
        // An unknown step id is refused.
        Assert.False(await TaskRows.Ok(client.Post("/api/Task/ChangeTaskStatus", new { id = 999999, taskStatus = 2 })));

        // The toggle route marks the second step finished.
        await client.GetAsync($"/api/Task/GetCompleteToggleTaskDetail/{steps[1].Id}").Data();
        Assert.Equal(TaskStatus.finished, program.Read(db => db.TaskDetails.Single(d => d.Id == steps[1].Id).TaskStatus));
        // Passing the step's id makes Step rename that step instead of adding a new one.
        await rows.Step(id, "renamed", 2, steps[1].Id);
        var list = await client.Post("/api/Task/GetDetailList", new { taskMasterId = id, name = "renamed" }).Data();
        // The detail list filtered by the new name returns only that step.
        Assert.Equal(steps[1].Id, list.EnumerateArray().Single().GetProperty("id").GetInt32());

        Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"/api/Task/DeleteTaskDetail/{steps[2].Id}")).StatusCode);
        // After one delete the task reads back with two steps.
        Assert.Equal(2, (await client.GetAsync($"/api/Task/{id}").Data()).GetProperty("taskDetails").GetArrayLength());
    }

    [Fact]
    public async Task A_task_whose_steps_are_all_finished_stays_complete()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var id = await rows.Task(Unique("Close"), await rows.Employee(Unique("Hala")));
        await rows.Step(id, "only", 1);
        var step = program.Read(db => db.TaskDetails.Single(d => d.TaskMasterId == id).Id);
        // The order comes from OrderRows through a separately signed-in client, so finishing the
        // step has a real order to point to.
        var orders = new OrderRows(program, await program.ClientAs());
        var place = await orders.Place();
        // The order is set for tomorrow.
        var order = await orders.Order(place, await orders.Agent(place.City), DateTime.Today.AddDays(1));

        // Finishing the only step completes the task; reporting it again leaves it complete.
        foreach (var _ in new[] { 1, 2 })
        {
            // Status 4 with a real order id finishes the step, and the second pass repeats the
            // same report.
            await client.Post("/api/Task/ChangeTaskStatus", new { id = step, taskStatus = 4, orderId = order }).Data();
            Assert.Equal(Status.complete, program.Read(db => db.TaskMasters.Single(t => t.Id == id).Status));
        }
    }

    [Fact]
    public async Task Followers_are_added_and_removed()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var (a, b) = (await rows.Employee(Unique("Eman")), await rows.Employee(Unique("Fadi")));
        var id = await rows.Task(Unique("Follow"), a);
        // AddTaskFollower takes an array of task and user pairs.
        await client.Post("/api/Task/AddTaskFollower", new[] { new { taskMasterId = id, userId = b } }).Data();
        Assert.Equal(b, program.Read(db => db.TaskMasterFollowers.Single(f => f.TaskMasterId == id).UserId));
        // RemoveTaskFollower names the follower as employeeId.
        await client.Post("/api/Task/RemoveTaskFollower", new { taskMasterId = id, employeeId = b }).Data();
        Assert.False(program.Read(db => db.TaskMasterFollowers.Any(f => f.TaskMasterId == id)));
        // Removing a follower who is no longer on the task reports success false.
        Assert.False(await TaskRows.Ok(client.Post("/api/Task/RemoveTaskFollower", new { taskMasterId = id, employeeId = b })));
    }

    /// <summary>
    /// Builds a multipart ticket form. The keys follow form model binding, so
    /// taskMasterAssignees[0].userId fills the first assignee.
    /// </summary>
    private static MultipartFormDataContent Ticket(string subject, int assignee, int? id = null)
    {
        var form = new MultipartFormDataContent();
        foreach (var (key, value) in new[] { ("subject", subject), ("note", "n"), ("response", "r" + id), ("dateStart", DateTime.Today.ToString("s")),
                     ("priority", "3"), ("status", "1"), ("taskMasterAssignees[0].userId", assignee.ToString()), ("id", id?.ToString()) })
            if (value != null) form.Add(new StringContent(value), key);
        return form;
    }

    [Fact]
    public async Task Support_ticket_with_attachments_and_threaded_comments()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var (employee, other) = (await rows.Employee(Unique("Ghada")), await rows.Employee(Unique("Hadi")));
        var subject = Unique("Printer");
        using var form = Ticket(subject, employee);
        // An attachment id of 0 marks a new attachment, which is sent with its file under the same
        // index.
        form.Add(new StringContent("0"), "attachments[0].id");
        form.Add(new ByteArrayContent("png"u8.ToArray()), "attachments[0].attachment", "shot.png");
        await client.PostAsync("/api/Task/registerTicketSupport", form).Data();
        var ticket = program.Read(db => db.TaskMasters.Include(t => t.TaskAttachments).Single(t => t.Subject == subject));
        // The ticket is stored with the ticket support type and its one attachment, and the
        // assignee is told once.
        Assert.Equal((TaskType.ticketSupport, "shot.png", 1), (ticket.TaskType, ticket.TaskAttachments.Single().Name, Notifications(employee, subject)));

        await client.Post("/api/Task/AddComment", new { taskMasterId = ticket.Id, content = "first" }).Data();
        // The first comment has no parent, so it is the only comment on the ticket at this point.
        var parent = program.Read(db => db.TicketComments.Single(c => c.TaskMasterId == ticket.Id).Id);
        await client.Post("/api/Task/AddComment", new { taskMasterId = ticket.Id, content = "reply", parentCommentId = parent }).Data();
        // The reply is nested under its parent, so the ticket shows one top-level comment.
        var comment = (await client.GetAsync($"/api/Task/GetTicketById/{ticket.Id}").Data()).GetProperty("comments").EnumerateArray().Single();
        Assert.Equal("reply", comment.GetProperty("replies")[0].GetProperty("content").GetString());

        // Handing the ticket to someone else tells the old assignee.
        using var edit = Ticket(subject, other, ticket.Id);
        // The route name keeps the spelling that the program uses.
        await client.PostAsync($"/api/Task/EditTiket/{ticket.Id}", edit).Data();
        // The ticket moves to the other employee, and the old assignee gets a second notification.
        Assert.Equal((other, 2), (program.Read(db => db.TaskMasterAssignees.Single(t => t.TaskMasterId == ticket.Id).UserId), Notifications(employee, subject)));

        // AddAttachment reads the task id and the file from the form fields taskId and file.
        using var more = new MultipartFormDataContent { { new StringContent(ticket.Id.ToString()), "taskId" }, { new ByteArrayContent("pdf"u8.ToArray()), "file", "log.pdf" } };
        await client.PostAsync("/api/Task/AddAttachment", more).Data();
        var path = program.Read(db => db.TaskAttachments.Single(a => a.TaskMasterId == ticket.Id && a.Name == "log.pdf").Path);
        // The stored path is escaped, so any slashes in it stay inside one route segment.
        await client.DeleteAsync($"/api/Task/DeleteAttachmentByPath/{Uri.EscapeDataString(path)}").Data();
        Assert.False(program.Read(db => db.TaskAttachments.Any(a => a.Path == path)));
    }

    [Fact]
    public async Task Task_reports_count_steps_per_employee_and_status()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var employee = await rows.Employee(Unique("Hala"));
        var id = await rows.Task(Unique("Report"), employee);
        await rows.Step(id, "one");
        await rows.Step(id, "two");
        // The first step by table order is toggled to finished, leaving one step at status 2 and
        // one finished.
        await client.GetAsync($"/api/Task/GetCompleteToggleTaskDetail/{program.Read(db => db.TaskDetails.First(d => d.TaskMasterId == id).Id)}").Data();
        // The date range runs from yesterday to five days ahead, so it covers the task's whole
        // span.
        var range = new { dateFrom = DateTime.Today.AddDays(-1), dateTo = DateTime.Today.AddDays(5), taskType = 1, userId = employee, pageNumber = 1, pageSize = 10 };

        var team = await client.Post("/api/Task/TaskStatisticsTeam", range).Data();
        // The two steps fall in the middle two of the four columns, one each.
        Assert.Equal(new[] { 0, 1, 1, 0 }, team.GetProperty("columnData").EnumerateArray().Select(e => e.GetInt32()));
        // TaskDetail lists both steps of the employee in the range.
        Assert.Equal(2, await TaskRows.Total(client.Post("/api/Task/TaskDetail", range)));
        var classic = (await client.Post("/api/Task/TaskClassicReport", new { id, pageNumber = 1, pageSize = 10 }).Data())[0];
        // The classic report counts two steps, one of them complete.
        Assert.Equal((2, 1), (classic.GetProperty("totalTask").GetInt32(), classic.GetProperty("taskComplete").GetInt32()));
        var pdf = await client.Post("/api/Task/TaskTeamReportPdf", new { id });
        // A PDF file begins with "%PDF", which shows the route returns a PDF document.
        Assert.StartsWith("%PDF", await pdf.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Task_routes_need_the_permission_and_view_by_assign_limits_the_list()
    {
        var rows = new TaskRows(program, await TaskRows.Manager(program));
        var (mine, other) = (await rows.Employee(Unique("Iyad")), await rows.Employee(Unique("Jana")));
        var tag = Unique("Scope");
        var own = await rows.Task(tag + "-own", mine);
        await rows.Task(tag + "-other", other);

        // A user holding only city.view is refused with Forbidden.
        Assert.Equal(HttpStatusCode.Forbidden, (await (await program.ClientAs(Unique("nobody"), "city.view")).GetAsync($"/api/Task/{own}")).StatusCode);
        // A user with tasklist.viewByAssign linked to the first employee sees only tasks assigned
        // to that employee.
        var user = await program.ClientAs(Unique("assignee"), "tasklist.view,tasklist.viewByAssign", new { type = "Other", employeeId = mine });
        // Of the two tasks sharing the tag, only the user's own is listed.
        Assert.Equal(own, (await user.Post("/api/Task", new { pageNumber = 1, pageSize = 10, filterValue = tag }).Data()).EnumerateArray().Single().GetProperty("id").GetInt32());
        // GetCurrentUserTasks takes its paging and filter from the query string and returns the
        // same single task.
        var current = await user.GetAsync($"/api/Task/GetCurrentUserTasks?pageNumber=1&pageSize=10&filterValue={tag}").Data();
        Assert.Equal(own, current.EnumerateArray().Single().GetProperty("id").GetInt32());
    }

    [Fact]
    public async Task Task_processes_register_edit_list_and_delete()
    {
        var client = await TaskRows.Manager(program);
        var name = Unique("Review");
        // Both names are set to the same unique name, and only the color differs between register
        // and edit.
        object Body(string color, int? id = null) => new { id, arabicName = name, englishName = name, classColor = "c", icon = "i", color };
        var list = () => TaskRows.Total(client.Post("/api/TaskProcess/GetAll", new { pageNumber = 1, pageSize = 10, filterValue = name }));
        await client.Post("/api/TaskProcess/Register", Body("red")).Data();
        var id = program.Read(db => db.TaskProcess.Single(p => p.EnglishName == name).Id);
        // Edit is a PUT, unlike the POST edits of the other areas.
        await client.PutAsJsonAsync($"/api/TaskProcess/Edit/{id}", Body("blue", id)).Data();
        Assert.Equal("blue", (await client.GetAsync($"/api/TaskProcess/GetById/{id}").Data()).GetProperty("color").GetString());
        Assert.Equal(1, await list());
        // SoftDelete hides the process from the list.
        await client.DeleteAsync($"/api/TaskProcess/SoftDelete/{id}").Data();
        Assert.Equal(0, await list());
        // Delete then removes the row itself.
        await client.DeleteAsync($"/api/TaskProcess/Delete/{id}").Data();
        Assert.False(program.Read(db => db.TaskProcess.Any(p => p.Id == id)));
    }

    [Fact]
    public async Task Shifts_register_link_times_and_users_toggle_and_delete()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var (a, b) = (await rows.Employee(Unique("Kamal")), await rows.Employee(Unique("Lina")));
        var (morning, evening) = (await rows.WorkTime(), await rows.WorkTime());
        var name = Unique("Morning");
        var id = await rows.Shift(name, [a], [morning], [b]);
        var shift = await client.GetAsync($"/api/Shift/{id}").Data();
        // The shift reads back with plain id arrays for users, followers and work times.
        Assert.Equal((a, b, morning), (shift.GetProperty("shiftUsers")[0].GetInt32(), shift.GetProperty("shiftFollowers")[0].GetInt32(), shift.GetProperty("shiftTimeWorks")[0].GetInt32()));

        // A link is added once: adding the same pair again changes nothing.
        for (var i = 0; i < 2; i++)
        {
            // Both calls answer with NoContent, even the repeated one.
            Assert.Equal(HttpStatusCode.NoContent, (await client.Post("/api/Shift/AddShiftTime", new { shiftId = id, workTimeId = evening })).StatusCode);
            await client.Post("/api/Shift/AddShiftUser", new { shiftId = id, userId = b });
        }
        // Each table holds two links, the original and the added one, so the repeats were ignored.
        Assert.Equal((2, 2), program.Read(db => (db.ShiftTimeWorks.Count(t => t.ShiftId == id), db.ShiftUsers.Count(u => u.ShiftId == id))));
        // DeleteAsync cannot carry a body, so the JSON pair is sent in a hand-built DELETE
        // request.
        await client.SendAsync(new HttpRequestMessage(HttpMethod.Delete, "/api/Shift/DeleteShiftTimeById") { Content = JsonContent.Create(new { shiftId = id, workTimeId = morning }) });
        await client.SendAsync(new HttpRequestMessage(HttpMethod.Delete, "/api/Shift/DeleteShiftUserById") { Content = JsonContent.Create(new { shiftId = id, userId = a }) });
        // Only the added time and the added user are left.
        Assert.Equal((evening, b), program.Read(db => (db.ShiftTimeWorks.Single(t => t.ShiftId == id).WorkTimeId, db.ShiftUsers.Single(u => u.ShiftId == id).UserId)));

        // The edit sends only one user and no work times, so it replaces the users and clears the
        // times.
        await client.Post($"/api/Shift/Edit/{id}", new { id, name, sort = 2, isActive = true, maxTaskForEmployee = 9, shiftUsers = new[] { new { userId = a } } }).Data();
        var edited = program.Read(db => db.Shifts.Include(s => s.ShiftUsers).Include(s => s.ShiftTimeWorks).Single(s => s.Id == id));
        Assert.Equal((9, a, 0), (edited.MaxTaskForEmployee, edited.ShiftUsers.Single().UserId, edited.ShiftTimeWorks.Count));
        // UpdateActive switches the active shift off.
        await client.GetAsync($"/api/Shift/UpdateActive/{id}").Data();
        Assert.False(program.Read(db => db.Shifts.Single(s => s.Id == id).IsActive));
        // An unknown shift id reports success false.
        Assert.False(await TaskRows.Ok(client.GetAsync("/api/Shift/999999")));

        var spare = await rows.Shift(Unique("Spare"), [a]);
        await client.DeleteAsync($"/api/Shift/{id}").Data();
        await client.Post("/api/Shift/DeleteRange", new[] { spare }).Data();
        // Both the single delete and the range delete remove their rows.
        Assert.False(program.Read(db => db.Shifts.Any(s => s.Id == id || s.Id == spare)));
    }

    [Fact]
    public async Task Employee_holidays_register_filter_edit_and_delete()
    {
        var client = await TaskRows.Manager(program);
        var name = Unique("Mona");
        var employee = await new TaskRows(program, client).Employee(name);
        // A ten-day holiday for the employee, set in the future.
        await client.Post("/api/EmployeeHoliday/Register", new { employeeId = employee, dateFrom = new DateTime(2030, 5, 1), dateTo = new DateTime(2030, 5, 10), note = "hajj" }).Data();
        var id = program.Read(db => db.EmployeeHolidays.Single(h => h.EmployeeId == employee).Id);

        var inRange = new { pageNumber = 1, pageSize = 10, filterValue = name, dateFrom = new DateTime(2030, 5, 1), dateTo = new DateTime(2030, 5, 10) };
        Assert.Equal(name, (await client.Post("/api/EmployeeHoliday", inRange).Data())[0].GetProperty("employeeName").GetString());
        // A holiday running past DateTo is left out.
        Assert.Equal(0, await TaskRows.Total(client.Post("/api/EmployeeHoliday", inRange with { dateTo = new DateTime(2030, 5, 9) })));

        await client.Post($"/api/EmployeeHoliday/Edit/{id}", new { id, employeeId = employee, dateFrom = new DateTime(2030, 5, 2), dateTo = new DateTime(2030, 5, 3), note = "short" }).Data();
        Assert.Equal("short", (await client.GetAsync($"/api/EmployeeHoliday/{id}").Data()).GetProperty("note").GetString());
        // SoftDelete hides the holiday from the list, and Delete then removes the row.
        await client.DeleteAsync($"/api/EmployeeHoliday/SoftDelete/{id}").Data();
        Assert.Equal(0, await TaskRows.Total(client.Post("/api/EmployeeHoliday", new { pageNumber = 1, pageSize = 10, filterValue = name })));
        await client.DeleteAsync($"/api/EmployeeHoliday/Delete/{id}").Data();
        Assert.False(program.Read(db => db.EmployeeHolidays.Any(h => h.Id == id)));
    }

    [Fact]
    public async Task Employee_shift_changes_register_edit_list_and_delete()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var employee = await rows.Employee(Unique("Nour"));
        var shift = await rows.Shift(Unique("Night"), [employee]);
        // Builds the change-of-shift body for one week from today, with the given note and an
        // optional id.
        object Body(string note, int? id = null) => new { id, employeeId = employee, shiftFromId = shift, dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(7), note };
        await client.Post("/api/EmployeeChangeShift/Register", Body("swap")).Data();
        var id = program.Read(db => db.EmployeeChangeShifts.Single(c => c.EmployeeId == employee).Id);

        await client.Post($"/api/EmployeeChangeShift/Edit/{id}", Body("swapped", id)).Data();
        Assert.Equal("swapped", (await client.GetAsync($"/api/EmployeeChangeShift/{id}").Data()).GetProperty("note").GetString());
        // A large page, since other tests also add changes of shift.
        var page = await client.Post("/api/EmployeeChangeShift", new { pageNumber = 1, pageSize = 100 }).Data();
        // The employee name starts with the unique name's prefix.
        Assert.Contains(page.EnumerateArray(), c => c.GetProperty("id").GetInt32() == id && c.GetProperty("employeeName").GetString()!.StartsWith("Nour"));
        await client.DeleteAsync($"/api/EmployeeChangeShift/SoftDelete/{id}").Data();
        // SoftDelete keeps the row and sets IsDeleted.
        Assert.True(program.Read(db => db.EmployeeChangeShifts.Single(c => c.Id == id).IsDeleted));
    }

    [Fact]
    public async Task Banners_keep_their_image_through_edits()
    {
        var client = await TaskRows.Manager(program);
        var name = Unique("Sale");
        // The image is sent as a file part along with the name and active flag.
        using var form = new MultipartFormDataContent { { new StringContent(name), "bannerName" }, { new StringContent("true"), "isActive" }, { new ByteArrayContent("jpg"u8.ToArray()), "image", "b.jpg" } };
        await client.PostAsync("/api/Banner/Register", form).Data();
        var banner = program.Read(db => db.TbBanners.Single(b => b.BannerName == name));
        var (code, image) = (banner.BannerCode, banner.ImageUrl);
        // The stored ImageUrl is a relative path under Banner/.
        Assert.StartsWith("Banner/", image);
        // The media base URL plus that path points back to the program itself, and the file served
        // there holds the bytes that were uploaded.
        Assert.Equal("jpg", await client.GetStringAsync(new Uri(ProgramFixture.Setting("AppSettings:AppMediaBaseUrl") + image).AbsolutePath));
        Assert.Equal(image, (await client.GetAsync($"/api/Banner/{code}").Data()).GetProperty("imageUrl").GetString());

        // The edit form sends no image part.
        using var edit = new MultipartFormDataContent { { new StringContent(name + "!"), "bannerName" }, { new StringContent("true"), "isActive" } };
        await client.PostAsync($"/api/Banner/Edit/{code}", edit).Data();
        var edited = program.Read(db => db.TbBanners.Single(b => b.BannerCode == code));
        // The name changes and the image path stays the same.
        Assert.Equal((name + "!", image), (edited.BannerName, edited.ImageUrl));
        await client.DeleteAsync($"/api/Banner/Delete/{code}").Data();
        // Banner delete keeps the row and sets IsDeleted.
        Assert.True(program.Read(db => db.TbBanners.Single(b => b.BannerCode == code).IsDeleted));
    }

    [Fact]
    public async Task General_setting_is_created_by_an_edit_without_id_then_edited_and_read()
    {
        var client = await TaskRows.Manager(program);
        // When no setting exists yet, the read answers null, and Edit/0 creates one.
        if ((await client.Post("/api/GeneralSetting", new { }).Data()).ValueKind == JsonValueKind.Null)
            await client.Post("/api/GeneralSetting/Edit/0", new
            {
                taskPerfix = "TSK", orderPerfix = "ORD", visitMessage = "v {0}", reviewMessage = "r", recallMessage = "c", compainMessage = "m",
                confirmOrderMessage = "o", invoiceMessageWithDiscount = "d", invoiceMessageWithOutDiscount = "n", tax = 15,
            }).Data();
        // The settings are shared: only the task prefix changes, and it is put back.
        var setting = JsonNode.Parse((await client.Post("/api/GeneralSetting", new { }).Data()).GetRawText())!.AsObject();
        // The task prefix is kept so the shared setting can be put back at the end.
        var (id, original) = ((int)setting["id"]!, (string?)setting["taskPerfix"]);
        var row = program.Read(db => db.GeneralSetting.Single(g => g.Id == id));
        (setting["referencePointLat"], setting["referencePointLong"], setting["taskPerfix"]) = (row.ReferencePointLat, row.ReferencePointLong, Unique("T"));
        // The whole object is sent back, so every other field keeps its value.
        await client.Post($"/api/GeneralSetting/Edit/{id}", setting).Data();
        Assert.Equal((string?)setting["taskPerfix"], (await client.GetAsync("/api/GeneralSetting/GetSettingTask").Data()).GetProperty("taskPerfix").GetString());
        var rows = new TaskRows(program, client);
        var task = await rows.Task(Unique("Prefixed"), await rows.Employee(Unique("Omar")));
        // A task read afterwards carries the new prefix.
        Assert.Equal((string?)setting["taskPerfix"], (await client.GetAsync($"/api/Task/{task}").Data()).GetProperty("taskPerfix").GetString());
        // Editing an unknown setting id reports success false.
        Assert.False(await TaskRows.Ok(client.Post("/api/GeneralSetting/Edit/999999", setting)));
        setting["taskPerfix"] = original;
        await client.Post($"/api/GeneralSetting/Edit/{id}", setting).Data();
    }

    [Fact]
    public async Task Free_shift_slots_are_shared_round_robin_and_holidays_are_skipped()
    {
        var client = await TaskRows.Manager(program);
        var rows = new TaskRows(program, client);
        var city = Unique("Jeddah");
        // The city is needed for the team, and the team carries the work time that the slots are
        // built from.
        await client.Post("/api/City/Register", new { cityName = city, isActive = true }).Data();
        var cityCode = program.Read(db => db.TbCities.Single(c => c.CityName == city).CityCode);
        var time = await rows.WorkTime();
        var team = Unique("Team");
        await client.Post("/api/Team/Register", new { teamName = team, cityCode, target = 1, isActive = true, teamWorkTimes = new[] { new { workTimeCode = time } } }).Data();
        var users = new[] { await rows.Employee(Unique("Qais")), await rows.Employee(Unique("Rana")), await rows.Employee(Unique("Saad")) };
        // The third user is on holiday from today for three days, which covers both days of the
        // slot range.
        await client.Post("/api/EmployeeHoliday/Register", new { employeeId = users[2], dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(3), note = "leave" }).Data();
        // shiftSort carries the id of a shift linking all three users to that work time, and the
        // range covers today and tomorrow.
        var slot = new { shiftSort = await rows.Shift(Unique("Slots"), users, [time]), dateFrom = DateTime.Today, dateTo = DateTime.Today.AddDays(1) };

        // Without orders every work time of the team is free on both days.
        var empty = await client.Post("/api/Task/GetTaskEmpty", slot).Data();
        // One free slot per day, both for the new team.
        Assert.Equal(new[] { (DateTime.Today, team), (DateTime.Today.AddDays(1), team) },
            empty.EnumerateArray().Select(t => (t.GetProperty("dateVisit").GetDateTime().Date, t.GetProperty("teamCodeName").GetString())));

        // One task each for the two users at work, none for the one on holiday.
        await client.Post("/api/Task/AssignTaskByShift", slot).Data();
        // Every task given to any of the three users, each with its single assignee and its step
        // count.
        var given = program.Read(db => db.TaskMasters.Where(t => t.TaskMasterAssignees.Any(a => users.Contains(a.UserId)))
            .Select(t => new { t.TaskMasterAssignees.Single().UserId, Steps = t.TaskDetails.Count }).ToList());
        // The two users at work get one task each with one step, and the user on holiday gets
        // none.
        Assert.Equal(new[] { (users[0], 1), (users[1], 1) }, given.Select(g => (g.UserId, g.Steps)).OrderBy(g => g.UserId));
        // AssignPendingTasks reports success even with an empty body.
        Assert.True((await client.Post("/api/Task/AssignPendingTasks", new { }).Data()).GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Task_count_check_drops_surplus_unstarted_steps_of_long_tasks()
    {
        var rows = new TaskRows(program, await TaskRows.Manager(program));
        // A fixed future day, so no other test's tasks fall on it.
        var day = new DateTime(2031, 3, 3);
        var id = await rows.Task(Unique("Long"), await rows.Employee(Unique("Tamer")), start: day);
        // The steps are added with the default status 2.
        for (var i = 0; i < 20; i++) await rows.Step(id, "step " + i);
        // The first 15 by Sort are set back to not started, leaving 5 started.
        foreach (var step in program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id).OrderBy(d => d.Sort).Select(d => d.Id).Take(15).ToList()))
            await rows.Step(id, "waiting", 1, step);

        // 20 steps, 15 not started: the not-started ones beyond the first 10 go.
        await program.CreateClient().Post("/api/Task/CheckTaskCount", new { dateFrom = day, dateTo = day }).Data();
        // Dropped steps stay in the table with IsDeleted set.
        var dropped = program.Read(db => db.TaskDetails.Where(d => d.TaskMasterId == id && d.IsDeleted).Select(d => new { d.TaskStatus, d.Note }).ToList());
        Assert.Equal(5, dropped.Count);
        // Every dropped step was not started and has its note set to "$".
        Assert.All(dropped, d => Assert.Equal((TaskStatus.notStart, "$"), (d.TaskStatus, d.Note)));
    }
}
